using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SeviceLayer
{
    /// <summary>
    /// 用服务器时间(yyyyMMddHHmmss)设置本机时间
    /// </summary>
    public static class SetLocalTimeBusiness
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        public static void SetLocalTimeByStr(string s)
        {
            DateTime dt = DateTime.ParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            SYSTEMTIME st = new SYSTEMTIME
            {
                wYear = (ushort)dt.Year, wMonth = (ushort)dt.Month, wDayOfWeek = (ushort)dt.DayOfWeek, wDay = (ushort)dt.Day,
                wHour = (ushort)dt.Hour, wMinute = (ushort)dt.Minute, wSecond = (ushort)dt.Second
            };
            SetLocalTime(ref st);
        }
    }
}
