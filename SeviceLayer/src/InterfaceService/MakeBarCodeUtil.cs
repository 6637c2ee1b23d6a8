using System.Drawing;
using Models.PrintModels;

namespace SeviceLayer.InterfaceService
{
    public static class MakeBarCodeUtil
    {
        /// <summary>
        /// Code128 条码图片, 与小票单号条码同样生成
        /// </summary>
        public static Bitmap GeneratorBar(string text)
        {
            return (Bitmap)PrnMakeBarCode.GeneratorBar(text);
        }
    }
}
