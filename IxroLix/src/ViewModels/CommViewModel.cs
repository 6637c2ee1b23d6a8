/*
 * Static helpers for all view models: Win32 window imports with SetWindowPos flags, a switch that
 * starts or stops the external updater for this store and machine, killing processes by name, and
 * a permission check that reads one character per permission from the user's cashprvi string.
 */
using TelriVo.Update;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Runtime.InteropServices;

namespace IxroLix.ViewModels
{
    public class CommViewModel : BaseViewModel
    {
        #region api调用

        /// <summary>
        /// 使窗口处于最前端
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hwnd, out System.Windows.Rect rect);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndlnsertAfter,
            int X, int Y, int cx, int cy, uint Flags);


        /// <summary>
        /// Special hWndInsertAfter values for SetWindowPos that put a window into, or take it out
        /// of, the topmost band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;

        private const uint SWP_FRAMECHANGED = 0x0020; /* The frame changed: send WM_NCCALCSIZE */
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_HIDEWINDOW = 0x0080;
        private const uint SWP_NOCOPYBITS = 0x0100;
        private const uint SWP_NOOWNERZORDER = 0x0200; /* Don't do owner Z ordering */
        private const uint SWP_NOSENDCHANGING = 0x0400; /* Don't send WM_WINDOWPOSCHANGING */

        /// <summary>
        /// Keeps position and size, so SetWindowPos with these flags changes only the z-order.
        /// </summary>
        private const uint TOPMOST_FLAGS = SWP_NOMOVE | SWP_NOSIZE;
        #endregion


        #region 兔子更新
        public static void RabbitUpdate(bool open = true)
        {
            if (open)
            {
                // Failures while reading store data or starting the updater are logged and not
                // rethrown; the Exit branch has no such guard.
                try
                {
                    string account = CommBusiness.systemParam.StoreInfo.account;
                    string code = CommBusiness.systemParam.StoreInfo.code;
                    string machno = CommBusiness.GetMachNo();
                    UpdateProgram.Start(3, account, code, machno);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("RabbitUpdate 异常:" + ex.ToString());
                }

            }
            else
            {
                UpdateProgram.Exit();
            }
        }
        #endregion


        #region 全局处理方法


        /// <summary>
        /// kill进程
        /// </summary>
        /// <param name="exename"></param>
        public static void KillExe(string exename)
        {
            // The try surrounds the whole loop, so the first failure, such as a denied Kill, stops
            // it and is swallowed.
            try
            {
                // ProcessName carries no .exe extension and is compared case-sensitively, so
                // exename must be given that way; every match is killed.
                System.Diagnostics.Process[] isRuning = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process p in isRuning)
                {
                    if (p.ProcessName == exename)
                    {
                        p.Kill();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 操作权限检查,不包括弹窗
        /// </summary>
        public static PermissionResult OnlyCheckPermission(EnumPermission permission, Models.DBModels.sys_user_Model authUser = null, bool auth = true)
        {
            var rt = new PermissionResult();
            rt.permission = false;
            var user = Program.systemParam.SysUserModel;
            // A passed authUser is checked instead of the logged-in user.
            if (authUser != null)
            {
                user = authUser;
            }
            // A user whose code is "1001" passes every check without cashprvi being read.
            if (user.code == "1001")
            {
                rt.permission = true;
                return rt;
            }
            // The enum value is a 1-based position in cashprvi: for "1101", value 3 reads "0" and
            // is denied, value 4 reads "1" and is granted, and any value beyond the string's
            // length is denied.
            var code = (int)permission;


            if (user.cashprvi != null && user.cashprvi.Length >= code && user.cashprvi.Substring(code - 1, 1) == "1")
            {
                rt.permission = true;
                return rt;
            }
            return rt;
        }
        #endregion




    }
}
