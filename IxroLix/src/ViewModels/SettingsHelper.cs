/*
 * Writes appSettings entries into the entry assembly's .exe.config file and reads them back
 * through ConfigurationManager.
 */
using System.Configuration;
using System.Reflection;

namespace IxroLix.ViewModels
{
    public static class SettingsHelper
    {
        public static ExeConfigurationFileMap configFileMap;
        public static Configuration config;
        /// <summary>
        /// The entry assembly's folder joined with its name, without extension.
        /// </summary>
        public static string appPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), System.Reflection.Assembly.GetEntryAssembly().GetName().Name);
        /// <summary>
        /// The file is named after the entry assembly and sits in its folder, so an assembly
        /// named POS uses POS.exe.config beside it.
        /// </summary>
        public static string configFile = appPath + ".exe.config";


        /// <summary>
        /// Opens the mapped file fresh on each call, overwrites the key if present or adds it,
        /// saves only what changed, and refreshes appSettings so ConfigurationManager.AppSettings,
        /// which ReadSetting uses, rereads it from disk. The static config fields are cleared
        /// afterwards.
        /// </summary>
        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new System.Configuration.ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            string settingValue = config.AppSettings.Settings[SettingName] == null ? null : config.AppSettings.Settings[SettingName].Value;
            if (config.AppSettings.Settings[SettingName] != null)
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);
            }
            config.Save(ConfigurationSaveMode.Modified);

            ConfigurationManager.RefreshSection("appSettings");

            config = null;
            configFileMap = null;
        }


        /// <summary>
        ///   读取配置项值
        /// </summary>
        /// <param name="SettingName">项名称</param>
        /// <returns>项值(string)</returns>
        public static string ReadSetting(string SettingName)
        {
            // Reads the running application's own config and returns null when the key is absent.
            return ConfigurationManager.AppSettings[SettingName];
        }
    }
}
