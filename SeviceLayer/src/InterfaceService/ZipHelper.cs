using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// zip 压缩与解压
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 解压到目录, overWrite 为 true 时覆盖已有文件
        /// </summary>
        public static void UnZip(string zipFile, string targetDir, string password, bool overWrite)
        {
            FastZip fastZip = new FastZip();
            if (!string.IsNullOrEmpty(password)) fastZip.Password = password;
            fastZip.ExtractZip(zipFile, targetDir, overWrite ? FastZip.Overwrite.Always : FastZip.Overwrite.Never, null, null, null, true);
        }

        public static void ZipFile(string file, string zipFile)
        {
            ZipFiles(new[] { file }, Path.GetDirectoryName(file), zipFile);
        }

        /// <summary>
        /// 压缩目录下的文件(不含 zip 文件本身)
        /// </summary>
        public static void ZipFileDirectory(string dir, string zipFile)
        {
            ZipFiles(Directory.GetFiles(dir, "*", SearchOption.AllDirectories), dir, zipFile);
        }

        private static void ZipFiles(string[] files, string baseDir, string zipFile)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                foreach (string file in files)
                {
                    if (Path.GetFullPath(file) == Path.GetFullPath(zipFile)) continue;
                    string name = Path.GetFullPath(file).Substring(Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar).Length + 1);
                    zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(name)));
                    using (FileStream fs = File.OpenRead(file))
                    {
                        fs.CopyTo(zip);
                    }
                }
            }
        }
    }
}
