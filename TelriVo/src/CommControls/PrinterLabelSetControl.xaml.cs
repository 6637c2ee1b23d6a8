/*
 * A WPF control for managing label printer records and which printer each product prints to. The
 * constructor loads the printer, product-mapping and product-type lists for the current store
 * keys, loads the system parameters into CurrSystemParam, and binds the control to itself. The
 * add, edit and delete commands change printer records, either through the modal LabelPrinterSet
 * dialog or directly, and then reload the printer lists. Add and edit also rebuild
 * Program.systemParam and point CurrSystemParam at it. Saving rewrites the product-to-printer
 * mapping and stores every non-null property of CurrSystemParam as a parameter row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;

using TelriVo.UI;

namespace TelriVo.CommControls
{
    public partial class PrinterLabelSetControl : BaseUserControl
    {
        #region attribute
        /// <summary>
        /// Holds the index of the settings page currently shown; the property only stores it and
        /// raises change notification for bindings.
        /// </summary>
        private int m_CurrSetPageIndex;
        public int CurrSetPageIndex
        {
            get
            {
                return m_CurrSetPageIndex;
            }
            set
            {
                m_CurrSetPageIndex = value;
                RaisePropertyChanged("CurrSetPageIndex");
            }
        }

        /// <summary>
        /// Every reload replaces this collection with a new one, so the UI sees the change through
        /// RaisePropertyChanged rather than through collection events.
        /// </summary>
        private ObservableCollection<t_bi_print_info_Model> m_PrinterBQDList;
        public ObservableCollection<t_bi_print_info_Model> PrinterBQDList
        {
            get
            {
                return m_PrinterBQDList;
            }
            set
            {
                m_PrinterBQDList = value;
                RaisePropertyChanged("PrinterBQDList");
            }
        }

        /// <summary>
        /// Holds the list returned by GetLabelPrintInfoListAddNONE, kept apart from PrinterBQDList
        /// and reloaded alongside it after each printer change.
        /// </summary>
        private ObservableCollection<t_bi_print_info_Model> m_PrinterBQDListAddNONE;
        public ObservableCollection<t_bi_print_info_Model> PrinterBQDListAddNONE
        {
            get
            {
                return m_PrinterBQDListAddNONE;
            }
            set
            {
                m_PrinterBQDListAddNONE = value;
                RaisePropertyChanged("PrinterBQDListAddNONE");
            }
        }

        /// <summary>
        /// Holds one row per product with its chosen PrinterID; on save, only rows with PrinterID
        /// above zero are written back.
        /// </summary>
        private ObservableCollection<t_bi_print_product_Model> m_PrintProductList = null;
        public ObservableCollection<t_bi_print_product_Model> PrintProductList
        {
            get
            {
                return m_PrintProductList;
            }
            set
            {
                m_PrintProductList = value;
                RaisePropertyChanged("PrintProductList");
            }
        }

        private ObservableCollection<t_bi_type_Model> m_ProductTypeList = null;
        public ObservableCollection<t_bi_type_Model> ProductTypeList
        {
            get
            {
                return m_ProductTypeList;
            }
            set
            {
                m_ProductTypeList = value;
                RaisePropertyChanged("ProductTypeList");
            }
        }

        //选中行
        private t_bi_print_info_Model m_SelectedPrinter;
        /// <summary>
        /// Set by the printer grid selection; edit and delete return without doing anything while
        /// this is null.
        /// </summary>
        public virtual t_bi_print_info_Model SelectedPrinter
        {
            get
            {
                return m_SelectedPrinter;
            }
            set
            {
                m_SelectedPrinter = value;
                RaisePropertyChanged("SelectedPrinter");
            }
        }

        //标签类型显示
        private Visibility m_LabelTypeVisibility;
        /// <summary>
        /// Always set to the opposite of PrnSignVisibility by cbbLabelPrnMode_SelectionChanged.
        /// </summary>
        public virtual Visibility LabelTypeVisibility
        {
            get
            {
                return m_LabelTypeVisibility;
            }
            set
            {
                m_LabelTypeVisibility = value;
                RaisePropertyChanged("LabelTypeVisibility");
            }
        }

        //标签打印
        private Visibility m_PrnSignVisibility = Visibility.Collapsed;
        public virtual Visibility PrnSignVisibility
        {
            get
            {
                return m_PrnSignVisibility;
            }
            set
            {
                m_PrnSignVisibility = value;
                RaisePropertyChanged("PrnSignVisibility");
            }
        }
        /// <summary>
        /// Starts as an empty SystemParam filled by LoadSystemParameter, and after add, edit or
        /// save it becomes the same object as Program.systemParam, so bound edits then change the
        /// global instance.
        /// </summary>
        private SystemParam m_CurrSystemParam = new SystemParam();

        public SystemParam CurrSystemParam
        {
            get { return m_CurrSystemParam; }
            set { m_CurrSystemParam = value; RaisePropertyChanged("CurrSystemParam"); }
        }
        public DelegateCommand AddSignCommand
        {
            get;
            set;
        }

        public DelegateCommand DelSignCommand
        {
            get;
            set;
        }

        public DelegateCommand EditSignCommand
        {
            get;
            set;
        }

        public DelegateCommand SavePrnTypeSignCommand
        {
            get;
            set;
        }
        public DelegateCommand BtCloseCommand
        {
            get;
            set;
        }
        public IParamBusiness paraBusiness = new ParamBusiness();
        #endregion
        /// <summary>
        /// Returns early in the designer so that no data access runs at design time.
        /// </summary>
        public PrinterLabelSetControl()
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;


            this.InitializeComponent();
            AddSignCommand = new DelegateCommand(AddSignCommandEvent);
            DelSignCommand = new DelegateCommand(DelSignCommandEvent);
            EditSignCommand = new DelegateCommand(EditSignCommandEvent);
            SavePrnTypeSignCommand = new DelegateCommand(SavePrnTypeSignCommandEvent);

            PrinterBQDList = new ObservableCollection<t_bi_print_info_Model>();
            // Printer lists are keyed by the store sid, while product and type lists use spid.
            PrinterBQDList = DBBusiness.GetLabelPrintInfoList(Program.systemParam.sid);

            PrinterBQDListAddNONE = new ObservableCollection<t_bi_print_info_Model>();
            PrinterBQDListAddNONE = DBBusiness.GetLabelPrintInfoListAddNONE(Program.systemParam.sid);

            PrintProductList = DBBusiness.GetPrintProductList(Program.systemParam.spid);

            ProductTypeList = DBBusiness.GetProductTypeList(Program.systemParam.spid);

            paraBusiness.LoadSystemParameter(CommBusiness.GetSID(), CurrSystemParam);
            this.Loaded += PrinterLabelSet_Loaded;

            // Set last, once all collections are loaded, so that XAML bindings resolve against
            // this control's properties.
            this.DataContext = this;

        }

        /// <summary>
        /// Builds a new printer template with PrintTimes 1 and a default name, then opens
        /// LabelPrinterSet in mode 1. ShowDialog blocks, so the reloads that follow run after the
        /// dialog closes, whether or not anything was saved.
        /// </summary>
        private void AddSignCommandEvent(object obj)
        {
            t_bi_print_info_Model printModel = new t_bi_print_info_Model();
            printModel.SID = Program.systemParam.sid;
            printModel.PrintTimes = 1;
            printModel.Name = "杯贴打印";


            LabelPrinterSet labelSet = new LabelPrinterSet(printModel, 1);
            labelSet.ShowDialog();

            PrinterBQDList = DBBusiness.GetLabelPrintInfoList(Program.systemParam.sid);
            PrinterBQDListAddNONE = DBBusiness.GetLabelPrintInfoListAddNONE(Program.systemParam.sid);

            IParamBusiness paraBusiness = new ParamBusiness();
            paraBusiness = new ParamBusiness();
            // Rebuilds the global parameters from the store and user info, so that settings the
            // dialog may have changed are picked up.
            Program.systemParam = paraBusiness.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
            CurrSystemParam = Program.systemParam;
        }

        /// <summary>
        /// Passes a deep clone to the dialog in mode 2, so edits made in the dialog do not touch
        /// the grid row; the grid only changes when the list is reloaded.
        /// </summary>
        private void EditSignCommandEvent(object obj)
        {
            t_bi_print_info_Model printModel = null;
            if (SelectedPrinter == null)
                return;
            printModel = SelectedPrinter.DeepClone();

            printModel.SID = Program.systemParam.sid;

            LabelPrinterSet labelSet = new LabelPrinterSet(printModel, 2);
            labelSet.ShowDialog();

            PrinterBQDList = DBBusiness.GetLabelPrintInfoList(Program.systemParam.sid);
            PrinterBQDListAddNONE = DBBusiness.GetLabelPrintInfoListAddNONE(Program.systemParam.sid);

            IParamBusiness paraBusiness = new ParamBusiness();
            paraBusiness = new ParamBusiness();
            Program.systemParam = paraBusiness.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
            CurrSystemParam = Program.systemParam;
        }

        /// <summary>
        /// Deletes every product-to-printer mapping for the store before reinserting, so a product
        /// left with PrinterID 0 or less loses its mapping. For example, products with PrinterID 2,
        /// 0 and 5 produce two inserted rows.
        /// </summary>
        private void SavePrnTypeSignCommandEvent(object obj)
        {
            DBBusiness.DelPrintTypeInfo(Program.systemParam.sid);

            foreach (t_bi_print_product_Model model in PrintProductList)
            {
                // ProductTypeID is looked up from the product name, so the stored type depends on
                // GetTypeIDByName matching that name.
                if (model.PrinterID > 0)
                    DBBusiness.InsertPrintTypeInfo(new t_bi_print_product_Model()
                    {
                        ProductName = model.ProductName,
                        PrinterID = model.PrinterID,
                        SID = Program.systemParam.sid,
                        ProductTypeID = DBBusiness.GetTypeIDByName(model.ProductName)
                    });
            }

            PrintProductList = DBBusiness.GetPrintProductList(Program.systemParam.spid);

            IParamBusiness paraBusiness = new ParamBusiness();
            List<t_bi_parameter_Model> m_SysParamLis = new List<t_bi_parameter_Model>();
            // Reflects over all public properties of CurrSystemParam and turns each non-null value
            // into a code/value row using ToString. For example, PrnLabelSignMode "0" becomes code
            // "PrnLabelSignMode" with value "0"; properties whose value is null produce no row.
            var properties = CurrSystemParam.GetType().GetProperties();
            foreach (var item in properties)
            {
                string sName = item.Name;
                string sValue = "";
                object value = item.GetValue(CurrSystemParam, null);
                if (value != null)
                {
                    sValue = value.ToString();
                    t_bi_parameter_Model model = new t_bi_parameter_Model();
                    model.sid = CommBusiness.GetSID();
                    model.spid = CommBusiness.GetSPID();
                    model.code = sName;
                    model.value = sValue;
                    model.type = Constants.SYS_PARAMETER;
                    m_SysParamLis.Add(model);
                }
            }
            paraBusiness.UpdateSpecParameter(m_SysParamLis, Constants.SYS_PARAMETER);


            // Reloaded after the parameter update so that the list matches what was just stored.
            PrinterBQDListAddNONE = DBBusiness.GetLabelPrintInfoListAddNONE(Program.systemParam.sid);

            paraBusiness = new ParamBusiness();
            // Replaces the global parameters with a fresh load, and CurrSystemParam then shares
            // that instance.
            Program.systemParam = paraBusiness.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
            CurrSystemParam = Program.systemParam;

            CMessageBox.CMessageBox.ShowOK("保存成功！","", 0);
        }

        /// <summary>
        /// Deletes the selected printer record straight away, with no confirmation, using a clone
        /// of the selected row.
        /// </summary>
        private void DelSignCommandEvent(object obj)
        {
            t_bi_print_info_Model printTypeModel = null;
            if (SelectedPrinter == null)
                return;
            printTypeModel = SelectedPrinter.DeepClone();

            DBBusiness.DelPrintInfo(printTypeModel);

            // Both printer lists are reloaded, but unlike add and edit, the system parameters are
            // not rebuilt here.
            PrinterBQDList = DBBusiness.GetLabelPrintInfoList(Program.systemParam.sid);
            PrinterBQDListAddNONE = DBBusiness.GetLabelPrintInfoListAddNONE(Program.systemParam.sid);

            CMessageBox.CMessageBox.ShowOK("删除成功！","", 0);
        }

        void PrinterLabelSet_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void TextFoucs()
        {

        }

        private void ChkAll_click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reacts only when the combo has a selection, but decides from
        /// CurrSystemParam.PrnLabelSignMode rather than from the combo's value. Mode "0" shows the
        /// print-sign section and hides the label type; any other value, null included, does the
        /// reverse.
        /// </summary>
        private void cbbLabelPrnMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbbLabelPrnMode.SelectedValue != null)
            {
                if (CurrSystemParam.PrnLabelSignMode == "0")
                {
                    LabelTypeVisibility = Visibility.Collapsed;
                    PrnSignVisibility = Visibility.Visible;
                }
                else
                {
                    LabelTypeVisibility = Visibility.Visible;
                    PrnSignVisibility = Visibility.Collapsed;
                }
            }
        }

    }
}
