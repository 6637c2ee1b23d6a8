using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ComBusinessLayer.BaseBusiness;
using Newtonsoft.Json;

namespace Tests.Server
{
    /// <summary>
    /// The head-office stand-in (stubs/HeadOfficeServer) started in this process on a free loopback
    /// port with a new database of its own; SERVER_URL points the business layer at it.
    /// </summary>
    public sealed class HeadOffice
    {
        public readonly string Url;

        public HeadOffice()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string db = Path.Combine(Path.GetTempPath(), "headoffice-" + Guid.NewGuid().ToString("N") + ".db");
            new Thread(() => HeadOfficeServer.Program.Main(new[] { port.ToString(), db })) { IsBackground = true }.Start();
            Url = "http://127.0.0.1:" + port;
            for (int i = 0; i < 100 && !Answers(); i++) Thread.Sleep(100);
            Constants.SERVER_URL = Url + "/YzmSvr";
        }

        private bool Answers()
        {
            try { new WebClient().DownloadString(Url + "/sys/heartbeat"); return true; }
            catch (WebException) { return false; }
        }

        /// <summary>The session values an online login leaves on the till (the stand-in's login refuses).</summary>
        public static void SignIn()
        {
            CommBusiness.systemParam.IsOnline = true;
            CommBusiness.HWUniqueID = "TILL-01";
            CommBusiness.stoken = "token-01";
        }

        /// <summary>Puts a row at the server through the generic table upload.</summary>
        public static void AtTheServer(string table, object row, string key)
        {
            ClientSynBusiness.TableUpdate(table, JsonConvert.SerializeObject(new[] { row }), "", key);
        }

        /// <summary>The test's own call that marks a payment paid.</summary>
        public void SetPaid(string order)
        {
            new WebClient().DownloadString(Url + "/standin/setpaid?no=" + Uri.EscapeDataString(order));
        }
    }
}
