using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.InterfaceService;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印排版、报表格式读取、并口与标签动态库的辅助函数
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 排版
        /// <summary>
        /// 获取页面元素长度（与单据打印共用 ShopBillBusiness.GetItemLen）
        /// </summary>
        private static int GetItemLen(int iPageWidth, int iFontSizeNo, bool bPreviewFlag)
        {
            return ShopBillBusiness.GetItemLen(iPageWidth, iFontSizeNo, bPreviewFlag);
        }

        /// <summary>
        /// 数值按小数位数格式化；非数值原样返回，例如 (2, "3") 得 "3.00"
        /// </summary>
        private static string NumsFormatStr(int iDigits, string sValue)
        {
            decimal dValue;
            if (decimal.TryParse(sValue, out dValue))
            {
                return dValue.ToString("F" + iDigits);
            }
            return sValue;
        }

        /// <summary>
        /// 超宽处理：0 截断左边，1 截断右边，其余（2 自动换行）保留全文。
        /// 宽度按 cutLeftSubstring 的规则计数（U+0100 起的字符占 2）。iLines 返回所占行数。
        /// </summary>
        private static void PrnItemWordCutAndLine(string sValue, int iItemWidth, int iOverWidth, ref string sOutValue, ref int iLines)
        {
            sValue = sValue ?? "";
            int iWidth = sValue.Sum(StringExtensions.CharWidth);
            iLines = 1;
            if (iOverWidth == 0)
            {
                sOutValue = cutRightSubstring(sValue, iWidth - iItemWidth);
            }
            else if (iOverWidth == 1)
            {
                sOutValue = cutLeftSubstring(sValue, iItemWidth);
            }
            else
            {
                sOutValue = sValue;
                if (iItemWidth > 0 && iWidth > iItemWidth)
                {
                    iLines = (iWidth + iItemWidth - 1) / iItemWidth;
                }
            }
        }

        /// <summary>
        /// 按宽度折成多行，每行按 iAlign（0 左对齐 1 右对齐 2 居中）补足到 iLen；空串得一行空白。
        /// 全角字符不拆开，例如 ("ab中文", 3) 得 "ab "、"中 "、"文 "。
        /// </summary>
        public static List<string> SplitStrByLen(string sStr, int iLen, int iAlign = 0)
        {
            List<string> list = new List<string>();
            string sRest = sStr ?? "";
            do
            {
                string sPart = cutLeftSubstring(sRest, iLen);
                if (sPart.Length == 0 && sRest.Length > 0)
                {
                    sPart = sRest.Substring(0, 1);
                }
                sRest = sRest.Substring(sPart.Length);
                if (iAlign == 1)
                {
                    list.Add(StringExtensions.SubStringByCharLeft(sPart, iLen, " "));
                }
                else if (iAlign == 2)
                {
                    list.Add(StringExtensions.SubStringByCharCenter(sPart, iLen, " ", 1));
                }
                else
                {
                    list.Add(StringExtensions.SubStringByCharRight(sPart, iLen, " "));
                }
            } while (sRest.Length > 0);
            return list;
        }

        /// <summary>
        /// 按分隔符拆成多行，空段不要，例如 ("现金: 10.00;微信: 5.00;", ";") 得两行
        /// </summary>
        private static List<string> SplitStrBySpecItem(string sStr, string sSpec)
        {
            return (sStr ?? "").Split(new string[] { sSpec }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// 从左边截掉 length 宽度（保留右边的字符），与 cutLeftSubstring 相对；跨界的全角字符一并截掉
        /// </summary>
        public static string cutRightSubstring(string str, int length)
        {
            if (str == null)
            {
                return "";
            }
            int i = 0;
            int iCut = 0;
            while (i < str.Length && iCut < length)
            {
                iCut += StringExtensions.CharWidth(str[i]);
                i++;
            }
            return str.Substring(i);
        }
        #endregion

        #region 报表格式读取
        /// <summary>
        /// 当前门店某类报表（1 出单 2 开提单 3 进账单 4 标签）的全部打印项目，按区域、序号排序
        /// </summary>
        public static List<PrnItemSet> GetRepDBItemSetList(string sRepName, int iTmpRepType)
        {
            try
            {
                var sql = "select * from t_print_item_set where sRepName = @RepName and iRepType = @RepType and sStoreid = @Storeid order by iAreaSort, iPrnSortNo";
                return DbHelper.ExecuteList<PrnItemSet>(sql, new { RepName = sRepName, RepType = iTmpRepType, Storeid = CommBusiness.systemParam.sid });
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetRepDBItemSetList异常:" + ex.Message);
            }
            return new List<PrnItemSet>();
        }

        /// <summary>
        /// 同上，只取一个区域（1 头部 2 列表 3 合计）
        /// </summary>
        public static List<PrnItemSet> GetRepDBAreaItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            try
            {
                var sql = "select * from t_print_item_set where sRepName = @RepName and iRepType = @RepType and iAreaSort = @AreaSort and sStoreid = @Storeid order by iPrnSortNo";
                return DbHelper.ExecuteList<PrnItemSet>(sql, new { RepName = sRepName, RepType = iTmpRepType, AreaSort = iTmpAreaSort, Storeid = CommBusiness.systemParam.sid });
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetRepDBAreaItemSetList异常:" + ex.Message);
            }
            return new List<PrnItemSet>();
        }
        #endregion

        #region 并口
        static int iHandle = -1;

        [DllImport("kernel32.dll")]
        private static extern int CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll")]
        private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, ref OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(int hObject);
        #endregion

        #region 打印机
        /// <summary>
        /// 系统默认打印机名称
        /// </summary>
        public static string DefaultPrinter()
        {
            return new PrinterSettings().PrinterName;
        }
        #endregion

        #region 动态库调用杯贴标签及销售报表打印
        /// <summary>
        /// 杯贴标签：商品与杯贴数据写成 key=value 文本，交给标签动态库按 LabelSign 下的格式打印
        /// </summary>
        public static void DllPrintGlassLabelRep(string sPrnName, string sPrnRepName, string sPrnProductID, t_label_Product_Model info, Cup_Label_Model labelinfo)
        {
            try
            {
                string fileText = "barcode=" + info.ProductData.code + "\r\n"
                    + "name=" + info.ProductData.name + "\r\n"
                    + "sellprice=" + info.ProductData.sellprice + "\r\n"
                    + "labelproductnums=" + labelinfo.labelproductnums + "\r\n"
                    + "prnlabelbillno=" + labelinfo.prnlabelbillno + "\r\n"
                    + "labelproductrrprice=" + labelinfo.labelproductrrprice + "\r\n"
                    + "labelproductrramt=" + labelinfo.labelproductrramt + "\r\n"
                    + "prnorderno=" + labelinfo.prnorderno + "\r\n"
                    + "prnlabelmemo=" + labelinfo.prnlabelmemo + "\r\n"
                    + "prnlabeltableno=" + labelinfo.prnlabeltableno + "\r\n"
                    + "prnsellpriceint=" + labelinfo.prnsellpriceint + "\r\n"
                    + "prnsellpricedot=" + labelinfo.prnsellpricedot;
                ZMPrnSaleDLL.LoadDataAndLabelPrint(Environment.CurrentDirectory + "\\Data\\telrivo.db", sPrnName,
                    Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\" + sPrnRepName, sPrnProductID, sPrnRepName, "1", WriteLabelTxtFile(fileText), Environment.CurrentDirectory);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("动态库调用杯贴打印异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 只打印销售报表：单据号与会员写成文本，按小票格式名交给动态库，库按 saleid 从数据库取单
        /// </summary>
        public static void DllPrintSaleRep(t_sale_master_Model PrnMaster, MemberInfoModel VipMasterInfo)
        {
            try
            {
                string fileText = "saleid=" + PrnMaster.saleid + "\r\n"
                    + "billno=" + PrnMaster.billno + "\r\n"
                    + "vipno=" + (VipMasterInfo == null ? "" : VipMasterInfo.vipno);
                string sRepName = CommBusiness.sysPrnParam.PrnTabModelName;
                ZMPrnSaleDLL.LoadDataAndLabelPrint(Environment.CurrentDirectory + "\\Data\\telrivo.db", CommBusiness.sysPrnParam.PrnName,
                    Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\" + sRepName, PrnMaster.saleid, sRepName, "1", WriteLabelTxtFile(fileText), Environment.CurrentDirectory);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("动态库调用销售报表打印异常：" + ex.Message);
            }
        }

        //写标签临时文本文件（gb2312），返回文件名
        private static string WriteLabelTxtFile(string fileText)
        {
            string sfilename = Environment.CurrentDirectory + "\\LabelPrint\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            File.WriteAllBytes(sfilename, System.Text.Encoding.GetEncoding("gb2312").GetBytes(fileText));
            return sfilename;
        }
        #endregion
    }
}
