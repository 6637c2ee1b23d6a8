/*
 * Reads and writes appSettings entries in the entry assembly's .exe.config file. WriteSettings
 * opens that file through a file map, adds or overwrites the key, and saves it. It then refreshes
 * the section so ReadSetting, which reads through ConfigurationManager.AppSettings, sees the new
 * value.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TelriVo.ViewModels
{
    public static class SettingsHelper
    {
        /// <summary>
        /// Builds the full path of a file such as "App.exe.config" in the entry assembly's
        /// folder.
        /// </summary>
        public static string appPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Assembly.GetEntryAssembly().GetName().Name);
        /// <summary>
        /// Example: an entry assembly App.exe in folder F gives appPath F\App and configFile
        /// F\App.exe.config.
        /// </summary>
        public static string configFile = string.Concat(appPath, ".exe.config");
        public static ExeConfigurationFileMap configFileMap;
        public static Configuration config;
        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            // Opens the file by its mapped path.
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            // An existing key is overwritten. A missing key is added.
            var SettingValue = config.AppSettings.Settings[SettingName] == null ? null : config.AppSettings.Settings[SettingName].Value;
            if (config.AppSettings.Settings[SettingName] != null)
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);
            }
            // Modified mode writes only the changed settings.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            // The shared static fields are cleared after each write; each call builds them again.
            config = null;
            configFileMap = null;
        }
        /// <summary>
        /// Returns null when the key is missing.
        /// </summary>
        public static string ReadSetting(string SettingName)
        {
            return ConfigurationManager.AppSettings[SettingName];
        }
    }
}
