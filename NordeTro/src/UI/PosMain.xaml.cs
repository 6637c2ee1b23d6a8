/*
 * Runs the sale window: a scanned barcode, or a camera frame matched against registered dishes,
 * becomes order lines through PosMainViewModel. The view model's add, remove and clear events keep
 * OrderPanel in step with detailList. When the automatic product setting is on, IsStart lets one
 * camera frame at a time through to Detect, and a background countdown sets it again at 3 seconds.
 * A match sets the countdown to zero and plays a sound, and the two buttons reset either the order
 * or the countdown. Closing the window stops the camera and the countdown loop.
 */
using AForge.Controls;
using AForge.Video.DirectShow;
using NordeTro.ViewModels;
using BYSoftFace;
using BYSoftFace.Entity;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NordeTro.UI
{
    /// <summary>
    /// Interaction logic for PosMain.xaml
    /// </summary>
    public partial class PosMain : BaseWindow
    {
        /// <summary>
        /// Set by InitVedio; stays null if listing the capture devices throws.
        /// </summary>
        FilterInfoCollection videoDevices;//摄像头控制
        /// <summary>
        /// Holds the order state; its events drive the panel methods below, so it is created and
        /// wired up before the window loads.
        /// </summary>
        PosMainViewModel vm;

        /// <summary>
        /// Gate for frame capture: while true, the next camera frame goes to Detect. It is cleared
        /// for each captured frame and set again when the countdown reaches 3.
        /// </summary>
        bool IsStart = true;
        /// <summary>
        /// Once either button has been pressed, a frame that finds no dish also plays the failure
        /// sound.
        /// </summary>
        bool IsStartByHand = false;//允许手动
        /// <summary>
        /// Written on the UI thread by StopVideo and read by the countdown thread, hence volatile.
        /// </summary>
        volatile bool isCountdownStopped = false;
        /// <summary>
        /// Seconds left in the countdown; Detect sets it to 0 on a match, and the buttons set it
        /// back to 5.
        /// </summary>
        int detectCounter = 5;

        public PosMain(MemberInfoModel member)
        {
            InitializeComponent();
            this.vm = new PosMainViewModel(Close, OkClose, member);
            vm.PanelAddDetal += AddDetailPanel;
            vm.PanelClear += PanelClear;
            vm.PanelRemoveDetail += RemoveDetailPanel;
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(PosMain_Loaded);
        }

        private void PosMain_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty order offers bag selection first, but only when at least one bag size is
            // configured.
            if (vm.detailList == null || vm.detailList.Count() <= 0 )
            {
                if (!string.IsNullOrWhiteSpace(Program.systemParam.Smallbag) || !string.IsNullOrWhiteSpace(Program.systemParam.Mediumbag)
                    || !string.IsNullOrWhiteSpace(Program.systemParam.Largebag))
                {
                    SelectBag select = new SelectBag();
                    var result = select.ShowDialog();//弹出层
                    if (result == true)
                    {
                        if (select.CurrentBag != null)
                        {
                            // The chosen bag's selection flag is cleared before it is added as a
                            // line; a null bag is still passed to AddDetailModel.
                            select.CurrentBag.IsSelected = false;
                        }
                        vm.AddDetailModel(select.CurrentBag, null);
                    }
                }
            }
            if (vm.detailList != null)
            {
                // Panels are rebuilt for the existing lines, except bag lines (non-blank bagtype),
                // which get no panel here.
                foreach (t_sale_detail_Model item in vm.detailList)
                {
                    if (!string.IsNullOrWhiteSpace(item.bagtype))
                    {
                        continue;
                    }
                    AddDetailPanel(item);
                }
            }
            // The camera and countdown start only when the automatic product setting equals "1";
            // otherwise only barcode input is used.
            if (CommBusiness.GetSelfProductAutoModel() == "1")
            {
                InitVedio();
            }
        }

        /// <summary>
        /// 扫描器扫描键盘事件
        /// </summary>
        /// <param name="e"></param>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            txtInput.Focus();
            // A scanner sends digits and then Enter: the digits build up in InputCode, and Enter
            // submits the whole code. Errors from CalulateBarcode are swallowed and the buffer is
            // cleared either way, so a bad scan leaves no digits behind for the next one.
            if (e.Key == Key.Enter)
            {
                try
                {
                    vm.CalulateBarcode(vm.InputCode);
                }
                catch { }
                vm.InputCode = "";
                return;
            }
            switch (e.Key)
            {
                case Key.D0:
                case Key.NumPad0:
                    vm.InputCode += "0";
                    break;
                case Key.D1:
                case Key.NumPad1:
                    vm.InputCode += "1";
                    break;
                case Key.D2:
                case Key.NumPad2:
                    vm.InputCode += "2";
                    break;
                case Key.D3:
                case Key.NumPad3:
                    vm.InputCode += "3";
                    break;
                case Key.D4:
                case Key.NumPad4:
                    vm.InputCode += "4";
                    break;
                case Key.D5:
                case Key.NumPad5:
                    vm.InputCode += "5";
                    break;
                case Key.D6:
                case Key.NumPad6:
                    vm.InputCode += "6";
                    break;
                case Key.D7:
                case Key.NumPad7:
                    vm.InputCode += "7";
                    break;
                case Key.D8:
                case Key.NumPad8:
                    vm.InputCode += "8";
                    break;
                case Key.D9:
                case Key.NumPad9:
                    vm.InputCode += "9";
                    break;
                // Any non-digit key is ignored and leaves the buffer unchanged.
                default:
                    return;
            }
        }

        private void AddDetailPanel(t_sale_detail_Model model)
        {
            // BeginInvoke queues the work on the UI thread, so this handler can be raised from any
            // thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                UserControl uc = new UserControl();
                // Each panel's Content is the detail model itself; the click handler reads it back
                // from there, and the template's buttons see it as their DataContext.
                uc.Content = model;
                uc.ContentTemplate = (DataTemplate)FindResource("listboxTemplate");
                uc.MouseLeftButtonUp += BillItem_MouseLeftButtonUp;
                OrderPanel.Children.Add(uc);
                t_sale_detail_Model item = vm.detailList.LastOrDefault();
                if (item != null)
                {
                    // Scrolls to the new line's share of the list: with index 3 of 4 lines and an
                    // extent of 400, the offset is 400 * 2 / 4 = 200.
                    var current = (double)(model.index - 1) / vm.detailList.Count;
                    var h = OrderScrollViewer.ExtentHeight;
                    OrderScrollViewer.ScrollToVerticalOffset(h * current);
                }
            }));
        }

        /// <summary>
        /// 选择订单事件
        /// </summary>
        private void BillItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only one line is selected at a time: the old one is cleared before the clicked
            // panel's model becomes CurrentDetail.
            if (vm.CurrentDetail != null)
            {
                vm.CurrentDetail.IsSelected = false;
            }
            vm.CurrentDetail = (t_sale_detail_Model)((UserControl)sender).Content;
            if (vm.CurrentDetail != null)
            {
                vm.CurrentDetail.IsSelected = true;
            }
        }

        private void PanelClear()
        {
            OrderPanel.Children.Clear();
        }

        private void RemoveDetailPanel(t_sale_detail_Model model)
        {
            if (model != null)
            {
                // OrderPanel's children must be in the same order as detailList, and this must run
                // while the model is still in the list; otherwise IndexOf returns -1 and RemoveAt
                // throws.
                int index = vm.detailList.IndexOf(model);
                OrderPanel.Children.RemoveAt(index);
                t_sale_detail_Model item = vm.detailList.LastOrDefault();
                if (item != null)
                {
                    // Same scroll rule as AddDetailPanel, using the removed line's index against
                    // the current count.
                    var current = (double)(model.index - 1) / vm.detailList.Count;
                    var h = OrderScrollViewer.ExtentHeight;
                    OrderScrollViewer.ScrollToVerticalOffset(h * current);
                }
            }
        }

        /// <summary>
        /// 订单数量标签被鼠标左键点击事件
        /// </summary>
        public void Qty_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            vm.DetailQtyEdit();
        }
        /// <summary>
        /// 菜单删除菜品按钮事件(创建菜单的父级背景模板)
        /// </summary>
        public void ButtonDel_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            Button bt = (Button)sender;
            if (bt == null)
            {
                return;
            }
            // The model comes from the button's DataContext, the line it was drawn for, not from
            // CurrentDetail; the add and subtract buttons below look it up the same way.
            t_sale_detail_Model model = (t_sale_detail_Model)bt.DataContext;
            if (model != null)
            {
                vm.DetailDelete(model);
            }
        }

        /// <summary>
        /// 菜单减少一个菜品按钮事件(创建菜单的父级背景模板)
        /// </summary>
        public void ButtonSub_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            Button bt = (Button)sender;
            if (bt == null)
            {
                return;
            }
            t_sale_detail_Model model = (t_sale_detail_Model)bt.DataContext;
            if (model != null)
            {
                vm.DetailQtySub(model);
            }
        }
        /// <summary>
        /// 菜单添加一个菜品按钮事件就是(创建菜单的父级背景模板)
        /// </summary>
        public void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            Button bt = (Button)sender;
            if (bt == null)
            {
                return;
            }
            t_sale_detail_Model model = (t_sale_detail_Model)bt.DataContext;
            if (model != null)
            {
                vm.DetailQtyAdd(model);
            }
        }

        /// <summary>
        /// 初始化視頻
        /// </summary>
        private void InitVedio()
        {
            try
            {
                // If listing the devices fails, videoDevices stays null and only a tip is shown;
                // the method carries on.
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            }
            catch (Exception ee)
            {
                this.vm.ShowTips("摄像头异常：" + ee.Message, "");
            }
            // A missing device only warns here; videoDevices[0] then throws in the next try, and
            // that message is shown as a tip as well.
            if (videoDevices == null || videoDevices.Count <= 0)
            {
                this.vm.ShowTips(Constants.VideoDevicesNullWarning, "");
            }
            try
            {
                // Uses the first capture device at its first listed resolution.
                VideoCaptureDevice videocaptureDevice = new VideoCaptureDevice(videoDevices[0].MonikerString);
                videocaptureDevice.VideoResolution = videocaptureDevice.VideoCapabilities[0];//设置分辨率
                // Frames arrive on the capture thread through videoSourcePlayer_NewFrame.
                videoSourcePlayer.NewFrame += new VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                videoSourcePlayer.VideoSource = videocaptureDevice;
                videoSourcePlayer.Start();
            }
            catch (Exception ee)
            {
                this.vm.ShowTips("摄像头异常：" + ee.Message, "");
            }
            // Runs until the window closes and ticks once a second. Starting from 5, "5S" and
            // "4S" ask for a tray, "3S" re-arms capture, and "2S" and "1S" follow. After that the
            // end tip repeats every second until the counter is reset. Thread-pool threads are
            // background threads, so this loop does not keep the process alive.
            ThreadPool.QueueUserWorkItem((p) =>
            {
                while (!isCountdownStopped)
                {
                    if (detectCounter > 0)
                    {
                        if (detectCounter <= 3)
                        {
                            this.vm.ShowTips("识别中，请稍等", detectCounter.ToString()+"S");
                            if (detectCounter == 3)
                            {
                                IsStart = true;
                            }
                        }
                        else
                        {
                            this.vm.ShowTips("请在时间内放入新盘", detectCounter.ToString() + "S");
                        }
                        detectCounter--;
                    }
                    Thread.Sleep(1000);
                    if (detectCounter <= 0)
                    {
                        this.vm.ShowTips("识别结束", "");
                    }
                }
            });
            // Arms capture so that the first frame after start-up goes to Detect.
            IsStart = true;
        }

        /// <summary>
        /// 鏡頭幕布監控
        /// </summary>
        private void videoSourcePlayer_NewFrame(object sender, ref Bitmap image)
        {
            try
            {
                // Only one frame is analysed at a time: the flag is cleared before queuing and is
                // set again only by the countdown.
                if (IsStart == true)
                {
                    IsStart = false;
                    // The handler's bitmap belongs to the player, so a clone is passed to the
                    // thread-pool thread.
                    ThreadPool.QueueUserWorkItem(Detect, image.Clone());
                }
            }
            catch (Exception ee)
            {
                Log4NetService.NotesToFile("捕捉菜品异常：" + ee.ToString());
            }
        }

        private void Detect(object image)
        {
            // Runs on a thread-pool thread with the cloned frame; anything other than a Bitmap is
            // ignored.
            if (image == null)
            {
                return;
            }
            if (image is Bitmap)
            {
                try
                {
                    Bitmap bmp = (Bitmap)image;
                    //识别菜品
                    byte[] bytes = Bitmap2Bytes(bmp);
                    if (bytes != null)
                    {
                        // The JPEG bytes go to the dish search; each result is one recognised item
                        // with its candidate dishes.
                        DishDetectInfo di = ByDishDetectService.dishSearch(bytes);
                        if (di != null && di.result_num > 0)
                        {
                            int successCount = 0;
                            foreach (DishDetectInfoResult item in di.result)
                            {
                                t_bi_product_Model tbpm = null;
                                // Candidates are tried in order: the first whose brief JSON gives
                                // a productid that QueryProduct finds is used, and the rest are
                                // skipped.
                                foreach (DishInfo info in item.dishes)
                                {
                                    if (!string.IsNullOrWhiteSpace(info.brief))
                                    {
                                        dishBriefInfo dbf = JsonConvert.DeserializeObject<dishBriefInfo>(info.brief);
                                        if (dbf != null)
                                        {
                                            tbpm = DBBusiness.ProductBusiness.QueryProduct(dbf.productid);
                                            if (tbpm != null)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (tbpm != null)
                                {
                                    // Each matched item is handed to the view model and sets the
                                    // countdown to zero, which ends the current recognition round.
                                    vm.Prodctcommand(tbpm); 
                                    detectCounter = 0;
                                    successCount++;
                                }
                            }
                            // The success sound plays only if every result matched a product; for
                            // example, 2 matches out of 3 results play the failure sound.
                            if (successCount == di.result_num)
                            {
                                playVoice(true);
                            }
                            else
                            {
                                playVoice(false);
                            }
                        }
                        else
                        {
                            // With no result the tip is shown through the dispatcher, and the
                            // failure sound plays only after a manual restart.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.vm.ShowTips("识别失败，请检查是否登记成功", "");
                            }));
                            if (IsStartByHand)
                            {
                                playVoice(false);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public byte[] Bitmap2Bytes(Bitmap bitmap)
        {
            // Encodes the frame as JPEG and copies the whole stream into an array; any failure
            // returns null, which Detect treats as nothing to search.
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    byte[] Bytes = new byte[ms.Length];
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.Read(Bytes, 0, Convert.ToInt32(ms.Length));
                    return Bytes;
                }
            }
            catch { }
            return null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clears the order lines, their panels and the totals, then restarts the countdown at
            // 5 for a new tray.
            vm.detailList.Clear();
            this.PanelClear();
            vm.CalulateMasterTotal();

            detectCounter = 5;
            IsStartByHand = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Restarts the countdown only after it has ended; a press during a running countdown
            // only turns on manual mode.
            IsStartByHand = true;
            if (detectCounter > 0)
            {
                return;
            }
            detectCounter = 5;

        }

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            StopVideo();
        }

        /// <summary>
        /// 释放摄像头资源
        /// </summary>
        private void StopVideo()
        {
            // WaitForStop blocks until the capture thread ends, and clearing the field makes a
            // second call do nothing. The countdown thread is told to end as well.
            isCountdownStopped = true;
            if (videoSourcePlayer != null && videoSourcePlayer.IsRunning)
            {
                videoSourcePlayer.SignalToStop();
                videoSourcePlayer.WaitForStop();
                videoSourcePlayer = null;
            }
        }

        /// <summary>
        /// 音乐播放
        /// </summary>
        private void playVoice(bool success)
        {
            Thread myThread;
            string PlayVoiceName = "";
            // Picks dishOK.wav or dishFail.wav from the application folder; if the file is
            // missing, nothing plays.
            if (success)
            {
                PlayVoiceName = AppDomain.CurrentDomain.BaseDirectory + "dishOK.wav";
            }
            else
            {
                PlayVoiceName = AppDomain.CurrentDomain.BaseDirectory + "dishFail.wav";
            }
            if (File.Exists(PlayVoiceName))
            {
                // Playback runs on a background thread and any error is swallowed, so a sound
                // problem does not reach recognition.
                myThread = new Thread(new ThreadStart(delegate
                {
                    try
                    {
                        SoundPlayer player = new SoundPlayer(PlayVoiceName);
                        player.Play();
                    }
                    catch { }
                }));
                myThread.IsBackground = true;
                myThread.Start();
            }
        }

        private void btnPageUp_Click(object sender, RoutedEventArgs e)
        {
            // Moves up by one visible page; btnPageDown_Click moves down by the same amount.
            var current = OrderScrollViewer.VerticalOffset;
            var viewport = OrderScrollViewer.ViewportHeight;
            OrderScrollViewer.ScrollToVerticalOffset(current - viewport);
        }

        private void btnPageDown_Click(object sender, RoutedEventArgs e)
        {
            var current = OrderScrollViewer.VerticalOffset;
            var viewport = OrderScrollViewer.ViewportHeight;
            OrderScrollViewer.ScrollToVerticalOffset(current + viewport);
        }
    }
}
