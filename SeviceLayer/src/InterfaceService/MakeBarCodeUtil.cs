using System.Drawing;
using ZXing;
using ZXing.Common;

namespace SeviceLayer.InterfaceService
{
    public static class MakeBarCodeUtil
    {
        /// <summary>
        /// 生成 Code128 条码图片
        /// </summary>
        public static Bitmap GeneratorBar(string text)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_128;
            writer.Options = new EncodingOptions { Width = 200, Height = 90, Margin = 2 };
            return writer.Write(text);
        }
    }
}
