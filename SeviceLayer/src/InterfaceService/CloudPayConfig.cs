using System.Security.Cryptography;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 云闪付接入参数; 密钥由服务商分配, 此处为占位值
    /// </summary>
    public static class CloudPayConfig
    {
        public static string SecretKey = "YOUR_SECRET_KEY";
        public static string IV = "YOUR_IV";
        public static string PrivateKey = "YOUR_PRIVATE_KEY";
        public static string PlutuspayPublicKey = "YOUR_PUBLIC_KEY";
        public static CipherMode Cipher = CipherMode.CBC;
        public static PaddingMode Padding = PaddingMode.PKCS7;
    }
}
