/*
 * Drives a member face-registration window. On load it opens the first video input device, and
 * each frame from the player gets fixed guide corners drawn on it, plus a highlight band once a
 * face location is known. The IsStart flag lets the frame handler queue roughly one background
 * detection per 500 ms tick. Detection stores the face location and image, then searches the group
 * to report whether the face is already registered. The OK command runs Register: a liveness check
 * on collected frames (when enabled), a duplicate search, adding the user, then cropping, saving
 * and uploading a head image whose key is written to the member. Closing stops the re-arm loop and
 * the video, and closes the secondary-screen window.
 */
using AForge.Video.DirectShow;
using TelriVo.CommControls.CMessageBox;
using BYSoftFace;
using BYSoftFace.Entity;
using ComBusinessLayer.BaseBusiness;
using Microsoft.Win32;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using FaceService = TelriVo.FaceService;
using static TelriVo.FaceService;
using Commands = Models.Commands;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberFaceRegister.xaml 的交互逻辑
    /// </summary>
    public partial class MemberFaceRegister
    {
        /// <summary>
        /// Bound through DataContext, which only the two-argument constructor sets; the
        /// parameterless constructor leaves both commands null.
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }
        public Commands.DelegateCommand OKCommand { get; set; }
        //人脸库
        private string GroupID = "";
        //用户信息
        private string UserID = "";
        //摄像头位置
        private BYSoftFace.Entity.FaceLocation location;
        //摄像头信息
        private AForge.Video.DirectShow.FilterInfoCollection videoDevices;
        /// <summary>
        /// Detection gate: the frame handler clears it when it queues a detection, and a pool loop
        /// started on load sets it again every 500 ms.
        /// </summary>
        private bool IsStart = true;
        //捕捉的头像
        private Bitmap currentImage;
        //绘制颜色
        private Color penColor;
        //活检照片
        private List<Bitmap> VerifyIamges = new List<Bitmap> ();
        //会员信息
        private MemberInfoModel Member = null;
        //窗体关闭标志
        private volatile bool isClosing = false;

        /// <summary>
        /// Builds only the XAML part; group, member, pen colour and commands are filled in by the
        /// two-argument constructor, which chains here first.
        /// </summary>
        public MemberFaceRegister()
		{
			this.InitializeComponent();
            this.IFWinFull = false;
        }

        /// <summary>
        /// member must not be null, since its vipid is read at once as the face user id; groupID is
        /// the face library searched and added to.
        /// </summary>
        public MemberFaceRegister(string groupID,MemberInfoModel member):this ()
        {
            DataContext = this;
            CloseCommand = new Commands.DelegateCommand(Closecommand);
            OKCommand = new Commands.DelegateCommand(oKCommand);
            this.GroupID = groupID;
            this.UserID = member.vipid;
            // The same colour draws the guide corners, the face line and, with alpha 60, the
            // translucent face band.
            penColor = ColorTranslator.FromHtml("#00767a");
            Member = member;
        }


        //加载窗体
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A failure to enumerate cameras is only shown in txtTips; loading goes on.
            try
            {
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message );
            }
            
            if (videoDevices == null || videoDevices.Count <= 0)
            {
                ShowTips(Constants.VideoDevicesNullWarning);
            }

            try
            {
                // Uses the first enumerated device at its first listed capability.
                var device = new VideoCaptureDevice(videoDevices[0].MonikerString);
                device.VideoResolution = device.VideoCapabilities[0];
                ///视频事件
                videoSourcePlayer.NewFrame += new AForge.Controls.VideoSourcePlayer.NewFrameHandler(videoSourcePlayer_NewFrame);
                // From here frames arrive through NewFrame, which draws on each frame before the
                // player shows it.
                videoSourcePlayer.VideoSource = device;
                videoSourcePlayer.Start();
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" +  ex.Message);
            }

            //睡眠启动控制
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                // Runs on a pool thread until BaseWindow_Closing sets the volatile isClosing; each
                // pass re-arms detection and sleeps 500 ms.
                while (!isClosing)
                {
                    IsStart = true;
                    System.Threading.Thread.Sleep(500);
                }
            });

            IsStart = true;

            // The secondary screen gets a live mirror only when both flags are set; the frame
            // handler checks Program.winFaceOtherShow to decide whether to feed it.
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.sysCashBoxScreenParam.ShowFaceFlag == "1")
            {
                Program.winFaceOtherShow = new FaceOtherShow();
                Program.winFaceOtherShow.Show();
            }
        }

        //解码人相信息
        void videoSourcePlayer_NewFrame(object sender, ref Bitmap image)
        {
            try
            {
                if (IsStart)
                {
                    // Clearing the flag before queuing means later frames skip detection until the
                    // pool loop re-arms it; Detect receives a clone, so the drawing below does not
                    // touch the detected image.
                    IsStart = false;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Detect), image.Clone());
                }
                // location is written by Detect on a pool thread and keeps the last detected face
                // until the next successful detection.
                if (location != null)
                {
                    try
                    {
                        int left = Convert.ToInt32(location.left);
                        int top = Convert.ToInt32(location.top);
                        int w = Convert.ToInt32(location.width);
                        int h = Convert.ToInt32(location.height);
                        // Example: left 200, top 100, width 150, height 150 gives right 350 and
                        // bottom 250, inside both ranges, so the band is drawn.
                        int right = left + w;
                        int bottom = top + h;
                        // Only a face whose bottom-right corner lies in this window counts; the
                        // window roughly surrounds the guide box drawn below (x 165–425, y
                        // 65–310).
                        if (right > 65 && right < 450 && bottom > 65 && bottom < 400)
                        {
                            // With liveness checking on, the first two qualifying frames are kept
                            // as clones for Verify; further frames are ignored until Verify clears
                            // the list.
                            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.MemberFaceVerify == 1 && VerifyIamges.Count < 2)
                            {
                                VerifyIamges.Add((Bitmap)image.Clone());
                            }
                            Graphics g = Graphics.FromImage(image);
                            Pen pen = new Pen(penColor, 2);
                            Brush brush = new SolidBrush(Color.FromArgb(60, penColor));
                            // The line spans the face top widened by 25 px on each side; the band
                            // below it covers that width and is 100 px tall.
                            g.DrawLine(pen, new System.Drawing.Point(left - 25, top), new System.Drawing.Point(left + w + 25, top));
                            g.FillRectangle(brush, left - 25, top, w + 50, 100);
                            g.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowTips("绘制人脸框异常：" + ex.Message);
                    }

                }

                // Fixed corner brackets frame the box from (165,65) to (425,310); horizontal arms
                // are 45 px, vertical arms 45 px at the top and 40 px at the bottom.
                Pen pen1 = new Pen(penColor, 2);
                Graphics g1 = Graphics.FromImage(image);
                //左上角   
                g1.DrawLine(pen1, new System.Drawing.Point(165, 65), new System.Drawing.Point(210, 65));
                g1.DrawLine(pen1, new System.Drawing.Point(165, 65), new System.Drawing.Point(165, 110));
                //左下角
                g1.DrawLine(pen1, new System.Drawing.Point(165, 310), new System.Drawing.Point(210, 310));
                g1.DrawLine(pen1, new System.Drawing.Point(165, 270), new System.Drawing.Point(165, 310));
                //右上角
                g1.DrawLine(pen1, new System.Drawing.Point(380, 65), new System.Drawing.Point(425, 65));
                g1.DrawLine(pen1, new System.Drawing.Point(425, 65), new System.Drawing.Point(425, 110));
                //右下角
                g1.DrawLine(pen1, new System.Drawing.Point(380, 310), new System.Drawing.Point(425, 310));
                g1.DrawLine(pen1, new System.Drawing.Point(425, 270), new System.Drawing.Point(425, 310));

                g1.Dispose();

                if (Program.winFaceOtherShow != null)
                {
                    // A separate clone goes to OtherShowImage, which disposes it after conversion
                    // on the UI thread.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(OtherShowImage), image.Clone());
                }

            }
            catch (Exception ex)
            {
                ShowTips("捕捉人脸框异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Converts through a GDI HBITMAP; the finally block deletes that handle even if the
        /// conversion throws.
        /// </summary>
        public BitmapSource BitmapToBitmapSource(Bitmap bitmap)
        {
            IntPtr pHBitmap = bitmap.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(pHBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                SeviceLayer.InterfaceService.Win32APIHelper.DeleteObject(pHBitmap);
            }
        }

        /// <summary>
        /// Called on a pool thread; the image is marshalled to the dispatcher asynchronously and
        /// disposed there after conversion. Anything other than a Bitmap is ignored.
        /// </summary>
        private void OtherShowImage(object image)
        {
            if (image == null)
            {
                return;
            }
            if (image is System.Drawing.Bitmap)
            {
                var img = (System.Drawing.Bitmap)image;
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            Program.winFaceOtherShow.myImage.Source = BitmapToBitmapSource(img);
                        }
                        finally
                        {
                            img.Dispose();
                        }
                    }), new object[] { });
                }
                catch { }
            }
        }


        //人脸检测
        private void Detect(object image)
        {
            // Runs on a pool thread with the clone queued by the frame handler; every exception is
            // swallowed, so a failed detection only means no new location this tick.
            if (image == null)
            {
                return;
            }
            if (image is Bitmap)
            {
                try
                {
                    var img = (Bitmap)image;
                    // Encodes to JPEG; a null result from a failed encode skips detection.
                    byte[] bytes = Bitmap2Bytes(img);
                    if (bytes != null)
                    {
                        object obj = FaceHelper.Detect(bytes);
                        if (obj != null)
                        {
                            JObject jObj = (JObject)obj;
                            // An error_code of "0" means success; any other code is shown through
                            // ShowErrorTips.
                            if ("0" == jObj["error_code"].ToString())
                            {
                                //检测人脸成功
                                FaceDetectInfo detectInfo = JsonConvert.DeserializeObject<FaceDetectInfo>(jObj["result"].ToString());
                                if (detectInfo != null && detectInfo.face_num > 0)
                                {
                                    // With several faces only the first listed one is used.
                                    location = detectInfo.face_list[0].location;
                                    // This clone is what SaveImg later crops and disposes.
                                    currentImage = img;
                                    FindUser(bytes);
                                }
                            }
                            else
                            {
                                ShowErrorTips(jObj);
                            }
                        }
                    }
                }
                catch { }
            }
        }


        //查找用户
        private int FindUser(byte[] img)
        {
            // Returns 1 when the best match in GroupID scores above 90. It returns -1 for no
            // match, a lower score, an API error or a null response. Each case also writes a tip.
            object obj = FaceHelper.Search(img, GroupID, null, 1);
            if (obj != null)
            {
                JObject jObj = (JObject)obj;
                if ("0" == jObj["error_code"].ToString())
                {
                    //检索人脸成功
                    JArray MatchUser = (JArray)jObj["result"]["user_list"];
                    if (MatchUser.Count == 0)
                    {
                        ShowTips(Constants.FaceNotRegister);
                        return -1;
                    }
                    JObject user = (JObject)MatchUser[0];
                    // Example: a score of 95.5 counts as registered, while exactly 90 does not,
                    // because the test is strictly greater.
                    decimal score = (decimal)user["score"];
                    if (score > new decimal(90))
                    {
                        ShowTips(Constants.FaceIsRegistered);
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
                    ShowErrorTips(jObj);
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps the API's error_code and error_msg to display text via FaceErrorMsg.Convert.
        /// </summary>
        private void ShowErrorTips(JObject obj)
        {
            var errorCode = obj["error_code"].ToString();
            var errorMsg = obj["error_msg"].ToString();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                txtTips.Text = FaceErrorMsg.Convert(errorCode, errorMsg);
            }));
        }

        /// <summary>
        /// Invoke is synchronous, so callers on the frame or pool threads wait until txtTips is
        /// updated on the UI thread.
        /// </summary>
        private void ShowTips(string text)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                txtTips.Text = text;
            }));
        }

        //返回
        private void Closecommand(object obj)
        {
            this.Close();
        }

        //人脸注册
        private void oKCommand(object obj)
        {
            // DialogResult is set only after a successful Register; otherwise the window stays
            // open with the message already shown.
            if (Register() < 0)
            {
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        #region 人脉特征处理

        /// <summary>
        /// 在线版
        /// </summary>
        /// <returns></returns>
        private int Register()
        {
            // Steps run in order: camera present, liveness, capture the current frame, reject a
            // face already in the group, add the user, save the image. Returns 1 only when the add
            // succeeds.
            if (videoDevices == null || videoDevices.Count <= 0)
            {
                CMessageBox.Show(Constants.VideoDevicesNullWarning);
                return -1;
            }

            if (Verify() < 0)
            {
                return -1;
            }

            try
            {
                if (videoSourcePlayer.IsRunning == true)
                {
                    // Registers the player's current frame, not currentImage, encoded by
                    // BitmapSource2Byte at JPEG quality 100.
                    var source = Imaging.CreateBitmapSourceFromHBitmap(
                    videoSourcePlayer.GetCurrentVideoFrame().GetHbitmap(),
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());

                    byte[] bytes = BitmapSource2Byte(source);
                    if (bytes != null)
                    {
                        // A match scoring above 90 in the group blocks registration.
                        if (FindUser(bytes) > 0)
                        {
                            CMessageBox.Show(Constants.FaceIsRegistered);
                            return -1;
                        }
                        // Adds the face under the member's vipid in GroupID, with an empty fourth
                        // argument.
                        object obj = FaceHelper.UserAdd(bytes, GroupID, UserID, "");
                        if (obj != null)
                        {
                            JObject jObj = (JObject)obj;
                            if ("0" == jObj["error_code"].ToString())
                            {
                                CMessageBox.ShowOK(Constants.FaceRegisterSuccessfully);
                                try
                                {
                                    // A failure to save or upload the image is only logged;
                                    // registration still returns success.
                                    SaveImg(bytes);
                                }
                                catch (Exception ex)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("人脸图片保存异常:" + ex.ToString());
                                }
                                return 1;
                            }
                            else
                            {
                                // Unlike ShowErrorTips, the raw error_msg is shown in a message
                                // box.
                                string msg = jObj["error_msg"].ToString();
                                CMessageBox.Show(msg);
                                return -1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowTips("摄像头异常：" + ex.Message );
            }
            // Also reached when the player is not running or the frame could not be encoded.
            return -1;
        }

        /// <summary>
        /// Crops around the last detected face from currentImage, saves it as JPEG under HeadImg,
        /// uploads it, and on success stores the upload key on the member and in the database.
        /// </summary>
        private void SaveImg(byte[] bytes)
        {
            var bitmap = currentImage;
            if (bitmap != null)
            {
                // Example: left 200, top 100, width 150, height 150 gives a rectangle (180, 30,
                // 180, 230). Intersecting it with the bitmap bounds clips any part that falls
                // outside the image, such as a negative top.
                int left = Convert.ToInt32(location.left) - 20;
                int w = Convert.ToInt32(location.width) + 30;
                int top = Convert.ToInt32(location.top) - 70;
                int h = Convert.ToInt32(location.height) + 80;
                var rect = Rectangle.Intersect(new Rectangle(left, top, w, h), new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                var img = bitmap.Clone(rect, bitmap.PixelFormat);
                string dir = AppDomain.CurrentDomain.BaseDirectory + "HeadImg\\";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Names are unique to the second; a file from the same second is deleted and
                // replaced.
                string fileName = "VIP" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                string filePath = dir + fileName;
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                img.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);

                var path = filePath;
                // The upload key joins the folder, the system sid, a timestamp and the local file
                // name.
                var fileOSSPath = AliyunOSSService.FOLDER + Program.systemParam.sid.ToString() + CommBusiness.GetTimeStamp() + fileName;
                //上传图片
                if (AliyunOSSService.UpLoadFileWithMD5(path, fileOSSPath))
                {
                    Member.imageurl = fileOSSPath;
                    DBBusiness.memberBusiness.UpdateImageURl(Member.vipid, Member.vipno, fileOSSPath);
                }
                // Both the crop and currentImage are disposed here.
                img.Dispose();
                bitmap.Dispose();
            }
        }
        #endregion

        #region 图片处理
        //该函数将Byte数组转成Bitmap对象
        public Bitmap BytesToBitmap(Byte[] bytes)
        {
            // Returns null for null, empty or undecodable bytes; the MemoryStream stays open
            // because a GDI+ Bitmap built from a stream needs it for the bitmap's lifetime.
            Bitmap bitmap = null;
            try
            {
                if (bytes != null && bytes.Length > 0)
                {
                    MemoryStream ms = new MemoryStream(bytes);
                    bitmap = new Bitmap(ms);
                }
            }
            catch (Exception)
            {
            }
            return bitmap;
        }

        //Bitmap 转 Byte[]
        public Byte[] Bitmap2Bytes(Bitmap bitmap)
        {
            // Returns the JPEG bytes or null on any failure, which callers check before sending
            // them.
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    byte[] data = new byte[stream.Length];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                    return data;
                }
            }
            catch
            {

            }
            return null;
        }

        public byte[] BitmapSource2Byte(BitmapSource source)
        {
            try
            {
                // Quality 100 JPEG; any failure returns null, which Register treats as nothing to
                // register.
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 100;
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Frames.Add(BitmapFrame.Create(source));
                    encoder.Save(stream);
                    byte[] bytes = stream.ToArray();
                    stream.Close();
                    return bytes;
                }
            }
            catch
            {

            }
            return null;
        }
        #endregion

        //关闭窗体
        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set before stopping the video so the re-arm loop ends.
            isClosing = true;
            StopVideo();
            //其他屏显示
            if (Program.winFaceOtherShow != null)
            {
                Program.winFaceOtherShow.Close();
            }
        }

        private void StopVideo()
        {
            // WaitForStop blocks until capture ends; nulling the player makes a second call do
            // nothing.
            if (videoSourcePlayer != null && videoSourcePlayer.IsRunning)
            {
                videoSourcePlayer.SignalToStop();
                videoSourcePlayer.WaitForStop();
                videoSourcePlayer = null;
            }
        }

        //活检检查
        private int Verify()
        {
            // Liveness is skipped, returning success, unless MemberFaceVerify is 1.
            if (CommBusiness.systemParam.MemberFaceVerify != 1)
            {
                return 1;
            }

            try
            {
                // With fewer than two frames the user is prompted and the collected frames are
                // kept, so the frame handler can add the missing one.
                if (VerifyIamges.Count < 2)
                {
                    ShowTips("请抬抬头");
                    return -1;
                }
                else
                {
                    bool isTrue = FaceService.FaceVerify(VerifyIamges);
                    if (isTrue)
                    {
                        return 1;
                    }
                }
            }
            catch { }
            // Reached when FaceVerify returns false or anything throws. The frames are disposed
            // and cleared, so the next attempt uses two new qualifying frames.
            foreach (var verifyImage in VerifyIamges)
            {
                verifyImage.Dispose();
            }
            VerifyIamges.Clear();
            ShowTips("活体检测未通过.");
            return -1;
        }


    }
}
