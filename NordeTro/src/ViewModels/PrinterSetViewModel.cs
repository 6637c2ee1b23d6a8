/*
 * Backs the printer settings dialog by exposing the option lists and the four current printer
 * settings as bindable properties. The constructor fills the option lists first and then loads the
 * current values through CommBusiness. The close command writes each value back through
 * DBBusiness.ParamBusiness as a parameter row, shows a message box and closes. Each write is keyed
 * by the current SID and SPID together with a fixed parameter code.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using System.Drawing.Printing;
using AForge.Video.DirectShow;
using Models.DBModels;
using NordeTro.CommControls.CMessageBox;

namespace NordeTro.ViewModels
{
    public class PrinterSetViewModel : BaseViewModel
    {
        /// <summary>
        /// Choices for the printer name; GetLocalPrnList rebuilds it, so index 0 is always "NONE".
        /// </summary>
        public ObservableCollection<string> PrintNameList
        {
            get { return m_PrintNameList; }
            set { m_PrintNameList = value; RaisePropertyChanged("PrintNameList"); }
        }
        ObservableCollection<string> m_PrintNameList;

        public ObservableCollection<string> PrintTypeList
        {
            get { return m_PrintTypeList; }
            set { m_PrintTypeList = value; RaisePropertyChanged("PrintTypeList"); }
        }
        ObservableCollection<string> m_PrintTypeList;

        /// <summary>
        /// Selected printer name, loaded by GetPrinterName and persisted under the parameter code
        /// "PrnName".
        /// </summary>
        public string PrintDrvName
        {
            get { return m_PrintDrvName; }
            set { m_PrintDrvName = value; RaisePropertyChanged("PrintDrvName"); }
        }
        string m_PrintDrvName;

        /// <summary>
        /// Selected paper width as a string, loaded by GetPaperWidth and persisted under the code
        /// "PrnWordWidth".
        /// </summary>
        public string PrintsType
        {
            get { return m_PrintsType; }
            set { m_PrintsType = value; RaisePropertyChanged("PrintsType"); }
        }
        string m_PrintsType;

        public virtual string PrnByUSB
        {
            get { return m_PrnByUSB; }
            set { m_PrnByUSB = value; RaisePropertyChanged("PrnByUSB"); }
        }
        /// <summary>
        /// Default that lasts only until the constructor overwrites it with GetPrnByUSB; persisted
        /// under "PrnDrvByUSB".
        /// </summary>
        string m_PrnByUSB = "0";

        public virtual string OutPackComPort
        {
            get { return m_OutPackComPort; }
            set { m_OutPackComPort = value; RaisePropertyChanged("OutPackComPort"); }
        }
        /// <summary>
        /// Overwritten in the constructor by GetOutPackComPort; "NONE" matches the first
        /// ComPortList entry.
        /// </summary>
        string m_OutPackComPort = "NONE";

        public ObservableCollection<string> ComPortList
        {
            get { return m_ComPortList; }
            set { m_ComPortList = value; RaisePropertyChanged("ComPortList"); }
        }
        ObservableCollection<string> m_ComPortList;
        
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        NordeTro.UI.PrinterSet thisWin = null;
        /// <summary>
        /// The option lists are built before the saved values are read into the bound properties.
        /// The two actions are stored for the base close helpers.
        /// </summary>
        public PrinterSetViewModel(Action closeAction, Action OkcloseAction, NordeTro.UI.PrinterSet win)
        {
            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);
            PrintNameList = new ObservableCollection<string>();
            PrintNameList = GetLocalPrnList();
            GetPrintTypeList();
            GetComPortList();
            PrintDrvName = CommBusiness.GetPrinterName();
			PrintsType = CommBusiness.GetPaperWidth();
            PrnByUSB = CommBusiness.GetPrnByUSB();
            OutPackComPort = CommBusiness.GetOutPackComPort();           
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            thisWin = win;
        }

        private void GetPrintTypeList()
        {
            // Each Insert index equals the current count, so the order is 58, 76, 80, the same as
            // three Add calls.
            PrintTypeList = new ObservableCollection<string>();
            PrintTypeList.Insert(0, "58");
            PrintTypeList.Insert(1, "76");
            PrintTypeList.Insert(2, "80");
        }

        private void GetComPortList()
        {
            // A fixed list of nine entries, "NONE" plus COM1 to COM8; it does not query the ports
            // present on the machine.
            ComPortList = new ObservableCollection<string>();
            ComPortList.Insert(0, "NONE");
            ComPortList.Insert(1, "COM1");
            ComPortList.Insert(2, "COM2");
            ComPortList.Insert(3, "COM3");
            ComPortList.Insert(4, "COM4");
            ComPortList.Insert(5, "COM5");
            ComPortList.Insert(6, "COM6");
            ComPortList.Insert(7, "COM7");
            ComPortList.Insert(8, "COM8");
        }

        /// <summary>
        /// Returns "NONE" followed by every name in PrinterSettings.InstalledPrinters, in
        /// enumeration order. With no printers installed the list holds only "NONE".
        /// </summary>
        public static ObservableCollection<string> GetLocalPrnList()
        {
            ObservableCollection<string> prnlist = new ObservableCollection<string>();
            prnlist.Add("NONE");
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                prnlist.Add(printer);
            }
            return prnlist;
        }

        /// <summary>
        /// Each Save method builds a parameter row with the current SID and SPID, its own code and
        /// an empty type. It returns 1 whatever UpdateParameter does.
        /// </summary>
        int SaveOutPackPort()
        {
            t_bi_parameter_Model model = new t_bi_parameter_Model()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                code = "OutPackComPort",
                value = OutPackComPort,
                type = ""
            };
            DBBusiness.ParamBusiness.UpdateParameter(model);
            return 1;
        }

        int SavePrinterName()
        {
            t_bi_parameter_Model model = new t_bi_parameter_Model()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                code = "PrnName",
                value = PrintDrvName,
                type = ""
            };
            DBBusiness.ParamBusiness.UpdateParameter(model);
            return 1;
        }

        int SavePaperWidth()
        {
            t_bi_parameter_Model model = new t_bi_parameter_Model()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                code = "PrnWordWidth",
                value = PrintsType,
                type = ""
            };
            DBBusiness.ParamBusiness.UpdateParameter(model);
            return 1;
        }

        int SavePrnByUSB()
        {
            t_bi_parameter_Model model = new t_bi_parameter_Model()
            {
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
                code = "PrnDrvByUSB",
                value = PrnByUSB,
                type = ""
            };
            DBBusiness.ParamBusiness.UpdateParameter(model);
            return 1;
        }

        private void okCommand(object objpara)
        {

        }

        /// <summary>
        /// Runs all four saves in sequence before the message box and BaseClose, so closing the
        /// dialog always persists every setting.
        /// </summary>
        private void closeCommand(object obj)
        {
            SavePrinterName();
            SavePaperWidth();
            SavePrnByUSB();
            SaveOutPackPort();
            CMessageBox.ShowOK("保存成功！", "", 0);
            BaseClose();
        }
    }
}
