using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// AES 加解密与 RSA 签名(密钥为 Base64 DER)
    /// </summary>
    public static class CloudSecurity
    {
        private static ICryptoTransform AesTransform(string key, string iv, CipherMode mode, PaddingMode padding, bool encrypt)
        {
            Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);
            aes.Mode = mode;
            aes.Padding = padding;
            return encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        public static byte[] AesEncrypt(byte[] data, string key, string iv, CipherMode mode, PaddingMode padding)
        {
            return AesTransform(key, iv, mode, padding, true).TransformFinalBlock(data, 0, data.Length);
        }

        public static byte[] AesDecrypt(byte[] data, string key, string iv, CipherMode mode, PaddingMode padding)
        {
            return AesTransform(key, iv, mode, padding, false).TransformFinalBlock(data, 0, data.Length);
        }

        public static class RSA
        {
            /// <summary>
            /// 用 PKCS8 私钥签名, hashAlgorithm 如 "SHA256"
            /// </summary>
            public static byte[] SignData(byte[] data, string privateKey, string hashAlgorithm)
            {
                ISigner signer = SignerUtilities.GetSigner(hashAlgorithm + "withRSA");
                signer.Init(true, PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey)));
                signer.BlockUpdate(data, 0, data.Length);
                return signer.GenerateSignature();
            }

            /// <summary>
            /// 用 X.509 公钥验签
            /// </summary>
            public static bool VerifySign(byte[] data, byte[] signature, string publicKey, string hashAlgorithm)
            {
                ISigner signer = SignerUtilities.GetSigner(hashAlgorithm + "withRSA");
                signer.Init(false, PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey)));
                signer.BlockUpdate(data, 0, data.Length);
                return signer.VerifySignature(signature);
            }
        }
    }
}
