using System.Diagnostics;

namespace SeviceLayer.InterfaceService
{
    public static class MyComputer
    {
        /// <summary>
        /// 关闭计算机
        /// </summary>
        public static void ShutDown()
        {
            ProcessStartInfo info = new ProcessStartInfo("shutdown", "-s -t 0");
            info.CreateNoWindow = true;
            info.UseShellExecute = false;
            Process.Start(info);
        }
    }
}
