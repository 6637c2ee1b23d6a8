/*
 * Static helpers for the cashier front end. They cover member-balance and online payment dialogs,
 * and permission checks against a per-user flag string. They also start and stop helper
 * executables and the update program, close attached weighing and overlay devices, and close open
 * windows by name. The payment helpers show modal dialogs and return false at the first cancel or
 * failed check; a successful member payment is kept in a static field for GetLastMemberPayInfo.
 * The window helpers use the Win32 calls FindWindow, GetWindowRect and SetWindowPos to drop known
 * windows out of the topmost band and raise a newly started executable's window above them.
 */
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Lierda.WPFHelper;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Linq.Expressions;
using System.Configuration;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.ViewModels
{
    public class CommViewModel : BaseViewModel
    {
        #region 窗体置顶
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRectNative(IntPtr hwnd, out RECT rect);
        /// <summary>
        /// Wraps the native call so callers get a WPF Rect built from the top-left and bottom-right
        /// corners; the rectangle is built and returned even when the native call reports failure,
        /// so callers that ignore the bool get whatever the struct held.
        /// </summary>
        internal static bool GetWindowRect(IntPtr hwnd, out Rect rect)
        {
            RECT native;
            bool ok = GetWindowRectNative(hwnd, out native);
            rect = new Rect(new Point(native.Left, native.Top), new Point(native.Right, native.Bottom));
            return ok;
        }
        /// <summary>
        /// Sequential layout with four ints in Left, Top, Right, Bottom order is what lets the
        /// native GetWindowRect fill this struct directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hWnd,        // 窗口句柄
                              IntPtr hWndlnsertAfter, // 在前面的窗口的句柄
                              int X,                  // 左上角的水平坐标
                              int Y,                  // 左上角的垂直坐标
                              int cx,                 // 窗口的新的宽度
                              int cy,                 // 窗口的新的高度
                              uint Flags);            // 窗口位置选项

        /// <summary>
        /// These are the Win32 special insert-after handles: -1 moves a window into the topmost
        /// band and -2 moves it to the top of the non-topmost band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x00004;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;

        private const uint SWP_FRAMECHANGED = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_HIDEWINDOW = 0x0080;
        private const uint SWP_NOCOPYBITS = 0x0100;
        private const uint SWP_NOOWNERZORDER = 0x0200;  /* Don't do owner Z ordering */
        private const uint SWP_NOSENDCHANGING = 0x0400;  /* Don't send WM_WINDOWPOSCHANGING */

        /// <summary>
        /// With both NOSIZE and NOMOVE set, SetWindowPos changes only the z-order and ignores the
        /// X, Y, cx and cy arguments; the NOTOPMOST calls below pass only SWP_NOSIZE, so their X
        /// and Y are applied, which is why each one first reads the window's current position.
        /// </summary>
        private const uint TOPMOST_FLAGS = SWP_NOSIZE | SWP_NOMOVE;

        #endregion

        /// <summary>
        /// 会员支付
        /// </summary>
        /// <param name="payway"></param>
        /// <param name="payamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static bool CommMemberPay(PaywayinfoModel payway, decimal payamt, string billno)
        {
            // Only an explicit false from the card-read dialog cancels; a null dialog result falls
            // through to the member check.
            MemberRead read = new MemberRead(EnumMemberReadType.Pay, false, 0);
            bool? result = false;
            result = read.ShowDialog();
            if (result == false)
            {
                return false;
            }
            var member = (read.DataContext as MemberReadViewModel).Member;
            if (member == null)
            {
                return false;
            }
            // For zero or negative amounts the balance and password checks are skipped and the
            // amount goes straight to MemberPay.
            if (payamt > 0)
            {
                // Example: nowmoney 50 and payamt 80 shows the insufficient-balance warning and
                // returns false before any business call.
                if (member.nowmoney < payamt)
                {
                    CMessageBox.Show(Constants.MemberNowMoneyNotEnough,(int)CMessageBoxImage.Warning);
                   
                    return false;
                }
                //会员本金支付
                if (Program.systemParam.VipPassword == "1" && member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(member.password))
                {
                    MemberInputPWD inputwindow = new MemberInputPWD(member.password);
                    result = false;
                    result = inputwindow.ShowDialog();
                    if (result == false)
                    {
                        return false;
                    }
                }
            }
            var bus = new MemberBusiness();
            // The current balance is passed along with the amount, so the business layer receives
            // the figure read at card time, not a fresh one.
            var resultMode = bus.MemberPay(member.vipid, member.vipno, payway.payid, payway.name, payamt, member.nowmoney, billno, 1);
            if (!resultMode.Success)
            {
                CMessageBox.Show(resultMode.Message,(int)CMessageBoxImage.Warning);
                return false;
            }
            // Set only after MemberPay succeeds, so a cancelled or failed payment leaves the
            // previous member in place.
            LastMemberPayInfo = member;
            return true;
        }
        /// <summary>
        /// 获取上次会员支付的信息
        /// </summary>
        /// <returns></returns>
        public static MemberInfoModel GetLastMemberPayInfo()
        {
            return LastMemberPayInfo;
        }

        /// <summary>
        /// Shared by every caller in the process and never cleared here; it holds the member of the
        /// most recent successful CommMemberPay.
        /// </summary>
        private static MemberInfoModel LastMemberPayInfo = null;

        /// <summary>
        /// 微信支付
        /// </summary>
        /// <param name="payway"></param>
        /// <param name="payamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static bool CommWechatPay(PaywayinfoModel payway, decimal payamt, string billno)
        {
            string content = "微信支付";
            // The caption passed to the payment dialog depends only on payway code "04"; every
            // other code keeps the default caption.
            if (payway.code == "04")
            {
                content = "支付宝支付";
            }
            // A negative amount is a refund; for payway codes "03" and "04" a refund is allowed
            // only when the payment platform is WY01, otherwise a warning is shown and false is
            // returned.
            if (payamt < 0)
            {
                if (payway.code == "03" || payway.code == "04")
                {
                    var business = new PaymentBusiness();
                    if (business.GetEnumPaymentPlatForm() != EnumPaymentPlatForm.WY01)
                    {
                        CMessageBox.Show(Constants.RefundCannotUseAliPay,(int)CMessageBoxImage.Warning);
                        
                        return false;
                    }
                }
            }
            // IsOnlinePayway "0" and "1" pick between two payment dialogs; any other value shows
            // no dialog and the method returns true.
            if (Program.systemParam.IsOnlinePayway == "0")
            {
                OnlinePay onlineWindow = new OnlinePay(content, payamt, billno);
                var result = onlineWindow.ShowDialog();
                // Here a null dialog result counts as a cancel, unlike the member read in
                // CommMemberPay.
                if (!(result ?? false))
                {
                    return false;
                }
            }
            else if (Program.systemParam.IsOnlinePayway == "1")
            {
                EWMOnlinePay onlineWindow = new EWMOnlinePay(content, payamt, billno);
                var result = onlineWindow.ShowDialog();
                if (!(result ?? false))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts the update program with the store account, store code and machine number when
        /// open is true, and calls its Exit otherwise.
        /// </summary>
        public static void RabbitUpdate(bool open = true)
        {
            if (open)
            {
                try
                {
                    //启动Rabbit更新程序
                    var account = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.account;
                    var code = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.code;
                    var MachNo = ComBusinessLayer.BaseBusiness.CommBusiness.GetMachNo();
                    // logMode stays 0 when the RABBIT_ALL_LOG app setting is missing or blank;
                    // int.TryParse also leaves 0 for text that is not a number.
                    int logMode = 0;
                    string srckeyValue = ConfigurationManager.AppSettings["RABBIT_ALL_LOG"];
                    if (!string.IsNullOrWhiteSpace(srckeyValue))
                    {
                        int.TryParse(srckeyValue, out logMode);                        
                    }
                    Update.UpdateProgram.Start(1, account, code, MachNo, logMode);
                }
                catch (Exception ex) 
                {
                    // Any failure while reading parameters or starting the updater is only logged,
                    // so callers never see it.
                    SeviceLayer.Log4NetService.NotesToFile("RabbitUpdate 异常:"+ex.ToString());
                }
            }
            else
            {
                Update.UpdateProgram.Exit();
            }
        }
        /// <summary>
        /// 关闭升腾叠加器
        /// </summary>
        public static void CloseVDMDev()
        {
            if (CommBusiness.sysCashBoxScreenParam != null)
            {
                // The comparison is lower-cased, so "None" and "NONE" also skip the overlay
                // shutdown; clear runs before the SDK exit.
                if (CommBusiness.sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
                {
                    try
                    {
                        CommBusiness.VDMUtilClear();
                        SeviceLayer.InterfaceService.VDMUtil.exitWfSDK();
                    }
                    catch
                    {
                        SeviceLayer.Log4NetService.NotesToFile("关闭叠加器异常");
                    }
                }
            }
        }

        /// <summary>
        /// 关闭电子称
        /// </summary>
        public static void CloseElecDev()
        {
            if (CommBusiness.sysElecParam != null)
            {
                // Weighing mode "1" closes either through the scale DLL (ElecInitDLL "1") or
                // through the main view model's serial port, and logs either outcome.
                if (CommBusiness.sysElecParam.GetComWeightMode == "1")
                {
                    try
                    {
                        if (CommBusiness.sysElecParam.ElecInitDLL == "1")
                        {
                            ElecGetWeight.IBaseGetWeight.IElecGetWeightUnit elecbus = new ElecGetWeight.BaseGetWeight.ElecGetWeightUnit(CommBusiness.sysElecParam);
                            elecbus.DllAutocloseElecDev();
                        }
                        else
                        {
                            Program.zmmainVeiwModel.CloseElecPort();
                        }
                        SeviceLayer.Log4NetService.NotesToFile("获取称重模式二关闭串口");
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("获取称重模式二关闭串口异常：" + ex.Message);
                    }
                }
                else
                {
                    // In every other mode AutocloseElecDev runs outside any try, so its exceptions
                    // reach the caller.
                    ElecGetWeight.IBaseGetWeight.IElecGetWeightUnit elecbus = new ElecGetWeight.BaseGetWeight.ElecGetWeightUnit(CommBusiness.sysElecParam);
                    elecbus.AutocloseElecDev();
                }
            }
        }

        /// <summary>
        /// 启动Exe
        /// </summary>
        /// <param name="sExeFileName"></param>
        public static void StartThirdExe(string sExeFileName, string sWinFormName, string sCmdSendStr)
        {
            try
            {
                var myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = sExeFileName;
                // Arguments are passed only when the window title is exactly "Zmposprn"
                // (case-sensitive) and the command string is not blank; other callers start the
                // executable with no arguments.
                if (sWinFormName == "Zmposprn" && !string.IsNullOrWhiteSpace(sCmdSendStr))
                {
                    myProcess.StartInfo.Arguments = sCmdSendStr;
                }
                // Once the process starts, three known windows are dropped out of the topmost band
                // before the new program's window is raised, so that window ends up above them.
                if (myProcess.Start())
                {
                    //把 “云专卖”，“设置” 先都设置置顶 在取消置顶           
                    IntPtr Main_Wnd = FindWindow(null, "云专卖");
                    Rect r_Main = new Rect();
                    GetWindowRect(Main_Wnd, out r_Main);
                    SetWindowPos(Main_Wnd,
                        HWND_NOTOPMOST,
                        Convert.ToInt32(r_Main.Left),
                        Convert.ToInt32(r_Main.Top),
                        Convert.ToInt32(r_Main.Right - r_Main.Left),
                        Convert.ToInt32(r_Main.Bottom - r_Main.Top), SWP_NOSIZE);

                    IntPtr Set_Wnd = FindWindow(null, "设置");
                    Rect r_Set = new Rect();
                    GetWindowRect(Set_Wnd, out r_Set);
                    SetWindowPos(Set_Wnd,
                        HWND_NOTOPMOST,
                        Convert.ToInt32(r_Set.Left),
                        Convert.ToInt32(r_Set.Top),
                        Convert.ToInt32(r_Set.Right - r_Set.Left),
                        Convert.ToInt32(r_Set.Bottom - r_Set.Top), SWP_NOSIZE);


                    IntPtr ElectDown_Wmd = FindWindow(null, "条码秤下传");
                    Rect r_ElecDown = new Rect();
                    GetWindowRect(ElectDown_Wmd, out r_ElecDown);
                    SetWindowPos(ElectDown_Wmd,
                        HWND_NOTOPMOST,
                        Convert.ToInt32(r_ElecDown.Left),
                        Convert.ToInt32(r_ElecDown.Top),
                        Convert.ToInt32(r_ElecDown.Right - r_ElecDown.Left),
                        Convert.ToInt32(r_ElecDown.Bottom - r_ElecDown.Top), SWP_NOSIZE);

                    //窗体置顶
                    IntPtr Third_Exe = FindWindow(null, sWinFormName);
                    SetForegroundWindow(Third_Exe);

                    Rect r = new Rect();
                    GetWindowRect(Third_Exe, out r);
                    SetWindowPos(Third_Exe,
                        HWND_TOPMOST,
                        Convert.ToInt32(r.Left),
                        Convert.ToInt32(r.Top),
                        Convert.ToInt32(r.Right - r.Left),
                        Convert.ToInt32(r.Bottom - r.Top), TOPMOST_FLAGS);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 把 “云专卖”，“设置” 先都设置置顶 在取消置顶
        /// </summary>
        public static void MainAndSetBottem()
        {          
            // Drops the main window and the settings window out of the topmost band while keeping
            // their position; it repeats the first two steps of StartThirdExe.
            IntPtr Main_Wnd = FindWindow(null, "云专卖");
            Rect r_Main = new Rect();
            GetWindowRect(Main_Wnd, out r_Main);
            SetWindowPos(Main_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_Main.Left),
                Convert.ToInt32(r_Main.Top),
                Convert.ToInt32(r_Main.Right - r_Main.Left),
                Convert.ToInt32(r_Main.Bottom - r_Main.Top), SWP_NOSIZE);

            IntPtr Set_Wnd = FindWindow(null, "设置");
            Rect r_Set = new Rect();
            GetWindowRect(Set_Wnd, out r_Set);
            SetWindowPos(Set_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_Set.Left),
                Convert.ToInt32(r_Set.Top),
                Convert.ToInt32(r_Set.Right - r_Set.Left),
                Convert.ToInt32(r_Set.Bottom - r_Set.Top), SWP_NOSIZE);
        }

        /// <summary>
        /// 把 “云专卖”，“设置条码秤下传”,调价单 先都设置置顶 在取消置顶
        /// </summary>
        public static void ElecDownSetBottem()
        {
            // Drops the main window, the barcode-scale download window and two more business
            // windows out of the topmost band, one FindWindow and SetWindowPos pair per caption.
            IntPtr Main_Wnd = FindWindow(null, "云专卖");
            Rect r_Main = new Rect();
            GetWindowRect(Main_Wnd, out r_Main);
            SetWindowPos(Main_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_Main.Left),
                Convert.ToInt32(r_Main.Top),
                Convert.ToInt32(r_Main.Right - r_Main.Left),
                Convert.ToInt32(r_Main.Bottom - r_Main.Top), SWP_NOSIZE);

            IntPtr Set_Wnd = FindWindow(null, "条码秤下传");
            Rect r_Set = new Rect();
            GetWindowRect(Set_Wnd, out r_Set);
            SetWindowPos(Set_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_Set.Left),
                Convert.ToInt32(r_Set.Top),
                Convert.ToInt32(r_Set.Right - r_Set.Left),
                Convert.ToInt32(r_Set.Bottom - r_Set.Top), SWP_NOSIZE);

            IntPtr AdjustPrice_Wnd = FindWindow(null, "调价单");
            Rect r_AdjustPrice = new Rect();
            GetWindowRect(AdjustPrice_Wnd, out r_AdjustPrice);
            SetWindowPos(AdjustPrice_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_AdjustPrice.Left),
                Convert.ToInt32(r_AdjustPrice.Top),
                Convert.ToInt32(r_AdjustPrice.Right - r_AdjustPrice.Left),
                Convert.ToInt32(r_AdjustPrice.Bottom - r_AdjustPrice.Top), SWP_NOSIZE);


            IntPtr MainAdjustPrice_Wnd = FindWindow(null, "业务");
            Rect r_MainAdjustPrice = new Rect();
            GetWindowRect(MainAdjustPrice_Wnd, out r_MainAdjustPrice);
            SetWindowPos(MainAdjustPrice_Wnd,
                HWND_NOTOPMOST,
                Convert.ToInt32(r_MainAdjustPrice.Left),
                Convert.ToInt32(r_MainAdjustPrice.Top),
                Convert.ToInt32(r_MainAdjustPrice.Right - r_MainAdjustPrice.Left),
                Convert.ToInt32(r_MainAdjustPrice.Bottom - r_MainAdjustPrice.Top), SWP_NOSIZE);
        }

        public static void MainAndSetTopMost()
        {

        }

        /// <summary>
        /// 启动关闭商品快速打印工具
        /// </summary>
        /// <param name="open"></param>
        public static void StartOrEndLabel(bool open = true)
        {
            // This name has no ".exe" because Process.GetProcessesByName and KillExe compare
            // against the bare process name.
            var exename = "ZMPosPrn";
            if (open)
            {
                string WmpOsprnPath = AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\ZMPosPrn.exe";
                if (File.Exists(WmpOsprnPath))
                {
                    try
                    {
                        var myproc = Process.GetProcessesByName(exename);
                        // A new copy is started only when no process with that name is running, so
                        // repeated calls do not open a second label tool.
                        if (myproc.Length <= 0)
                        {
                            StartThirdExe(WmpOsprnPath, "Zmposprn", "");
                        }
                    }
                    catch (Exception ex)
                    {
                        CMessageBox.Show(Constants.StartLabelEXEFail + ex.Message,(int)CMessageBoxImage.Warning);
                        
                    }
                }
                else
                {
                    CMessageBox.Show(Constants.StartLabelEXEFail + WmpOsprnPath + " 不存在",(int)CMessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                KillExe(exename);
            }
        }

        /// <summary>
        /// 根据第二页的ESL条码秤下发的码 启动关闭商品快速打印工具
        /// </summary>
        /// <param name="open"></param>
        public static void StartOrEndElecLabel(string sRepName, bool open = true)
        {
            // A blank report name, or one containing "NONE", returns before the open/close branch,
            // so such a call neither starts nor kills the label tool.
            if (string.IsNullOrWhiteSpace(sRepName))
            {
                return;
            }
            if (sRepName.Contains("NONE"))
            {
                return;
            }
            var exename = "ZMPosPrn";
            if (open)
            {
                string WmpOsprnPath = AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\ZMPosPrn.exe";
                if (File.Exists(WmpOsprnPath))
                {
                    try
                    {
                        var myproc = Process.GetProcessesByName(exename);
                        if (myproc.Length <= 0)
                        {
                            // The tool receives "OnlyDesignLabel," followed by the report name as
                            // its argument string.
                            StartThirdExe(WmpOsprnPath, "Zmposprn", "OnlyDesignLabel," + sRepName);
                        }
                    }
                    catch (Exception ex)
                    {
                        CMessageBox.Show(Constants.StartLabelEXEFail + ex.Message,(int)CMessageBoxImage.Warning);
                      
                    }
                }
                else
                {
                    CMessageBox.Show(Constants.StartLabelEXEFail + WmpOsprnPath + " 不存在",(int)CMessageBoxImage.Warning);
                   
                    return;
                }
            }
            else
            {
                KillExe(exename);
            }
        }


        /// <summary>
        /// 根据第二页的ESL条码秤下发的码 启动关闭商品快速打印工具
        /// </summary>
        /// <param name="open"></param>
        public static void StartOrEndGlassLabel(string sRepName, bool open = true)
        {
            // Same early returns as StartOrEndElecLabel: a blank name or one containing "NONE"
            // skips both opening and closing.
            if (string.IsNullOrWhiteSpace(sRepName))
            {
                return;
            }
            if (sRepName.Contains("NONE"))
            {
                return;
            }
            var exename = "ZMPosPrn";
            if (open)
            {
                string WmpOsprnPath = AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\ZMPosPrn.exe";
                if (File.Exists(WmpOsprnPath))
                {
                    try
                    {
                        var myproc = Process.GetProcessesByName(exename);
                        if (myproc.Length <= 0)
                        {
                            // Differs from StartOrEndElecLabel only in the argument prefix
                            // "OnlyDesignGlassLabel,".
                            StartThirdExe(WmpOsprnPath, "Zmposprn", "OnlyDesignGlassLabel," + sRepName);
                        }
                    }
                    catch (Exception ex)
                    {
                        CMessageBox.Show(Constants.StartLabelEXEFail + ex.Message,(int)CMessageBoxImage.Warning);
                        
                    }
                }
                else
                {
                    CMessageBox.Show(Constants.StartLabelEXEFail + WmpOsprnPath + " 不存在",(int)CMessageBoxImage.Warning);
                    
                    return;
                }
            }
            else
            {
                KillExe(exename);
            }
        }

        /// <summary>
        /// 启动关闭副屏
        /// </summary>
        /// <param name="open"></param>
        public static void StartOrEndChangeScreen(bool open = true)
        {
            // Unlike the label helpers, a missing executable or any start failure is silent here.
            var exename = "ChangeScreen";
            if (open)
            {
                string WmpOsprnPath = AppDomain.CurrentDomain.BaseDirectory + "ChangeScreen.exe";
                if (File.Exists(WmpOsprnPath))
                {
                    try
                    {
                        var myproc = Process.GetProcessesByName(exename);
                        if (myproc.Length <= 0)
                        {
                            // The title "Changescreen" never matches "Zmposprn", so StartThirdExe
                            // passes no arguments.
                            StartThirdExe(WmpOsprnPath, "Changescreen", "");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                KillExe(exename);
            }
        }


        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="exename"></param>
        public static void KillExe(string exename)
        {
            try
            {
                // Compares every running process by exact, case-sensitive name and kills each
                // match; an exception on any process ends the loop silently, leaving later matches
                // running.
                var myproc = Process.GetProcesses();
                foreach (Process item in myproc)
                {
                    if (item.ProcessName == exename)
                    {
                        item.Kill();
                    }
                }
            }
            catch { }
        }


        /// <summary>
        ///只返回权限(没提示框)
        /// </summary>
        /// <param name="permission">按钮对象</param>
        /// <param name="authUser">授权人</param>
        /// <param name="auth">是否进行了权限验证(可以加提示框)</param>
        /// <returns>true：确认权限</returns>
        public static PermissionResult OnlyCheckPermission(EnumPermission permission, sys_user_Model authUser = null, bool auth = true)
        {
            // Starts denied; the user checked is the logged-in user unless authUser is given.
            PermissionResult result = new PermissionResult();
            result.permission = false;
            //判断当前要验证的那一个用户权限
            var CurrentUser = Program.systemParam.SysUserModel;
            if (authUser != null)
            {
                CurrentUser = authUser;
            }
            //admin有权限
            if (CurrentUser.code == "1001")
            {
                result.permission = true;
                return result;
            }
            //获取权限标识
            int permissionIndex = (int)permission;
            string permissionStr = CurrentUser.cashprvi;
            if (permissionStr != null)
            {
                if (permissionStr.Length >= permissionIndex)
                {
                    if (permissionStr.Substring(permissionIndex - 1, 1) == "1")
                    {
                        result.permission = true;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 只验证权限(无返回权限)
        /// </summary>
        /// <param name="permission">按钮对象</param>
        /// <param name="authUser">授权人</param>
        /// <param name="auth">是否进行了权限验证(可以加提示框)</param>
        /// <returns>true：确认权限</returns>
        public static PermissionResult CheckPermission(EnumPermission permission, sys_user_Model authUser = null, bool auth = true)
        {
            // Same flag check as OnlyCheckPermission; it differs only in offering an authorization
            // dialog when the check fails.
            PermissionResult result = new PermissionResult();
            result.permission = false;
            //判断当前要验证的那一个用户权限
            var CurrentUser = Program.systemParam.SysUserModel;
            if (authUser != null)
            {
                CurrentUser = authUser;
            }
            //admin有权限
            if (CurrentUser.code == "1001")
            {
                result.permission = true;
                return result;
            }
            //获取权限标识
            int permissionIndex = (int)permission;
            string permissionStr = CurrentUser.cashprvi;
            if (permissionStr != null)
            {
                if (permissionStr.Length >= permissionIndex)
                {
                    if (permissionStr.Substring(permissionIndex - 1, 1) == "1")
                    {
                        result.permission = true;
                        return result;
                    }
                }
            }
            //没有权限，可进行超级管理员授权
            if (result.permission == false)
            {
                // With auth true the UserAuth dialog is shown; a true result grants the
                // permission, sets IsUserAuth, and records the authorizing user when the dialog's
                // view model has one.
                if (auth)
                {
                    UserAuth authWindow = new UserAuth(EnumUserAuthType.Permission, permission);
                    bool? permissionResult = false;
                    permissionResult = authWindow.ShowDialog();
                    if (permissionResult ?? false)
                    {
                        result.permission = true;
                        result.IsUserAuth = true;
                        UserAuthViewModel vm = (UserAuthViewModel)authWindow.DataContext;
                        if (vm.AuthUser != null)
                        {
                            result.AuthUser = vm.AuthUser;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 更新出金信息，当出金完成后调用
        /// </summary>
        public static void ServerUpdateOutFlag()
        {
            // Nothing happens while the main view model is null; in offline mode the call is only
            // logged.
            if (Program.zmmainVeiwModel != null)
            {
                if (Program.systemParam.IsOnline)
                {

                    // The update runs on a background STA thread that is started and not awaited,
                    // so this method returns at once and the thread does not keep the process
                    // alive at exit.
                    Thread t = new Thread(() =>
                    {
                        ComBusinessLayer.BaseBusiness.ClientSynBusiness.UpdateOutFlag();
                    });
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true; //设置为后台线程
                    t.Start();

                }
                else
                {
                    SeviceLayer.Log4NetService.NotesToFile("当前断网模式，未调用ClientSynBusiness.UpdateOutFlag");
                }

            }
        }



        #region 退出业务窗口
        /// <summary>
        /// 退出业务窗口
        /// </summary>
        public static void ExitBusiness()
        {
            // Closes each open application window whose Name is "windowBusiness"; windows with
            // other names are left alone.
            for (int i = 0; i < Application.Current.Windows.Count; i++)
            {
                if (Application.Current.Windows[i].Name == "windowBusiness")
                {
                    Application.Current.Windows[i].Close();
                }
            }
        }
        #endregion

        #region 退出商品参数设置窗口
        /// <summary>
        /// 退出商品参数设置窗口
        /// </summary>
        public static void ExitSetting()
        {
            // Closes each open application window whose Name is "SetW".
            for (int i = 0; i < Application.Current.Windows.Count; i++)
            {
                if (Application.Current.Windows[i].Name == "SetW")
                {
                    Application.Current.Windows[i].Close();
                }
            }
        }
        #endregion


    }
}
