using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 硬件信息: CPU、硬盘、网卡、IP
    /// </summary>
    public static class HWUtil
    {
        private static string Wmi(string wmiClass, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select " + property + " from " + wmiClass))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    object value = mo[property];
                    if (value != null) return value.ToString().Trim();
                }
            }
            return "";
        }

        public static string GetCpuID()
        {
            return Wmi("Win32_Processor", "ProcessorId");
        }

        public static string GetDiskID()
        {
            return Wmi("Win32_DiskDrive", "SerialNumber");
        }

        public static string GetMacAddress()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }

        public static string GetIPAddress()
        {
            var ip = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? "" : ip.ToString();
        }
    }
}
