using Microsoft.Win32;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 注册表读写
    /// </summary>
    public class RegistryHelper
    {
        public string GetRegistryData(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? "" : value.ToString();
            }
        }

        public bool IsRegeditKeyExist(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        public void SetRegistryData(RegistryKey root, string subKey, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
