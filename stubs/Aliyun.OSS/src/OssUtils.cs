// Stand-in for the Aliyun.OSS SDK's OssUtils (outside code, not to be had here): the Content-MD5
// (base64 of the MD5) of the next partSize bytes of a stream.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Aliyun.OSS.Util
{
    public static class OssUtils
    {
        public static string ComputeContentMd5(Stream input, long partSize)
        {
            using (var md5 = MD5.Create())
            {
                var buffer = new byte[8192];
                long left = partSize;
                int read;
                while (left > 0 && (read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
                {
                    md5.TransformBlock(buffer, 0, read, null, 0);
                    left -= read;
                }
                md5.TransformFinalBlock(buffer, 0, 0);
                return Convert.ToBase64String(md5.Hash);
            }
        }
    }
}
