using System;
using System.IO;
using ComBusinessLayer.BaseBusiness;
using Tests.Server;
using Xunit;

namespace Tests.Payments
{
    public class ProductImageTests : IClassFixture<HeadOffice>
    {
        private readonly HeadOffice standIn;

        public ProductImageTests(HeadOffice standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AnImageUploadedToTheObjectStoreIsDownloadedToTheLocalFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "img-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "p.jpg");
            File.WriteAllBytes(source, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
            string key = AliyunOSSService.FOLDER + Guid.NewGuid().ToString("N") + ".jpg";
            Assert.True(AliyunOSSService.UpLoadFileWithMD5(source, key));

            // the stand-in serves the object store's bucket folder as the image host
            HeadOfficeServer.Outside.ImgDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "oss", "your-bucket-name");
            Constants.DownImgURI = standIn.Url + "/img";
            string local = Path.Combine(dir, "DownImage") + "\\" + Path.GetFileName(key);
            new ImgBusiness().DownLoad(Constants.DownImgURI + "/" + key + "?x-oss-process=image/resize,h_600", local);

            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(local));
        }
    }
}
