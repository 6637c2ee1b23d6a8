using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer.DbService;
using Xunit;

namespace Tests.ComBusinessLayer
{
    /// <summary>The database upload of the login screen's log upload (LogLoadingViewModel).</summary>
    [Collection("LocalDb")]
    public class UpLogTests
    {
        [Fact]
        public void ADatabaseUploadToAnUnreachableFtpServerFails()
        {
            LocalShop.Open();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Constants.UpLoadFtpServerURI = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // the paths the upload copies from and to (where \ is no separator, plain files beside the tests)
            string db = AppDomain.CurrentDomain.BaseDirectory + "Data\\telrivo.db", copy = AppDomain.CurrentDomain.BaseDirectory + "DBUpLoad\\telrivo.db";
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            File.Copy(DbHelper.DbPath, db, true);
            if (File.Exists(copy)) File.Delete(copy);

            Assert.Equal(-1, new UpLogBusiness().UpLoadDataBase());
        }
    }
}
