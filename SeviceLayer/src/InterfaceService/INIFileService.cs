using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// INI 文件写入: 有键则改值, 无键则加到节末, 无节则加到文件末
    /// </summary>
    public class INIFileService
    {
        public string path;

        public INIFileService(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.Default)) : new List<string>();
            int start = lines.FindIndex(l => l.Trim().Equals("[" + Section + "]", System.StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add("[" + Section + "]");
                start = lines.Count - 1;
            }
            int end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
            if (end < 0) end = lines.Count;
            int keyLine = lines.FindIndex(start + 1, end - start - 1, l => l.Split('=')[0].Trim().Equals(Key, System.StringComparison.OrdinalIgnoreCase));
            if (keyLine >= 0)
                lines[keyLine] = Key + "=" + Value;
            else
                lines.Insert(end, Key + "=" + Value);
            File.WriteAllLines(path, lines, Encoding.Default);
        }
    }
}
