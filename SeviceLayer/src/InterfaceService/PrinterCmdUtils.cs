using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// ESC/POS 打印指令
    /// </summary>
    public static class PrinterCmdUtils
    {
        private const byte ESC = 0x1B, FS = 0x1C, GS = 0x1D, LF = 0x0A;

        /// <summary>
        /// 蜂鸣指令头 ESC C, 调用方接着写次数、间隔和方式
        /// </summary>
        public static byte[] GetBeepCmd()
        {
            return new byte[] { ESC, 0x43 };
        }

        /// <summary>
        /// 字体倍数 GS ! n: 1 为正常, 2 以上为倍宽倍高
        /// </summary>
        public static byte[] fontSetTimes(int times)
        {
            int n = times <= 1 ? 0 : times > 8 ? 7 : times - 1;
            return new byte[] { GS, 0x21, (byte)(n << 4 | n) };
        }

        /// <summary>
        /// 58 纸字体倍数 ESC ! n
        /// </summary>
        public static byte[] fontSetTimes58(int times)
        {
            return new byte[] { ESC, 0x21, (byte)(times <= 1 ? 0x00 : 0x30) };
        }

        /// <summary>
        /// 针式打印机汉字倍数 FS ! n
        /// </summary>
        public static byte[] ZhenDaCHNfontSetTimes(int times)
        {
            return new byte[] { FS, 0x21, (byte)(times <= 1 ? 0x00 : 0x0C) };
        }

        /// <summary>
        /// 针式打印机字母数字倍数 ESC ! n
        /// </summary>
        public static byte[] ZhenDaENfontSetTimes(int times)
        {
            return new byte[] { ESC, 0x21, (byte)(times <= 1 ? 0x00 : 0x30) };
        }

        public static byte[] nextLine(int lineNum)
        {
            byte[] result = new byte[lineNum];
            for (int i = 0; i < lineNum; i++) result[i] = LF;
            return result;
        }

        /// <summary>
        /// 走纸并半切 GS V 66 0
        /// </summary>
        public static byte[] feedPaperCutPartial()
        {
            return new byte[] { GS, 0x56, 0x42, 0x00 };
        }

        /// <summary>
        /// 位图转光栅指令 GS v 0
        /// </summary>
        public static byte[] bmpToByte(Bitmap bmp)
        {
            int widthBytes = (bmp.Width + 7) / 8;
            byte[] data = new byte[8 + widthBytes * bmp.Height];
            data[0] = GS; data[1] = 0x76; data[2] = 0x30; data[3] = 0;
            data[4] = (byte)(widthBytes % 256); data[5] = (byte)(widthBytes / 256);
            data[6] = (byte)(bmp.Height % 256); data[7] = (byte)(bmp.Height / 256);
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.A > 127 && (c.R * 299 + c.G * 587 + c.B * 114) / 1000 < 128)
                        data[8 + y * widthBytes + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            return data;
        }

        public static byte[] byteMerger(List<byte[]> byteList)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                foreach (byte[] bytes in byteList) ms.Write(bytes, 0, bytes.Length);
                return ms.ToArray();
            }
        }
    }
}
