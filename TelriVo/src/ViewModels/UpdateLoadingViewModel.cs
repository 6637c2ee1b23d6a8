/*
 * Downloads an update package on a background thread, reports progress through bound properties,
 * unzips it and hands over to a batch script before shutting the application down. The constructor
 * picks the version source: with no argument it uses the main window's current version, otherwise
 * the one passed in. DownLoadSoft streams the package to the Download folder and reports whether
 * it arrived complete. InstallUpdater runs only after that succeeds. Closing the view aborts the
 * download thread that the constructor started.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using SeviceLayer.InterfaceService;
using Models.Commands;
using System.IO;
using System.Windows;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using System.Diagnostics;


namespace TelriVo.ViewModels
{
    /// <summary>
    /// 升级下载加载
    /// </summary>
    public class UpdateLoadingViewModel:BaseViewModel
    {
        /// <summary>
        /// Total byte count of the download, taken from the response's content length; the progress
        /// bar's upper bound.
        /// </summary>
        private double m_MaxValue;
        public virtual double MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        /// <summary>
        /// Bytes written so far; it is updated after each chunk on the download thread.
        /// </summary>
        private double m_NowValue;
        public virtual double NowValue
        {
            get { return m_NowValue; }
            set
            {
                m_NowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        public virtual string Tips
        {
            get { return m_Tips; }
            set
            {
                m_Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        private string m_Tips = string.Empty;

        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// Ends with a backslash so file names can be appended directly; DownLoadSoft strips that
        /// separator to get the folder path.
        /// </summary>
        private static readonly string DownloadPath = AppDomain.CurrentDomain.BaseDirectory + "Download\\";

        /// <summary>
        ///  解压目录
        /// </summary>
        private static readonly string ZipPath = AppDomain.CurrentDomain.BaseDirectory + "Zip";
        /// <summary>
        /// The download thread started by the constructor; Closecommand aborts it.
        /// </summary>
        private Thread t;
        /// <summary>
        /// Each branch starts the download at once on a background STA thread, so the work begins
        /// as soon as the view model is built and does not keep the process alive on exit.
        /// </summary>
        public UpdateLoadingViewModel(Action close,Action okclose,versioninfo version=null)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            base._closeAction = close;
            base._OkcloseAction = okclose;
            Tips = Constants.PleaseHoldingTips;
            if (version == null)
            {
                t = new Thread(DownloadSoft);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            else
            {
                updateVersion = version;
                t = new Thread(DownloadVersionSoft);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }

        }

        /// <summary>
        /// 指定升级
        /// </summary>
        versioninfo updateVersion;

        /// <summary>
        /// Aborts any running download before BaseClose, so no worker keeps writing to the file or
        /// the bound properties after the view is gone.
        /// </summary>
        private void Closecommand(object obj)
        {
            if (t != null)
            {
                t.Abort();
            
            }

            BaseClose();
        }

        /// <summary>
        /// 下载升级包
        /// </summary>
        private void DownloadSoft()
        {
            // The local package name is the version code, an underscore and the last six
            // characters of the update address; for code 105 and an address ending in abc123.zip
            // it is 105_23.zip. The address must be at least six characters long.
            string vname = Program.MainWindow.version.vcode + "_" + Program.MainWindow.version.updateaddress.Substring(Program.MainWindow.version.updateaddress.Length - 6);
            string fileUrl = Program.MainWindow.version.updateaddress;
            if (DownLoadSoft(Program.MainWindow.version.vcode + "", fileUrl, vname))
            {
                //执行安装
                InstallUpdater(vname);
            }
        }

        private void DownloadVersionSoft()
        {
            // Same naming scheme as DownloadSoft, applied to the version passed to the
            // constructor.
            string vname = updateVersion.vcode + "_" + updateVersion.updateaddress.Substring(updateVersion.updateaddress.Length - 6);
            string fileUrl = updateVersion.updateaddress;
            if (DownLoadSoft(updateVersion.vcode + "", fileUrl, vname))
            {
                //记录最低版本
                ClientSynBusiness.UpdateAccountVer(updateVersion.vcode, "10000");
                //执行安装
                InstallUpdater(vname);
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="Version"></param>
        /// <param name="FilePath"></param>
        /// <param name="FileName"></param>
        private bool DownLoadSoft(string Version, string FullFilePath, string FileName)
        {
            // Drops the trailing backslash of DownloadPath to get the folder that Directory.Exists
            // and CreateDirectory check.
            string dir = DownloadPath.Remove(DownloadPath.Length - 1);
            bool success = false;
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }           
                // FileMode.Create truncates any earlier file with the same name, so a repeated
                // download starts from empty.
                using (FileStream fs = new FileStream(DownloadPath + FileName, FileMode.Create, FileAccess.Write))
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(FullFilePath);
                    HttpWebResponse rep = (HttpWebResponse)req.GetResponse();
                    long length = rep.ContentLength;
                    MaxValue = length;
                    long DownLength = 0;
                    Stream responseSteam = rep.GetResponseStream();

                    // Reads in 10000-byte chunks; each chunk updates NowValue and Tips, so the UI
                    // refreshes once per chunk.
                    byte[] buffer = new byte[10000];
                    int size = -1;
                    while ((size = responseSteam.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fs.Write(buffer, 0, size);
                        DownLength += size;
                        NowValue = DownLength;
                        // Shows kilobytes as whole-number division and the percentage rounded to
                        // three decimals of the ratio; 512000 of 1024000 bytes shows 500KB and
                        // 50%.
                        Tips = "已下载:" + ((DownLength/ 1024).ToString()) + "KB,进度:" + (Math.Round(DownLength*1.0f / length, 3)*100).ToString()+"%";
                    }
                    // Success needs at least as many bytes on disk as the server announced; a
                    // shorter file leaves success false and skips installation.
                    if (fs.Length >= length)
                    {
                        success = true;
                        Tips = Constants.InstallingTips;
                    }
                    fs.Flush();
                    fs.Close();
                }

            }
            catch (Exception ex)
            {
                // Any failure in creating the folder, the request or the copy ends up here; the
                // message goes to Tips and the method returns false.
                Tips = "下载更新失败:" + ex.Message;
            }
            return success;
        }
        /// <summary>
        /// 安装
        /// </summary>
        /// <param name="FileName"></param>
        public void InstallUpdater(string FileName)
        {
            string AppFileName = DownloadPath + FileName;
            Tips = "正在解压中......";
            if (System.IO.File.Exists(AppFileName))
            {
                // The old extraction folder is removed first so no leftovers mix with the new
                // files; a failed delete is ignored and extraction goes ahead.
                if (Directory.Exists(ZipPath))
                {
                    try
                    {
                        Directory.Delete(ZipPath,true);
                    }
                    catch (Exception)
                    {
                    }
                }
                Directory.CreateDirectory(ZipPath);
                ZipHelper.UnZip(AppFileName, ZipPath, string.Empty, true);
                Tips = "解压完成!";

                //创建新线程执行exe.bat
                Thread t = new Thread(() =>
                {
                    string batPath = AppDomain.CurrentDomain.BaseDirectory + "exe.bat";
                    Process.Start(batPath);
                    // Shutdown is sent to the application's dispatcher because this code runs on a
                    // worker thread; the batch file is started first so it outlives the closing
                    // application.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Application.Current.Shutdown();
                    }));
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
