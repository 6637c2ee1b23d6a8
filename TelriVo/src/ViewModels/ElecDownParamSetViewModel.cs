/*
 * Backs the panel where scale download and scale settings are edited, with two tab buttons
 * choosing between a product-download view and a settings view. The constructor wires the four
 * commands and runs Init, which decides whether downloading is offered for the configured scale
 * model, builds the tabs and selects the first one. Export, download and save all read the edited
 * CurrElecDownParam and work against the global CommBusiness.sysElecParam. Export and download
 * override fields of that global object for the length of the call and then restore them. Save
 * persists the parameters, reloads the global copies and pushes selected system values to the main
 * view model and, when online, to the server. The actElecBarCodeExe callback from the owner runs
 * the first time the download tab is shown and again on close.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DeviceModels;
using Models.MainModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class ElecDownParamSetViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Starts as an empty ElectronicParam, so commands can read its fields before anything is
        /// assigned; download hands this same instance to the main view model.
        /// </summary>
        private ElectronicParam m_CurrElecDownParam = new ElectronicParam();
        public ElectronicParam CurrElecDownParam
        {
            get { return m_CurrElecDownParam; }
            set
            {
                m_CurrElecDownParam = value;
                this.RaisePropertyChanged("CurrElecDownParam");
            }
        }

        /// <summary>
        /// Holds the products offered for download, each with an IsSelected flag read by export and
        /// download; the setter raises no change notification, and Init assigns a fresh empty
        /// collection.
        /// </summary>
        private ObservableCollection<t_bi_product_Model> m_CurrProdDownList;
        public ObservableCollection<t_bi_product_Model> CurrProdDownList
        {
            get { return m_CurrProdDownList; }
            set { m_CurrProdDownList = value; }
        }

        private ObservableCollection<t_bi_product_Model> m_CurrShowProdDownList;
        public ObservableCollection<t_bi_product_Model> CurrShowProdDownList
        {
            get
            {
                return m_CurrShowProdDownList;
            }
            set
            {
                m_CurrShowProdDownList = value;
                this.RaisePropertyChanged("CurrShowProdDownList");
            }
        }

        /// <summary>
        /// Export replaces this with the selected subset of CurrProdDownList, after merging in
        /// updated prices.
        /// </summary>
        private ObservableCollection<t_bi_product_Model> m_CurrProdSelDownList = new ObservableCollection<t_bi_product_Model>();
        public ObservableCollection<t_bi_product_Model> CurrProdSelDownList
        {
            get { return m_CurrProdSelDownList; }
            set
            {
                m_CurrProdSelDownList = value;
                this.RaisePropertyChanged("CurrProdSelDownList");
            }
        }

        /// <summary>
        /// Set true the first time tab 1 is shown, so actElecBarCodeExe runs only once through the
        /// tab handler; Init resets it to false before building the tabs.
        /// </summary>
        private bool m_bOpenParamDown;
        public bool bOpenParamDown
        {
            get { return m_bOpenParamDown; }
            set
            {
                m_bOpenParamDown = value;
                this.RaisePropertyChanged("bOpenParamDown");
            }
        }

        /// <summary>
        /// The tab handler sets this to 4 for tab 1 and to 0 for tab 2.
        /// </summary>
        private int m_CurrSetParam;
        public int CurrSetParam
        {
            get { return m_CurrSetParam; }
            set
            {
                m_CurrSetParam = value;
                this.RaisePropertyChanged("CurrSetParam");
            }
        }

        /// <summary>
        /// No initializer, so this takes the enum default of Visible.
        /// </summary>
        private Visibility m_ExportVisibility;
        public Visibility ExportVisibility
        {
            get { return m_ExportVisibility; }
            set
            {
                m_ExportVisibility = value;
                this.RaisePropertyChanged("ExportVisibility");
            }
        }

        /// <summary>
        /// ElecDownVisibility and ElecSetVisibility are always toggled as a pair by the tab
        /// handler, so one panel is shown while the other is collapsed.
        /// </summary>
        private Visibility m_ElecDownVisibility;
        public Visibility ElecDownVisibility
        {
            get { return m_ElecDownVisibility; }
            set
            {
                m_ElecDownVisibility = value;
                this.RaisePropertyChanged("ElecDownVisibility");
            }
        }

        private Visibility m_ElecSetVisibility = Visibility.Collapsed;
        public Visibility ElecSetVisibility
        {
            get { return m_ElecSetVisibility; }
            set
            {
                m_ElecSetVisibility = value;
                this.RaisePropertyChanged("ElecSetVisibility");
            }
        }

        /// <summary>
        /// Stays collapsed unless Init matches the configured scale model.
        /// </summary>
        private Visibility m_DownLoadVisibility = Visibility.Collapsed;
        public Visibility DownLoadVisibility
        {
            get { return m_DownLoadVisibility; }
            set
            {
                m_DownLoadVisibility = value;
                this.RaisePropertyChanged("DownLoadVisibility");
            }
        }

        /// <summary>
        /// Filled by Init with two tab buttons, codes 1 and 2.
        /// </summary>
        private ObservableCollection<NGBarbtModels> m_SettingTopbtList = new ObservableCollection<NGBarbtModels>();
        public ObservableCollection<NGBarbtModels> SettingTopbtList
        {
            get { return m_SettingTopbtList; }
            set
            {
                m_SettingTopbtList = value;
                this.RaisePropertyChanged("SettingTopbtList");
            }
        }

        private Visibility m_OverPayInfoVisibility = Visibility.Collapsed;
        public Visibility OverPayInfoVisibility
        {
            get { return m_OverPayInfoVisibility; }
            set
            {
                m_OverPayInfoVisibility = value;
                this.RaisePropertyChanged("OverPayInfoVisibility");
            }
        }

        private Visibility m_TestGetMoneyVisible = Visibility.Collapsed;
        public Visibility TestGetMoneyVisible
        {
            get { return m_TestGetMoneyVisible; }
            set
            {
                m_TestGetMoneyVisible = value;
                this.RaisePropertyChanged("TestGetMoneyVisible");
            }
        }

        private ObservableCollection<t_sale_detail_Model> m_SLdetailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_detail_Model> SLdetailList
        {
            get { return m_SLdetailList; }
            set
            {
                m_SLdetailList = value;
                this.RaisePropertyChanged("SLdetailList");
            }
        }

        private Visibility m_ReturnBtVisisber = Visibility.Collapsed;
        public Visibility ReturnBtVisisber
        {
            get { return m_ReturnBtVisisber; }
            set 
            { 
                m_ReturnBtVisisber = value;
                this.RaisePropertyChanged("ReturnBtVisisber");
            }
        }
        #endregion

        #region command
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand DownLoadCommand { get; set; }
        public DelegateCommand SaveParamCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        #endregion

        public IParamBusiness ElecParaBusiness = new ParamBusiness();

        /// <summary>
        /// Must be non-null: it is invoked during construction, through Init and the first tab
        /// selection, and again in CloseCommandEvent.
        /// </summary>
        public System.Action actElecBarCodeExe;

        /// <summary>
        /// The callback is stored before Init runs because Init selects tab 1, which invokes it.
        /// </summary>
        public ElecDownParamSetViewModel(System.Action actElecBarCode)
        {
            this.ExportCommand = new DelegateCommand(ExportCommandEvent);
            this.DownLoadCommand = new DelegateCommand(DownLoadCommandEvent);
            this.SaveParamCommand = new DelegateCommand(SaveParamCommandEvent);
            this.CloseCommand = new DelegateCommand(CloseCommandEvent);

            this.actElecBarCodeExe = actElecBarCode;

            this.Init();
        }

        /// <summary>
        /// Sets the download button visibility, then builds the tab buttons and selects the first
        /// one, which invokes the owner callback once.
        /// </summary>
        private void Init()
        {
            // The scale name is compared as an exact, case-sensitive string; every listed model
            // shows the download button, and any other name, including an empty one, falls to the
            // default and hides it.
            switch (CommBusiness.sysElecParam.DigitalScaleName)
            {
                case "大华电子秤TM5位单价":
                case "大华电子秤TM5位单价格式1":
                case "大华电子秤TM5位单价格式2":
                case "大华电子秤TM5位单价TM系列":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "大华电子秤TM6位单价":
                case "大华电子秤TM6位单价格式1":
                case "大华电子秤TM6位单价格式2":
                case "大华电子秤TM6位单价TM系列":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "大华电子秤TM07年新版":
                case "大华电子秤TM07年新版格式1":
                case "大华电子秤TM07年新版格式2":
                case "大华电子秤TM07年新版TM系列":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "容大_RLS1000":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "容大格式1":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "寺岗SM-110":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "耐克斯ADS-P":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "商盛电子秤-SS01":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "托利多格式1":
                case "托利多格式3":
                case "托利多格式PLUS":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "托利多通用格式":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "托利多格式MTScaleKey":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "太航格式1":
                case "太航格式3":
                case "太航格式4":
                case "太航格式5":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "太航格式2":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "数衡格式1":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "数衡格式2":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "友声格式1":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "迪宝格式1":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;

                case "顶尖格式1":
                case "顶尖LS6格式1":
                case "顶尖格式2":
                case "顶尖LS6格式2":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "顶尖新SDK格式":
                case "顶尖新SDK格式3":
                case "顶尖LS6新SDK格式":
                case "顶尖AclasSDK格式":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "壹佳一C-L1":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                case "佰伦斯":
                    DownLoadVisibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    DownLoadVisibility = System.Windows.Visibility.Collapsed;
                    break;
            }

            // Cleared so the tab-1 selection below invokes actElecBarCodeExe.
            bOpenParamDown = false;
            // Runs for i = 1 and 2, creating two buttons that share the same click handler; only
            // code 1 starts selected.
            for (int i = 1; i < 3; i++)
            {
                NGBarbtModels btitem = new NGBarbtModels(ElecBarCodeTopbtClickcommand);

                if (i == 1)
                {
                    btitem.IsSelected = true;
                }
                btitem.code = i;
                SettingTopbtList.Add(btitem);

            }
            // Calls the handler directly rather than through a click, so the download panel is
            // shown and the callback fires during construction.
            ElecBarCodeTopbtClickcommand(SettingTopbtList.Where(a => a.code == 1).First());

            // Assigned after the callback has run, so this empty collection replaces whatever the
            // list held at that point.
            CurrProdDownList = new ObservableCollection<t_bi_product_Model>();
        }

        /// <summary>
        /// 电子秤设置
        /// </summary>
        /// <param name="obj"></param>
        private void ElecBarCodeTopbtClickcommand(object obj)
        {
            // Deselects every selected tab first, so exactly one tab is marked selected after the
            // click, even if several were selected before.
            foreach (NGBarbtModels item in SettingTopbtList.Where(a => a.IsSelected == true))
            {
                item.IsSelected = false;
            }
            ((NGBarbtModels)obj).IsSelected = true;
            // The argument is cast to NGBarbtModels, so any other object type throws; codes other
            // than 1 and 2 only change the selection.
            switch (((NGBarbtModels)obj).code)
            {
                case 1:
                    ElecDownVisibility = System.Windows.Visibility.Visible;
                    ElecSetVisibility = System.Windows.Visibility.Collapsed;
                    CurrSetParam = 4;
                    // The guard makes the callback run only on the first visit to tab 1; later
                    // visits just switch panels. For example, a click on tab 1, then tab 2, then
                    // tab 1 again invokes it only during Init.
                    if (!bOpenParamDown)
                    {
                        actElecBarCodeExe.Invoke();
                    }
                    bOpenParamDown = true;
                    break;
                case 2:
                    ElecDownVisibility = System.Windows.Visibility.Collapsed;
                    ElecSetVisibility = System.Windows.Visibility.Visible;
                    CurrSetParam = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 导出命令
        /// </summary>
        /// <param name="obj"></param>
        private void ExportCommandEvent(object obj)
        {
            #region 计算部分
            // The global unit and export path are saved here and written back at the end, so the
            // overrides below last only for this export.
            string previewunit = CommBusiness.sysElecParam.DigitalScaleUnit;
            string previewExport = CommBusiness.sysElecParam.DigitalScaleDefaultExport;

            // Any export path the user had set is replaced with output.txt in the application base
            // directory; the success message shows this path.
            CurrElecDownParam.DigitalScaleDefaultExport = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "output.txt";

            // The export routine reads the global sysElecParam, so the edited unit and path are
            // copied into it before the call.
            CommBusiness.sysElecParam.DigitalScaleUnit = CurrElecDownParam.DigitalScaleUnit;
            CommBusiness.sysElecParam.DigitalScaleDefaultExport = CurrElecDownParam.DigitalScaleDefaultExport;

            CommViewModel.ElecDownSetBottem();
            // Clear empties the collection currently held before the property is pointed at a new
            // collection of the products marked IsSelected.
            CurrProdSelDownList.Clear();
            CurrProdSelDownList = CurrProdDownList.Where(c => c.IsSelected == true).ToObservableCollection<t_bi_product_Model>();

            // For each product in CommBusiness.NewElecDownProcutLit whose productid is in the
            // selection, the sell price, promotion price and promotion window are copied onto the
            // first selected product with that id. If the same id appears twice in the source
            // list, the later entry's values win.
            foreach (var itemdowndetail in CommBusiness.NewElecDownProcutLit)
            {
                if ( CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid) != null)
                {
                    CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).sellprice = itemdowndetail.sellprice;
                    CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionprice = itemdowndetail.promotionprice;
                    CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionbegintime = itemdowndetail.promotionbegintime;
                    CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionendtime = itemdowndetail.promotionendtime;
                }
            }


            // Uses the scale name from the edited parameters, not the global one, to pick the
            // export format.
            ElecDownloadRet elecExportRetmodels = electronicBusiness.ElecExportProc(CurrElecDownParam.DigitalScaleName, CurrProdSelDownList); ;

            // DownloadSuccess picks the message: on success it shows the export path, otherwise
            // the routine's own result text.
            if (elecExportRetmodels.DownloadSuccess)
            {
                CMessageBox.ShowOK("文档导出成功，路径 " + CommBusiness.sysElecParam.DigitalScaleDefaultExport, "");
            }
            else
            {
                CMessageBox.Show(elecExportRetmodels.DownloadRetStr);
            }

            // Restores the global unit and path saved at the start, after the result message.
            CommBusiness.sysElecParam.DigitalScaleUnit = previewunit;
            CommBusiness.sysElecParam.DigitalScaleDefaultExport = previewExport;
            #endregion
        }

        /// <summary>
        /// 下载命令
        /// </summary>
        /// <param name="obj"></param>
        private void DownLoadCommandEvent(object obj)
        {
            if (Program.zmmainVeiwModel.CurrElecDownParam == null)
            {
                Program.zmmainVeiwModel.CurrElecDownParam = new ElectronicParam();
            }
            #region 计算部分
            // The main view model now refers to this same ElectronicParam instance, so later edits
            // here are visible there.
            Program.zmmainVeiwModel.CurrElecDownParam = CurrElecDownParam;

            //临时更换电子秤SDK格式，导出单品成长文本使用
            string PreviewElecName = "";
            // The global scale name is swapped for the edited one while the device dialog runs and
            // restored on both exit paths below.
            PreviewElecName = CommBusiness.sysElecParam.DigitalScaleName;
            CommBusiness.sysElecParam.DigitalScaleName = CurrElecDownParam.DigitalScaleName;

            //判断是否选中了下推电子秤条码
            if (CurrProdDownList.ToList().FindAll(c => c.IsSelected == true).Count <= 0)
            {
                // With no product selected, the name is restored before returning, so the early
                // exit leaves the global parameters unchanged.
                CommBusiness.sysElecParam.DigitalScaleName = PreviewElecName;
                CMessageBox.ShowOK("您还未选择要下传的商品！", "");
                return;
            }

            // Shares this collection with the main view model, so selections made here are the
            // ones seen there.
            Program.zmmainVeiwModel.CurrProdDownList = CurrProdDownList;

            ObservableCollection<ElecDevItem> eleDownDevItemList = new ObservableCollection<ElecDevItem>();//电子秤设备集合

            // If fetching devices throws, the error is shown and the method continues with the
            // empty list, so the selection dialog still opens with no devices.
            try
            {
                eleDownDevItemList = electronicBusiness.GetElecDevList<ElecDevItem>().ToObservableCollection<ElecDevItem>();
            }
            catch (Exception ex)
            {
                CMessageBox.ShowOK(Constants.GetElecDownListError + ": " + ex.Message, "");
            }

            // A device with a blank log path gets output.txt in the application base directory;
            // devices that already have a path keep it.
            foreach (var item in eleDownDevItemList)
            {
                if (string.IsNullOrWhiteSpace(item.logpath))
                {
                    item.logpath = AppDomain.CurrentDomain.BaseDirectory + "output.txt";
                }
            }


            //电子秤设备选择下载
            ElecDownSelect des = new ElecDownSelect(eleDownDevItemList);

            // The scale name is restored below only after ShowDialog returns.
            des.ShowDialog();

            CommBusiness.sysElecParam.DigitalScaleName = PreviewElecName;
            #endregion
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        /// <param name="obj"></param>
        private void SaveParamCommandEvent(object obj)
        {
            #region 计算部分
            // barCodeBusiness.iSaveBarCodeIdFlag checks the barcode prefix; negative codes -1 to
            // -7 each map to a rejection message, while other values pass.
            int iFlag = barCodeBusiness.iSaveBarCodeIdFlag(CurrElecDownParam.DigitalScaleBarCodeId);
            switch (iFlag)
            {
                case -1://只能两位
                    CMessageBox.ShowOK("条码标识只能设置两位！", "");
                    break;
                case -2:
                    CMessageBox.ShowOK("条码标识不能设置为微信支付条码前缀！", "");
                    break;
                case -3:
                    CMessageBox.ShowOK("条码标识不能设置为支付宝付条码前缀！", "");
                    break;
                case -4:
                    CMessageBox.ShowOK("条码标识不能设置为银联条码前缀！", "");
                    break;
                case -5:
                    CMessageBox.ShowOK("条码标识不能设置为百度钱包条码前缀！", "");
                    break;
                case -6:
                    CMessageBox.ShowOK("条码标识只能设置数字！", "");
                    break;
                case -7:
                    CMessageBox.ShowOK("条码标识不能设置为微会员条码前缀！", "");
                    break;
                default:
                    break;
            }

            // Any negative result, including one with no message in the switch, puts back the
            // saved global barcode id and stops without saving anything.
            if (iFlag < 0)
            {
                CurrElecDownParam.DigitalScaleBarCodeId = CommBusiness.sysElecParam.DigitalScaleBarCodeId;
                return;
            }

            try
            {
                #region 电子秤参数
                List<t_bi_parameter_Model> updatasysElecParaLitEntity = new List<t_bi_parameter_Model>();

                List<t_bi_parameter_Model> paraEntity = new List<t_bi_parameter_Model>();

                // Turns every public property of the edited parameters into one parameter row: the
                // code is the property name, the value is its ToString text, and the type is
                // SYS_sysElecParam.
                PropertyInfo[] parasysElecParampropertys = CurrElecDownParam.GetType().GetProperties();
                foreach (PropertyInfo paraProperty in parasysElecParampropertys)
                {
                    string paracode = paraProperty.Name;
                    string paravalue = "";
                    object paraValue = paraProperty.GetValue(CurrElecDownParam, null);
                    // Properties that are null are skipped, so this call writes no row for them.
                    if (paraValue != null)
                    {
                        paravalue = paraValue.ToString();
                        t_bi_parameter_Model model = new t_bi_parameter_Model();
                        model.sid = CommBusiness.GetSID();
                        model.spid = CommBusiness.GetSPID();
                        model.code = paracode;
                        model.value =paravalue;
                        model.type = Constants.SYS_sysElecParam;
                        paraEntity.Add(model);
                    }
                }

                updatasysElecParaLitEntity.AddRange(paraEntity);

                // Rows are written first and then read back below, so the global parameters
                // reflect what was stored rather than the edit object.
                DBBusiness.ParamBusiness.UpdateParameter(updatasysElecParaLitEntity);

                ParamBusiness paraBusiness = new ParamBusiness();

                // Program.sysElecParam and CommBusiness.sysElecParam are pointed at the same
                // reloaded instance; CurrElecDownParam itself is not replaced.
                Program.sysElecParam = paraBusiness.InitsysElecParameter();
                CommBusiness.sysElecParam = Program.sysElecParam;

                #region 价格设置

                // Maps the precision code to a format string, for example "2" becomes "10.000" in
                // both the main view model and the global system parameters. Codes other than "0"
                // to "3" leave both values unchanged.
                switch (CurrElecDownParam.DigitalScaleAmountPrecision)
                {
                    case "0":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleAmountPrecision = "1000.0";
                        CommBusiness.systemParam.DigitalScaleAmountPrecision = "1000.0";
                        break;
                    case "1":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleAmountPrecision = "100.00";
                        CommBusiness.systemParam.DigitalScaleAmountPrecision = "100.00";
                        break;
                    case "2":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleAmountPrecision = "10.000";
                        CommBusiness.systemParam.DigitalScaleAmountPrecision = "10.000";
                        break;
                    case "3":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleAmountPrecision = "1.0000";
                        CommBusiness.systemParam.DigitalScaleAmountPrecision = "1.0000";
                        break;
                }

                // Same mapping as the amount precision: "0" gives "1000.0" and "3" gives "1.0000".
                switch (CurrElecDownParam.DigitalScaleWeightPrecision)
                {
                    case "0":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleWeightPrecision = "1000.0";
                        CommBusiness.systemParam.DigitalScaleWeightPrecision = "1000.0";
                        break;
                    case "1":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleWeightPrecision = "100.00";
                        CommBusiness.systemParam.DigitalScaleWeightPrecision = "100.00";
                        break;
                    case "2":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleWeightPrecision = "10.000";
                        CommBusiness.systemParam.DigitalScaleWeightPrecision = "10.000";
                        break;
                    case "3":
                        Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleWeightPrecision = "1.0000";
                        CommBusiness.systemParam.DigitalScaleWeightPrecision = "1.0000";
                        break;
                }
                // The count precision is copied as is, with no mapping.
                Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleNumsPrecision = CurrElecDownParam.DigitalScaleNumsPrecision;
                CommBusiness.systemParam.DigitalScaleNumsPrecision = CurrElecDownParam.DigitalScaleNumsPrecision;
                #endregion

                // Each of these three values is written to both the main view model's system
                // parameters and CommBusiness.systemParam, so the two stay in step.
                Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleBarCodeId = CurrElecDownParam.DigitalScaleBarCodeId;
                Program.zmmainVeiwModel.CurrMainSystemParam.DigitalScaleBarSelType = CurrElecDownParam.DigitalScaleBarSelType;
                Program.zmmainVeiwModel.CurrMainSystemParam.DigitalDownPromotePrice = CurrElecDownParam.DigitalDownPromotePrice;
                CommBusiness.systemParam.DigitalScaleBarCodeId = CurrElecDownParam.DigitalScaleBarCodeId;
                CommBusiness.systemParam.DigitalScaleBarSelType = CurrElecDownParam.DigitalScaleBarSelType;
                CommBusiness.systemParam.DigitalDownPromotePrice = CurrElecDownParam.DigitalDownPromotePrice;

                #region 上传服务器服务器端
                List<t_bi_parameter_Model> UpLoadSystemParamList = new List<t_bi_parameter_Model>();

                // Only system properties whose names match a member name of EnumServerParam are
                // sent to the server, and null values are skipped. These rows carry sid, spid,
                // code and value but no type.
                var kConfigArr = Enum.GetValues(typeof(EnumServerParam));
                PropertyInfo[] sys_paraPropertys = CommBusiness.systemParam.GetType().GetProperties();
                foreach (PropertyInfo paraProperty in sys_paraPropertys)
                {
                    string paracode = paraProperty.Name;
                    string paravalue = "";
                    object paraValue = paraProperty.GetValue(CommBusiness.systemParam, null);
                    if (paraValue != null)
                    {
                        paravalue = paraValue.ToString();

                        // Each property name is compared against every enum member by its string
                        // name, and a matching name adds a row.
                        foreach (var item in kConfigArr)
                        {
                            if (paracode == item.ToString())
                            {
                                t_bi_parameter_Model uploadModel = new t_bi_parameter_Model();
                                uploadModel.sid = CommBusiness.GetSID();
                                uploadModel.spid = CommBusiness.GetSPID();
                                uploadModel.code = paracode;
                                uploadModel.value = paravalue;
                                UpLoadSystemParamList.Add(uploadModel);
                            }
                        }

                    }
                }

                // The upload happens only when Program.systemParam reports online; otherwise the
                // server is not updated, but the local save still counts as a success.
                if (Program.systemParam.IsOnline)
                {
                    try
                    {
                        // The server update runs on a separate background STA thread, so this
                        // method does not wait for it. The catch covers creating and starting that
                        // thread, and its message is logged, not shown.
                        ThreadStart ts = delegate
                        {
                            ClientSynBusiness.UpdateServerParam(UpLoadSystemParamList);
                        };
                        Thread SyncDataThread = new Thread(ts);
                        SyncDataThread.SetApartmentState(ApartmentState.STA);
                        SyncDataThread.IsBackground = true;
                        SyncDataThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("上传服务器参数异常：" + ex.Message);
                    }
                }
                #endregion

                #endregion
                // Shown after the upload thread has been started, not after it has finished.
                CMessageBox.ShowOK("保存成功！", "");
            }
            catch (Exception ex)
            {
                // Any exception from building, writing or reloading the parameters ends here with
                // the message text, and the steps after the failing one are skipped.
                CMessageBox.Show("保存出错：" + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        /// <param name="obj"></param>
        private void CloseCommandEvent(object obj)
        {
            // Hides the panel on the main view model and returns it to its main view, then runs
            // the owner callback; bOpenParamDown is not reset here.
            Program.zmmainVeiwModel.Elecvisibility = Visibility.Collapsed;
            Program.zmmainVeiwModel.BarCodeBackShowMain();
            actElecBarCodeExe.Invoke();
        }
    }
}
