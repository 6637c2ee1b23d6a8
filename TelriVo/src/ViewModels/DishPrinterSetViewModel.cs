/*
 * Drives the dialog that creates or edits one kitchen printer setting. The constructor builds
 * printInfo from iOperType: a new record named 厨房打印 for 1, and a DeepClone of the passed record
 * for 2. It then fills the combo sources with fixed page widths, split modes, port types and
 * printer models, the names from DBBusiness.GetPrinRepNameList, and the printers installed on this
 * machine. OKClosecommand stamps the record, updates or inserts it depending on the same operation
 * type, shows a message and closes through BaseOkClose; CloseCommand closes without saving.
 */
using System.Collections.ObjectModel;
using Models.DBModels;
using System;
using ComBusinessLayer.BaseBusiness;
using System.Windows;
using TelriVo.CommControls.CMessageBox;
using System.Collections.Generic;

namespace TelriVo.ViewModels
{
    public class DishPrinterSetViewModel : BaseViewModel
    {
        int maxnum { get; set; }

        #region Model
        private t_bi_print_info_Model m_printInfo;
        public t_bi_print_info_Model printInfo
        {
            get { return m_printInfo; }
            set
            {
                m_printInfo = value;
                RaisePropertyChanged("printInfo");
            }
        }

        private ObservableCollection<object> m_PrinterPageTypeList;
        public ObservableCollection<object> PrinterPageTypeList
        {
            get { return m_PrinterPageTypeList; }
            set
            {
                m_PrinterPageTypeList = value;
                RaisePropertyChanged("PrinterPageTypeList");
            }
        }

        private ObservableCollection<object> m_DriverPrnNameList;
        public ObservableCollection<object> DriverPrnNameList
        {
            get { return m_DriverPrnNameList; }
            set
            {
                m_DriverPrnNameList = value;
                RaisePropertyChanged("DriverPrnNameList");
            }
        }

        private ObservableCollection<object> m_PrinterSignTypeList;
        public ObservableCollection<object> PrinterSignTypeList
        {
            get { return m_PrinterSignTypeList; }
            set
            {
                m_PrinterSignTypeList = value;
                RaisePropertyChanged("PrinterSignTypeList");
            }
        }
        private ObservableCollection<object> m_RepPortTypeList;
        public ObservableCollection<object> RepPortTypeList
        {
            get { return m_RepPortTypeList; }
            set
            {
                m_RepPortTypeList = value;
                RaisePropertyChanged("RepPortTypeList");
            }
        }

        private ObservableCollection<object> m_PrinterTypeList;
        public ObservableCollection<object> PrinterTypeList
        {
            get { return m_PrinterTypeList; }
            set
            {
                m_PrinterTypeList = value;
                RaisePropertyChanged("PrinterTypeList");
            }
        }
        private ObservableCollection<object> m_PrinRepNameList;
        public ObservableCollection<object> PrinRepNameList
        {
            get { return m_PrinRepNameList; }
            set
            {
                m_PrinRepNameList = value;
                RaisePropertyChanged("PrinRepNameList");
            }
        }
        #endregion

        #region  命令
        /// <summary>
        /// 命令名称flag
        /// </summary>
        public Models.Commands.DelegateCommand OKCloseCommand { get; set; }
        public Models.Commands.DelegateCommand CancelCommand { get; set; }
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        #endregion

        public int iCurrOperType = 1;
        public int RowCount = 11;

        public int index;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="DishPrnInfo"></param>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        /// <param name="iOperType"></param>
        public DishPrinterSetViewModel(t_bi_print_info_Model DishPrnInfo, Action closeAction, Action OkcloseAction, int iOperType)
        {
            // iCurrOperType is kept for OKClosecommand, which edits the record when it is 2 and
            // inserts it for any other value.
            iCurrOperType = iOperType;
            #region 原始信息
            printInfo = new t_bi_print_info_Model();
            // For any iOperType other than 1 or 2, printInfo stays a blank new model, and OK then
            // inserts it.
            if (iOperType == 1)
            {

                printInfo.Name = "厨房打印";
                printInfo.SID = Program.systemParam.sid;
                printInfo.PrintType = 1;
            }
            else if (iOperType == 2)
            {
                printInfo = DishPrnInfo.DeepClone<t_bi_print_info_Model>();
            }
            #endregion
            // Every source goes through BaseHelper.ToObservableCollection<object>, so all combo
            // lists share the element type object whatever the helpers return.
            PrinterPageTypeList = BaseHelper.ToObservableCollection<object>(GetPrinterPageTypeList());
            PrinterSignTypeList = BaseHelper.ToObservableCollection<object>(GetPrinterSignTypeList());
            PrinRepNameList = BaseHelper.ToObservableCollection<object>(DBBusiness.GetPrinRepNameList(1, Program.systemParam.sid));
            RepPortTypeList = BaseHelper.ToObservableCollection<object>(GetRepPortTypeList());
            PrinterTypeList = BaseHelper.ToObservableCollection<object>(GetPrinterTypeList());
            DriverPrnNameList = BaseHelper.ToObservableCollection<object>(GetDrvPrnList());
            //命令
            OKCloseCommand = new Models.Commands.DelegateCommand(OKClosecommand);
            CancelCommand = new Models.Commands.DelegateCommand(CancelCommandEvent);
            CloseCommand = new Models.Commands.DelegateCommand(CloseCommandEvent);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }

        /// <summary>
        /// 获取打印机驱动打印机名称
        /// </summary> 
        /// <returns></returns> 
        public static ObservableCollection<ComboxItemModel> GetDrvPrnList()
        {
            // The list always starts with a "NONE" entry, followed by each printer name in the
            // order PrinterSettings.InstalledPrinters lists them. With no printers installed, only
            // "NONE" remains. Being static, it needs no view-model instance.
            ObservableCollection<ComboxItemModel> drprnstr = new ObservableCollection<ComboxItemModel>();
            drprnstr.Add(new ComboxItemModel("NONE"));
            foreach (string sPrint in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                drprnstr.Add(new ComboxItemModel(sPrint));
            }
            return drprnstr;

        }

        /// <summary>
        /// 页面宽度 
        /// </summary>
        /// <returns></returns>
        private List<ComboxItemModel> GetPrinterPageTypeList()
        {
            // Display text and value are the same for each width: 58, 76 and 80.
            return new List<ComboxItemModel>() { 
                new ComboxItemModel("58", "58"),
                new ComboxItemModel("76", "76"), 
                new ComboxItemModel("80", "80") 
            };
        }

        /// <summary>
        /// 打印机类型
        /// </summary>
        /// <returns></returns>
        private List<ComboxItemModel> GetPrinterTypeList()
        {
            // Value "0" is the NONE entry; the four printer models take "1" to "4" in the order
            // listed.
            return new List<ComboxItemModel>() { 
                new ComboxItemModel("NONE", "0"),
                new ComboxItemModel("通用打印机", "1"), 
                new ComboxItemModel("北洋打印机", "2"), 
                new ComboxItemModel("芯烨80打印机", "3"),
                new ComboxItemModel("芯烨58打印机", "4") 
            };
        }
        /// <summary>
        /// 分单方式
        /// </summary>
        /// <returns></returns>
        public List<ComboxItemModel> GetPrinterSignTypeList()
        {
            // Split-mode codes: "0" is one ticket per item, "1" one per major category, and "2"
            // one per table.
            return new List<ComboxItemModel>() 
            { 
                new ComboxItemModel("一品一单", "0"),
                new ComboxItemModel("一大类一单", "1"), 
                new ComboxItemModel("一桌一单", "2")
            };

        }

        public List<ComboxItemModel> GetRepPortTypeList()
        {
            // Value "0" prints by commands over the network port, and "1" prints through the
            // driver.
            return new List<ComboxItemModel>() 
            { 
                new ComboxItemModel( "网口指令打印", "0"),
                new ComboxItemModel("驱动打印", "1")
            };

        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="obj"></param>
        private void CancelCommandEvent(object obj)
        {
        }

        /// <summary>
        /// 确定关闭
        /// </summary>
        /// <param name="obj"></param>
        private void OKClosecommand(object obj)
        {
            // PrintType and SID are overwritten on every save, so the record is always stored as
            // type 1 under the current sid, whatever it held before.
            printInfo.PrintType = 1;
            printInfo.SID = Program.systemParam.sid;
            if (iCurrOperType == 2)
            {
                DBBusiness.EditPrintInfo(printInfo);
            }
            else
            {
                DBBusiness.InsertPrintInfo(printInfo);
            }
            // The record is already saved before this check. When MakeTableNoMode is "无", the user
            // is only reminded to choose a table-number generation mode before using kitchen
            // printing; otherwise the usual saved message appears. Either way the dialog then
            // closes.
            if (CommBusiness.systemParam.MakeTableNoMode == "无")
            {
                CMessageBox.ShowOK("当前台号生成模式未设置，启用厨打功能请先在参数设置选择台号生成模式并保存。", "", 0);
            }
            else
            {
                CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
            }
            BaseOkClose();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void CloseCommandEvent(object obj)
        {
            // Nothing is written to the database on this path.
            BaseClose();
        }
    }
}
