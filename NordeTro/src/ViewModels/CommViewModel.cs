/*
 * Static helpers shared by screens. They start or stop the external update program with the
 * current store account, store code and machine number, kill processes by name, and check a
 * cashier permission. Each user's permissions are a string of '0'/'1' flags, one position per
 * EnumPermission value. The Win32 imports and SWP flags cover finding, measuring, placing and
 * foregrounding windows.
 */
using TelriVo.Update;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace NordeTro.ViewModels
{
    public class CommViewModel : BaseViewModel
    {

        #region WinMinDialog
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);//指定窗口的 Z 顺序
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

        private const UInt32 SWP_NOSIZE = 0x0001;
        private const UInt32 SWP_NOMOVE = 0x0002;
        private const UInt32 SWP_NOZORDER = 0x0004;
        private const UInt32 SWP_NOREDRAW = 0x0008;
        private const UInt32 SWP_NOACTIVATE = 0x0010;
        private const UInt32 SWP_FRAMECHANGED = 0x0020;
        private const UInt32 SWP_SHOWWINDOW = 0x0040;
        private const UInt32 SWP_HIDEWINDOW = 0x0080;
        private const UInt32 SWP_NOCOPYBITS = 0x0100;
        private const UInt32 SWP_NOOWNERZORDER = 0x0200;
        private const UInt32 SWP_NOSENDCHANGING = 0x0400;
        /// <summary>
        /// Combining no-size and no-move makes SetWindowPos change only the Z-order, for example
        /// when HWND_TOPMOST is passed.
        /// </summary>
        private const UInt32 TOPMOST_FLAGS = SWP_NOSIZE | SWP_NOMOVE;


        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern bool SetForegroundWindow(IntPtr hWnd); //查到最上层的窗口,并标题为FormA  

        [System.Runtime.InteropServices.DllImport("User32.dll")]//Dllimport需导入"System.Runtime.InteropServices"命名空间。
        private extern static IntPtr FindWindow(string lpClassName, string lpWindowName);//通过窗体名称查找窗体 

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hwnd, out Rect rect);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndlnsertAfter, int X, int Y, int cx, int cy, UInt32 Flags);
        #endregion
        /// <summary>
        /// 打开会关闭View更新
        /// </summary>
        public static void RabbitUpdate(bool open = true)
        {
            if (open)
            {
                try
                {
                    #region 登录信息参数

                    // Any failure here, including missing store information in systemParam, is
                    // caught and logged, so starting the updater never throws to the caller.
                    string account = CommBusiness.systemParam.StoreInfo.account;
                    string storecode = CommBusiness.systemParam.StoreInfo.code;
                    string machno = CommBusiness.GetMachNo();

                    #endregion

                    UpdateProgram.Start(2, account, storecode, machno, 0);
                }
                catch (Exception e)
                {
                    SeviceLayer.Log4NetService.NotesToFile("RabbitUpdate 异常:" + e.ToString());
                }

            }
            else
            {
                // Exit sits outside the try, so an exception while stopping reaches the caller.
                TelriVo.Update.UpdateProgram.Exit();
            }
        }


        /// <summary>
        /// 杀死指定字符串的进程
        /// </summary>
        /// <param name="exename"></param>
        public static void KillExe(string exename)
        {
            // One try covers the whole loop. If a Kill throws, the remaining processes are not
            // checked and the exception is swallowed.
            try
            {
                System.Diagnostics.Process[] processes = Process.GetProcesses();
                if (processes != null)
                {
                    foreach (Process process in processes)
                    {
                        // ProcessName has no ".exe" extension, and the comparison is exact and
                        // case-sensitive, so exename has to match that form.
                        if (process.ProcessName == exename)
                        {
                            process.Kill();
                        }
                    }

                }
            }
            catch
            {

            }

        }


        //仅校验权限,传入 权限，操作者(可选，默认当前收银用户)，
        public static PermissionResult OnlyCheckPermission(EnumPermission permission, sys_user_Model authUser = null, bool auth = true)
        {
            PermissionResult pr = new PermissionResult();

            pr.permission = false;

            sys_user_Model user = Program.systemParam.SysUserModel;

            // When authUser is given, it is checked instead of the current cashier.
            if (authUser != null)
            {
                user = authUser;
            }
            ///超级管理员1001都可操作


            if (user.code == "1001")
            {
                pr.permission = true;
                return pr;
            }

            // The enum value is a 1-based position in cashprvi. For value 3 the third character is
            // read, so "0010" grants the permission and "01", being too short, denies it.
            int p = (int)permission;

            string permissionStr = user.cashprvi;

            if (permissionStr != null && permissionStr.Length >= p && permissionStr.Substring(p - 1, 1) == "1")
            {
                pr.permission = true;
                return pr;

            }

            return pr;


        }


    }
}
