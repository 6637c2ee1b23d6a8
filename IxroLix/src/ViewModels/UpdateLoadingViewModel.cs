/*
 * Downloads an update package and unpacks it, reporting progress through the bindable MaxValue,
 * NowValue and Tips. The constructor starts a background STA thread that runs DownloadSoft.
 * DownloadSoft reads the version code and download address from Program.MainWindow.version and
 * streams the package into the Download folder through DownLoadSoft. On success it calls
 * InstallUpdater, which recreates the Zip folder, extracts the package there, launches exe.bat
 * from the base directory and shuts the application down through the dispatcher.
 */
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;

namespace IxroLix.ViewModels
{
    public class UpdateLoadingViewModel : BaseViewModel
    {
        //更新包下载及解压路径
        private static readonly string DownloadPath = AppDomain.CurrentDomain.BaseDirectory + "Download\\";
        private static readonly string ZipPath = AppDomain.CurrentDomain.BaseDirectory + "Zip";

        #region Param
        /// <summary>
        /// The download worker, kept so that Closecommand can abort it.
        /// </summary>
        private Thread t;
               
        private double m_MaxValue;
        private double m_NowValue;
        private string m_Tips = string.Empty;

        public virtual double MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.RaisePropertyChanged("MaxValue");
            }
        }
        public virtual double NowValue
        {
            get { return m_NowValue; }
            set
            {
                m_NowValue = value;
                this.RaisePropertyChanged("NowValue");
            }
        }
        public virtual string Tips
        {
            get { return m_Tips; }
            set
            {
                m_Tips = value;
                this.RaisePropertyChanged("Tips");
            }
        }

        #endregion

        #region Command

        public DelegateCommand CloseCommand { get; set; }

        #endregion Command

        public UpdateLoadingViewModel(Action close,Action okclose)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            _closeAction = close;
            _OkcloseAction = okclose;
            this.Tips = Constants.PleaseHoldingTips;
            t = new Thread(DownloadSoft);
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }
        private void Closecommand(object obj)
        {
            // Aborting stops a download in progress; a partly written package file may be left in
            // the Download folder.
            if (t != null) t.Abort();
            BaseClose();
        }
        //下载软件并自动安装
        private void DownloadSoft()
        {
            // The name is vcode, "_" and the last six characters of the address; for example,
            // vcode 12 and an address ending "v3.zip" give "12_v3.zip". Substring needs an address
            // of at least six characters.
            string FileNmae = Program.MainWindow.version.vcode +"_"+ Program.MainWindow.version.updateaddress.Substring(Program.MainWindow.version.updateaddress.Length - 6);
            string FullFilePath = Program.MainWindow.version.updateaddress;
            // The package is installed only when the download reports completion.
            if (DownLoadSoft(string.Concat(Program.MainWindow.version.vcode), FullFilePath, FileNmae))
            {          
                InstallUpdater(FileNmae);
            }
        }
        /// <summary>
        /// 1.下载更新
        /// </summary>
        /// <param name="Version">版本号</param>
        /// <param name="FullFilePath">下载的路径</param>
        /// <param name="FileName">文件名</param>
        private bool DownLoadSoft(string Version, string FullFilePath, string FileName)
        {
            // Drops the trailing backslash to get the bare folder path.
            string tmp = DownloadPath.Remove(DownloadPath.Length - 1);
            bool success = false;
            try
            {
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }

                //创建下载文件
                using (FileStream fs = new FileStream(DownloadPath + FileName, FileMode.Create, FileAccess.Write))
                {
                    //打开网络连接
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(FullFilePath);

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    // ContentLength is -1 when the response carries no Content-Length; the
                    // completion check below then passes for any file length.
                    long totalLength = response.ContentLength;
                    this.MaxValue = totalLength;
                    long currentLength = 0;
                    Stream stream = response.GetResponseStream();
                    // Each Read returns at most 10000 bytes, and the loop ends when Read returns
                    // 0.
                    byte[] bArr = new byte[10000];
                    int size = -1;
                    while ((size = stream.Read(bArr, 0, bArr.Length)) > 0)
                    {
                        fs.Write(bArr, 0, size);
                        currentLength += size;
                        
                        this.NowValue = currentLength;
                        // Example: with 51200 of 102400 bytes written, this shows 50 KB and a
                        // ratio of 0.5, rounded to three decimals and multiplied to 50 percent.
                        this.Tips = "已下载:" + (currentLength / 1024).ToString() + "KB,进度:" + Math.Round(Convert.ToSingle(currentLength) / Convert.ToSingle(totalLength), 3) * 100 + "%";
                    }
                    // The download counts as successful only if at least as many bytes were
                    // written as the server announced.
                    if (fs.Length >= totalLength)
                    {
                        success = true;
                        this.Tips = Constants.InstallingTips;
                    }
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Any network or file error is shown in Tips, and false is returned, so
                // InstallUpdater is skipped.
                this.Tips = "下载更新失败:" + ex.Message;
            }
            return success;
        }
        /// <summary>
        /// 2.安装
        /// </summary>
        /// <param name="FileName">文件名</param>
        public void InstallUpdater(string FileName)
        {
            // This local variable hides the File type name, which is why the check below writes
            // System.IO.File in full.
            string File = DownloadPath + FileName;
            this.Tips = "正在解压中......";
            // If the package is missing, nothing further happens, and Tips keeps the unzipping
            // message.
            if (System.IO.File.Exists(File))
            {
                //清空并创建ZIP解压目录
                if (Directory.Exists(ZipPath))
                {
                    // A failed delete is ignored; CreateDirectory succeeds on an existing folder,
                    // so extraction goes on over whatever is left.
                    try { Directory.Delete(ZipPath, true); }
                    catch { }
                }
                Directory.CreateDirectory(ZipPath);

                ZipHelper.UnZip(File, ZipPath, "", true);
                this.Tips = "解压完成!";
                //执行更新脚本
                Thread t = new Thread(() =>
                {
                    string file = AppDomain.CurrentDomain.BaseDirectory + "exe.bat";

                    Process.Start(file);
                    //关闭当前程序
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        Application.Current.Shutdown();     //退出程序
                    }));
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
