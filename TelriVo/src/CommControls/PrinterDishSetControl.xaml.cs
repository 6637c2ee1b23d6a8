/*
 * A WPF settings control that manages dish printers and assigns printers to products, binding its
 * own properties as the DataContext. The constructor loads from DBBusiness the two printer lists
 * (keyed by Program.systemParam.sid), the product-printer list and product types (keyed by spid),
 * and fills CurrSystemParam. Add and edit open a modal DishPrinterSet dialog, and delete removes
 * the selected printer; each then reloads both printer lists. Saving rewrites the
 * product-to-printer rows, writes every non-null CurrSystemParam property back as a system
 * parameter, and rebuilds Program.systemParam.
 */
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ComBusinessLayer;
using System.ComponentModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Collections.ObjectModel;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using Commands = Models.Commands;

namespace TelriVo.CommControls
{
    /// <summary>
    /// PrinterDishSetControl.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterDishSetControl : BaseUserControl
    {
        private int m_CurrSetPageIndex;

        /// <summary>
        /// Like the other setters here, this raises PropertyChanged on every assignment, even when
        /// the value is unchanged, so bound views refresh whenever a collection is replaced.
        /// </summary>
        public int CurrSetPageIndex
        {
            get { return m_CurrSetPageIndex; }
            set
            {
                m_CurrSetPageIndex = value;
                RaisePropertyChanged("CurrSetPageIndex");
            }
        }

        /// <summary>
        /// Holds the result of GetPrintInfoList. The add, edit and delete handlers always reload it
        /// together with PrinterCDDListAddNONE, so the two lists stay in step.
        /// </summary>
        private ObservableCollection<t_bi_print_info_Model> m_PrinterCDDList;

        public ObservableCollection<t_bi_print_info_Model> PrinterCDDList
        {
            get { return m_PrinterCDDList; }
            set { m_PrinterCDDList = value; RaisePropertyChanged("PrinterCDDList"); }
        }
        private ObservableCollection<t_bi_print_info_Model> m_PrinterCDDListAddNONE;

        public ObservableCollection<t_bi_print_info_Model> PrinterCDDListAddNONE
        {
            get { return m_PrinterCDDListAddNONE; }
            set { m_PrinterCDDListAddNONE = value; RaisePropertyChanged("PrinterCDDListAddNONE"); }
        }
        
        /// <summary>
        /// Loaded by spid, while the printer lists use sid. Each item's PrinterID is what
        /// SavePrnTypeSignCommandEvent reads when it rewrites the assignments.
        /// </summary>
        private ObservableCollection<t_bi_print_product_Model> m_PrintProductList;

        public ObservableCollection<t_bi_print_product_Model> PrintProductList
        {
            get { return m_PrintProductList; }
            set { m_PrintProductList = value; RaisePropertyChanged("PrintProductList"); }
        }
        private ObservableCollection<t_bi_type_Model> m_ProductTypeList;

        public ObservableCollection<t_bi_type_Model> ProductTypeList
        {
            get { return m_ProductTypeList; }
            set { m_ProductTypeList = value; RaisePropertyChanged("ProductTypeList"); }
        }
        
        /// <summary>
        /// Edit and delete both return at once when this is null, so they do nothing until a
        /// printer is selected.
        /// </summary>
        private t_bi_print_info_Model m_SelectedPrinter;

        public virtual t_bi_print_info_Model SelectedPrinter
        {
            get { return m_SelectedPrinter; }
            set {
                m_SelectedPrinter = value;
                RaisePropertyChanged("SelectedPrinter");
            }
        }

        /// <summary>
        /// Created at declaration so the constructor can pass it to LoadSystemParameter to be
        /// filled. Saving reads its public properties by reflection.
        /// </summary>
        private SystemParam m_CurrSystemParam = new SystemParam();

        public SystemParam CurrSystemParam
        {
            get { return m_CurrSystemParam; }
            set
            {
                m_CurrSystemParam = value;
                RaisePropertyChanged("CurrSystemParam");
            }
        }

        public Commands.DelegateCommand AddSignCommand { get; set; }

        public Commands.DelegateCommand DelSignCommand { get; set; }
        public Commands.DelegateCommand EditSignCommand { get; set; }
        public Commands.DelegateCommand SavePrnTypeSignCommand { get; set; }
        public Commands.DelegateCommand BtCloseCommand { get; set; }
        /// <summary>
        /// Used only by the constructor. The save handler creates its own ParamBusiness instances
        /// instead.
        /// </summary>
        public IParamBusiness paraBusiness = new ParamBusiness();
        public PrinterDishSetControl()
        {
            // Skips InitializeComponent and all database loading in the designer, so the control
            // can render there without a database.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
                AddSignCommand = new Commands.DelegateCommand(AddSignCommandEvent);
                DelSignCommand = new Commands.DelegateCommand(DelSignCommandEvent);
                EditSignCommand = new Commands.DelegateCommand(EditSignCommandEvent);
                SavePrnTypeSignCommand = new Commands.DelegateCommand(SavePrnTypeSignCommandEvent);
                PrinterCDDList = new ObservableCollection<t_bi_print_info_Model>();
                // Printer lists are keyed by Program.systemParam.sid. The product lists below use
                // spid.
                PrinterCDDList = DBBusiness.GetPrintInfoList((long)Program.systemParam.sid);
                PrinterCDDListAddNONE = new ObservableCollection<t_bi_print_info_Model>();
                PrinterCDDListAddNONE = DBBusiness.GetPrintInfoListAddNONE((long)Program.systemParam.sid);
                PrintProductList = DBBusiness.GetPrintProductList((long)Program.systemParam.spid);
                ProductTypeList = DBBusiness.GetProductTypeList((long)Program.systemParam.spid);
                // Uses CommBusiness.GetSID() rather than Program.systemParam.sid and fills the
                // existing CurrSystemParam object in place.
                paraBusiness.LoadSystemParameter(CommBusiness.GetSID(), CurrSystemParam);
                this.Loaded += new RoutedEventHandler(PrinterDishSet_Loaded);
                // Set last, after the collections are loaded, so XAML bindings resolve against
                // this control's properties.
                this.DataContext = this;
            }
        }
        /// <summary>
        /// 添加菜式打印机设置
        /// </summary>
        /// <param name="obj"></param>
        private void AddSignCommandEvent(object obj)
        {
            // A blank model stamped with the current sid. The dialog gets mode 1 here and mode 2
            // in the edit handler.
            t_bi_print_info_Model CurritemModel = new t_bi_print_info_Model();
            CurritemModel.SID = (long)Program.systemParam.sid;
            DishPrinterSet dps = new DishPrinterSet(CurritemModel, 1);
            dps.ShowDialog();
            // The lists are reloaded however the dialog was closed.
            PrinterCDDList = DBBusiness.GetPrintInfoList((long)Program.systemParam.sid);
            PrinterCDDListAddNONE = DBBusiness.GetPrintInfoListAddNONE((long)Program.systemParam.sid);
        }
        /// <summary>
        /// 编辑菜式打印机设置
        /// </summary>
        /// <param name="obj"></param>
        private void EditSignCommandEvent(object obj)
        {
            if (SelectedPrinter == null)
                return;
            t_bi_print_info_Model CurritemModel = null;
            // The dialog receives the result of DeepClone rather than the bound SelectedPrinter
            // itself.
            CurritemModel = SelectedPrinter.DeepClone();
            CurritemModel.SID = (long)Program.systemParam.sid;
            DishPrinterSet dps = new DishPrinterSet(CurritemModel, 2);
            dps.ShowDialog();
            PrinterCDDList = DBBusiness.GetPrintInfoList((long)Program.systemParam.sid);
            PrinterCDDListAddNONE = DBBusiness.GetPrintInfoListAddNONE((long)Program.systemParam.sid);
        }

        /// <summary>
        /// Deletes every product-printer row for the sid, then reinserts only items with PrinterID
        /// &gt; 0. For example, products with PrinterID 3, 0 and 5 produce two rows, and the
        /// product with 0 loses any earlier assignment.
        /// </summary>
        private void SavePrnTypeSignCommandEvent(object obj)
        {
            //保存部分菜用打印机
            DBBusiness.DelPrintTypeInfo((long)Program.systemParam.sid);
            foreach (var item in PrintProductList)
            {
                if (item.PrinterID > 0)
                {
                    DBBusiness.InsertPrintTypeInfo(new t_bi_print_product_Model
                     {
                         ProductName = item.ProductName,
                         PrinterID = item.PrinterID,
                         SID = (long)Program.systemParam.sid,
                         ProductTypeID = DBBusiness.GetTypeIDByName(item.ProductName)
                     });
                }
            }
            // Reloaded by spid so the grid shows what was actually stored.
            PrintProductList = DBBusiness.GetPrintProductList((long)Program.systemParam.spid);
            var currParaBan = new ParamBusiness();
            var pl = new List<t_bi_parameter_Model>();
            // Each public property of CurrSystemParam becomes one parameter row, with its name as
            // code and its ToString() as value. For example, a property holding 1 is written as
            // value "1". Properties that are null are left out of the update.
            foreach (var pro in CurrSystemParam.GetType().GetProperties())
            {
                var proname = pro.Name;
                var proval = "";
                object a = pro.GetValue(CurrSystemParam, null);
                if (a != null)
                {
                    proval = a.ToString();
                    pl.Add(new t_bi_parameter_Model
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        code = proname,
                        value = proval,
                        type = Constants.SYS_PARAMETER
                    });
                }
            }
            // Sends the whole collected list in one call under the SYS_PARAMETER type.
            currParaBan.UpdateSpecParameter(pl, Constants.SYS_PARAMETER);
            //更新系统参数
            currParaBan = new ParamBusiness();
            // Rebuilds Program.systemParam from the store info and user held in
            // CommBusiness.systemParam, so later reads of sid and spid reflect the saved
            // parameters.
            Program.systemParam = currParaBan.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
            CMessageBox.CMessageBox.ShowOK("保存成功！", "", 0);
        }
        /// <summary>
        /// 删除菜式打印机设置
        /// </summary>
        /// <param name="obj"></param>
        private void DelSignCommandEvent(object obj)
        {
            if (SelectedPrinter == null)
                return;
            // The delete runs immediately with no confirmation prompt; the success message appears
            // only after both printer lists are reloaded.
            t_bi_print_info_Model CurritemModel = null;
            CurritemModel = SelectedPrinter.DeepClone();
            DBBusiness.DelPrintInfo(CurritemModel);
            PrinterCDDList = DBBusiness.GetPrintInfoList((long)Program.systemParam.sid);
            PrinterCDDListAddNONE = DBBusiness.GetPrintInfoListAddNONE((long)Program.systemParam.sid);
            CMessageBox.CMessageBox.ShowOK("删除成功！", "", 0);
        }

        /// <summary>
        /// Attached to Loaded in the constructor. All data is already loaded before this event
        /// fires.
        /// </summary>
        private void PrinterDishSet_Loaded(object sender, RoutedEventArgs e)
        {
        }
        public void TextFoucs()
        {
           
        }

        private void ChkAll_click(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
