using System.Security.Cryptography;
using System.Text;

namespace SeviceLayer.InterfaceService
{
    public static class EncryptionUtils
    {
        /// <summary>
        /// MD5 (UTF-8), 32位小写
        /// </summary>
        public static string Md5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? "")))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
