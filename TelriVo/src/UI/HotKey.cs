using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace TelriVo.UI
{
    /// <summary>
    /// 全局热键（RegisterHotKey），窗口关闭时注销
    /// </summary>
    public class HotKey
    {
        [Flags]
        public enum KeyFlags
        {
            MOD_ALT = 0x1,
            MOD_CONTROL = 0x2,
            MOD_SHIFT = 0x4
        }

        public delegate void HotKeyPass();

        public event HotKeyPass OnHotKey;

        private const int WM_HOTKEY = 0x0312;

        private static int nextId = 0x3000;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private readonly IntPtr handle;
        private readonly int id;

        public HotKey(Window window, KeyFlags control, System.Windows.Forms.Keys key)
        {
            handle = new WindowInteropHelper(window).EnsureHandle();
            id = nextId++;
            if (!RegisterHotKey(handle, id, (uint)control, (uint)key))
            {
                throw new Exception("热键注册失败：" + key);
            }
            HwndSource.FromHwnd(handle).AddHook(WndProc);
            window.Closed += (s, e) => UnregisterHotKey(handle, id);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && wParam.ToInt32() == id && OnHotKey != null)
            {
                OnHotKey();
                handled = true;
            }
            return IntPtr.Zero;
        }
    }
}
