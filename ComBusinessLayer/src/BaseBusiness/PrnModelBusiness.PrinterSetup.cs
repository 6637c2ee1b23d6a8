/*
 * Loads printer settings and drives cash-drawer opening for the print business class. Three
 * loaders reset every property of a print-item model to "0" by reflection, then set to "1" each
 * property named by a matching t_print_item_set row, scoped by report name, report type and the
 * current store id. A printer-list helper returns installed printers after a "NONE" entry. Drawer
 * helpers check payment methods' opendrawer flag and pass the shared cash-box port, printer name
 * and command to OpenDrawerCmd. Static fields hold a product business object, a serial port and a
 * print document shared across calls.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Starts as an empty list for each instance, so callers never see null.
        /// </summary>
        private List<t_supplier_info_Model> SupperList = new List<t_supplier_info_Model>();

        public PrnModelBusiness()
        {

        }

        #region 打印机设置相关
        /// <summary>
        /// 从数据库加载打印机设置（进账单）
        /// </summary>
        /// <param name="PrnSelItem"></param>
        /// <param name="sRepName"></param>
        public static int LoadPrnJZDItem(PrnJZDItem PrnSelItem, string sRepName)
        {
            // Stays -1 unless at least one row names an existing property, so 1 means some setting
            // was enabled and -1 means none were or loading failed.
            int iRet = -1;
            try
            {
                Type modelType = PrnSelItem.GetType();
                foreach (PropertyInfo pi in PrnSelItem.GetType().GetProperties())
                {
                    // Clears every flag first so items absent from the table read as off; a
                    // property that cannot take a string throws here, and the exception is caught
                    // and logged below.
                    pi.SetValue(PrnSelItem, "0", null);
                }
                // Single quotes are doubled to keep the name inside the SQL literal, and a null
                // name becomes empty; iRepType 3 selects this report kind.
                string strSql = "select * from t_print_item_set where sRepName = '" + (sRepName ?? string.Empty).Replace("'", "''") + "' and iRepType = 3  and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (PrnItemSet item in DbHelper.ExecuteList<PrnItemSet>(strSql))
                {
                    // The first three characters of sMemo are dropped to get the property name,
                    // e.g. "abcTotal" looks up "Total"; an sMemo shorter than three characters
                    // throws and ends the loop through the catch.
                    PropertyInfo mInfo = modelType.GetProperty(item.sMemo.Substring(3));
                    if (mInfo != null)
                    {
                        mInfo.SetValue(PrnSelItem, "1", null);
                        iRet = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, even after some flags were set, returns -1, leaving the model
                // partly filled.
                iRet = -1;
                Log4NetService.NotesToFile("LoadPrnByDB异常:" + ex.Message);
            }
            return iRet;
        }

        /// <summary>
        /// 加载单据配置（开提单）
        /// </summary>
        /// <param name="PrnSelItem"></param>
        public static void LoadPrnKTDItem(PrnKTDItem PrnSelItem, string sRepName)
        {
            try
            {
                Type modelType = PrnSelItem.GetType();
                foreach (PropertyInfo pi in PrnSelItem.GetType().GetProperties())
                {
                    pi.SetValue(PrnSelItem, "0", null);
                }
                // Same loading as the loader above, but with iRepType 2 and no result value, so
                // callers cannot tell whether anything matched.
                string strSql = "select * from t_print_item_set where sRepName = '" + (sRepName ?? string.Empty).Replace("'", "''") + "' and iRepType = 2  and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (PrnItemSet item in DbHelper.ExecuteList<PrnItemSet>(strSql))
                {
                    PropertyInfo mInfo = modelType.GetProperty(item.sMemo.Substring(3));
                    if (mInfo != null)
                    {
                        mInfo.SetValue(PrnSelItem, "1", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoadPrnByDB异常:" + ex.Message);
            }
        }
        /// <summary>
        ///  加载单据配置 (出单)
        /// </summary>
        /// <param name="PrnSelItem"></param>
        public static void LoadPrnCDDItem(PrnCDDItem PrnSelItem, string sRepName)
        {
            try
            {
                Type modelType = PrnSelItem.GetType();
                foreach (PropertyInfo pi in PrnSelItem.GetType().GetProperties())
                {
                    pi.SetValue(PrnSelItem, "0", null);
                }
                // Report type 1; otherwise identical to the other two loaders.
                string strSql = "select * from t_print_item_set where sRepName = '" + (sRepName ?? string.Empty).Replace("'", "''") + "' and iRepType = 1  and sStoreid = " + CommBusiness.systemParam.sid;
                foreach (PrnItemSet item in DbHelper.ExecuteList<PrnItemSet>(strSql))
                {
                    PropertyInfo mInfo = modelType.GetProperty(item.sMemo.Substring(3));
                    if (mInfo != null)
                    {
                        mInfo.SetValue(PrnSelItem, "1", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoadPrnByDB异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 系统可用标签打印机列表加载
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<string> GetLabelPrnName()
        {
            System.Collections.ObjectModel.ObservableCollection<string> ObList = new System.Collections.ObjectModel.ObservableCollection<string>();
            // "NONE" is always the first entry so a caller can offer no label printer; installed
            // printers follow in system order.
            ObList.Add("NONE");
            foreach (string prnName in PrinterSettings.InstalledPrinters)
            {
                ObList.Add(prnName);
            }
            return ObList;
        }
        #endregion

        #region 打印机开钱箱

        /// <summary>
        /// 给单个付款方式发送打开钱箱命令
        /// </summary>
        /// <param name="payway"></param>
        public static void OpenDrawerCmdByPayway(t_payway_info_Model payway)
        {
            // A null payment method or any flag other than 1 sends nothing.
            if (payway != null && payway.opendrawer == 1)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }
        /// <summary>
        /// 给多个付款方式发送打开钱箱命令
        /// </summary>
        /// <param name="list"></param>
        public static void OpenDrawerCmdByPayway(List<t_payway_info_Model> list)
        {
            if (list != null)
            {
                // One command is sent however many methods have the flag set; an empty list sends
                // nothing.
                if (list.FirstOrDefault(c => c.opendrawer == 1) != null)
                {
                    OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
                }
            }
        }

        /// <summary>
        /// Sequential layout keeps the five int fields in declared order for native interop.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            int Internal;
            int InternalHigh;
            int Offset;
            int OffSetHigh;
            int hEvent;
        };

        #endregion

        #region 商品选择热键打印
        static IProductDBBusiness TmpproductBusiness = new ProductDBBusiness();
        #endregion

        #region 禾川打印机格式串口代码
        /// <summary>
        /// Starts null and is shared by every caller of this class.
        /// </summary>
        static System.IO.Ports.SerialPort serialPort = null;
        #endregion

        #region usb端口打印


        /// <summary>
        /// One PrintDocument instance is shared by all callers.
        /// </summary>
        static System.Drawing.Printing.PrintDocument fPrintDocument = new System.Drawing.Printing.PrintDocument();
        #endregion
    }
}
