/*
 * Holds one label print setting that a dialog edits, and saves it as a new record or over an
 * existing one. The constructor fills the printInfo model and builds every drop-down list. The
 * lists come from fixed tables, the installed printers and the template files found under the
 * application's base folder. The OK command writes printInfo back by the path that iCurrOperType
 * picked, then closes through the OK callback. The design command checks that a template is
 * chosen. If the ZMPosPrn process is not running, it drops this dialog out of the topmost band and
 * hands the template name to the shared designer launcher.
 */
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Adds or edits one cup-label print setting and can open the label designer for the chosen
    /// template.
    /// </summary>
    public class LabelPrinterSetViewModel : BaseViewModel
    {
        #region Dll参数
        /// <summary>
        /// These are bit flags for SetWindowPos. Each is a distinct power of two, so they combine
        /// with bitwise OR: SWP_NOMOVE | SWP_NOSIZE gives 0x0003.
        /// </summary>
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;

        private const uint SWP_FRAMECHANGED = 0x0020;
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_HIDEWINDOW = 0x0080;
        private const uint SWP_NOCOPYBITS = 0x0100;
        private const uint SWP_NOOWNERZORDER = 0x0200;
        private const uint SWP_NOSENDCHANGING = 0x0400;

        /// <summary>
        /// Keeps the window's current position and size.
        /// </summary>
        private const uint TOPMOST_FLAGS = SWP_NOMOVE | SWP_NOSIZE;
        [DllImport("USER32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// With a null class name, FindWindow matches on the window title alone and returns
        /// IntPtr.Zero when no top-level window has that exact title.
        /// </summary>
        [DllImport("User32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// hWndInsertAfter sets the z-order slot, and Flags decide which of the other arguments are
        /// ignored. SetLastError = true keeps the Win32 error code available when it returns false.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndlnsertAfter, int X, int Y, int cx, int cy, uint Flags);
        #endregion

        /// <summary>
        /// 1 inserts a new record on OK; 2 edits the record passed in.
        /// </summary>
        public int iCurrOperType = 1;
        #region Props
        /// <summary>
        /// This is the model the view binds to. The setter raises the change, so replacing the
        /// whole object in the constructor rebinds the fields.
        /// </summary>
        private t_bi_print_info_Model m_printInfo;
        public t_bi_print_info_Model printInfo
        {
            get { return m_printInfo; }
            set { m_printInfo = value; RaisePropertyChanged("printInfo"); }
        }
        private ObservableCollection<object> m_PrinterPageTypeList;
        public ObservableCollection<object> PrinterPageTypeList
        {
            get
            {
                return m_PrinterPageTypeList;
            }
            set
            {
                m_PrinterPageTypeList = value;
                RaisePropertyChanged("PrinterPageTypeList");
            }
        }
        private ObservableCollection<object> m_DriverPrnNameList;
        public ObservableCollection<object> DriverPrnNameList
        {
            get
            {
                return m_DriverPrnNameList;
            }
            set
            {
                m_DriverPrnNameList = value;
                RaisePropertyChanged("DriverPrnNameList");
            }
        }
        private ObservableCollection<object> m_PrnNumsTypeList;
        public ObservableCollection<object> PrnNumsTypeList
        {
            get
            {
                return m_PrnNumsTypeList;
            }
            set
            {
                m_PrnNumsTypeList = value;
                RaisePropertyChanged("PrnNumsTypeList");
            }
        }

        private ObservableCollection<object> m_PrinterSignTypeList;
        public ObservableCollection<object> PrinterSignTypeList
        {
            get
            {
                return m_PrinterSignTypeList;
            }
            set
            {
                m_PrinterSignTypeList = value;
                RaisePropertyChanged("PrinterSignTypeList");
            }
        }

        private ObservableCollection<object> m_RepPortTypeList;
        public ObservableCollection<object> RepPortTypeList
        {
            get
            {
                return m_RepPortTypeList;
            }
            set
            {
                m_RepPortTypeList = value;
                RaisePropertyChanged("RepPortTypeList");
            }
        }
        private ObservableCollection<object> m_PrinterTypeList;
        public ObservableCollection<object> PrinterTypeList
        {
            get
            {
                return m_PrinterTypeList;
            }
            set
            {
                m_PrinterTypeList = value;
                RaisePropertyChanged("PrinterTypeList");
            }
        }
        private ObservableCollection<object> m_PrinRepNameList;
        public ObservableCollection<object> PrinRepNameList
        {
            get
            {
                return m_PrinRepNameList;
            }
            set
            {
                m_PrinRepNameList = value;
                RaisePropertyChanged("PrinRepNameList");
            }
        }
        public int index;
        #endregion
        private int maxnum { get; set; }
        #region 命令模式
        public Models.Commands.DelegateCommand OKCloseCommand { get; set; }
        public Models.Commands.DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// 窗体关闭按钮点击事件
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        public Models.Commands.DelegateCommand DesignLabelCommand { get; set; }
        #endregion
        public int RowCount = 11;
        //构造函数
        public LabelPrinterSetViewModel(t_bi_print_info_Model DishPrnInfo,
            Action closeAction, Action OkcloseAction, int iOperType)
        {
            iCurrOperType = iOperType;
            // A blank model is created before the branches. An operation type other than 1 or 2
            // therefore opens with empty fields and no defaults.
            printInfo = new t_bi_print_info_Model();
            // A new setting starts with no template ("NONE") and print type 2.
            if (iOperType == 1)
            {
                printInfo.Name = "杯贴打印";
                printInfo.SID = Program.systemParam.sid;
                printInfo.sPrnRepName = "NONE";
                printInfo.PrintTimes = 1;
                printInfo.PrintType = 2;
            }

            if (iOperType == 2)
            {
                // Edits a deep clone, so closing without OK leaves the caller's model unchanged.
                printInfo = DishPrnInfo.DeepClone();
            }

            // All lists are rebuilt on every construction, so printers installed or templates
            // added since the last open appear without a restart.
            PrinterPageTypeList = GetPrinterPageTypeList().ToObservableCollection<object>();
            PrinterSignTypeList = GetPrinterSignTypeList().ToObservableCollection<object>();
            PrinRepNameList = GetLabelRepList().ToObservableCollection<object>();
            RepPortTypeList = GetRepPortTypeList().ToObservableCollection<object>();
            PrinterTypeList = GetPrinterTypeList().ToObservableCollection<object>();
            DriverPrnNameList = GetDrvPrnList().ToObservableCollection<object>();
            PrnNumsTypeList = GetPrnNumsTypeList().ToObservableCollection<object>();
            OKCloseCommand = new Models.Commands.DelegateCommand(OKClosecommand);
            CancelCommand = new Models.Commands.DelegateCommand(CancelCommandEvent);
            CloseCommand = new Models.Commands.DelegateCommand(CloseCommandEvent);
            DesignLabelCommand = new Models.Commands.DelegateCommand(DesignLabelCommandEvent);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }
        /// <summary>
        /// "NONE" comes first, followed by the installed printer names in the order the system
        /// lists them.
        /// </summary>
        public static ObservableCollection<ComboxItemModel> GetDrvPrnList()
        {
            ObservableCollection<ComboxItemModel> PrnList = new ObservableCollection<ComboxItemModel>();
            PrnList.Add(new ComboxItemModel("NONE"));
            foreach (string i in PrinterSettings.InstalledPrinters)
            {
                PrnList.Add(new ComboxItemModel(i));
            }
            return PrnList;
        }

        /// <summary>
        /// 标签模板名称
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ComboxItemModel> GetLabelRepList()
        {
            ObservableCollection<ComboxItemModel> gPrnList = new ObservableCollection<ComboxItemModel>();
            // BaseDirectory normally ends with a separator, so the path becomes
            // "<base>LabelPrint\LabelSign\". If that folder is missing, GetFiles throws and the
            // constructor fails.
            String strPath = System.AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\LabelSign\\";
            DirectoryInfo Folder = new DirectoryInfo(strPath);
            gPrnList.Add(new ComboxItemModel("NONE"));
            // File.Name keeps the extension, and that full file name is what gets stored in
            // sPrnRepName. XML templates are listed before RMF ones: files a.rmf and b.xml give
            // NONE, b.xml, a.rmf. With a three-letter extension pattern, GetFiles also matches
            // longer extensions that start with it, such as ".xmlx".
            foreach (FileInfo File in Folder.GetFiles("*.xml"))
            {
                gPrnList.Add(new ComboxItemModel(File.Name));
            }
            foreach (FileInfo File in Folder.GetFiles("*.rmf"))
            {
                gPrnList.Add(new ComboxItemModel(File.Name));
            }
            return gPrnList;
        }

        /// <summary>
        /// 下單打印份數
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ComboxItemModel> GetPrnNumsTypeList()
        {
            // The display text differs from the stored value. "NONE" maps to "0", and the two real
            // modes map to "1" and "2".
            ObservableCollection<ComboxItemModel> OrderPrnTypeList = new ObservableCollection<ComboxItemModel>{
                new ComboxItemModel("NONE", "0"),
                new ComboxItemModel("按单打印", "1"),
                new ComboxItemModel("按销售数量打印", "2")};
            return OrderPrnTypeList;
        }

        /// <summary>
        /// Paper widths in mm; display text and value are the same.
        /// </summary>
        private List<ComboxItemModel> GetPrinterPageTypeList()
        {
            // The values are strings, not numbers, so any binding that compares them to a model
            // field compares text.
            return new List<ComboxItemModel>{
                new ComboxItemModel("58", "58"),
                new ComboxItemModel("76", "76"),
                new ComboxItemModel("80", "80")};
        }

        private List<ComboxItemModel> GetPrinterTypeList()
        {
            // These are printer model codes 0 to 4. "NONE" is "0", which keeps the same
            // placeholder convention as the other lists.
            return new List<ComboxItemModel>{
                new ComboxItemModel("NONE", "0"),
                new ComboxItemModel("通用打印机", "1"),
                new ComboxItemModel("北洋打印机", "2"),
                new ComboxItemModel("芯烨80打印机", "3"),
                new ComboxItemModel("芯烨58打印机", "4")};
        }
        public List<ComboxItemModel> GetPrinterSignTypeList()
        {
            return new List<ComboxItemModel>
            {
                new ComboxItemModel("单台打印", "0"),
                new ComboxItemModel("多台打印", "1")
            };
        }
        public List<ComboxItemModel> GetRepPortTypeList()
        {
            return new List<ComboxItemModel>
            {
                new ComboxItemModel("网口指令打印", "0"),
                new ComboxItemModel("驱动打印", "1")
            };
        }

        private void CancelCommandEvent(object obj)
        {

        }
        private void OKClosecommand(object obj)
        {
            // Every save forces print type 2 and the current store's SID, whatever the edited copy
            // held.
            printInfo.PrintType = 2;
            printInfo.SID = Program.systemParam.sid;
            // Only an exact 2 takes the edit path. Any other value, including 1 or an unexpected
            // number, inserts a new record.
            if (iCurrOperType == 2)
            {
                DBBusiness.EditPrintInfo(printInfo);
            }
            else
            {
                DBBusiness.InsertPrintInfo(printInfo);
            }
            // The close runs only after the database call returns. If the insert or edit throws,
            // the dialog stays open with the forced PrintType and SID already written into
            // printInfo.
            BaseOkClose();
        }
        private void CloseCommandEvent(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// Special insert-after handles for SetWindowPos: -1 places a window above all non-topmost
        /// windows, -2 removes it from the topmost band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        /// <summary>
        /// Opens the designer for the selected template. Any name containing "NONE", such as
        /// "NONE_a.xml", counts as not selected.
        /// </summary>
        private void DesignLabelCommandEvent(object obj)
        {
            // A null, empty or whitespace-only name stops here before the "NONE" check, so
            // Contains is never called on null.
            if (string.IsNullOrWhiteSpace(printInfo.sPrnRepName))
            {
                CMessageBox.Show("您还未选择杯贴格式！");
                return;
            }
            if (printInfo.sPrnRepName.Contains("NONE"))
            {
                CMessageBox.Show("您还未选择杯贴格式！");
                return;
            }

            // GetProcesses takes a snapshot of every process on the local machine. A designer
            // started just after the snapshot is not seen, and a second one could be launched.
            Process[] temp = Process.GetProcesses();
            bool blExits = false;

            // Exact, case-sensitive match on the process name without the ".exe" extension. If
            // that process is already running, nothing is launched.
            foreach (Process p in temp)
            {
                if (p.ProcessName.Equals("ZMPosPrn"))
                {
                    blExits = true;
                   
                    break;
                }
            }
            if (!blExits)
            {
                // Finds this dialog by its window title and drops it out of the topmost band so
                // the designer can appear above it.
                IntPtr zn = FindWindow(null, "新增打印机杯贴方案");
                Rect rect;
                // GetWindowRect fills rect with the dialog's screen bounds as doubles, and
                // Convert.ToInt32 rounds them to the nearest integer. Example: Left 100, Top 50,
                // Right 900, Bottom 650 gives X 100, Y 50, cx 800, cy 600, and cx and cy are then
                // ignored.
                CommViewModel.GetWindowRect(zn, out rect);
                // SWP_NOSIZE makes SetWindowPos ignore the width and height passed; only the
                // position and z-order apply.
                SetWindowPos(zn, HWND_NOTOPMOST, Convert.ToInt32(rect.Left), Convert.ToInt32(rect.Top),
               Convert.ToInt32(rect.Right - rect.Left), Convert.ToInt32(rect.Bottom - rect.Top), SWP_NOSIZE);
                // The designer is started only after the z-order change, and it receives the
                // template file name, extension included, exactly as GetLabelRepList listed it.
                CommViewModel.StartOrEndGlassLabel(printInfo.sPrnRepName);
            }
        }

    }
}
