/*
 * Settings window bound to a SetViewModel, which gets callbacks for closing, OK closing and
 * navigation. The parameterless constructor registers the view model in Program.GlobalSetViewModel
 * and adds the negative-barcode buttons on load. The int constructor makes a minimized window that
 * hooks its window procedure and reacts to strings sent with WM_COPYDATA. Those strings close the
 * window or start an exchange: a query text file under LabelPrint is read and passed to the view
 * model, and if a matching result file then exists, a finish message goes to a running ZMPosPrn
 * process through ZMPrnSaleDLL. On load, parameter sets are filled and some scale options are
 * shown or hidden.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using SeviceLayer.InterfaceService;
using System.IO;
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using System.ComponentModel;
using TelriVo.CommControls;
using TelriVo.CommControls.TagTextBox;
using TelriVo.CommControls.KeyboardAll;
using System.Diagnostics;
using System.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// Set.xaml 的交互逻辑
    /// </summary>
    public partial class Set : BaseWindow
    {


        /// <summary>
        /// Both SendMessage imports use the same user32 entry point; one passes the lParam as a
        /// string, the other passes a COPYDATASTRUCT by reference.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, string lParam);
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Matches the Win32 COPYDATASTRUCT layout: dwData is a caller value, cbData a byte count,
        /// and lpData is marshalled as an ANSI string pointer.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        //2.定义消息值
        public const int WM_GETTEXT = 0X000D;
        /// <summary>
        /// Standard Win32 message identifiers; the hook below handles only WM_COPYDATA.
        /// </summary>
        public const int WM_SETTEXT = 0X000C;
        public const int WM_SIZEING = 0X0214;
        public const int WM_COPYDATA = 0X004A;
        public const int WM_USER = 0X400;
        public const int WM_LBUTTONDBLCLK = 0x0203;

        public SetViewModel sv;
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(String className, String windowName);
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        private IntPtr LabelPrnWnd = new IntPtr(0);
        /// <summary>
        /// Set by the Closing handler so Grid_IsVisibleChanged adds no shortcut data once closing
        /// has begun.
        /// </summary>
        private bool Isclosed = false;

        /// <summary>
        /// Same layout as COPYDATASTRUCT; used to read the lParam of an incoming WM_COPYDATA.
        /// </summary>
        public struct Win32Message
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// 必须加此构造函数，否则无法使用WPF 设计工具，建议把复杂的项放在加载中处理
        /// </summary>
        public Set()
        {
            // In the designer nothing is built, so no view model is created or registered
            // globally.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
                sv = new SetViewModel(new Action(this.DoClose), new Action(OkClose), new Action(initRPRowCountQ), new Action(initPSRowCountQ), new Action(initCTRowCountQ), new Action(iniElecBarCode), new Action(UCLoadingStart), new Action(UCLoadingStop),SetNavTopCommandInit);
                // Only this constructor registers the view model globally; the int constructor
                // does not.
                Program.GlobalSetViewModel = sv;
                sv.ExitFullScreen += ExitFullScreen;
                this.DataContext = sv;

                this.Loaded += SysSet_Loaded;
            }
        }

        public Set(int iTemp)
        {
            InitializeComponent();

            // The hook is added once the native handle exists, which is when SourceInitialized
            // fires.
            SourceInitialized += new EventHandler(HandleInitialized);

            sv = new SetViewModel(new Action(this.DoClose), new Action(OkClose), new Action(initRPRowCountQ), new Action(initPSRowCountQ), new Action(initCTRowCountQ), new Action(iniElecBarCode), new Action(UCLoadingStart), new Action(UCLoadingStop), SetNavTopCommandInit);
            sv.ExitFullScreen += ExitFullScreen;
            this.DataContext = sv;

            // The messaging instance starts minimized and not topmost.
            WindowState = WindowState.Minimized;
            Topmost = false;
        }


        private void SysSet_Loaded(object sender, RoutedEventArgs e)
        {
            sv.AddNGBarbt();
        }

        public void HandleInitialized(object o, EventArgs e)
        {
            // Attaches WpfHandleWinowMsg to this window's HwndSource so it sees the window's
            // native messages.
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            HwndSource source = HwndSource.FromHwnd(windowHandle);

            source.AddHook(WpfHandleWinowMsg);

        }

        /// <summary>
        /// Sends only when a process named ZMPosPrn is running, and only once even if several
        /// match; with none running, nothing is sent.
        /// </summary>
        public void DllSendMsg(string sSendStr)
        {
            string sMsg = sSendStr;

            //是'ZMPosPrn'的进程才发信息
            Process[] processes = Process.GetProcesses();

            foreach (Process process in processes)
            {

                if (process.ProcessName.Equals(@"ZMPosPrn"))
                {
                    ZMPrnSaleDLL.DLLSendMessage("TFZMPosPrn", "云专卖条码标签打印 V1.0.0.1001", sMsg);
                    return;
                }
            }
        }

        /// <summary>
        /// Reacts only to WM_COPYDATA and always returns zero without setting handled, so WPF still
        /// processes every message.
        /// </summary>
        public IntPtr WpfHandleWinowMsg(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            string targert = "";
            Win32Message win32Message;
            switch (msg)
            {
                case Set.WM_COPYDATA:
                    // lParam points to the sender's COPYDATASTRUCT, and its lpData is read as the
                    // command string.
                    win32Message = (Win32Message)Marshal.PtrToStructure(lParam, typeof(Win32Message));
                    targert = win32Message.lpData;

                    if (targert == "CloseSet")
                    {
                        ((SetViewModel)this.DataContext).BaseClose();
                    }


                    //批发盘点功能的使用

                    if (targert == "DownStockNum")
                    {

                        // Stock download: the query comes from LabelPrint\QryProduct.txt under the
                        // app base directory, and a reply is sent only if
                        // LabelPrint\RetProduct.txt exists afterward.
                        string strFile = AppDomain.CurrentDomain.BaseDirectory + @"LabelPrint\QryProduct.txt";
                        string retFile = AppDomain.CurrentDomain.BaseDirectory + @"LabelPrint\RetProduct.txt";
                       
                        // Pauses 100 ms on the window's thread before reading, so no window
                        // messages are handled during that time.
                        Thread.Sleep(100);
                        string line = "";
                        string text;
                        if (File.Exists(strFile))
                        {
                            try
                            {
                                // Lines are joined with no separator, so a file holding "a" and
                                // "b" on two lines gives "ab".
                                using (StreamReader reader = new StreamReader(strFile))
                                {
                                    //一次读一行的办法处理
                                    while ((text = reader.ReadLine()) != null)
                                    {
                                        // If reading throws, the exception is dropped and whatever
                                        // was read so far, possibly an empty string, still goes to
                                        // GetStockList.
                                        line += text;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }

                            ((SetViewModel)this.DataContext).GetStockList(line);
                            // After GetStockList returns and another 100 ms pass, FinishDownStock
                            // is sent only if the result file is present; if it is missing, the
                            // sender gets no reply.
                            Thread.Sleep(100);
                            if (File.Exists(retFile))
                            {
                                DllSendMsg("FinishDownStock");
                            }
                            
                        }


                    }

                    //批发查单功能的使用
                    if (targert == "StockInBillQry")
                    {

                        // Stock-in bill query: same exchange with QryStockInBill.txt,
                        // GetStockInBillList, RetStockInBill.txt and the FinishStockQry reply.
                        string strFile = AppDomain.CurrentDomain.BaseDirectory + @"LabelPrint\QryStockInBill.txt";
                        string retFile = AppDomain.CurrentDomain.BaseDirectory + @"LabelPrint\RetStockInBill.txt";
                      
                        Thread.Sleep(100);
                        string line = "";
                        string text;
                        if (File.Exists(strFile))
                        {
                            try
                            {
                                using (StreamReader reader = new StreamReader(strFile))
                                {
                                    //一次读一行的办法处理
                                    while ((text = reader.ReadLine()) != null)
                                    {
                                        line += text;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }

                            ((SetViewModel)this.DataContext).GetStockInBillList(line);
                            // FinishStockQry is sent only when RetStockInBill.txt exists after the
                            // view model call.
                            Thread.Sleep(100);
                            if (File.Exists(retFile))
                            {
                                DllSendMsg("FinishStockQry");
                            }
                           
                        }
                    }

                    break;

            }
            return IntPtr.Zero;
        }
        
       


        public void initRPRowCountQ()
        { }


        private void DoClose()
        {
            // Turns off adding data in the shortcut-key view model before closing.
            this.SCutKeySet.lsvm.CanAddData = false;
            this.Close();
        }

        private void UCLoadingStop()
        {
        }

        private void UCLoadingStart()
        {
        }
        public void iniElecBarCode()
        {
        }

        public void initPSRowCountQ()
        {
        }
        public void initCTRowCountQ()
        {
        }

        private void OkClose()
        {
            // DialogResult is set before Close so a caller of ShowDialog gets true.
            this.DialogResult = true;
            this.Close();
        }
        private void ExitFullScreen()
        {
            // Runs when the view model raises ExitFullScreen, which the constructors subscribe to.
            WindowUtils.ExitFullscreen(this);
        }

        private void SetW_Closing(object sender, CancelEventArgs e)
        {
            // Only marks the closing state; it never cancels the close.
            Isclosed = true;
        }

        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Shortcut rows are added only while that panel is visible and the window is not
            // closing.
            if (this.sv.ShortCutKeyVisibility == Visibility.Visible && !Isclosed)
            {
                SCutKeySet.lsvm.addData();

            }
        }

        private void SetW_Loaded(object sender, RoutedEventArgs e)
        {


            // Each parameter set is filled for the SID from CommBusiness; the same cash-box screen
            // loader fills both CurrCashBoxDownParam and CurrDoubleScreenParam.
            sv.paraBusiness.LoadSystemParameter(CommBusiness.GetSID(), sv.CurrSystemParam);
            sv.paraBusiness.LoadPrnParameter(CommBusiness.GetSID(), sv.CurrPrnParam);
            sv.paraBusiness.LoadElecPrnParameter(CommBusiness.GetSID(), sv.CurrElecPrnLabelParam);
            sv.paraBusiness.LoadsysElecParameter(CommBusiness.GetSID(), sv.CurrElecParam);
            sv.paraBusiness.LoadsysCashBoxScreenParameter(CommBusiness.GetSID(), sv.CurrCashBoxDownParam);
            sv.paraBusiness.LoadsysCashBoxScreenParameter(CommBusiness.GetSID(), sv.CurrDoubleScreenParam);

        
            // For OEM builds, a service phone equal to this literal is cleared.
            if (OEMService.OEMID > 0)
            {
                if (sv.CurrDoubleScreenParam.ServicePhone == "400-000-0000")
                    sv.CurrDoubleScreenParam.ServicePhone = "";
               
            }
            

            // The fast weight mode option shows only when the scale name contains either listed
            // name; otherwise it is collapsed.
            if (sv.CurrElecParam.ElecName.Contains("顶尖")||sv.CurrElecParam.ElecName.Contains("麟罗"))
            {
                sv.FastGetWeightModeVisibility = Visibility.Visible;
            }
            else
            {
                sv.FastGetWeightModeVisibility = Visibility.Collapsed;
            }

            // The tare-weight option shows only when WeightAuto is exactly "自动".
            if (sv.CurrElecParam.WeightAuto == "自动")
            {
                sv.DecTareWeightVisibility = Visibility.Visible;
            }
            else
            {
                sv.DecTareWeightVisibility = Visibility.Collapsed;
            }

        }

        private void imgCloud_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Called by the view model with a navigation code; code 2 initializes the version-update
        /// control, and other codes do nothing here.
        /// </summary>
        private void SetNavTopCommandInit(int navCode,int topIndex)
        {
            switch(navCode)
            {
                case 2:
                    ucUpdateVersion.Init();
                    break;
            }
        }
    }


}
