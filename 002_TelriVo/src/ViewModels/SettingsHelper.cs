using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TelriVo.ViewModels
{
    public static class SettingsHelper
    {
        /// <summary>
        /// Builds a bare file name such as "App.exe.config" from the entry assembly name, not a
        /// full path.
        /// </summary>
        public static string appPath = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
        public static string configFile = string.Concat(appPath, ".exe.config");
        public static ExeConfigurationFileMap configFileMap;
        public static Configuration config;
        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            // A key with a non-blank value is overwritten. A missing key is added.
            var SettingValue = config.AppSettings.Settings[SettingName] == null ? null : config.AppSettings.Settings[SettingName].Value;
            if (!string.IsNullOrWhiteSpace(SettingValue))
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Reloads the section so that ReadSetting sees the value just saved.
            ConfigurationManager.RefreshSection("appSettings");
            // The static fields are cleared, so each write reopens the file.
            config = null;
            configFileMap = null;
        }
        public static string ReadSetting(string SettingName)
        {
            // Returns null when the key is absent.
            return ConfigurationManager.AppSettings[SettingName];
        }
    }
}
