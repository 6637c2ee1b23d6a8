using System.Configuration;
using System.IO;
using System.Reflection;

namespace NordeTro.ViewModels
{
    /// <summary>
    /// Reads and writes appSettings in the entry executable's .exe.config.
    /// </summary>
    public static  class SettingsHelper
    {
        public static ExeConfigurationFileMap configFileMap;
        public static Configuration config;

        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            string ValueOld = config.AppSettings.Settings[SettingName] == null ? null : config.AppSettings.Settings[SettingName].Value;
            // A missing key goes through Add; an existing one is overwritten.
            if (config.AppSettings.Settings[SettingName] != null)
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;   //更改配置文件的值
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);  //添加新的设置
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, ReadSetting would keep returning the cached value.
            ConfigurationManager.RefreshSection("appSettings");//写入完成刷新配置内容
            config = null;
            configFileMap = null;
        }

        public static string ReadSetting(string SettingName)
        {
            return ConfigurationManager.AppSettings[SettingName];
        }

        /// <summary>
        /// Computed once when the class is first used. For example, an entry assembly named App
        /// gives App.exe.config in the entry assembly's folder.
        /// </summary>
        public static string appPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Assembly.GetEntryAssembly().GetName().Name);//获取执行文件名
        public static string configFile = appPath + ".exe.config";
    }
}
