using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ComBusinessLayer.BaseBusiness;

namespace Tests.Server
{
    /// <summary>
    /// The head-office stand-in (stubs/HeadOfficeServer) started on a free loopback port with a
    /// new database of its own; SERVER_URL points the business layer at it.
    /// </summary>
    public sealed class HeadOffice : IDisposable
    {
        private readonly Process process;

        public HeadOffice()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HeadOfficeServer.exe");
            string args = port + " \"" + Path.Combine(Path.GetTempPath(), "headoffice-" + Guid.NewGuid().ToString("N") + ".db") + "\"";
            bool mono = Type.GetType("Mono.Runtime") != null;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args) { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
            Constants.SERVER_URL = "http://127.0.0.1:" + port + "/YzmSvr";
        }

        /// <summary>The session values an online login leaves on the till (the stand-in's login refuses).</summary>
        public static void SignIn()
        {
            CommBusiness.systemParam.IsOnline = true;
            CommBusiness.HWUniqueID = "TILL-01";
            CommBusiness.stoken = "token-01";
        }

        public void Dispose()
        {
            process.Kill();
        }
    }
}
