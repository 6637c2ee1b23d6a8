using System;
using System.IO;
using System.Text;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// INI 文件读取
    /// </summary>
    public class DBIniFile
    {
        private readonly string path;

        public DBIniFile(string fileName)
        {
            path = fileName;
        }

        /// <summary>
        /// 读节中的键值, 无文件、节或键时返回 defaultValue
        /// </summary>
        public string ReadString(string section, string key, string defaultValue)
        {
            if (!File.Exists(path)) return defaultValue;
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                    inSection = line.Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase);
                else if (inSection && line.Contains("=") && line.Split('=')[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return defaultValue;
        }
    }
}
