/*
 * Identifies a member by face in a camera window: frames from the first video input device reach
 * videoSourcePlayer_NewFrame, which draws guide corners and, when the IsStart gate allows, queues
 * a cloned frame to Detect. The gate is re-armed every 500 ms. Detect sends the frame to the face
 * service, keeps the first face location and calls FindUser, which sets ResultUserID when the best
 * match scores above 90. With liveness checking on, two in-frame captures go to Verify. Once an ID
 * is set and the check passes, frames highlight the face and call SearchMember to fill Member. OK
 * accepts only with a Member, and card entry is a manual alternative.
 */
using BYSoftFace;
using BYSoftFace.Entity;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AForge.Video;
using AForge.Video.DirectShow;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using TelriVo.ViewModels;
using SeviceLayer.InterfaceService;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberFaceDetect.xaml 的交互逻辑
    /// </summary>
    public partial class MemberFaceDetect : BaseWindow
    {
        #region 字段



        /// <summary>
        /// Box of the first face from the latest successful detection. Detect writes it on a pool
        /// thread and each frame reads it. It is replaced only when a detection returns at least
        /// one face.
        /// </summary>
        private FaceLocation location;
        private FilterInfoCollection videoDevices;


        /// <summary>
        /// Detection gate: NewFrame clears it when it queues a frame, and the loop started in
        /// BaseWindow_Loaded sets it again every 500 ms.
        /// </summary>
        private bool IsStart = true;

        /// <summary>
        /// Volatile so the gate loop on its pool thread sees the value set in BaseWindow_Closing
        /// and exits.
        /// </summary>
        private volatile bool IsClosed = false;

        private Bitmap currentImage;

        /// <summary>
        /// True once the liveness check has passed, or at once when that check is switched off; the
        /// face highlight and member lookup wait for it.
        /// </summary>
        private bool IsVerifiy = false;


        private System.Drawing.Color penColor;

        /// <summary>
        /// Holds up to two in-frame captures for the liveness check; reDetectCommand and a failed
        /// check empty it.
        /// </summary>
        private List<Bitmap> VerifyIamges = new List<Bitmap>();

        private bool DoVerifiy = true;

        private MemberInfoModel m_Member = null;
        #endregion

        #region 属性

        /// <summary>
        /// 会员信息
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                // Raises a change notification so bound controls refresh; it is assigned from
                // SearchMember on the capture thread and from card entry.
                m_Member = value;
                this.RaisePropertyChanged("Member");
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 重新检测
        /// </summary>
        public DelegateCommand ReDetectCommand { get; set; }

        /// <summary>
        /// 录入会员卡
        /// </summary>
        public DelegateCommand InputCardCommand { get; set; }

        #endregion

        /// <summary>
        /// Face group passed to the search; it stays empty when the parameterless constructor is
        /// used.
        /// </summary>
        private string GroupID = "";

        /// <summary>
        /// Sets only window options; DataContext, commands and pen color are set only by the group
        /// constructor.
        /// </summary>
        public MemberFaceDetect()
        {
            InitializeComponent();
            IFWinFull = false;

        }

        bool boolFindUser;
        /// <summary>
        /// User ID of the last match scoring above 90; cleared at the start of each search that
        /// gets a response.
        /// </summary>
        public string ResultUserID = "";

        public MemberFaceDetect(string groupID)
        {
            InitializeComponent();
            IFWinFull = false;
            this.DataContext = this;
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(oKCommand);
            this.ReDetectCommand = new DelegateCommand(reDetectCommand);
            this.InputCardCommand = new DelegateCommand(inputCardCommand);

            this.GroupID = groupID;

            // Pen color for the guide corners and the face highlight; the highlight fill uses it
            // at alpha 60.
            penColor = System.Drawing.ColorTranslator.FromHtml("#00767a");
        }



        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //打开摄像机

            try
            {
                // Enumerates DirectShow video input devices; a failure leaves videoDevices null,
                // which the next check reports.
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message);
            }

            // Returning here skips starting the gate loop, so no frame is ever sent to Detect.
            if (videoDevices == null || videoDevices.Count <= 0)
            {
                ShowTips(Constants.VideoDevicesNullWarning);
                return;
            }

            try
            {

                // Uses the first device and its first listed capability as the resolution.
                VideoCaptureDevice _device = new VideoCaptureDevice(videoDevices[0].MonikerString);
                _device.VideoResolution = _device.VideoCapabilities[0];

                this.videoSourcePlayer.NewFrame += videoSourcePlayer_NewFrame;

                this.videoSourcePlayer.VideoSource = _device;
                this.videoSourcePlayer.Start();
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message);
            }


            // Re-arms the detection gate every 500 ms, so at most one frame per interval is sent
            // to Detect. The loop keeps running until the window is closing.
            ThreadPool.QueueUserWorkItem((p) =>
            {

                while (!IsClosed)
                {
                    IsStart = true;
                    Thread.Sleep(500);
                }


            });


            // Opens the gate for the first frame without waiting for the loop's first pass.
            IsStart = true;

            // Opens the second-screen face window only when the deputy screen and its face display
            // are both enabled; NewFrame then feeds it copies.
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.sysCashBoxScreenParam.ShowFaceFlag == "1")
            {
                Program.winFaceOtherShow = new FaceOtherShow();
                Program.winFaceOtherShow.Show();
            }
        }

        /// <summary>
        /// Runs on the capture thread for each frame; drawing on image changes what the player
        /// shows.
        /// </summary>
        private void videoSourcePlayer_NewFrame(object sender, ref Bitmap image)
        {
            try
            {
                if (IsStart)
                {
                    IsStart = false;

                    // A clone is queued because the player owns image, so Detect works on its own
                    // copy.
                    ThreadPool.QueueUserWorkItem(Detect, image.Clone());
                }

                if (location != null)
                {
                    try
                    {
                        int top, left, width, height;

                        left = Convert.ToInt32(location.left);
                        top = Convert.ToInt32(location.top);
                        width = Convert.ToInt32(location.width);
                        height = Convert.ToInt32(location.height);


                        int right = left + width;
                        int bottom = top + height;

                        // A face counts as inside the frame only when its right and bottom edges
                        // lie strictly between 65 and 500. For example, left 100 and width 200
                        // give right 300, which passes, while a right edge of 520 fails.
                        if (right > 65 && right < 500 && bottom > 65 && bottom < 500)
                        {
                            if (CommBusiness.systemParam.MemberFaceVerify == 1)
                            {

                                // Collection stops at two images, so Verify is queued once when
                                // the count reaches two and not again until the list is cleared.
                                if (VerifyIamges.Count < 2)
                                {
                                    VerifyIamges.Add((Bitmap)image.Clone());

                                    if (!IsVerifiy && VerifyIamges.Count >= 2)
                                    {
                                        ThreadPool.QueueUserWorkItem(Verify, null);
                                    }
                                }
                            }
                            else
	                        {
                                // With liveness checking off, any in-frame face counts as
                                // verified.
                                IsVerifiy = true;
		                         
	                        }

                            // Runs on every in-frame frame while a matched ID and a passed check
                            // hold, so the lookup repeats until the ID or the check is reset.
                            if (!string.IsNullOrWhiteSpace(ResultUserID) && this.IsVerifiy)
                            {
                                //画线
                                Graphics g = Graphics.FromImage(image);

                                System.Drawing.Pen p = new System.Drawing.Pen(penColor, 2);
                                SolidBrush b = new SolidBrush(System.Drawing.Color.FromArgb(60, penColor));

                                g.DrawLine(p, new System.Drawing.Point(left - 25, top), new System.Drawing.Point(left + width + 25, top));
                                // Shades a band 118 pixels high from the face's top edge, widened
                                // by 25 pixels on each side; for example, left 100 and width 200
                                // shade x 75 to 325.
                                g.FillRectangle(b, left - 25, top, width + 50, 118);


                                g.Dispose();

                                //当确认唯一人脸后，自动查询
                                SearchMember(ResultUserID);

                            }

                        }
                    }
                    catch (Exception ioeErr)
                    {
                        ShowTips("绘制人脸框异常："+ioeErr.Message);
                    }

                }

                //画角
                System.Drawing.Pen p2 = new System.Drawing.Pen(penColor, 3);
                Graphics g2 = Graphics.FromImage(image);

                // Draws four corner brackets with 45-pixel arms at x 135 and 480 and y 65 and 350,
                // framing where the face should be.
                g2.DrawLine(p2, new System.Drawing.Point(135, 65), new System.Drawing.Point(180, 65));
                g2.DrawLine(p2, new System.Drawing.Point(135, 65), new System.Drawing.Point(135, 110));

                g2.DrawLine(p2, new System.Drawing.Point(135, 350), new System.Drawing.Point(180, 350));
                g2.DrawLine(p2, new System.Drawing.Point(135, 305), new System.Drawing.Point(135, 350));

                g2.DrawLine(p2, new System.Drawing.Point(435, 65), new System.Drawing.Point(480, 65));
                g2.DrawLine(p2, new System.Drawing.Point(480, 65), new System.Drawing.Point(480, 110));

                g2.DrawLine(p2, new System.Drawing.Point(435, 350), new System.Drawing.Point(480, 350));
                g2.DrawLine(p2, new System.Drawing.Point(480, 305), new System.Drawing.Point(480, 350));

                g2.Dispose();


                // Each frame is cloned for the second screen because OtherShowImage disposes its
                // copy after showing it.
                if (Program.winFaceOtherShow != null)
                {
                    ThreadPool.QueueUserWorkItem(OtherShowImage, image.Clone());
                }

            }
            catch (Exception ex)
            {
                ShowTips("捕捉人脸框异常：" + ex.Message);
            }
        }

        //委托调用
        public System.Windows.Media.Imaging.BitmapSource BitmapToBitmapSource(Bitmap bitmap)
        {
            // GetHbitmap creates a GDI bitmap handle, which the finally block releases with
            // DeleteObject whether or not the conversion succeeds.
            var ip = bitmap.GetHbitmap();

            try
            {
                BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero,
                      Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

                return bitmapSource;
            }
            finally
            {
                Win32APIHelper.DeleteObject(ip);
            }
        }

        /// <summary>
        /// 副屏显示
        /// </summary>
        /// <param name="image"></param>
        private void OtherShowImage(object image)
        {
            if (image == null)
            {
                return;
            }

            if (image is Bitmap)
            {
                var img = (System.Drawing.Bitmap)image;
                try
                {
                    // Converts on the UI thread because the target Image control belongs to it;
                    // the clone is disposed after conversion even if the conversion throws.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            Program.winFaceOtherShow.myImage.Source = BitmapToBitmapSource(img);
                        }
                        finally
                        {
                            img.Dispose();
                        }

                    }));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Runs on a pool thread at most once per gate opening; exceptions are swallowed, so a
        /// failed call leaves the shared state as it was.
        /// </summary>
        private void Detect(object image)
        {
            if (image == null)
            {
                return;
            }

            if (image is Bitmap)
            {
                try
                {
                var img = (System.Drawing.Image)image;
                var bytes = this.Bitmap2Bytes((System.Drawing.Bitmap)img);

                currentImage = (Bitmap)img;

                if (bytes != null)
                {
                    var json = FaceService.FaceHelper.Detect(bytes);

                    if (json != null)
                    {

                        JObject jsonAll = json as JObject;

                        // Only error_code "0" is parsed; other codes are shown through
                        // ShowErrorTips.
                        if ("0" == jsonAll["error_code"].ToString())
                        {
                            var fda = JsonConvert.DeserializeObject<FaceDetectInfo>(jsonAll["result"].ToString());

                            if (fda != null && fda.face_num > 0)
                            {
                                // Only the first reported face is tracked, even when several are
                                // found.
                                location = fda.face_list[0].location;

                                // boolFindUser records whether the search matched; FindUser
                                // returns 1 on a match and -1 otherwise.
                                if (FindUser(bytes) > 0)
                                {
                                    boolFindUser = true;
                                    
                                }
                                else
                                {
                                    boolFindUser = false;
                                }
                            }
                        }
                        else
                        {
                            ShowErrorTips(jsonAll);
                        }
                    }
                }
                }
                catch
                {
                }
            }


        }

        /// <summary>
        /// 人脸搜索
        /// </summary>
        /// <param name="img"></param>
        private int FindUser(byte[] img)
        {
            // Searches for the face in GroupID; only the first entry of user_list is read below.
            var result = FaceService.FaceHelper.Search(img, GroupID, null, 1);
            if (result != null)
            {
                // Cleared before parsing so a failed or weak match leaves no earlier ID behind;
                // when the service returns null, the old ID is kept.
                ResultUserID = "";

                var json = result as JObject;

                if (json["error_code"].ToString() == "0")
                {
                    var array = json["result"]["user_list"] as JArray;

                    if (array.Count == 0)
                    {
                        ShowTips(Constants.FaceNotRegister);
                        return -1;
                    }

                    var user = array[0] as JObject;

                    var score = (decimal)user["score"];

                    // Scores must exceed 90: a score of 92.5 sets the ID and returns 1, while
                    // exactly 90 reports the face as not registered and returns -1.
                    if (score > 90)
                    {
                        ShowTips("");
                        ResultUserID = user["user_id"].ToString();
                        return 1;
                    }
                    else
                    {
                        ShowTips(Constants.FaceNotRegister);
                        return -1;
                    }
                }
                else
                {
                    ShowErrorTips(json);
                }
            }
            return -1;
        }

        #region 公共方法
        /// <summary>
        /// Reads error_code and error_msg before switching threads, so a missing key throws on the
        /// caller's thread.
        /// </summary>
        private void ShowErrorTips(JObject obj)
        {
            string errorCode = obj["error_code"].ToString();
            string errorMsg = obj["error_msg"].ToString();

            // Invoke blocks the calling capture or pool thread until the UI thread has set the
            // text.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.txtTips.Text = FaceErrorMsg.Convert(errorCode, errorMsg);
            }));
        }

        /// <summary>
        /// 弹出提示
        /// </summary> 
        /// <param name="text"></param>
        private void ShowTips(string text)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.txtTips.Text = text;
            }));
        }

        /// <summary>
        /// Bitmap 转 byte[]
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public byte[] Bitmap2Bytes(Bitmap bitmap)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Encodes the frame as JPEG; any failure returns null, which Detect treats as
                    // nothing to send.
                    bitmap.Save(stream, ImageFormat.Jpeg);
                    byte[] byteArray = new byte[stream.Length];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(byteArray, 0, Convert.ToInt32(stream.Length));
                    return byteArray;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// BitmapSource 转 byte[]
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public byte[] BitmapSource2Byte(BitmapSource source)
        {
            // Encodes a WPF bitmap as JPEG at quality 100 and returns null on any failure.
            try
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 100;
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Frames.Add(BitmapFrame.Create(source));
                    encoder.Save(stream);
                    byte[] jpg = stream.ToArray();
                    stream.Close();
                    return jpg;
                }
            }
            catch
            {
            }
            return null;
        }

        #endregion

        #region 命令方法

        private void Closecommand(object obj)
        {
            this.Close();
        }

        private void oKCommand(object obj)
        {
            // Acceptance needs a Member from either the face lookup or card entry.
            if (Member == null)
            {
                CMessageBox.Show(Constants.MemberSearchFirst, (int)CMessageBoxImage.Information, "");
                return;
            }
            DialogResult = true;

            this.Close();
        }

        #endregion

        #region 窗口事件
        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Ends the gate loop within one 500 ms sleep.
            IsClosed = true;

            StopVideo();

            if (Program.winFaceOtherShow != null)
            {
                Program.winFaceOtherShow.Close();
            }
        }


        /// <summary>
        /// 停止摄像机
        /// </summary>
        private void StopVideo()
        {
            if (this.videoSourcePlayer != null && this.videoSourcePlayer.IsRunning)
            {
                this.videoSourcePlayer.SignalToStop();
                // WaitForStop blocks until the capture thread ends, so no further NewFrame runs
                // after this; clearing the player lets a second call skip the stop.
                this.videoSourcePlayer.WaitForStop();
                this.videoSourcePlayer = null;
            }
        }
        #endregion

        #region 按钮命令


        /// <summary>
        /// Resets the liveness state, collected images, Member and ResultUserID, so collection and
        /// lookup start over from the next in-frame face.
        /// </summary>
        private void reDetectCommand(object obj)
        {
            IsVerifiy = false;
            VerifyIamges.Clear();
            this.Member = null;
            ResultUserID = "";
        }

        private void inputCardCommand(object obj)
        {
            // Opens the card reader dialog owned by this window; a member it returns is accepted
            // through the OK path, which closes this window.
            MemberRead dialog = new MemberRead(EnumMemberReadType.ENUM_VIP,false,0);
            dialog.Owner = this;

            if (dialog.ShowDialog() == true)
            {
                var vm = dialog.DataContext as MemberReadViewModel;

                if (vm.Member == null)
                {
                    return;
                }
                
                this.Member = vm.Member;
                this.oKCommand(null);
            }
        }

        #endregion

        #region 活体检测


        /// <summary>
        /// Runs on a pool thread with the two collected images; an exception leaves IsVerifiy
        /// unchanged.
        /// </summary>
        private void Verify(object obj)
        {
            try
            {
                IsVerifiy = FaceService.FaceVerify(VerifyIamges);
            }
            catch
            {
            }

            // A failed check with images present shows a tip and resets through reDetectCommand,
            // so two new images are collected.
            if (!this.IsVerifiy && VerifyIamges.Count>=2)
            {
                this.ShowTips("活体检测未通过.");
                this.reDetectCommand(null);
            }
        }

        #endregion

        /// <summary>
        /// 通过 VIPID 搜索会员
        /// </summary>
        /// <param name="vipid"></param>
        private void SearchMember(string vipid)
        {
            // Offline mode reads the member from the local database; online mode asks the member
            // service and clears Member on failure.
            if (!Program.systemParam.IsOnline)
            {
                Member = DBBusiness.memberBusiness.QueryVIP<MemberInfoModel>(vipid);
            }
            else
            {
                 BusunessResult result = DBBusiness.memberBusiness.GetMemberInfo(vipid,0);

                 if (result.Success)
                 {
                     Member = (MemberInfoModel)result.Data;
                 }
                 else
                 {
                     Member = null;
                 }
            }
        }
        
    }
}
