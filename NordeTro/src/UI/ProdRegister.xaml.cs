/*
 * Lets an operator attach up to eight reference photos to one product, from a live camera frame or
 * a picked image file, and walk to the previous or next product in a category list. A photo is
 * uploaded to Aliyun OSS, registered with the dish detection service, and then the returned sign
 * and OSS key are written back through productBusiness. ImageURL is the shared hand-off: capture,
 * file picking and thumbnail clicks set it, and registration reads it. The camera is opened when
 * the window loads and stopped when it closes. productImageList is rebuilt after every
 * registration, deletion or product change.
 */
using Commands = Models.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Models.DBModels;
using AForge.Video.DirectShow;
using System.IO;
using System.Windows.Forms;
using AForge.Controls;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using BYSoftFace.Entity;
using System.ComponentModel;
using NordeTro.CommControls.CMessageBox;
using BYSoftFace;
using System.Collections.ObjectModel;
using System.Threading;
using SeviceLayer;
using System.Drawing;
using System.Windows.Interop;
using System.Drawing.Imaging;


namespace NordeTro.UI
{
    /// <summary>
    /// ProdRegister.xaml 的交互逻辑
    /// </summary>
    public partial class ProdRegister : BaseWindow
    {
        #region 属性
        /// <summary>
        /// Deep copy of the product being edited, so edits never reach the model the caller passed
        /// in.
        /// </summary>
        private t_bi_product_Model m_productInfo;
        public t_bi_product_Model productInfo
        {
            get { return m_productInfo; }
            set
            {
                m_productInfo = value;
                RaisePropertyChanged("productInfo");
            }
        }

        /// <summary>
        /// Always refilled to at least eight entries by GetProductImage; entries with id 0 are
        /// empty slots for the image grid.
        /// </summary>
        private ObservableCollection<t_bi_product_image_Model> m_productImageList = new ObservableCollection<t_bi_product_image_Model>();
        public ObservableCollection<t_bi_product_image_Model> productImageList
        {
            get { return this.m_productImageList; }
            set { this.m_productImageList = value; RaisePropertyChanged("productImageList"); }
        }

        /// <summary>
        /// The image slot chosen in the grid; deleteCommand acts on it. It is reset to the first
        /// slot on every reload.
        /// </summary>
        t_bi_product_image_Model CurrentProdImage;

        public IProductDBBusiness productBusiness = new ProductDBBusiness();
        public IimgBusiness imgBusiness = new ImgBusiness();

        FilterInfoCollection videoDevices;

        /// <summary>
        /// Path or OSS key of the image to register. It holds a local file path after capture or
        /// file picking, and the OSS key after a successful upload.
        /// </summary>
        private string m_ImageURL;
        public string ImageURL
        {
            get { return this.m_ImageURL; }
            set { this.m_ImageURL = value; RaisePropertyChanged("ImageURL"); }
        }
        #endregion

        /// <summary>
        /// prodIndex is the product's position in the list for typeid, which upCommand and
        /// downCommand step through.
        /// </summary>
        public ProdRegister(t_bi_product_Model model, int prodIndex, string typeid)
        {
            InitializeComponent();

            this.ReturnCommand = new Commands.DelegateCommand(this.returnCommand);
            this.PhotoCommand = new Commands.DelegateCommand(this.photoCommand);
            this.RegisterCommand = new Commands.DelegateCommand(this.registerCommand);
            this.LocalRegisterCommand = new Commands.DelegateCommand(this.localRegisterCommand);
            this.UpCommand = new Commands.DelegateCommand(this.upCommand);
            this.DownCommand = new Commands.DelegateCommand(this.downCommand);
            this.DeleteCommand = new Commands.DelegateCommand(this.deleteCommand);

            // The window is its own binding source, so the commands and properties below are bound
            // directly by the XAML.
            this.DataContext = this;
            this.productInfo = ObjectCopierExtensions.DeepClone<t_bi_product_Model>(model);
            this.ImageURL = productInfo.imageurl;
            currentIndex = prodIndex;
            showTypeID = typeid;

            GetProductImage();
        }

        public Commands.DelegateCommand ReturnCommand { get; set; }
        public Commands.DelegateCommand PhotoCommand { get; set; }
        public Commands.DelegateCommand RegisterCommand { get; set; }
        public Commands.DelegateCommand LocalRegisterCommand { get; set; }
        public Commands.DelegateCommand UpCommand { get; set; }
        public Commands.DelegateCommand DownCommand { get; set; }
        public Commands.DelegateCommand DeleteCommand { get; set; }

        /// <summary>
        /// Loads the product's stored images and pads the list with empty models up to eight, so
        /// the grid always shows eight slots. For example, 3 stored images give ii from 4 to 8,
        /// which adds 5 blanks. Nine or more stored images are kept without padding.
        /// </summary>
        private void GetProductImage()
        {
            if (productInfo == null)
            {
                return;
            }
            // Replacing the list goes through the setter, so the grid rebinds to the new
            // collection.
            productImageList = productBusiness.GetProductImage(productInfo.productid);
            if (productImageList.Count < 8)
            {
                for (int ii = productImageList.Count + 1; ii < 9; ii++)
                {
                    productImageList.Add(new t_bi_product_image_Model());
                }
            }
            CurrentProdImage = productImageList[0];
        }


        private void returnCommand(object obj)
        {
            this.Close();
        }

        #region 拍照

        /// <summary>
        /// Grabs the current camera frame, shrinks it to fit 400x320, and saves it as a local jpg
        /// whose path becomes ImageURL. If the player is not running, nothing happens. Both bitmaps
        /// are disposed here because SaveImg only writes them out.
        /// </summary>
        private void photoCommand(object obj)
        {
            if (videoDevices == null || videoDevices.Count <= 0)
            {
                CMessageBox.Show(Constants.VideoDevicesNullWarning, CMessageBoxImage.None);
                return;
            }

            try
            {
                if (videoSourcePlayer.IsRunning)
                {
                    playVoice();

                    Bitmap map = videoSourcePlayer.GetCurrentVideoFrame();
                    Bitmap newMap = resizeImage(map, 400, 320);
                    SaveImg(newMap);

                    map.Dispose();
                    newMap.Dispose();
                }

            }
            catch (Exception ex)
            {
                ShowTips("拍照异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 等比例缩放图片大小
        /// </summary>
        /// <param name="bgimage">原图片</param>
        /// <param name="newWidth">新图的宽</param>
        /// <param name="newHeight">新图的高</param>
        private Bitmap resizeImage(Bitmap bgimage, double newWidth, double newHeight)
        {
            int sourWidth = bgimage.Width;
            int sourHeight = bgimage.Height;
            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
            nPercentW = ((float)newWidth / (float)sourWidth);
            nPercentH = ((float)newHeight / (float)sourHeight);

            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
            }
            else
            {
                nPercent = nPercentW;
            }

            int destWidth = (int)(sourWidth * nPercent);
            int destHeight = (int)(sourHeight * nPercent);


            Bitmap bitMap = new Bitmap(destWidth, destHeight);  //新建个图片对象
            Graphics gdi = Graphics.FromImage(bitMap);   //新建绘图面
            gdi.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            gdi.DrawImage(bgimage, 0, 0, destWidth, destHeight);   //把原图画到新图上

            gdi.Dispose();
            return bitMap;
        }

        /// <summary>
        /// Writes the frame under BaseDirectory\SelfProdImg\ plus the OSS folder, with forward
        /// slashes turned into backslashes. Any file already at that path is replaced.
        /// </summary>
        private void SaveImg(Bitmap bitMap)
        {
            if (bitMap != null)
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory + @"SelfProdImg\" + AliyunOSSService.FOLDER.Replace("/", "\\");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // The name is built from the shop sid, a timestamp and the current time to the
                // second, so repeated captures get distinct files.
                string jpgname = Program.systemParam.sid + CommBusiness.GetTimeStamp() + "SelfProd" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                string filepath = dir + jpgname;
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                bitMap.Save(filepath);
                this.ImageURL = filepath;
            }
        }

        #endregion

        #region 登记

        /// <summary>
        /// Registration needs an online connection and an image. It asks for confirmation first,
        /// then goes through the shared register path.
        /// </summary>
        private void registerCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxImage.None);
                return;
            }

            if (string.IsNullOrWhiteSpace(ImageURL))
            {
                CMessageBox.Show("无图片信息，请拍摄图片", CMessageBoxImage.None);
                return;
            }

            if (CMessageBox.Show("是否登记此图片？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            register(ImageURL);
        }

        /// <summary>
        /// Counts only stored images (id not 0), so the blank padding slots do not count toward the
        /// limit of eight. The upload and detection work runs in the loading dialog's background
        /// worker. The image list is reloaded only when the dialog returns true.
        /// </summary>
        private void register(string imgFile)
        {
            if (productImageList.Where(c => c.id != 0).Count() >= 8)
            {
                CMessageBox.Show("最多只能登记8张图片", CMessageBoxImage.None);
                return;
            }

            var loadingWait = new CommControls.LoadingWait("", false);
            loadingWait.BWAsyn.DoWork += new DoWorkEventHandler(BWAsyn_DoWork);
            loadingWait.RunBWAsyn(imgFile);

            bool? result = loadingWait.ShowDialog();
            if (result == true)
            {
                GetProductImage();
                CMessageBox.ShowOK("登记成功", "", CMessageBoxImage.None);
            }
        }

        /// <summary>
        /// The order matters: upImgToAliyun must succeed first, because it sets ImageURL to the OSS
        /// key that registerToBaidu then saves to the server. Either step failing sets e.Cancel and
        /// stops the chain.
        /// </summary>
        void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            string imgFile = e.Argument.ToString();
            if (upImgToAliyun(imgFile) <= 0)
            {
                CMessageBox.Show("图片未上传至服务器", CMessageBoxImage.None);
                e.Cancel = true;
                return;
            }

            if (registerToBaidu(imgFile) <= 0)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Returns 1 or -1. A local file is copied into SelfProdImg\Up\ and uploaded under the OSS
        /// folder plus a GUID plus the file name. A path that is not a local file but contains the
        /// OSS folder counts as already uploaded and returns 1 without uploading.
        /// </summary>
        private int upImgToAliyun(string imgname)
        {
            if (File.Exists(imgname))
            {
                string pguri = imgname;
                string name = pguri.Substring(pguri.LastIndexOf('\\') + 1);

                string imgDir = AppDomain.CurrentDomain.BaseDirectory + @"SelfProdImg\Up\";
                if (!Directory.Exists(imgDir))
                {
                    Directory.CreateDirectory(imgDir);
                }

                string defaultImg = imgDir + name;
                try
                {
                    // If the copy throws, for example because a file of that name is already in
                    // Up\, the error is only logged. The existence check below then decides
                    // whether to upload.
                    System.IO.File.Copy(pguri, defaultImg);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("registerCommand上传图片复制文件异常:" + ex.Message);
                }
                if (!File.Exists(defaultImg))
                {
                    Log4NetService.NotesToFile("registerCommand未找到要上传的图片" + defaultImg);
                    return -1;
                }

                string OSSFileName = AliyunOSSService.FOLDER + Guid.NewGuid().ToString("N") + name;
                if (AliyunOSSService.UpLoadFileWithMD5(defaultImg, OSSFileName))
                {
                    try
                    {
                        File.Delete(defaultImg);
                    }
                    catch { }

                    // ImageURL now holds the OSS key, which UpdateSelfImageURLSign later stores
                    // for the product.
                    this.ImageURL = OSSFileName;
                    List<t_bi_product_Model> pList = new List<t_bi_product_Model>();
                    pList.Add(productInfo);
                    imgBusiness.DownProductImage(pList);

                    return 1;
                }
            }
            else
            {
                if (imgname.IndexOf(AliyunOSSService.FOLDER) >= 0)
                {
                    return 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns 1 or -1. An OSS key is first downloaded to a local file, because dishAdd is
        /// given a local image path. Error code 216681 is accepted the same as 0. The cont_sign
        /// that is returned is saved with the product id and ImageURL, so deleteCommand can later
        /// remove the entry.
        /// </summary>
        private int registerToBaidu(string imgname)
        {
            var prodBriefInfo = new dishBriefInfo
            {
                productid = productInfo.productid,
                code = productInfo.code,
                barcode = productInfo.barcode,
                name = productInfo.name
            };
            if (imgname.IndexOf(AliyunOSSService.FOLDER) >= 0)
            {
                imgname = this.imgBusiness.DownSelfProductOrgImage(imgname);
                if (string.IsNullOrWhiteSpace(imgname) || !File.Exists(imgname))
                {
                    CMessageBox.Show("读取网络图片失败", CMessageBoxImage.None);
                    return -1;
                }
            }
            if (!File.Exists(imgname))
            {
                CMessageBox.Show("图片地址无效\r\n" + imgname, CMessageBoxImage.None);
                return -1;
            }

            dishAddResult result = ByDishDetectService.dishAdd(prodBriefInfo, imgname);
            if (result.error_code != 0 && result.error_code != 216681)
            {
                CMessageBox.Show("登记失败\r\n" + result.error_msg, CMessageBoxImage.None);
                return -1;
            }

            BusunessResult updateResult = productBusiness.UpdateSelfImageURLSign(this.productInfo.productid, this.ImageURL, result.cont_sign);
            if (!updateResult.Success)
            {
                CMessageBox.Show("登记后更新服务器数据失败\r\n" + updateResult.Message, CMessageBoxImage.None);
                return -1;
            }

            return 1;
        }

        #endregion

        #region 本地登记

        /// <summary>
        /// Same flow as registerCommand, but the image comes from a single png or jpg file the user
        /// picks. There is no confirmation prompt, and the picked path becomes ImageURL before it
        /// is registered.
        /// </summary>
        private void localRegisterCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxImage.None);
                return;
            }

            Microsoft.Win32.OpenFileDialog openFile = new Microsoft.Win32.OpenFileDialog();
            openFile.Multiselect = false;
            openFile.Title = "请选择商品图片";
            openFile.Filter = "导入文件(*.png;*.jpg)|*.png;*.jpg";
            if (openFile.ShowDialog() != true) return;

            this.ImageURL = openFile.FileName;
            register(openFile.FileName);
        }
        #endregion

        #region 拍照预览
        /// <summary>
        /// Opens the first video input device at its first listed resolution and starts the preview
        /// player. If no device is found, indexing the device list throws, and that error is caught
        /// here.
        /// </summary>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message);
            }

            if (this.videoDevices == null || this.videoDevices.Count <= 0)
            {
                ShowTips(Constants.VideoDevicesNullWarning);
            }

            try
            {
                var videoSource = new VideoCaptureDevice(videoDevices[0].MonikerString);
                videoSource.VideoResolution = videoSource.VideoCapabilities[0];

                videoSourcePlayer.NewFrame += new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                videoSourcePlayer.VideoSource = videoSource;
                videoSourcePlayer.Start();
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message);
            }
        }

        private void videoSourcePlayer_NewFrame(object sender, ref Bitmap image)
        {
        }

        private void ShowTips(string text)
        {
        }
        #endregion

        #region 拍照声音
        /// <summary>
        /// Plays photo.wav on a background thread if the file exists. Playback errors are
        /// swallowed, so a missing or broken sound never blocks the capture.
        /// </summary>
        private void playVoice()
        {
            string PlayVoiceName = AppDomain.CurrentDomain.BaseDirectory + "photo.wav";
            if (File.Exists(PlayVoiceName))
            {
                Thread th = new Thread(() =>
                {
                    try
                    {
                        System.Media.SoundPlayer player = new System.Media.SoundPlayer(PlayVoiceName);
                        player.Play();
                    }
                    catch { }
                });
                th.IsBackground = true;
                th.Start();
            }
        }
        #endregion

        #region 关闭Videosource
        /// <summary>
        /// Stops the camera before the window closes, so the capture device is not left running.
        /// </summary>
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            StopVideo();

        }

        /// <summary>
        /// Signals the player, then waits for it, so the device thread has ended before the player
        /// is dropped. A player that is not running is left as it is.
        /// </summary>
        private void StopVideo()
        {
            if (videoSourcePlayer != null)
            {
                if (videoSourcePlayer.IsRunning)
                {
                    videoSourcePlayer.SignalToStop();
                    videoSourcePlayer.WaitForStop();
                    videoSourcePlayer = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// currentIndex is the product's position in the list for showTypeID; upCommand treats 1 as
        /// the first position.
        /// </summary>
        private int currentIndex = 0;
        private string showTypeID = "";
        /// <summary>
        /// Moves to the previous position. For example, currentIndex 3 queries position 2, passing
        /// 1 as the last argument, and takes the first returned product. An empty result leaves
        /// everything unchanged, and at position 1 or lower the user is told it is the first
        /// product.
        /// </summary>
        private void upCommand(object obj)
        {
            //上移
            int prodIndex = this.currentIndex;
            if (this.currentIndex > 1)
            {
                prodIndex--;

                List<t_bi_product_Model> list = productBusiness.GetProductList(showTypeID, "", prodIndex, 1);
                if (list.Count <= 0)
                {
                    return;
                }
                this.currentIndex = prodIndex;
                productInfo = ObjectCopierExtensions.DeepClone<t_bi_product_Model>(list[0]);
                this.ImageURL = productInfo.imageurl;
                GetProductImage();
            }
            else
            {
                CMessageBox.Show("当前为第一个商品", CMessageBoxImage.None);
            }
        }

        /// <summary>
        /// Moves to the next position. An empty result is read as the end of the list, and the
        /// current product and index stay as they were.
        /// </summary>
        private void downCommand(object obj)
        {
            //下移
            int prodIndex = this.currentIndex;
            prodIndex++;
            List<t_bi_product_Model> list = productBusiness.GetProductList(showTypeID, "", prodIndex, 1);
            if (list.Count <= 0)
            {
                CMessageBox.Show("当前为最后一个商品", CMessageBoxImage.None);
                return;
            }
            this.currentIndex = prodIndex;
            productInfo = ObjectCopierExtensions.DeepClone<t_bi_product_Model>(list[0]);
            this.ImageURL = productInfo.imageurl;
            GetProductImage();
        }

        /// <summary>
        /// Only a stored image (id not 0) can be deleted. If it has a detection sign, that entry is
        /// removed first, and code 216680 is accepted the same as 0. The server record is deleted
        /// only after that succeeds, then the list is reloaded.
        /// </summary>
        private void deleteCommand(object obj)
        {
            if (CurrentProdImage == null || CurrentProdImage.id == 0)
            {
                CMessageBox.Show("请选择要删除的图片", CMessageBoxImage.None);
                return;
            }
            if (CMessageBox.Show("是否删除此图片？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(CurrentProdImage.congsign))
            {
                var result = ByDishDetectService.dishDelete("", CurrentProdImage.congsign);
                if (result.error_code != 0 && result.error_code != 216680)
                {
                    CMessageBox.Show("删除失败\r\n" + result.error_msg, CMessageBoxImage.None);
                    return;
                }
            }

            var result2 = this.productBusiness.DeleteSelfImageURLSign(CurrentProdImage.id.ToString());
            if (!result2.Success)
            {
                CMessageBox.Show("删除图片失败\r\n" + result2.Message, CMessageBoxImage.None);
                return;
            }

            CMessageBox.ShowOK("删除成功", "", CMessageBoxImage.None);
            this.GetProductImage();
        }

        /// <summary>
        /// Each grid button is bound to one image model. Clicking it moves the IsSelected flag from
        /// the previous choice to this item, and shows the item's image through ImageURL.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var btn = (System.Windows.Controls.Button)sender;
            if (btn != null)
            {
                var item = (t_bi_product_image_Model)btn.DataContext;
                if (item != null)
                {
                    if (this.CurrentProdImage != null)
                    {
                        this.CurrentProdImage.IsSelected = false;
                    }
                    item.IsSelected = true;
                    this.CurrentProdImage = item;
                    this.ImageURL = this.CurrentProdImage.imageurl;
                }
            }
        }
    }
}
