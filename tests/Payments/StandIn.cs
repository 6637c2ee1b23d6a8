using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.Payments
{
    /// <summary>
    /// The stand-in program (stubs/HeadOfficeServer), started once in this process on a free loopback port.
    /// </summary>
    internal static class StandIn
    {
        private static string url;

        public static string Url
        {
            get
            {
                lock (typeof(StandIn))
                {
                    if (url == null)
                    {
                        var probe = new TcpListener(IPAddress.Loopback, 0);
                        probe.Start();
                        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                        probe.Stop();
                        string db = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N") + ".db");
                        new Thread(() => HeadOfficeServer.Program.Main(new[] { port.ToString(), db })) { IsBackground = true }.Start();
                        url = "http://127.0.0.1:" + port;
                        for (int i = 0; i < 100 && !Answers(url); i++) Thread.Sleep(100);
                    }
                    return url;
                }
            }
        }

        private static bool Answers(string baseUrl)
        {
            try { new WebClient().DownloadString(baseUrl + "/sys/heartbeat"); return true; }
            catch (WebException) { return false; }
        }

        /// <summary>The test's own call that marks a payment paid.</summary>
        public static void SetPaid(string order)
        {
            new WebClient().DownloadString(Url + "/standin/setpaid?no=" + Uri.EscapeDataString(order));
        }
    }
}
