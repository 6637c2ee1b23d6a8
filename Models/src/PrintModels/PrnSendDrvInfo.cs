/*
 * Carries everything the driver print path needs for one receipt and draws it in
 * DriverPrintHandle, a PrintPage handler for System.Drawing.Printing. The caller fills
 * PrnTicketInfoList with formatted lines and sets the logo paths, bill number flags and QR image
 * path and caption. The handler then lays items top to bottom with one running y offset: head
 * logo, text lines, bill barcode, QR image with caption, end logo, then feed lines. Widths derive
 * from ReceiptLength times 6.25, so the default "32" gives 200. An exception stops the drawing
 * silently at that point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Printing; //驱动需打印的内容类

namespace Models.PrintModels
{
    /// <summary>
    /// 驱动 外部参数实体
    /// </summary>
    [Serializable]
    public class PrnSendDrvInfo : NotificationObject
    {

        //驱动 需打印的内容类
        public int ReceiptType = 0; //参数实体            
        private List<PrnTicketInfo> m_PrnTicketInfoList;
        /// <summary>
        /// Each entry is one printed line, and list order is the order down the page.
        /// </summary>
        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get { return m_PrnTicketInfoList; }
            set
            {
                m_PrnTicketInfoList = value;
                this.RaisePropertyChanged("PrnTicketInfoList");
            }
        }
        public string HeadLogoUrl = ""; //头标轨  URl        
        public string EndLogoUrl = ""; //尾LOGO URL        
        /// <summary>
        /// Parsed with int.Parse while printing; a non-number is caught by the feed step's own
        /// catch, so no feed lines are drawn.
        /// </summary>
        public string FeedingEndLines = "0";//尾打印多少行
        /// <summary>
        /// Multiplied by 6.25 to get the page width: "32" gives 200 and "48" gives 300. A
        /// non-numeric value throws in whichever block parses it first.
        /// </summary>
        public string ReceiptLength = "32";

        /// <summary>
        /// 单号
        /// </summary>
        public bool bPrnBillNoBarCode;//是否打条形码
        /// <summary>
        /// Drawn as Code 128 only when ReceiptType is 1 and bPrnBillNoBarCode is true.
        /// </summary>
        public string sPrnBillNo = "";//打印条形码
        /// <summary>
        /// 二维码
        /// </summary>
        public string SourceQrcodeURI = ""; //二维码 打印的URL和文字
        /// <summary>
        /// Drawn under the QR image in whatever font the last text line used, or bold 9 if the list
        /// is empty.
        /// </summary>
        public string SourceQrcodeText = "";//打印二维码


        public PrnSendDrvInfo()
        {
            PrnTicketInfoList = new List<PrnTicketInfo>();
        }


        /// <summary>
        /// 套打字体设置
        /// </summary>
        /// <param name="sFontName">字体名称</param>
        /// <param name="iFontNo">字体大小</param>
        /// <param name="iSolid">加粗</param>
        /// <param name="iUnderline">下划线</param>
        /// <returns></returns>
        private static Font PrnSetFont(string sFontName, int iFontNo, int iSolid, int iUnderline)
        {
            // Only the value 1 switches a style on, and bold adds 3 points: size 9 with iSolid 1
            // gives 12 bold, while underline alone keeps 9.
            Font printfont = null;
            if (iUnderline == 1)
            {
                if (iSolid == 1)
                {
                    printfont = new Font(sFontName, iFontNo + 3, FontStyle.Bold | FontStyle.Underline);
                }
                else
                {
                    printfont = new Font(sFontName, iFontNo, FontStyle.Underline);
                }
            }
            else
            {
                if (iSolid == 1)
                {
                    printfont = new Font(sFontName, iFontNo + 3, FontStyle.Bold);
                }
                else
                {
                    printfont = new Font(sFontName, iFontNo, FontStyle.Regular);
                }
            }
            return printfont;
        }


        /// <summary>
        /// 驱动打印处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverPrintHandle(object sender, PrintPageEventArgs e)
        {
            // e.HasMorePages is never set, so the whole receipt is drawn on a single page.
            try
            {
                if (PrnTicketInfoList == null && PrnTicketInfoList.Count <= 0)
                {
                    return;
                }
                string line = "";

                double yupos = 0;
                double xupos = 0;
                int iimgWidth = 100;
                int iimgHight = 100;

                //打印头logo
                if (File.Exists(HeadLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(HeadLogoUrl))
                {
                    // ReceiptLength "32" gives a width of 200. The logo is capped to that width
                    // and to 200 high, then centred, so a 120-wide image starts at x 40.
                    int iWidth = (int)(int.Parse(ReceiptLength) * 6.25);
                    yupos += 15;
                    // 初始化位图  
                    Image img = Image.FromFile(HeadLogoUrl);
                    //宽度自适应
                    iimgWidth = img.Width;
                    if (iimgWidth > iWidth)
                        iimgWidth = iWidth;


                    //高度自适应
                    iimgHight = img.Height;
                    if (iimgHight > 200)
                        iimgHight = 200;

                    Rectangle src = new Rectangle(Convert.ToInt16((iWidth - iimgWidth) / 2), (int)yupos, iimgWidth, iimgHight);
                    // The whole source image is scaled into the capped rectangle, so an oversized
                    // logo is shrunk rather than cropped.
                    e.Graphics.DrawImage(img, src, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    yupos += iimgHight + 15;
                }

                // 设置字体  
                Font PrintFont = new Font("宋体", 9, FontStyle.Bold);

                // 设置字体颜色  
                Brush PrintFontColor = new SolidBrush(Color.Black);

                // PageUnit is set only after the head logo is drawn, so the logo uses whatever
                // unit the Graphics had on entry.
                e.Graphics.PageUnit = GraphicsUnit.Display;
                foreach (PrnTicketInfo item in PrnTicketInfoList)
                {           //小票整个循环内容      
                    line = item.sPrnLineStr;
                    // The style values are nullable and read with .Value, so a null size, bold or
                    // underline throws, and the outer catch ends the page there.
                    PrintFont = PrnSetFont("宋体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);
                    // After each line, y advances by the font size plus 10. A size 9 line moves
                    // 19, and so does a bold size 9 line, even though it is drawn at 12.
                    e.Graphics.DrawString(line, PrintFont, PrintFontColor, (float)xupos, (float)yupos);

                    //设置坐标偏移值,xpos为横坐标需要偏移值，ypos为纵坐标需要偏移值  
                    yupos += item.iPrnFontNo.Value + 10;
                    xupos = 0;
                }

                //打印单号
                if (ReceiptType == 1 && bPrnBillNoBarCode && !string.IsNullOrWhiteSpace(sPrnBillNo))
                {
                    // Failures while building or drawing the barcode are swallowed here, so the QR
                    // block and the end logo still print.
                    try
                    {
                        int iWidth = (int)(int.Parse(ReceiptLength) * 6.25);
                        yupos += 10;
                        Image img = null;
                        img = PrnMakeBarCode.GeneratorBar(sPrnBillNo);
                        Image Src = img;
                        // The 150×60 image is drawn at its own size with x = (iWidth - 200)/2,
                        // which is 0 at the default width. y is not advanced afterwards, so the QR
                        // block starts 10 below the barcode's top.
                        Rectangle src = new Rectangle(Convert.ToInt16((iWidth - 200) / 2), (int)yupos, 150, 60);
                        e.Graphics.DrawImage(Src, src, 0, 0, Src.Width, Src.Height, GraphicsUnit.Pixel);
                    }
                    catch
                    {

                    }
                }

                //打印二维码
                if (!string.IsNullOrWhiteSpace(SourceQrcodeURI) && File.Exists(SourceQrcodeURI))
                {
                    yupos += 10;
                    int iWidth = (int)(int.Parse(ReceiptLength) * 6.25);


                    // The QR code comes from an image file rather than from PrnMakeBarCode, and
                    // this block does not check ReceiptType. It is scaled to 108×108 and centred,
                    // at x 46 for width 200.
                    Image img = Image.FromFile(SourceQrcodeURI);
                    iimgWidth = 108;
                    iimgHight = 108;
                    Rectangle src = new Rectangle(Convert.ToInt16((iWidth - iimgWidth) / 2), (int)yupos, iimgWidth, iimgHight);
                    e.Graphics.DrawImage(img, src, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    // The caption that follows starts at x (iWidth - 170)/2, which is 15 at width
                    // 200, and y is not advanced past it.
                    yupos += iimgHight + 10;

                    // 打印二维码下面注释    
                    e.Graphics.DrawString(SourceQrcodeText, PrintFont, PrintFontColor, Convert.ToInt16((iWidth - 170) / 2), (float)yupos);
                }


                //打印尾logo
                if (File.Exists(EndLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(EndLogoUrl))
                {
                    // An 85-unit gap separates the end logo from the previous block; its width and
                    // height caps and its centring match the head logo.
                    yupos += 80;
                    int iWidth = (int)(int.Parse(ReceiptLength) * 6.25);
                    yupos += 5;
                    // 初始化位图  
                    Image img = Image.FromFile(EndLogoUrl);
                    //宽度自适应
                    iimgWidth = img.Width;
                    if (iimgWidth > iWidth)
                        iimgWidth = iWidth;


                    //高度自适应
                    iimgHight = img.Height;
                    if (iimgHight > 200)
                        iimgHight = 200;

                    Rectangle src = new Rectangle(Convert.ToInt16((iWidth - iimgWidth) / 2), (int)yupos, iimgWidth, iimgHight);
                    e.Graphics.DrawImage(img, src, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                }

                //尾打印多少空白行
                try
                {
                    // The feed starts iimgHight + 5 below the current y, where iimgHight is the
                    // height of the last image drawn (108 after the QR code) or 100 if no image
                    // was drawn. Each dot line then adds 19.
                    if (int.Parse(FeedingEndLines) > 0)
                    {
                        yupos += iimgHight + 5;
                        for (int i = 0; i < int.Parse(FeedingEndLines); i++)
                        {
                            PrintFont = PrnSetFont("宋体", 9, 0, 0);
                            e.Graphics.DrawString(".", PrintFont, PrintFontColor, (float)xupos, (float)yupos);

                            //设置坐标偏移值,xpos为横坐标需要偏移值，ypos为纵坐标需要偏移值  
                            yupos += 19;
                            xupos = 0;
                        }
                    }
                }
                catch
                {

                }

            }
            catch
            {
            }
        }


    }
}
