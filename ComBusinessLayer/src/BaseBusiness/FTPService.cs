using SeviceLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net;


namespace ComBusinessLayer.BaseBusiness
{
    public class FTPService
    {
        private string ftpServerIP, ftpUserID, ftpPassword;
        FtpWebRequest reqFTP;

        /// <summary>
        /// Replaces reqFTP on every call; callers set Method and other options afterwards on the
        /// new request.
        /// </summary>
        private void Connect(String path)
        {
            // 根据uri创建FtpWebRequest对象 
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(path));

            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);
        }

        public FTPService(string ftpServerIP, string ftpUserID, string ftpPassword)
        {
            this.ftpServerIP = ftpServerIP;
            this.ftpUserID = ftpUserID;
            this.ftpPassword = ftpPassword;
        }

        /// <summary>
        ///文件列表 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="WRMethods"></param>
        /// <returns></returns>
        private String[] GetFileList(string path, string WRMethods)
        {
            String[] downloadFiles;
            StringBuilder result = new StringBuilder();
            try
            {
                Connect(path);
                reqFTP.Method = WRMethods;
                WebResponse response = reqFTP.GetResponse();
                // On .NET Framework, Encoding.Default is the system ANSI code page, so names in
                // the listing are decoded with the local code page.
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.Default);//中文文件名

                string line = reader.ReadLine();

                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }

                // Drops the trailing newline so Split does not yield a final empty entry. With an
                // empty listing, LastIndexOf returns -1, Remove throws, and the catch returns
                // null.
                result.Remove(result.ToString().LastIndexOf('\n'), 1);
                reader.Close();
                response.Close();

                // For example, a listing of "a.txt" and "b.txt" becomes the array {"a.txt",
                // "b.txt"}.
                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("GetFileList异常：" + ex.Message);

                downloadFiles = null;
                return downloadFiles;
            }
        }

        /// <summary>
        /// 返回指定路径下文件列表
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public String[] GetFileList(string path)
        {
            return GetFileList("ftp://" + ftpServerIP + "/" + path, WebRequestMethods.Ftp.ListDirectory);
        }
        /// <summary>
        /// 默认路径下文件列表
        /// </summary>
        /// <returns></returns>
        public String[] GetFileList()
        {
            return GetFileList("ftp://" + ftpServerIP + "/", WebRequestMethods.Ftp.ListDirectory);
        }

        /// <summary>
        /// 上传当前ftpServerIP/filename
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public int Upload(string filename)
        {
            FileInfo fileInf;

            // Only the local file's name is used remotely, so the upload lands directly under
            // ftpServerIP with that name.
            fileInf = new FileInfo(filename);
            string uri = "ftp://" + ftpServerIP + "/" + fileInf.Name;
            Connect(uri);

            // KeepAlive false closes the control connection after this request; Proxy null
            // bypasses any system proxy.
            reqFTP.KeepAlive = false;
            // 指定执行什么命令 
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.Proxy = null;
            // 上传文件时通知服务器文件的大小 
            reqFTP.ContentLength = fileInf.Length;
            // 缓冲大小设置为2kb 
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            // FileInfo.Length above and this open both run outside the try, so a missing local
            // file throws to the caller rather than returning -1.
            FileStream fs = fileInf.OpenRead();

            try
            {
                Stream strm = reqFTP.GetRequestStream();

                contentLen = fs.Read(buff, 0, buffLength);
                // Copies in 2048-byte chunks until Read returns 0 at end of file.
                while (contentLen != 0)
                {
                    strm.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }

                strm.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("Upload异常：" + ex.Message);
                return -1;
            }

            // Returns 1 for success and -1 for a failed transfer.
            return 1;
        }

        /// <summary>
        /// 下载文件,前提是本地不存在此文件
        /// </summary>
        /// <param name="filePath">本地路径</param>
        /// <param name="fileName">文件名</param>
        public bool Download(string filePath, string fileName, out string errorinfo)
        {
            try
            {
                String onlyFileName = Path.GetFileName(fileName);
                string newFileName = filePath + "\\" + onlyFileName;

                if (File.Exists(newFileName))
                {
                    errorinfo = string.Format("本地文件{0}已存在,无法下载", newFileName);

                    return false;
                }

                string url = "ftp://" + ftpServerIP + "/" + fileName;
                Connect(url);

                reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);

                // No Method is set, so the request uses FtpWebRequest's default, DownloadFile.
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();

                Stream ftpStream = response.GetResponseStream();
                long cl = response.ContentLength;
                int bufferSize = 2048;

                int readCount;
                byte[] buffer = new byte[bufferSize];
                readCount = ftpStream.Read(buffer, 0, bufferSize);

                // The local file is created only after the first read succeeds; FileMode.Create
                // would overwrite, but the existence check above has already returned for an
                // existing file.
                FileStream outputStream = new FileStream(newFileName, FileMode.Create);

                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }

                ftpStream.Close();
                outputStream.Close();
                response.Close();

                // Success returns true with an empty errorinfo; every path assigns errorinfo
                // because it is an out parameter.
                errorinfo = "";

                return true;
            }
            catch (Exception ex)
            {
                errorinfo = string.Format("因{0},无法下载", ex.Message);
                return false;
            }
        }

        public void DeleteFileName(string fileName)
        {
            try
            {
                FileInfo fileInf = new FileInfo(fileName);
                // As in Upload, only the name part is used, so the delete targets that name
                // directly under ftpServerIP.
                string uri = "ftp://" + ftpServerIP + "/" + fileInf.Name;
                Connect(uri);
                reqFTP.KeepAlive = false;

                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("DeleteFileName异常：" + ex.Message);
            }
        }

        public void MakeDir(string dirName)
        {
            try
            {
                // dirName may include a parent path relative to the root; server errors are
                // logged, not rethrown.
                string uri = "ftp://" + ftpServerIP + "/" + dirName;
                Connect(uri);

                // 指定执行什么命令 
                reqFTP.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("MakeDir异常：" + ex.Message);
            }
        }
    }
}
