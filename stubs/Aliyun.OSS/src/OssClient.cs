// Stand-in for the Aliyun.OSS SDK's client (outside code and a cloud object store, not to be had
// here): PutObject keeps the object in a local folder, oss/<bucket>/<key> beside the program,
// instead of the bucket.
using System;
using System.IO;

namespace Aliyun.OSS
{
    public class OssClient
    {
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
        }

        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            string target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "oss", bucketName, key.Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(fileToUpload, target, true);
        }

        public void PutObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata)
        {
            PutObject(bucketName, key, fileToUpload);
        }
    }

    public class ObjectMetadata
    {
        public string ContentMd5 { get; set; }
    }
}
