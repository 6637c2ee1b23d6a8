/*
 * Second display window bound to the main view model; it rotates advert images and can show a logo
 * and an evaluation QR code. At construction, images are read from the AdvertImage folder and a
 * poll timer is started. When the list is not empty, each poll tick can reload it from a numbered
 * subfolder, then stops itself and starts the rotation timer. The rotation timer shows one image
 * per tick and hands control back to the poll timer at the end of each pass. On load, the window
 * is moved and sized from the cash box screen settings.
 */
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Security.Principal;

namespace TelriVo.UI
{
    /// <summary>
    /// DeputyScreen.xaml 的交互逻辑
    /// </summary>
    public partial class DeputyScreen : System.Windows.Window
    {
        
        public DeputyScreen()
        {
            InitializeComponent();
            // The shared main view model is the binding source, so this screen shows the same data
            // as the main window.
            this.DataContext = Program.zmmainVeiwModel;
            initImageFile();
        }

        #region 属性
        //当前显示屏图片的索引
        int index = 0;
        //加载图片是否完成
        bool bFinish = false;
        public long idleCount = 0;
        //当前设备的模式NORMAL(普通收银模式)
        public string screenMode = "NORMAL";
        //相应模式下定时播放的素材
        public List<string> imgFile = new List<string>();
        /// <summary>
        /// When set, the next rotation tick steps Xtime back by one, so the image on screen is
        /// shown again for another interval.
        /// </summary>
        public bool JUMPFLAG = false;
        /// <summary>
        /// Index of the next image to show; it runs from 0 up to PlayStepCount and then wraps to 0.
        /// </summary>
        public int Xtime = 0;
        /// <summary>
        /// Milliseconds until the next rotation tick: 100 when no image slot matched, otherwise
        /// PlayInterval.
        /// </summary>
        public int EventTime = 100;
        //用于轮播素材的时间间隔
        int PlayInterval = 3000;
        //轮播图片数量
        int PlayStepCount = 1;
        #endregion

              /// <summary>
        /// 用于控制轮播的定时器【24 广告播放逻辑】
        /// </summary>
        public DispatcherTimer TreeCtrlTime = new DispatcherTimer();
        /// <summary>
        /// Poll timer, every 800 ms, that waits for a non-empty image list before starting
        /// TreeCtrlTime.
        /// </summary>
        public DispatcherTimer YNCtrlRunTimer = new DispatcherTimer();
        #region 方法
        /// <summary>
        /// 刷新辅屏尺寸
        /// </summary>
        public void RefreshScreen()
        {
            this.Top = 0;

            // The window is placed where the first screen's width ends. For example, a first
            // screen 1920 pixels wide gives Left = 1920.
            this.Left = System.Windows.Forms.Screen.AllScreens[0].Bounds.Width;
            
            if (!string.IsNullOrWhiteSpace(Program.sysCashBoxScreenParam.DeputyScreenWidth))
            {
                // Convert.ToInt32 throws on a non-numeric value; blank values leave the XAML size
                // in place.
                this.Width = Convert.ToInt32(Program.sysCashBoxScreenParam.DeputyScreenWidth);
            }

            if (!string.IsNullOrWhiteSpace(Program.sysCashBoxScreenParam.DeputyScreenHeight))
            {
                this.Height = Convert.ToInt32(Program.sysCashBoxScreenParam.DeputyScreenHeight);
            }

        }

        /// <summary>
        /// 初始化单一【或者轮播】素材文件 换素材：重新初始化
        /// </summary>

        private void initImageFileSingle() 
        {
            imgFile.Clear();
            //当前执行目录，初期不带"\\"为文件夹 by 2019.10.09
            string v_path = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\"+ CommBusiness.iAdverDownNums.ToString() + "\\";

            imgFile.Clear();

            // If the numbered subfolder is missing, the list stays empty and PlayInterval and
            // PlayStepCount keep their earlier values.
            if (!System.IO.Directory.Exists(v_path))
                return;

            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(v_path);

            System.IO.FileInfo[] files = folder.GetFiles();
            if (files != null)
            {
                foreach (System.IO.FileInfo file in files)
                {
                    // The extension check is case-insensitive because the name is lowered first;
                    // other files are ignored.
                    if (file.Name.ToLower().EndsWith(".jpg") || file.Name.ToLower().EndsWith(".jpeg")
                        || file.Name.ToLower().EndsWith(".gif") || file.Name.ToLower().EndsWith(".png")
            || file.Name.ToLower().EndsWith(".bmp"))
                    {
                        if (imgFile.IndexOf(file.FullName) < 0)
                        {
                            imgFile.Add(file.FullName);
                        }
                    }
                }
            }
             
            // The settings value is used as milliseconds, since TreeCtrlTime builds its interval
            // from it with the millisecond field of TimeSpan.
            if (imgFile.Count() > 0)
            {
               //24 广告播放逻辑
                PlayInterval = CommBusiness.AdvertSetupPlayTime;
                PlayStepCount = imgFile.Count();
            }
        }

        private void initImageFileOne()
        {
            imgFile.Clear();
            //当前执行目录，初期不带"\\"为文件夹 by 2019.10.09
            string v_path = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\";

            if (!System.IO.Directory.Exists(v_path))
                return;

            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(v_path);

            System.IO.FileInfo[] files = folder.GetFiles();
            if (files != null)
            {
                foreach (System.IO.FileInfo file in files)
                {
                    if (file.Name.ToLower().EndsWith(".jpg") || file.Name.ToLower().EndsWith(".jpeg")
                        || file.Name.ToLower().EndsWith(".gif") || file.Name.ToLower().EndsWith(".png")
            || file.Name.ToLower().EndsWith(".bmp"))
                    {
                        if (imgFile.IndexOf(file.FullName) < 0)
                        {
                            imgFile.Add(file.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads images from AdvertImage\ and starts the poll timer, which starts TreeCtrlTime once
        /// images are found. Each call adds another Tick handler to each timer.
        /// </summary>
        private void initImageFile()
        {
            imgFile.Clear();
            //当前执行目录
            string v_path = AppDomain.CurrentDomain.BaseDirectory + "AdvertImage\\";

            // If the folder is missing, the method returns before the timers are wired, so no
            // rotation ever starts.
            if (!System.IO.Directory.Exists(v_path))
                return;

            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(v_path);

            System.IO.FileInfo[] files = folder.GetFiles();
            if (files != null)
            {
                foreach (System.IO.FileInfo file in files)
                {
                    if (file.Name.ToLower().EndsWith(".jpg") || file.Name.ToLower().EndsWith(".jpeg")
                        || file.Name.ToLower().EndsWith(".gif") || file.Name.ToLower().EndsWith(".png")
            || file.Name.ToLower().EndsWith(".bmp"))
                    {
                        if (imgFile.IndexOf(file.FullName) < 0)
                        {
                            imgFile.Add(file.FullName);
                        }
                    }
                }
            }

            // With no images, the defaults of 3000 ms and one step remain.
            if (imgFile.Count() > 0)
            {
                //24 广告播放逻辑

                PlayInterval = PlayInterval = CommBusiness.AdvertSetupPlayTime; ;
                PlayStepCount = imgFile.Count();
            }

            YNCtrlRunTimer.Tick += YNCtrlRunTimer_Tick;
            YNCtrlRunTimer.Interval = new TimeSpan(0, 0, 0, 0, 800);
            YNCtrlRunTimer.Start();
            //初始化计时器
            TreeCtrlTime.Tick += TreeCtrlTime_Tick;
            // TreeCtrlTime is only configured here; YNCtrlRunTimer_Tick is what starts it.
            TreeCtrlTime.Interval = new TimeSpan(0, 0, 0, 0, 100);
        }


        /// <summary>
        /// Returns true only when the file exists but cannot be opened for reading with no sharing;
        /// a missing file returns false.
        /// </summary>
        public static bool IsInUse(string fileName)
        {
            bool inUse = true;
            if (System.IO.File.Exists(fileName))
            {
                System.IO.FileStream fs = null; 
                try
                {
                    fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                    inUse = false;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message.ToString());
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                return inUse; //true表示正在使用,false没有使用
            }
            return false;//文件不存在
        }

        private void YNCtrlRunTimer_Tick(object sender, EventArgs e)
        {
            bool v_LoadImg = false;
            // The check uses the list as it stands before any reload below.
            if (imgFile.Count() > 0)
            {
                v_LoadImg = true;
            }
 
            if (v_LoadImg == true)
            {
                    //记录更新 by 2019-11-06 
                    if (CommBusiness.iAdverDownNums > 0)
                    {
                        // With a positive download count, the list is rebuilt from
                        // AdvertImage\<count>\ on each cycle, which picks up newer material
                        // between passes. If that folder holds no images, the pass still runs, but
                        // the Xtime < imgFile.Count() check below leaves the current image in
                        // place.
                        initImageFileSingle();
                    }

                    YNCtrlRunTimer.Stop();
                    TreeCtrlTime.Start();
            }

        }



        private void TreeCtrlTime_Tick(object sender, EventArgs e)
        {
           
            try
            {
                if (this.JUMPFLAG == true)
                {
                    this.Xtime--;
                    this.JUMPFLAG = false;
                }

                EventTime = 100;
                for (int i = 0; i < this.PlayStepCount; i++)
                {
                    if (i == this.Xtime)
                    {
                        if (Xtime < imgFile.Count())
                        {
                            // An image is shown only while Xtime is within the list, which guards
                            // against the list having fewer entries than PlayStepCount.
                            myImage.Source = new BitmapImage(new Uri(imgFile[Xtime].ToString(), UriKind.RelativeOrAbsolute));
                        }
                        EventTime = PlayInterval;
                        break;
                    }
                }
                // Trace with three images: ticks show images 0, 1 and 2, and Xtime goes to 1, 2
                // and 3. At 3 the next branch resets it to 0.
                Xtime++;

                if (this.Xtime == this.PlayStepCount && !this.JUMPFLAG)
                {
                    Xtime = 0;
                    // The pass ends right after the last image is shown. That image stays up for
                    // about 800 ms until the poll tick restarts this timer, plus PlayInterval
                    // until its first tick. The Sleep pauses the UI thread for 50 ms.
                    TreeCtrlTime.Stop();
                    Thread.Sleep(50);
                    YNCtrlRunTimer.Start();
                }
                // This is set even after Stop, so it applies when the poll timer restarts
                // TreeCtrlTime.
                this.TreeCtrlTime.Interval = new TimeSpan(0, 0, 0, 0, this.EventTime);
            }
            catch (System.Exception er)
            {
                // If loading an image throws, Xtime is not advanced and the interval is unchanged,
                // so the next tick tries the same image again.
                Log4NetService.NotesToFile("广告素材轮播异常：" + er.Message);
            }

        }


        
        public void setScreenMode(string mode)
        {
        }
        #endregion     
        #region 窗体事件

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
         
     
            this.Top = 0;

            this.Left = System.Windows.Forms.Screen.AllScreens[0].Bounds.Width;

            if (!string.IsNullOrWhiteSpace(Program.sysCashBoxScreenParam.DeputyScreenWidth))
            {
                this.Width = Convert.ToInt32(Program.sysCashBoxScreenParam.DeputyScreenWidth);
            }

            if (!string.IsNullOrWhiteSpace(Program.sysCashBoxScreenParam.DeputyScreenHeight))
            {
                this.Height = Convert.ToInt32(Program.sysCashBoxScreenParam.DeputyScreenHeight);
            }


            // Only the exact string "1" turns the logo on. If the file is missing, BorderEWLogo
            // keeps its current visibility.
            if (Program.sysCashBoxScreenParam.ShowEWLogoCode == "1")
            {
                if (System.IO.File.Exists(Program.sysCashBoxScreenParam.EWCodePath))
                {
                    imgEWLogo.Source = new BitmapImage(new Uri(Program.sysCashBoxScreenParam.EWCodePath, UriKind.RelativeOrAbsolute));
                    BorderEWLogo.Visibility = Visibility.Visible;
                }
                //图片不存在时，显示原来的图片，不隐藏控件
                imgEWLogo.Visibility = Visibility.Visible;
            }
            else
            {
                imgEWLogo.Visibility = Visibility.Collapsed;
                BorderEWLogo.Visibility = Visibility.Collapsed;
            }


            if (CommBusiness.GetPrintSourceQrcode() == "1")
            {

                string FileName = "deputyEvaluateQrcode_" + CommBusiness.GetSID() + ".png";
                // This path is built from the process's current directory, not from the
                // application base directory used for the adverts. The SID in the name keeps one
                // file per SID.
                string QrcodeImages = System.IO.Directory.GetCurrentDirectory() + "/" + FileName;
                if (!System.IO.File.Exists(QrcodeImages))
                {
                    string EvaluateURI = Constants.DeputyEvaluateURI + CommBusiness.GetSID();
                    ImgBusiness imgBusiness = new ImgBusiness();
                    // The QR code is generated and saved only the first time; later loads reuse
                    // the file. The path returned by SaveImg replaces the one built above.
                    QrcodeImages = imgBusiness.SaveImg(imgBusiness.CreateQRCode(EvaluateURI), System.IO.Directory.GetCurrentDirectory(), FileName, false);

                }
                // A blank result from SaveImg leaves the XAML's default image in place.
                if (!string.IsNullOrWhiteSpace(QrcodeImages))
                {
                    imgQrcodeEvaluate.Source = new BitmapImage(new Uri(QrcodeImages, UriKind.RelativeOrAbsolute));
                }

            }


        }
      
        #endregion
    }
}
