/*
 * Turns a string into an image with ZXing: GeneratorQR builds a square QR code, and GeneratorBar
 * builds a Code 128 barcode. DriverPrintHandle draws the barcode for the bill number at the same
 * size it is generated.
 */
using ZXing;
using System.Text.RegularExpressions;//正则表达式
using System.Drawing.Imaging;
using System.Drawing;

namespace Models.PrintModels
{
    public static class PrnMakeBarCode
    {
        public static Image GeneratorQR(string msg)
        {
            BarcodeWriter deGenerator;
            deGenerator = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE
            };
            deGenerator.Options.Hints.Add(ZXing.EncodeHintType.CHARACTER_SET, "UTF-8");
            // Error correction level H keeps a QR code readable with roughly 30% of it damaged, at
            // the cost of a denser pattern for the same text.
            deGenerator.Options.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H);
            int iBarcodeSize = 256;
            deGenerator.Options.Height = iBarcodeSize;
            deGenerator.Options.Width = iBarcodeSize;
            // A zero margin leaves no quiet zone inside the image, so any blank border must come
            // from space around it where it is drawn.
            deGenerator.Options.Margin = 0;

            ZXing.Common.BitMatrix deBitMatrix = deGenerator.Encode(msg);

            return deGenerator.Write(deBitMatrix);
        }

        public static Image GeneratorBar(string msg)
        {

            ZXing.Common.EncodingOptions Options = new ZXing.Common.EncodingOptions();
            Options.Width = 150;
            Options.Height = 60;
            // With PureBarcode false, the encoded text is drawn as readable characters under the
            // bars.
            Options.PureBarcode = false;

            ZXing.BarcodeWriter barcode = new BarcodeWriter();
            barcode.Options = Options;
            barcode.Format = BarcodeFormat.CODE_128;

            return barcode.Write(msg);
        }

    }
}
