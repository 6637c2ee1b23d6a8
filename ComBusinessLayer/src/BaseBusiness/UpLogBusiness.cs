/*
 * Packages local data for remote support and cleans up local files under the application's base
 * directory. UpLoadDBLogALL runs the database upload and then the log upload. Each upload rebuilds
 * its own staging folder, copies files into it, zips them under a name built from the time, store
 * account, store id and machine number, and sends the zip over FTP. The upload methods return 1
 * for success and -1 for any failure, and write failures to the log file. The remaining methods
 * make a timestamped database backup and delete logs older than 30 days and downloads older than
 * 15 days.
 */
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.IO;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class UpLogBusiness : IUpLogBusiness
    {
        /// <summary>
        /// 上传数据库、运行日志
        /// </summary>
        public int UpLoadDBLogALL()
        {
            // Both uploads run when no exception escapes, so a failed database upload does not
            // stop the log upload. An exception from the unguarded copy in UpLoadDataBase leaves
            // this method before the second upload runs. Only 1 from both calls yields 1.
            int DBResult = UpLoadDataBase();
            int LogResult = UpLoadLogFile();
            if (DBResult > 0 && LogResult > 0)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 上传数据库
        /// </summary>
        /// <returns></returns>
        public int UpLoadDataBase()
        {
            //创建专属用于上传的文件夹
            string sUpLoadPath = AppDomain.CurrentDomain.BaseDirectory + "DBUpLoad";
            // The staging folder is emptied so that File.Copy, which does not overwrite, finds no
            // earlier database copy there. A failed delete is ignored, and the copy below may then
            // throw.
            if (Directory.Exists(sUpLoadPath))
            {
                try
                {
                    //删除文件下重新创建
                    Directory.Delete(sUpLoadPath, true);
                }
                catch { }
            }
            Directory.CreateDirectory(sUpLoadPath);


            //拷贝数据库到专属上传文件夹中
            string sOldDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\telrivo.db";
            string sNewDBPath = sUpLoadPath + "\\telrivo.db";
            // Throws if the source database is missing, and this is not caught, so the exception
            // reaches the caller.
            File.Copy(sOldDBPath, sNewDBPath);

            //压缩文件成zip
            string sZipDBPath = sUpLoadPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss")
                + "_ShopNo_" + CommBusiness.systemParam.StoreInfo.account
                + "_PC_" + CommBusiness.systemParam.StoreInfo.id
                + "_" + CommBusiness.GetMachNo()
                + ".zip";
            // The zip name has the form yyyyMMddHHmmss_ShopNo_<account>_PC_<id>_<machine>.zip, so
            // uploads from different stores and machines stay apart.
            ZipHelper.ZipFile(sNewDBPath, sZipDBPath);
            //检查压缩文件是否存在
            if (!File.Exists(sZipDBPath))
            {
                Log4NetService.NotesToFile("telrivo.db压缩失败,上传失败!");
                return -1;
            }

            //开始上传文件
            try
            {
                FTPService service = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                // Only a positive result from Upload counts as success; zero or a negative value
                // falls through to the final -1.
                int result = service.Upload(sZipDBPath);
                if (result > 0)
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpLoadDataBase异常：" + ex.Message);
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// 上传前台日志文件
        /// </summary>
        /// <returns></returns>
        public int UpLoadLogFile()
        {
            int iCount = 10;//最近10天
            //创建专属用于上传的文件夹
            string sUpLoadPath = AppDomain.CurrentDomain.BaseDirectory + "Log\\LogInfo\\Temp";
            if (Directory.Exists(sUpLoadPath))
            {
                try
                {
                    //删除文件下重新创建
                    Directory.Delete(sUpLoadPath, true);
                }
                catch { }
            }
            Directory.CreateDirectory(sUpLoadPath);

            //拷贝更新日志文件到专属上传文件夹中
            string sOldLogPath = AppDomain.CurrentDomain.BaseDirectory + "Log\\LogInfo\\";
            if (Directory.Exists(sOldLogPath))
            {
                // i runs from 0 to iCount - 2, so with iCount 10 the names cover today and the
                // eight days before it, each named yyyyMMdd.log from the local date.
                for (int i = 0; i < iCount - 1; i++)
                {
                    string sFileName = DateTime.Now.AddDays((double)i * -1).ToString("yyyyMMdd")+".log";
                    string sNewLogPath = sUpLoadPath + "\\" + sFileName;
                    try
                    {
                        // Days without a log file are skipped, and a failed copy of one day does
                        // not stop the others.
                        if (File.Exists(sOldLogPath + sFileName))
                        {
                            File.Copy(sOldLogPath + sFileName, sNewLogPath);
                        }
                    }
                    catch { }
                }
            }
            //压缩文件成zip
            string sZipLogPath = sUpLoadPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss")
                + "_ShopNo_" + CommBusiness.systemParam.StoreInfo.account
                + "_PC_" + CommBusiness.systemParam.StoreInfo.id
                + "_" + CommBusiness.GetMachNo()
                + "_LOGTXT.zip";
            try
            {
                // Zip errors are swallowed here and show up only as a missing file in the check
                // below.
                ZipHelper.ZipFileDirectory(sUpLoadPath, sZipLogPath);
            }
            catch { }
            //检查压缩文件是否存在
            if (!File.Exists(sZipLogPath))
            {
                Log4NetService.NotesToFile("日志文件压缩失败,无法上传!");
                return -1;
            }

            //开始上传文件
            try
            {
                FTPService service = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                int result = service.Upload(sZipLogPath);
                if (result > 0) return 1;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("日志文件上传异常：" + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// 自动清除历史日志文件
        /// </summary>
        public void AutoDeleteLogFile()
        {
            try
            {
                int iDelCount = 0;//删除数量
                string sDirectory = AppDomain.CurrentDomain.BaseDirectory + "Log\\LogInfo\\";
                string[] files = Directory.GetFiles(sDirectory, "*.log");
                // Only .log files directly in the log folder are checked, so the Temp staging
                // folder is left alone. Any file last written more than 30 days before now is
                // deleted.
                for (int i = files.Length - 1; i >= 0; i--)
                {
                    FileInfo fi = new FileInfo(files[i]);
                    //删除日志文件
                    if (fi.LastWriteTime < DateTime.Now.AddDays(-30))
                    {
                        fi.Delete();
                        iDelCount++;
                    }
                }
                if (iDelCount > 0) Log4NetService.NotesToFile("系统已自动清除" + iDelCount.ToString() + "份30天前的前台日志文件");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统自动清除日志异常:" + ex.ToString());
            }
        }

        /// <summary>
        /// 备份本地数据库文件
        /// </summary>
        public void BackupDB()
        {
            string sBackupPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\Backup";
            // A failed create is ignored; the copy below then throws, and nothing here catches it.
            if (!Directory.Exists(sBackupPath))
            {
                try
                {
                    Directory.CreateDirectory(sBackupPath);
                }
                catch { }
            }
            string sOldDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\telrivo.db";
            // The name carries a timestamp to the second, so two backups within the same second
            // share a name and the second copy throws.
            string sNewDBPath = sBackupPath + "\\telrivo" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".db";
            File.Copy(sOldDBPath, sNewDBPath);
        }

        /// <summary>
        /// 自动清除历史更新包
        /// </summary>
        public void AutoDeleteHistoryPackage()
        {
            string sDirectory = AppDomain.CurrentDomain.BaseDirectory + "Download\\";
            try
            {
                DirectoryInfo dir = new DirectoryInfo(sDirectory);
                FileInfo[] files = dir.GetFiles();
                // Every file in Download, whatever its type, is deleted once its last write is
                // more than 15 days old. An error stops the pass and is logged.
                for (int i = files.Count() - 1; i >= 0; i--)
                {
                    //删除多余的安装包文件
                    if (files[i].LastWriteTime < DateTime.Now.AddDays(-15))
                    {
                        files[i].Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统自动清除历史更新包异常:" + ex.ToString());
            }
        }
    }
}
