/*
 * Downloads product, secondary product and advert images into folders under the application base
 * directory, appending a resize-height query parameter to each URL. Paths built from
 * server-supplied names are checked by IsInsideFolder or IsPlainFileName before DownLoad or
 * DownLoadAdvert writes anything. DeleteAllAdvertImage clears the advert folder and records files
 * that are still open in CommBusiness.DeleteAdverImg. CreateQRCode and SaveImg turn a string into
 * a PNG file on disk. Most methods swallow exceptions, so failures show up only as missing files,
 * an empty return value, or a log line.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using QRCoder;

namespace ComBusinessLayer.BaseBusiness
{
    public class ImgBusiness : IimgBusiness
    {
        /// <summary>
        /// Asks the server for images already scaled to the product grid's row height, so the
        /// height depends on the screen's work area and on the configured row count.
        /// </summary>
        public void DownProductImage(List<t_bi_product_Model> list)
        {
            if (list.Count <= 0) return;
            try
            {
                foreach (t_bi_product_Model md in list)
                {
                    if (!string.IsNullOrWhiteSpace(md.imageurl))
                    {
                        int rowcount = CommBusiness.systemParam.ProductRowCount;
                        double szH;

                        if (rowcount != 0)
                        {
                            // Example: with a 1080-pixel work area and 5 rows, workHeight = 1080 -
                            // 200 - 15 = 865 and szH = 173. The scaling below then gives 123. When
                            // rowcount is 0 the same scaling of 128 gives 91.
                            double workHeight = SystemParameters.WorkArea.Height - 200 - rowcount * 3;
                            szH = workHeight / rowcount;
                        }
                        else
                        {
                            szH = 128;
                        }
                        // The image height is 5/7 of the row height, and the cast to int truncates
                        // the result.
                        szH = (szH / 7) * 5;
                        int rsHeight = (int)szH;
                        string szParam = "?x-oss-process=image/resize,h_" + rsHeight.ToString();
                        string downimgurl = Constants.DownImgURI + "/" + md.imageurl + szParam;
                        // Turning slashes into backslashes makes the local folder tree mirror the
                        // URL path, so "a/b.png" is saved as DownImage\a\b.png.
                        string szDownImageFile = md.imageurl.Replace('/', '\\');
                        string savepath = AppDomain.CurrentDomain.BaseDirectory + "DownImage\\" + szDownImageFile;
                        // GetFullPath resolves ".." segments, so an imageurl that climbs out of
                        // DownImage is skipped rather than written elsewhere.
                        if (IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory + "DownImage\\", savepath))
                            DownLoad(downimgurl, savepath);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same flow as DownProductImage, but at a fixed height of 600 into DownDeputyImage. There
        /// is no existence check, so every call downloads again, and FileMode.Create overwrites the
        /// existing file.
        /// </summary>
        public void DownDeputyProductImage(List<t_bi_product_Model> list)
        {
            if (list.Count <= 0) return;
            try
            {
                foreach (t_bi_product_Model md in list)
                {
                    if (!string.IsNullOrWhiteSpace(md.imageurl))
                    {
                        string szParam = "?x-oss-process=image/resize,h_600";

                        string downimgurl = Constants.DownImgURI + "/" + md.imageurl + szParam;
                        string szDownImageFile = md.imageurl.Replace('/', '\\');
                        string savepath = AppDomain.CurrentDomain.BaseDirectory + "DownDeputyImage\\" + szDownImageFile;
                        if (IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory + "DownDeputyImage\\", savepath))
                            DownLoad(downimgurl, savepath);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// A file counts as in use when it cannot be opened for exclusive reading. A file that does
        /// not exist is reported as not in use.
        /// </summary>
        public static bool IsInUse(string fileName)
        {
            bool inUse = true;
            if (File.Exists(fileName))
            {
                FileStream fs = null;
                try
                {
                    // FileShare.None makes the open fail if any other handle is open on the file,
                    // and that failure is what marks the file as in use.
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    inUse = false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
                finally
                {
                     if (fs != null)
                          fs.Close();
                    }
                return inUse;//true表示正在使用,false没有使用  
            }
            else
            {
                return false;//文件不存在则肯定没有被使用  
            }
        }
        /// <summary>
        /// Empties dir but keeps dir itself. The read-only attribute is cleared first because
        /// File.Delete refuses read-only files. A subfolder is recursed into only when it directly
        /// holds files, and the non-recursive Directory.Delete then needs that subfolder to be
        /// empty.
        /// </summary>
        public static void DeleteFolder(string dir)
        {

            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    FileInfo fi = new FileInfo(d);
                    //去掉文件夹只读属性
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(d);//删除文件   
                }
                else
                {
                    DirectoryInfo d1 = new DirectoryInfo(d);
                    if (d1.GetFiles().Length != 0)
                    {
                        DeleteFolder(d1.FullName);////递归删除子文件夹
                    }
                    Directory.Delete(d);//删除已空文件夹
                }
            }
        }

        /// <summary>
        /// Differs from DeleteFolder only in that it always runs DeleteFolder on each subfolder
        /// before deleting the subfolder.
        /// </summary>
        public static void DeleteFolder1(string dir)
        {
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    FileInfo fi = new FileInfo(d);
                    //去掉文件夹只读属性
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(d);//删除文件   
                }
                else
                {
                    DeleteFolder(d);
                    Directory.Delete(d);//删除已空文件夹
                }
            }
        }
        /// <summary>
        /// Both path variables name the same AdvertImage folder. The first pass removes everything
        /// it can. If that pass throws partway, the second pass goes through the remaining
        /// top-level files one by one.
        /// </summary>
        public void DeleteAllAdvertImage()
        {
            string directoryPath = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\";
            string oldDirectoryPath = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\";
            try
            {
                if (Directory.Exists(oldDirectoryPath))
                {
                    DeleteFolder1(oldDirectoryPath);
                }
            }
            catch
            {
                Log4NetService.NotesToFile("删除所有广告方案图片出错1！");
            }
            if (!Directory.Exists(directoryPath))
                return;
            
            var folder = new DirectoryInfo(directoryPath);
            try
            {
                // Each file has its own try block, so one failure is logged and the loop moves on
                // to the next file.
                foreach (var f in folder.GetFiles())
                {
                    try
                    {
                        var file = new FileInfo(f.FullName);
                        if (file.Exists)
                        {
                            //判断文件占用情况
                            if (!IsInUse(f.FullName))
                            {
                                file.Delete();
                            }
                            else
                            {
                                //添加文件
                                if (CommBusiness.DeleteAdverImg.IndexOf(f.FullName) < 0)
                                {
                                    CommBusiness.DeleteAdverImg.Add(f.FullName);
                                }
                                Log4NetService.NotesToFile("图片正在使用，"+f.FullName);
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                        Log4NetService.NotesToFile("删除所有广告方案图片出错，"+e1.Message);
                    }
                }
            }
            catch
            {
                Log4NetService.NotesToFile("删除所有广告方案图片出错2！");
            }
            
        }
        /// <summary>
        /// Here materialfile is already a full URL and is not prefixed with Constants.DownImgURI.
        /// Only the text after the last '/' becomes the local name. When there is no slash, or the
        /// only slash is at index 0, the item is skipped.
        /// </summary>
        public void DownAdvertImage(List<t_bi_advert_material_Model> list)
        {
            if (list.Count <= 0) return;
            try
            {
                foreach (t_bi_advert_material_Model md in list)
                {
                    if (!string.IsNullOrWhiteSpace(md.materialfile))
                    {
                        string szParam = "?x-oss-process=image/resize,h_600";
                        string downimgurl = md.materialfile + szParam;
                        int pos = md.materialfile.LastIndexOf('/');
                        if (pos > 0)
                        {
                            string szDownImageFile = md.materialfile.Substring(pos + 1);
                            string savepath = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\" + szDownImageFile;
                            // Rejecting separators, "." and ".." keeps the file directly inside
                            // AdvertImage.
                            if (IsPlainFileName(szDownImageFile))
                                DownLoadAdvert(downimgurl, savepath);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DerectPath is concatenated directly with the file name, so it must end with a separator.
        /// For example, "D:\img\" + "a.jpg" gives "D:\img\a.jpg".
        /// </summary>
        public void DownAdvertImageSpec(List<t_bi_advert_material_Model> list, string DerectPath)
        {
            if (list.Count <= 0) return;
            try
            {
                foreach (t_bi_advert_material_Model md in list)
                {
                    if (!string.IsNullOrWhiteSpace(md.materialfile))
                    {
                        string szParam = "?x-oss-process=image/resize,h_600";
                        string downimgurl = md.materialfile + szParam;
                        int pos = md.materialfile.LastIndexOf('/');
                        if (pos > 0)
                        {
                            string szDownImageFile = md.materialfile.Substring(pos + 1);
                            string savepath = DerectPath + szDownImageFile;
                            if (IsPlainFileName(szDownImageFile))
                                DownLoadAdvert(downimgurl, savepath);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// This method always makes sure the AdvertImage folder exists, whatever folder destfile
        /// names.
        /// </summary>
        public void DownLoadAdvert(string sourcefile, string destfile)
        {
            try
            {
                string directoryPath = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\";
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // The destination is opened, and truncated, before the request is sent. If the
                // request fails, the empty catch leaves behind an empty or partial file.
                using (FileStream destStream = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    HttpWebRequest httprequ = (HttpWebRequest)WebRequest.Create(sourcefile);
                    using (HttpWebResponse httpresponse = (HttpWebResponse)httprequ.GetResponse())
                    using (Stream sourceStream = httpresponse.GetResponseStream())
                    {
                        // Copies in 10,000-byte chunks until Read returns 0, which marks the end
                        // of the response.
                        byte[] buffer = new byte[10000];
                        int count = -1;
                        while ((count = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            destStream.Write(buffer, 0, count);
                        }
                    }
                    destStream.Flush();
                    destStream.Close();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates the folder part of destfile first. If destfile has no backslash, LastIndexOf
        /// gives -1, Substring throws, and the outer catch ends the call without downloading.
        /// </summary>
        public void DownLoad(string sourcefile, string destfile)
        {
            try
            {
                string szDirecterPath = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(szDirecterPath))
                    Directory.CreateDirectory(szDirecterPath);
                HttpWebRequest httprequ = (HttpWebRequest)WebRequest.Create(sourcefile);
                using (HttpWebResponse httpresponse = (HttpWebResponse)httprequ.GetResponse())
                using (Stream sourceStream = httpresponse.GetResponseStream())
                {
                    try
                    {
                        using (FileStream destStream = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[10000];
                            int count = -1;
                            while ((count = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                destStream.Write(buffer, 0, count);
                            }
                            destStream.Flush();
                            destStream.Close();
                        }
                    }
                    catch
                    {
                        File.Delete(destfile);
                        throw;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works as a local cache: the file is downloaded only when savepath does not exist yet.
        /// The path is returned even if DownLoad failed, because DownLoad swallows its errors, so
        /// the returned file may not exist.
        /// </summary>
        public string DownSelfProductOrgImage(string source)
        {
            if (string.IsNullOrWhiteSpace(source)) return "";
            try
            {
                string downimgurl = Constants.DownImgURI + "/" + source;
                string szDownImageFile = source.Replace('/', '\\');
                string savepath = AppDomain.CurrentDomain.BaseDirectory + "SelfProdImg\\" + szDownImageFile;
                if (!IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory + "SelfProdImg\\", savepath))
                    return "";
                if (!System.IO.File.Exists(savepath))
                    DownLoad(downimgurl, savepath);
                return savepath;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// The trailing separator matters. Without it, "…\DownImage2\x" would match the prefix
        /// "…\DownImage" and count as inside. Any exception from GetFullPath, such as one caused by
        /// illegal path characters, gives false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        private static bool IsPlainFileName(string name)
        {
            // Accepts only a non-empty single name with no characters that Windows forbids in file
            // names, which also rules out path separators.
            return name.Length > 0 && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Error-correction level M, automatic version, 8 pixels per module.
        /// </summary>
        public Bitmap CreateQRCode(string enCodeString)
        {
            //纠错等级 M，版本自动，每模块 8 像素
            return new QRCode(new QRCodeGenerator().CreateQrCode(enCodeString, QRCodeGenerator.ECCLevel.M, true)).GetGraphic(8);
        }

        /// <summary>
        /// Builds the path with "/" between the folder and the file name. Old files are deleted
        /// only when the folder already existed and delHistoryFiles is true. The full path is
        /// returned only if the PNG exists after saving; in every other case the method logs and
        /// returns "".
        /// </summary>
        public string SaveImg(Bitmap bitmap, string directoryPath, string fileName, bool delHistoryFiles = false)
        {
            string fullPath = directoryPath + "/" + fileName;
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                else if (delHistoryFiles)
                {
                    try
                    {
                        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(directoryPath);
                        System.IO.FileInfo[] fileInfos = info.GetFiles();
                        foreach (System.IO.FileInfo file in fileInfos)
                        {
                            System.IO.File.Delete(file.FullName);
                        }
                    }
                    catch
                    {

                    }
                }
                // Checked again because CreateDirectory above may have failed without the
                // exception reaching this point.
                if (Directory.Exists(directoryPath))
                {
                    if (File.Exists(fullPath))
                    {
                        // Any existing file with the same name is deleted before the new image is
                        // saved.
                        File.Delete(fullPath);
                    }
                    bitmap.Save(fullPath, System.Drawing.Imaging.ImageFormat.Png);
                    if (File.Exists(fullPath))
                        return fullPath;
                }
                else
                {
                    Log4NetService.NotesToFile("ImgBusiness.SaveImg图片保存目录" + directoryPath + "无效");
                }
            }
            catch
            {
            }
            Log4NetService.NotesToFile("ImgBusiness.SaveImg图片保存失败" + fullPath);
            return "";
        }
    }
}
