using System.Drawing;
using Models.PrintModels;
using Xunit;
using ZXing;

namespace Tests.Models
{
    public class PrnMakeBarCodeTests
    {
        [Fact]
        public void ReceiptQrCodeReadsBackAsItsText()
        {
            const string text = "https://pay.example/bill?no=20261215001&amt=12.50";
            var image = (Bitmap)PrnMakeBarCode.GeneratorQR(text);
            var read = new BarcodeReader().Decode(image);
            Assert.NotNull(read);
            Assert.Equal(text, read.Text);
        }

        [Fact]
        public void BarcodeCarriesTheProductCode()
        {
            var image = (Bitmap)PrnMakeBarCode.GeneratorBar("6901234567892");
            var read = new BarcodeReader { Options = { PossibleFormats = new[] { BarcodeFormat.CODE_128 } } }.Decode(image);
            Assert.Equal("6901234567892", read.Text);
        }
    }
}
