/*
 * Uploads local files to one fixed Alibaba Cloud OSS bucket, using the endpoint and credentials
 * held in the static fields below. Each upload creates its own OssClient. Any exception is caught,
 * written to the Log4Net file log and reported as a false result instead of being thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;


using Aliyun.OSS;
using Aliyun.OSS.Util;


using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public static class AliyunOSSService
    {
        //设置阿里云OSS
        private static string AliyunOSS_endpoint = "oss-cn-shenzhen.aliyuncs.com";
        private static string AliyunOSS_accessKeyId = "YOUR_ACCESS_KEY_ID";
        private static string AliyunOSS_accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
        private static string AliyunOSS_bucketName = "your-bucket-name";
        //文件夹目录
        public static string FOLDER = "appcloud/";//文件夹目录

        /// <summary>
        /// Stores the file at filepath under the object name key. Returns true only when PutObject
        /// finishes without an exception.
        /// </summary>
        public static bool UpLoadFile(string filepath, string key)
        {
            bool blnResult = false;
            var client = new OssClient(AliyunOSS_endpoint, AliyunOSS_accessKeyId, AliyunOSS_accessKeySecret);
            try
            {
                client.PutObject(AliyunOSS_bucketName, key, filepath);
                blnResult = true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("上传图片失败" + ex.Message);
            }
            return blnResult;
        }

        /// <summary>
        /// Works like UpLoadFile, but first hashes the file and sends the hash as Content-MD5
        /// metadata so the service can check the bytes it receives. Both success and failure are
        /// logged together with the key.
        /// </summary>
        public static bool UpLoadFileWithMD5(string filepath, string key)
        {
            bool blnResult = false;
            var client = new OssClient(AliyunOSS_endpoint, AliyunOSS_accessKeyId, AliyunOSS_accessKeySecret);
            try
            {
                string md5;
                // Calculate MD5 for local file.
                 using (var fs = File.Open(filepath, FileMode.Open))
                {
                    md5 = OssUtils.ComputeContentMd5(fs, fs.Length);
                }
                 var meta = new ObjectMetadata { ContentMd5 = md5 };
                 client.PutObject(AliyunOSS_bucketName, key, filepath,meta); // 上传同时添加MD5元数据
                blnResult = true;
                Log4NetService.NotesToFile("上传图片成功" + key);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("上传图片失败" + key + ":" + ex.Message);
            }
            return blnResult;
        }
    }
}
