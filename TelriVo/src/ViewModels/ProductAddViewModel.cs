/*
 * Backs the product add, edit and copy-and-add dialog. It loads the dropdown sources and holds the
 * product being edited together with its split or combination rows, extra barcode rows and
 * colour-size rows, then sends them all to the server in one save. One constructor sets up a new
 * product (OperationType 1). The other takes an existing product, loads its child lists, and
 * either edits it (2) or strips its ids for copy-and-add (3). Command handlers bound from the view
 * toggle dependent fields, look up component products by barcode, generate barcodes and build
 * colour-size rows from chosen colours and sizes. OKClose and OKContinue validate, call save,
 * refresh local product data, and then either close the window or reset the form for another new
 * product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models;
using Models.SetModels;
using System.Windows;
using System.Collections.ObjectModel;
using Models.DBModels;
using SeviceLayer;
using System.Windows.Forms;
using System.Data;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using System.Text.RegularExpressions;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Every public property below raises PropertyChanged under its own name in its setter, so
    /// replacing a whole value or collection refreshes the view; adding or removing items inside an
    /// ObservableCollection notifies through the collection itself.
    /// </summary>
    public class ProductAddViewModel : BaseViewModel
    {
        /// <summary>
        /// 商品对象
        /// </summary>
        private t_bi_product_Model m_ProductInfo = new t_bi_product_Model();
        /// <summary>
        /// 当前选择的商品分类
        /// </summary>
        private ProductTypeModels m_CurrentSelectPTModels;
        /// <summary>
        /// 显示产品类型名称
        /// </summary>
        private string m_ProductTypeName;
        /// <summary>
        /// 商品类型具体信息表格的可见性
        /// </summary>
        private Visibility m_ItemTypeTitemVisible = Visibility.Collapsed;
        /// <summary>
        /// 产品类型表格可见性
        /// </summary>
        private Visibility m_ProductSizeDataGridvisible = Visibility.Collapsed;
        /// <summary>
        /// 产品包装表格可见性
        /// </summary>
        private Visibility m_ProductPackageDataGridvisible = Visibility.Collapsed;

        /// <summary>
        /// 保质期表格可见性
        /// </summary>
        private Visibility m_BZProductSizeDataGridvisible = Visibility.Collapsed;
        /// <summary>
        /// 商品规格表格可见性
        /// </summary>
        private Visibility m_DGGProductSizeDataGridvisible = Visibility.Collapsed;
        /// <summary>
        /// 单位集合
        /// </summary>
        private ObservableCollection<object> m_unitList = new ObservableCollection<object>();
        /// <summary>
        /// 计价方式集合
        /// </summary>
        private ObservableCollection<object> m_pricetypeList = new ObservableCollection<object>();
        /// <summary>
        /// 商品类型集合
        /// </summary>
        private ObservableCollection<object> m_itemtypeList = new ObservableCollection<object>();
        /// <summary>
        /// 单位清单集合
        /// </summary>
        private ObservableCollection<ProductSizeModel> m_ProductSizeList = new ObservableCollection<ProductSizeModel>();
        /// <summary>
        /// 商品条码清单集合
        /// </summary>
        private ObservableCollection<t_bi_product_barcode_Model> m_ProdcutBarCodeList = new ObservableCollection<t_bi_product_barcode_Model>();
        /// <summary>
        /// 供应商集合
        /// </summary>
        private ObservableCollection<object> m_vendorList = new ObservableCollection<object>();
        /// <summary>
        /// 品牌集合
        /// </summary>
        private ObservableCollection<object> m_brandnameList = new ObservableCollection<object>();
        /// <summary>
        /// 销售方式集合
        /// </summary>
        private ObservableCollection<object> m_selltypeList = new ObservableCollection<object>();
        /// <summary>
        /// 扣率方式集合
        /// </summary>
        private ObservableCollection<object> m_deducttypeList = new ObservableCollection<object>();
        /// <summary>
        /// 商品档案状态集合
        /// </summary>
        private ObservableCollection<object> m_itemstatusList = new ObservableCollection<object>();
        /// <summary>
        /// 当前商品类型集合
        /// </summary>
        private ObservableCollection<ProductTypeModels> m_ProductTreeList = new ObservableCollection<ProductTypeModels>();
        /// <summary>
        /// 销售方式输入框的宽度
        /// </summary>
        private int m_selltypeWidth = 340;
        /// <summary>
        /// 联营扣率标签和输入框的可见性
        /// </summary>
        private Visibility m_joinratevisible = Visibility.Collapsed;
        /// <summary>
        /// 扣率类型输入框的宽度
        /// </summary>
        private int m_deducttypeWidth = 340;
        /// <summary>
        /// 按比例标签和输入框的可见性
        /// </summary>
        private Visibility m_tcutextblvisible = Visibility.Collapsed;
        /// <summary>
        /// 按金额标签和输入框的可见性
        /// </summary>
        private Visibility m_tcutextjevisible = Visibility.Collapsed;

        /// <summary>
        /// 供应商必录可见性
        /// </summary>
        private Visibility m_vendorMtVisible = Visibility.Collapsed;

        /// <summary>
        /// Visible only in the add constructor, which offers save-and-continue; the edit
        /// constructor collapses it for both plain edit and copy-and-add.
        /// </summary>
        private Visibility m_OKContinuevisible;


        /// <summary>
        /// 用于新增与修改商品类型
        /// </summary>
        private ProductTypeModels m_CurrentSelectProductModels;
        /// <summary>
        /// 是否开启选择商品页面
        /// </summary>
        private bool m_IsPTPopupOpen;
        /// <summary>
        /// 用于记录商品修改后的日志
        /// </summary>
        private List<string> m_ChangLogList = new List<string>();

        /// <summary>
        /// Window heading, set per mode in the constructors and replaced in the edit constructor
        /// when CommBusiness.GetSID() differs from CommBusiness.GetSPID().
        /// </summary>
        private string m_Toptext;
        /// <summary>
        /// Extra member and wholesale price tiers start collapsed, and only Pricevisible changes
        /// them, turning them on according to the configured tier counts.
        /// </summary>
        private Visibility m_mprice2visible = Visibility.Collapsed;
        private Visibility m_pprice2visible = Visibility.Collapsed;
        private Visibility m_mprice3visible = Visibility.Collapsed;
        private Visibility m_pprice3visible = Visibility.Collapsed;
        private DataTable PTProductDT = new DataTable();
        /// <summary>
        /// The purchase price starts visible; MandatoryVisible collapses it when the signed-in
        /// user's newinpriceflag is not 1, and nothing in this class shows it again.
        /// </summary>
        private Visibility m_InPriceVisibility = Visibility.Visible;

        /// <summary>
        /// 操作类型 1：新增 2：修改 3：复制并新增
        /// </summary>
        private int OperationType { get; set; }

        /// <summary>
        /// Choices for ProductInfo.colorsizeflag with ids 0 to 3, filled in LableComboxLoad; ids 1,
        /// 2 and 3 are the cases AutoGenProductColorSize switches on.
        /// </summary>
        private ObservableCollection<object> m_ColorSizeFlagList = new ObservableCollection<object>();
        /// <summary>
        /// 颜色和尺码清单集合
        /// </summary>
        private ObservableCollection<ProductColorSizeModel> m_ProdcutColorSizeList = new ObservableCollection<ProductColorSizeModel>();

        /// <summary>
        /// Lock flags for the colour-size selectors. initColorSizeInfo turns them off once a group
        /// id is set or colour-size rows exist, and nothing in this class turns them back on.
        /// </summary>
        private bool m_colorSizeFlagEnabled = true;
        private bool m_colorGroupEnabled = true;
        private bool m_sizeGroupEnabled = true;
        /// <summary>
        /// Colour and size group sources, loaded once at the end of LableComboxLoad for the group
        /// pickers.
        /// </summary>
        private ObservableCollection<object> m_ColorGroupList = new ObservableCollection<object>();
        private ObservableCollection<object> m_SizeGroupList = new ObservableCollection<object>();

        /// <summary>
        /// Fabric, lining and component choices, filled by the constructors only when the
        /// colour-size feature flag is "1".
        /// </summary>
        private ObservableCollection<object> m_FabricList = new ObservableCollection<object>();
        private ObservableCollection<object> m_LiningList = new ObservableCollection<object>();
        private ObservableCollection<object> m_ComponentList = new ObservableCollection<object>();

        /// <summary>
        /// Colours and sizes currently chosen for building colour-size rows. initColorSizeInfo
        /// seeds them from rows already stored, the selection dialogs replace them, and
        /// AutoGenProductColorSize reads them.
        /// </summary>
        private List<t_bi_color_group_config_Model> SelectColorConfigList = new List<t_bi_color_group_config_Model>();
        private List<t_bi_size_group_config_Model> SelectSizeConfigList = new List<t_bi_size_group_config_Model>();
        /// <summary>
        /// Mirrors the global colour-size feature flag and stays "0" unless
        /// CommBusiness.GetColorSizeFlag() returns "1" when a constructor runs.
        /// </summary>
        private string m_ColorSizeFlag = "0";

        /// <summary>
        /// Editable-state flags. Initial stock is editable only after the add constructor, and the
        /// edit constructor narrows the other three when the store ids differ.
        /// </summary>
        private bool m_initStorageEnabled = true;
        private bool m_generalDataEnabled = true;
        private bool m_otherDataEnabled = true;
        private bool m_generalEnabledByBranch = true;
        /// <summary>
        /// 拆分清单失去焦点时是否查询商品
        /// </summary>
        private bool IsFocusDo = true;
        /// <summary>
        /// 打开窗体时商品的原档案状态
        /// </summary>
        private int itemStatusOrg;

        public ObservableCollection<object> ColorSizeFlagList
        {
            get
            {
                return m_ColorSizeFlagList;
            }
            set
            {
                m_ColorSizeFlagList = value;
                this.RaisePropertyChanged("ColorSizeFlagList");
            }
        }

        public ObservableCollection<ProductColorSizeModel> ProdcutColorSizeList
        {
            get
            {
                return m_ProdcutColorSizeList;
            }
            set
            {
                m_ProdcutColorSizeList = value;
                this.RaisePropertyChanged("ProdcutColorSizeList");
            }
        }

        public bool colorSizeFlagEnabled
        {
            get
            {
                return m_colorSizeFlagEnabled;
            }
            set
            {
                m_colorSizeFlagEnabled = value;
                this.RaisePropertyChanged("colorSizeFlagEnabled");
            }
        }
        public bool colorGroupEnabled
        {
            get
            {
                return m_colorGroupEnabled;
            }
            set
            {
                m_colorGroupEnabled = value;
                this.RaisePropertyChanged("colorGroupEnabled");
            }
        }
        public bool sizeGroupEnabled
        {
            get
            {
                return m_sizeGroupEnabled;
            }
            set
            {
                m_sizeGroupEnabled = value;
                this.RaisePropertyChanged("sizeGroupEnabled");
            }
        }
        public ObservableCollection<object> ColorGroupList
        {
            get
            {
                return m_ColorGroupList;
            }
            set
            {
                m_ColorGroupList = value;
                this.RaisePropertyChanged("ColorGroupList");
            }
        }
        public ObservableCollection<object> SizeGroupList
        {
            get
            {
                return m_SizeGroupList;
            }
            set
            {
                m_SizeGroupList = value;
                this.RaisePropertyChanged("SizeGroupList");
            }
        }

        public ObservableCollection<object> FabricList
        {
            get
            {
                return m_FabricList;
            }
            set
            {
                m_FabricList = value;
                this.RaisePropertyChanged("FabricList");
            }
        }

        public ObservableCollection<object> LiningList
        {
            get
            {
                return m_LiningList;
            }
            set
            {
                m_LiningList = value;
                this.RaisePropertyChanged("LiningList");
            }
        }

        public ObservableCollection<object> ComponentList
        {
            get
            {
                return m_ComponentList;
            }
            set
            {
                m_ComponentList = value;
                this.RaisePropertyChanged("ComponentList");
            }
        }

        public string ColorSizeFlag
        {
            get
            {
                return m_ColorSizeFlag;
            }
            set
            {
                m_ColorSizeFlag = value;
                this.RaisePropertyChanged("ColorSizeFlag");
            }
        }

        public bool initStorageEnabled
        {
            get
            {
                return m_initStorageEnabled;
            }
            set
            {
                m_initStorageEnabled = value;
                this.RaisePropertyChanged("initStorageEnabled");
            }
        }

        public bool generalDataEnabled
        {
            get
            {
                return m_generalDataEnabled;
            }
            set
            {
                m_generalDataEnabled = value;
                this.RaisePropertyChanged("generalDataEnabled");
            }
        }

        public bool otherDataEnabled
        {
            get
            {
                return m_otherDataEnabled;
            }
            set
            {
                m_otherDataEnabled = value;
                this.RaisePropertyChanged("otherDataEnabled");
            }
        }

        public bool generalEnabledByBranch
        {
            get
            {
                return m_generalEnabledByBranch;
            }
            set
            {
                m_generalEnabledByBranch = value;
                this.RaisePropertyChanged("generalEnabledByBranch");
            }
        }

        /// <summary>
        /// 用于新增与修改商品类型
        /// </summary>
        public ProductTypeModels CurrentSelectPTModels
        {
            get
            {
                return m_CurrentSelectPTModels;
            }

            set
            {
                m_CurrentSelectPTModels = value;
                this.RaisePropertyChanged("CurrentSelectPTModels");
            }
        }
        /// <summary>
        /// 商品对象
        /// </summary>
        public t_bi_product_Model ProductInfo
        {
            get
            {
                return m_ProductInfo;
            }

            set
            {
                m_ProductInfo = value;
                this.RaisePropertyChanged("ProductInfo");
            }
        }

        /// <summary>
        /// 商品类型具体信息表格的可见性
        /// </summary>
        public Visibility ItemTypeTitemVisible
        {
            get
            {
                return m_ItemTypeTitemVisible;
            }

            set
            {
                m_ItemTypeTitemVisible = value;
                this.RaisePropertyChanged("ItemTypeTitemVisible");
            }
        }

        /// <summary>
        /// 产品类型表格可见性
        /// </summary>
        public Visibility ProductSizeDataGridvisible
        {
            get
            {
                return m_ProductSizeDataGridvisible;
            }

            set
            {
                m_ProductSizeDataGridvisible = value;
                this.RaisePropertyChanged("ProductSizeDataGridvisible");
            }
        }

        /// <summary>
        /// 产品包装表格可见性
        /// </summary>
        public Visibility ProductPackageDataGridvisible
        {
            get
            {
                return m_ProductPackageDataGridvisible;
            }

            set
            {
                m_ProductPackageDataGridvisible = value;
                this.RaisePropertyChanged("ProductPackageDataGridvisible");
            }
        }

        /// <summary>
        /// 保质期表格可见性
        /// </summary>
        public Visibility BZProductSizeDataGridvisible
        {
            get
            {
                return m_BZProductSizeDataGridvisible;
            }

            set
            {
                m_BZProductSizeDataGridvisible = value;
                this.RaisePropertyChanged("BZProductSizeDataGridvisible");
            }
        }

        /// <summary>
        /// 商品规格表格可见性
        /// </summary>
        public Visibility DGGProductSizeDataGridvisible
        {
            get
            {
                return m_DGGProductSizeDataGridvisible;
            }

            set
            {
                m_DGGProductSizeDataGridvisible = value;
                this.RaisePropertyChanged("DGGProductSizeDataGridvisible");
            }
        }

        /// <summary>
        /// 单位集合
        /// </summary>
        public ObservableCollection<object> unitList
        {
            get
            {
                return m_unitList;
            }

            set
            {
                m_unitList = value;
                this.RaisePropertyChanged("unitList");
            }
        }

        /// <summary>
        /// 计价方式集合
        /// </summary>
        public ObservableCollection<object> pricetypeList
        {
            get
            {
                return m_pricetypeList;
            }

            set
            {
                m_pricetypeList = value;
                this.RaisePropertyChanged("pricetypeList");
            }
        }

        /// <summary>
        /// 商品类型集合
        /// </summary>
        public ObservableCollection<object> itemtypeList
        {
            get
            {
                return m_itemtypeList;
            }

            set
            {
                m_itemtypeList = value;
                this.RaisePropertyChanged("itemtypeList");
            }
        }

        /// <summary>
        /// 显示产品类型名称
        /// </summary>
        public string ProductTypeName
        {
            get
            {
                return m_ProductTypeName;
            }

            set
            {
                m_ProductTypeName = value;
                this.RaisePropertyChanged("ProductTypeName");
            }
        }

        /// <summary>
        /// 单位清单集合
        /// </summary>
        public ObservableCollection<ProductSizeModel> ProductSizeList
        {
            get
            {
                return m_ProductSizeList;
            }

            set
            {
                m_ProductSizeList = value;
                this.RaisePropertyChanged("ProductSizeList");
            }
        }

        /// <summary>
        /// 条形码清单集合
        /// </summary>
        public ObservableCollection<t_bi_product_barcode_Model> ProdcutBarCodeList
        {
            get
            {
                return m_ProdcutBarCodeList;
            }

            set
            {
                m_ProdcutBarCodeList = value;
                this.RaisePropertyChanged("ProdcutBarCodeList");
            }
        }

        /// <summary>
        /// 供应商集合
        /// </summary>
        public ObservableCollection<object> vendorList
        {
            get
            {
                return m_vendorList;
            }

            set
            {
                m_vendorList = value;
                this.RaisePropertyChanged("vendorList");
            }
        }

        /// <summary>
        /// 品牌集合
        /// </summary>
        public ObservableCollection<object> brandnameList
        {
            get
            {
                return m_brandnameList;
            }

            set
            {
                m_brandnameList = value;
                this.RaisePropertyChanged("brandnameList");
            }
        }

        /// <summary>
        /// 销售方式集合
        /// </summary>
        public ObservableCollection<object> selltypeList
        {
            get
            {
                return m_selltypeList;
            }

            set
            {
                m_selltypeList = value;
                this.RaisePropertyChanged("selltypeList");
            }
        }

        /// <summary>
        /// 扣率方式集合
        /// </summary>
        public ObservableCollection<object> deducttypeList
        {
            get
            {
                return m_deducttypeList;
            }

            set
            {
                m_deducttypeList = value;
                this.RaisePropertyChanged("deducttypeList");
            }
        }

        /// <summary>
        /// 商品档案状态集合
        /// </summary>
        public ObservableCollection<object> itemstatusList
        {
            get
            {
                return m_itemstatusList;
            }

            set
            {
                m_itemstatusList = value;
                this.RaisePropertyChanged("itemstatusList");
            }
        }

        public Visibility OKContinuevisible
        {
            get
            {
                return m_OKContinuevisible;
            }

            set
            {
                m_OKContinuevisible = value;
                this.RaisePropertyChanged("OKContinuevisible");
            }
        }

        /// <summary>
        /// 用于新增与修改商品类型
        /// </summary>
        public ProductTypeModels CurrentSelectProductModels
        {
            get
            {
                return m_CurrentSelectProductModels;
            }

            // ProductTypeChange runs before the change notification, so typeid and typename are
            // already updated and the popup closed by the time bindings react.
            set
            {
                m_CurrentSelectProductModels = value;
                this.ProductTypeChange();
                this.RaisePropertyChanged("CurrentSelectProductModels");
            }
        }

        /// <summary>
        /// 当前商品类型集合
        /// </summary>
        public ObservableCollection<ProductTypeModels> ProductTreeList
        {
            get
            {
                return m_ProductTreeList;
            }

            set
            {
                m_ProductTreeList = value;
                this.RaisePropertyChanged("ProductTreeList");
            }
        }

        /// <summary>
        /// 是否开启选择商品页面
        /// </summary>
        public bool IsPTPopupOpen
        {
            get
            {
                return m_IsPTPopupOpen;
            }

            set
            {
                m_IsPTPopupOpen = value;
                this.RaisePropertyChanged("IsPTPopupOpen");
            }
        }

        public string Toptext
        {
            get
            {
                return m_Toptext;
            }

            set
            {
                m_Toptext = value;
                this.RaisePropertyChanged("Toptext");
            }
        }

        public Visibility mprice2visible
        {
            get
            {
                return m_mprice2visible;
            }

            set
            {
                m_mprice2visible = value;
                this.RaisePropertyChanged("mprice2visible");
            }
        }

        public Visibility pprice2visible
        {
            get
            {
                return m_pprice2visible;
            }

            set
            {
                m_pprice2visible = value;
                this.RaisePropertyChanged("pprice2visible");
            }
        }

        public Visibility mprice3visible
        {
            get
            {
                return m_mprice3visible;
            }

            set
            {
                m_mprice3visible = value;
                this.RaisePropertyChanged("mprice3visible");
            }
        }

        public Visibility pprice3visible
        {
            get
            {
                return m_pprice3visible;
            }

            set
            {
                m_pprice3visible = value;
                this.RaisePropertyChanged("pprice3visible");
            }
        }
        /// <summary>
        /// 销售方式输入框的宽度
        /// </summary>
        public int selltypeWidth
        {
            get
            {
                return m_selltypeWidth;
            }

            set
            {
                m_selltypeWidth = value;
                this.RaisePropertyChanged("selltypeWidth");
            }
        }
        /// <summary>
        /// 联营扣率标签和输入框的可见性
        /// </summary>
        public Visibility joinratevisible
        {
            get
            {
                return m_joinratevisible;
            }

            // Setting this visibility also resizes the sell-type box through ChangeselltypeWidth,
            // so the width follows wherever the visibility is changed from.
            set
            {
                m_joinratevisible = value;
                this.ChangeselltypeWidth();
                this.RaisePropertyChanged("joinratevisible");
            }
        }
        /// <summary>
        /// 扣率类型输入框的宽度
        /// </summary>
        public int deducttypeWidth
        {
            get
            {
                return m_deducttypeWidth;
            }

            set
            {
                m_deducttypeWidth = value;
                this.RaisePropertyChanged("deducttypeWidth");
            }
        }
        /// <summary>
        /// 按比例标签和输入框的可见性
        /// </summary>
        public Visibility tcutextblvisible
        {
            get
            {
                return m_tcutextblvisible;
            }

            set
            {
                m_tcutextblvisible = value;
                this.RaisePropertyChanged("tcutextblvisible");
            }
        }
        /// <summary>
        /// 按金额标签和输入框的可见性
        /// </summary>
        public Visibility tcutextjevisible
        {
            get
            {
                return m_tcutextjevisible;
            }

            set
            {
                m_tcutextjevisible = value;
                this.RaisePropertyChanged("tcutextjevisible");
            }
        }

        /// <summary>
        /// 供应商必录显示
        /// </summary>
        public Visibility vendorMtVisible
        {
            get
            {
                return m_vendorMtVisible;
            }

            set
            {
                m_vendorMtVisible = value;
                this.RaisePropertyChanged("vendorMtVisible");
            }
        }

        /// <summary>
        /// 采购价是否显示
        /// </summary>
        public Visibility InPriceVisibility
        {
            get
            {
                return m_InPriceVisibility;
            }

            set
            {
                m_InPriceVisibility = value;
                this.RaisePropertyChanged("InPriceVisibility");
            }
        }

        /// <summary>
        /// 记录修改的内容，用于做日志
        /// </summary>
        public List<string> ChangLogList
        {
            get
            {
                return m_ChangLogList;
            }

            set
            {
                m_ChangLogList = value;
                this.RaisePropertyChanged("ChangLogList");
            }
        }

        /// <summary>
        /// Commands the view binds to; both constructors create them, except BarcodettextChanged,
        /// which only the add constructor assigns.
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        public Models.Commands.DelegateCommand OKCloseCommand { get; set; }

        public Models.Commands.DelegateCommand OKContinueCommand { get; set; }

        public Models.Commands.DelegateCommand RandombarcodeCommand { get; set; }

        public Models.Commands.DelegateCommand unitListLoadedCommand { get; set; }

        public Models.Commands.DelegateCommand itemtypeChangeCommand { get; set; }

        public Models.Commands.DelegateCommand GridLostFocusCommand { get; set; }

        public Models.Commands.DelegateCommand ProductSizeGridAddCommand { get; set; }

        public Models.Commands.DelegateCommand ProductSizeGridDelCommand { get; set; }

        public Models.Commands.DelegateCommand ProdcutBarCodeGridAddCommand { get; set; }

        public Models.Commands.DelegateCommand ProdcutBarCodeGridDelCommand { get; set; }

        public Models.Commands.DelegateCommand UpLoadFileCommand { get; set; }

        public Models.Commands.DelegateCommand selltypeChangeCommand { get; set; }

        public Models.Commands.DelegateCommand deducttypeChangeCommand { get; set; }

        public Models.Commands.DelegateCommand BarcodetLostFoucsCommand { get; set; }

        public Models.Commands.DelegateCommand SIMouseEnterCommand { get; set; }

        public Models.Commands.DelegateCommand SIMouseLeaveCommand { get; set; }

        public Models.Commands.DelegateCommand SIClickCommand { get; set; }

        public Models.Commands.DelegateCommand BarcodettextChanged { get; set; }

        public Models.Commands.DelegateCommand SelectColorCommand { get; set; }

        public Models.Commands.DelegateCommand SelectSizeCommand { get; set; }

        public Models.Commands.DelegateCommand UnitLableCbTextChangeCommand { get; set; }

        public Models.Commands.DelegateCommand BrandLableCbTextChangeCommand { get; set; }

        public Models.Commands.DelegateCommand pricetypeChangeCommand { get; set; }

        /// <summary>
        /// Callback from the view that moves focus to the barcode input; OKContinuecommand invokes
        /// it after resetting the form.
        /// </summary>
        public Action actSetBarCodeTxtInputFocusExe;


        /// <summary>
        /// Set by the unit and brand combo text-change commands; RefreshUnit reads them to decide
        /// which tables to pull from the server after a successful save.
        /// </summary>
        bool chgUnit = false;
        bool chgBrand = false;
        /// <summary>
        /// 供应商集合，用于选择供应商时返回供应商名称
        /// </summary>
        List<t_supplier_info_Model> VerdorDataList;
        /// <summary>
        /// 商品分类新增用的构造方法
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        /// <param name="productTreeList"></param>
        /// <param name="currentSelectProductModels"></param>
        public ProductAddViewModel(Action closeAction, Action OkcloseAction, ObservableCollection<ProductTypeModels> productTreeList, ProductTypeModels currentSelectProductModels, Action actSetBarCodeTxtInputFocus)
        {
            // Sets up a new product. The commands are created first, then the category tree and
            // selected node are passed through DeepClone, the mode fields are set, the dropdowns
            // are loaded and the new-product defaults are applied.
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            OKCloseCommand = new Models.Commands.DelegateCommand(OKClosecommand);
            OKContinueCommand = new Models.Commands.DelegateCommand(OKContinuecommand);
            RandombarcodeCommand = new Models.Commands.DelegateCommand(Randombarcodecommand);
            itemtypeChangeCommand = new Models.Commands.DelegateCommand(itemtypeChangecommand);
            GridLostFocusCommand = new Models.Commands.DelegateCommand(GridLostFocuscommand);

            ProductSizeGridAddCommand = new Models.Commands.DelegateCommand(ProductSizeGridAddcommand);
            ProductSizeGridDelCommand = new Models.Commands.DelegateCommand(ProductSizeGridDelcommand);

            ProdcutBarCodeGridAddCommand = new Models.Commands.DelegateCommand(ProdcutBarCodeGridAddcommand);
            ProdcutBarCodeGridDelCommand = new Models.Commands.DelegateCommand(ProdcutBarCodeGridDelcommand);

            UpLoadFileCommand = new Models.Commands.DelegateCommand(UpLoadFilecommand);

            selltypeChangeCommand = new Models.Commands.DelegateCommand(selltypeChangecommand);
            deducttypeChangeCommand = new Models.Commands.DelegateCommand(deducttypeChangecommand);

            SIMouseEnterCommand = new Models.Commands.DelegateCommand(SIMouseEntercommand);
            SIMouseLeaveCommand = new Models.Commands.DelegateCommand(SIMouseLeavecommand);
            SIClickCommand = new Models.Commands.DelegateCommand(SIClickcommand);

            BarcodettextChanged = new Models.Commands.DelegateCommand(Barcodettextchanged);
            SelectColorCommand = new Models.Commands.DelegateCommand(SelectColorcommand);
            SelectSizeCommand = new Models.Commands.DelegateCommand(SelectSizecommand);
            UnitLableCbTextChangeCommand = new Models.Commands.DelegateCommand(unitLableCbTextChangeCommand);
            BrandLableCbTextChangeCommand = new Models.Commands.DelegateCommand(brandLableCbTextChangeCommand);
            pricetypeChangeCommand = new Models.Commands.DelegateCommand(pricetypeChangecommand);
            actSetBarCodeTxtInputFocusExe = actSetBarCodeTxtInputFocus;
            // ProductAddInit reads CurrentSelectPTModels for the default category and barcode, so
            // this assignment has to come before that call.
            ProductTreeList = productTreeList.DeepClone();
            CurrentSelectPTModels = currentSelectProductModels.DeepClone();
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            this.OKContinuevisible = Visibility.Visible;
            // OperationType must be 1 before ProductAddInit runs, because that method does nothing
            // for any other value.
            OperationType = 1;
            Toptext = "商品新增";
            initStorageEnabled = true;
            LableComboxLoad();

            ProductAddInit();
            Pricevisible();
            MandatoryVisible();

            // With the colour-size feature on, LableComboxLoad has already trimmed the price and
            // item type lists; here the colour-size selectors and the fabric, lining and component
            // sources are prepared.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                ColorSizeFlag = "1";
                initColorSizeInfo();
                FabricList = productBusiness.QueryFabricList().ToObservableCollection<object>();
                LiningList = productBusiness.QueryLiningList().ToObservableCollection<object>();
                ComponentList = productBusiness.QueryComponentList().ToObservableCollection<object>();
            }
        }

        private void Barcodettextchanged(object obj)
        {
        }

        /// <summary>
        /// 商品修改用的构造方法
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        /// <param name="productTreeList"></param>
        /// <param name="currentSelectProductModels"></param>
        ///  <param name="CurrentProductModel"></param>  原商品实体
        /// <param name="ModifyNew"></param> 是否时候复制并新增  true是  
        public ProductAddViewModel(Action closeAction, Action OkcloseAction, ObservableCollection<ProductTypeModels> productTreeList, ProductTypeModels currentSelectProductModels, t_bi_product_Model CurrentProductModel, Action actSetBarCodeTxtInputFocus, bool ModifyNew = false)
        {
            // Sets up edit or copy-and-add for an existing product. Unlike the add constructor it
            // never calls ProductAddInit, so every default comes from the loaded product.
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            OKCloseCommand = new Models.Commands.DelegateCommand(OKClosecommand);
            OKContinueCommand = new Models.Commands.DelegateCommand(OKContinuecommand);
            RandombarcodeCommand = new Models.Commands.DelegateCommand(Randombarcodecommand);
            itemtypeChangeCommand = new Models.Commands.DelegateCommand(itemtypeChangecommand);
            GridLostFocusCommand = new Models.Commands.DelegateCommand(GridLostFocuscommand);

            ProductSizeGridAddCommand = new Models.Commands.DelegateCommand(ProductSizeGridAddcommand);
            ProductSizeGridDelCommand = new Models.Commands.DelegateCommand(ProductSizeGridDelcommand);

            ProdcutBarCodeGridAddCommand = new Models.Commands.DelegateCommand(ProdcutBarCodeGridAddcommand);
            ProdcutBarCodeGridDelCommand = new Models.Commands.DelegateCommand(ProdcutBarCodeGridDelcommand);

            UpLoadFileCommand = new Models.Commands.DelegateCommand(UpLoadFilecommand);

            selltypeChangeCommand = new Models.Commands.DelegateCommand(selltypeChangecommand);
            deducttypeChangeCommand = new Models.Commands.DelegateCommand(deducttypeChangecommand);

            SIMouseEnterCommand = new Models.Commands.DelegateCommand(SIMouseEntercommand);
            SIMouseLeaveCommand = new Models.Commands.DelegateCommand(SIMouseLeavecommand);
            SIClickCommand = new Models.Commands.DelegateCommand(SIClickcommand);

            SelectColorCommand = new Models.Commands.DelegateCommand(SelectColorcommand);
            SelectSizeCommand = new Models.Commands.DelegateCommand(SelectSizecommand);

            UnitLableCbTextChangeCommand = new Models.Commands.DelegateCommand(unitLableCbTextChangeCommand);
            BrandLableCbTextChangeCommand = new Models.Commands.DelegateCommand(brandLableCbTextChangeCommand);
            pricetypeChangeCommand = new Models.Commands.DelegateCommand(pricetypeChangecommand);
            actSetBarCodeTxtInputFocusExe = actSetBarCodeTxtInputFocus;
            ProductTreeList = productTreeList.DeepClone();
            CurrentSelectPTModels = currentSelectProductModels.DeepClone();
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            this.OKContinuevisible = Visibility.Collapsed;
            OperationType = 2;
            Toptext = "商品修改";
            // Initial stock cannot be entered when editing or copying.
            initStorageEnabled = false;
            LableComboxLoad();
            Pricevisible();
            // ProductAddModyfyInit loads the child lists by ProductInfo.productid, so the product
            // must be assigned first.
            ProductInfo = CurrentProductModel.DeepClone();
            ProductAddModyfyInit();
            // Copy-and-add runs after the child lists are loaded, so ModifyNewInit can clear the
            // ids and productids on the product and on every loaded row.
            if (ModifyNew)
            {
                Toptext = "商品复制并新增";
                OperationType = 3;
                ModifyNewInit();
            }
            //不是总部创建的商品只允许修商品的基本信息，改价和其他信息无法修改
            if (CommBusiness.GetSID() != CommBusiness.GetSPID())
            {
                Toptext = "商品资料";
                // For a plain edit from such a store only general data stays editable.
                // Copy-and-add keeps every section enabled but still gets the changed heading.
                if (!ModifyNew)
                {
                    generalDataEnabled = true;
                    otherDataEnabled = false;
                    generalEnabledByBranch = false;
                }
            }
            MandatoryVisible();
            // Running initColorSizeInfo after the load lets it see the stored colour-size rows,
            // lock the selectors and rebuild the chosen colour and size lists from those rows.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                ColorSizeFlag = "1";
                initColorSizeInfo();
                FabricList = productBusiness.QueryFabricList().ToObservableCollection<object>();
                LiningList = productBusiness.QueryLiningList().ToObservableCollection<object>();
                ComponentList = productBusiness.QueryComponentList().ToObservableCollection<object>();
            }
        }

        /// <summary>
        /// Restores the colour and size selection for an existing product. When either group id is
        /// set, the flag selector is locked, and each config entry of that group whose code appears
        /// in a loaded row is added to the matching chosen list. Example: group codes 01, 02 and 03
        /// with rows using colours 01 and 03 give a chosen colour list of 01 and 03. With no rows
        /// loaded the chosen lists stay empty.
        /// </summary>
        private void initColorSizeInfo()
        {
            if (!string.IsNullOrWhiteSpace(ProductInfo.colorgroupid) || !string.IsNullOrWhiteSpace(ProductInfo.sizegroupid))
            {
                colorSizeFlagEnabled = false;
                if (!string.IsNullOrWhiteSpace(ProductInfo.colorgroupid))
                {
                    List<t_bi_color_group_config_Model> colorConfigList = productBusiness.GetColorGroupConfiglist(ProductInfo.colorgroupid);
                    if (ProdcutColorSizeList.Count() > 0)
                    {
                        foreach (t_bi_color_group_config_Model color in colorConfigList)
                        {
                            if (ProdcutColorSizeList.Where(c => c.colorcode == color.colorcode).Count() > 0)
                            {
                                SelectColorConfigList.Add(color);
                            }
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(ProductInfo.sizegroupid))
                {
                    List<t_bi_size_group_config_Model> sizeConfigList = productBusiness.GetSizeGroupConfiglist(ProductInfo.sizegroupid);
                    if (ProdcutColorSizeList.Count() > 0)
                    {
                        foreach (t_bi_size_group_config_Model size in sizeConfigList)
                        {
                            if (ProdcutColorSizeList.Where(c => c.sizecode == size.sizecode).Count() > 0)
                            {
                                SelectSizeConfigList.Add(size);
                            }
                        }
                    }
                }
            }

            // The group pickers lock whenever any row exists, even if no group id is set.
            if (ProdcutColorSizeList.Count() > 0)
            {
                colorGroupEnabled = false;
                sizeGroupEnabled = false;
            }
        }

        /// <summary>
        /// Lets the user pick a component product in the product selection dialog instead of typing
        /// its barcode. The first checked product goes to GLostfocus, which then skips the barcode
        /// lookup. Cancelling or checking nothing leaves the row unchanged.
        /// </summary>
        private void SIClickcommand(object obj)
        {
            ProductSizeModel model = (ProductSizeModel)obj;
            ProductSelect productSelect = new ProductSelect(true, "", null);
            if (productSelect.ShowDialog() == true)
            {
                if (productSelect.vm.ProductList.Where(a => a.IsSelected == true).Count() > 0)
                {
                    GLostfocus(model, productSelect.vm.ProductList.Where(a => a.IsSelected == true).FirstOrDefault());
                }
            }
        }

        /// <summary>
        /// While the pointer is over the select control, IsFocusDo is false, so the grid's
        /// lost-focus command skips its barcode lookup; leaving the control turns the lookup back
        /// on.
        /// </summary>
        private void SIMouseEntercommand(object obj)
        {
            IsFocusDo = false;
        }

        private void SIMouseLeavecommand(object obj)
        {
            IsFocusDo = true;
        }
        /// <summary>
        /// 获取云端商品信息
        /// </summary>
        public void GetCloudProdcutinfo()
        {
            // Only a barcode that is exactly 13 characters long after trimming triggers the cloud
            // query; a 12-character code does nothing.
            if (ProductInfo.barcode != null && !string.IsNullOrWhiteSpace(ProductInfo.barcode)
                   && ProductInfo.barcode.Trim().Length == 13)
            {
                BusunessResult bus = ClientSynBusiness.GetCloudProduct(ProductInfo.barcode.Trim());
                if (bus.Success)
                {
                    // A hit overwrites name, unit, size, home and both prices with the cloud
                    // values, so the dictionary must hold every one of these keys. An empty price
                    // becomes 0, and any other price goes through Convert.ToDecimal.
                    var dic = bus.Data as Dictionary<string, string>;
                    if (dic != null)
                    {
                        ProductInfo.name = dic["name"];
                        ProductInfo.unit = dic["unit"];
                        ProductInfo.size = dic["size"];
                        ProductInfo.home = dic["home"];
                        ProductInfo.inprice = string.IsNullOrWhiteSpace(dic["inprice"]) ? 0 : Convert.ToDecimal(dic["inprice"]);
                        ProductInfo.sellprice = string.IsNullOrWhiteSpace(dic["sellprice"]) ? 0 : Convert.ToDecimal(dic["sellprice"]);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the supplier-required marker from MustInputSupFlag, the same flag save checks
        /// before it accepts an empty vendorid.
        /// </summary>
        public void MandatoryVisible()
        {
            //供应商编号必录
            if (Program.systemParam.MustInputSupFlag == 1)
            {
                vendorMtVisible = Visibility.Visible;
            }
            else
            {
                vendorMtVisible = Visibility.Collapsed;
            }

            if (Program.systemParam.SysUserModel.newinpriceflag != 1)
            {
                InPriceVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 扣率方式变化
        /// </summary>
        /// <param name="obj"></param>
        private void deducttypeChangecommand(object obj)
        {
            // Width and value fields follow the deduct type. Type 1 (none) gives a 340-wide box
            // and hides both value fields. Type 2 (by amount) narrows the box to 200 and shows the
            // amount field. Type 3 (by ratio) narrows it and shows the ratio field. Any other
            // value keeps the previous layout.
            if (ProductInfo.deducttype == 1)
            {
                deducttypeWidth = 340;
                tcutextblvisible = Visibility.Collapsed;
                tcutextjevisible = Visibility.Collapsed;
            }
            else if (ProductInfo.deducttype == 2)
            {
                deducttypeWidth = 200;
                tcutextblvisible = Visibility.Collapsed;
                tcutextjevisible = Visibility.Visible;
            }
            else if (ProductInfo.deducttype == 3)
            {
                deducttypeWidth = 200;
                tcutextblvisible = Visibility.Visible;
                tcutextjevisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 销售方式值发生变化
        /// </summary>
        /// <param name="obj"></param>
        private void selltypeChangecommand(object obj)
        {
            // Only selltype 2, the joint-operation option, shows the join rate field; the
            // joinratevisible setter then resizes the sell-type box.
            if (ProductInfo.selltype == 2)
            {
                joinratevisible = Visibility.Visible;
            }
            else
            {
                joinratevisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 改变销售方式输入框的宽度
        /// </summary>
        private void ChangeselltypeWidth()
        {
            // Example: joinratevisible Visible gives a width of 200, and Collapsed or Hidden gives
            // 340.
            if (joinratevisible == Visibility.Visible)
            {
                selltypeWidth = 200;
            }
            else
            {
                selltypeWidth = 340;
            }
        }

        /// <summary>
        /// Level 2 shows the second price column and level 3 shows the second and third; other
        /// levels keep the collapsed defaults. Member and wholesale tiers are set independently.
        /// </summary>
        private void Pricevisible()
        {
            if (Program.systemParam.MemberPriceLevel == 2)
            {
                mprice2visible = Visibility.Visible;
            }
            else if (Program.systemParam.MemberPriceLevel == 3)
            {
                mprice2visible = Visibility.Visible;
                mprice3visible = Visibility.Visible;
            }

            if (Program.systemParam.PFPriceLevel == 2)
            {
                pprice2visible = Visibility.Visible;
            }
            else if (Program.systemParam.PFPriceLevel == 3)
            {
                pprice2visible = Visibility.Visible;
                pprice3visible = Visibility.Visible;
            }
        }

        private void ProductTypeChange()
        {
            // A null selection or a node with code "-1" leaves the category unchanged and the
            // popup open; GenProductCode also treats typeid "-1" as no category. Any other node
            // copies its code and name into the product and closes the popup.
            if (CurrentSelectProductModels == null || (CurrentSelectProductModels != null && CurrentSelectProductModels.code == "-1"))
            {
                return;
            }
            ProductInfo.typeid = CurrentSelectProductModels.code;
            ProductInfo.typename = CurrentSelectProductModels.name;
            IsPTPopupOpen = false;
        }

        private void UpLoadFilecommand(object obj)
        {
            //判断联机状态
            if (!Program.systemParam.IsOnline)
            {
                // Image upload needs the online connection; offline it only shows the warning.
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Only one jpg, jpeg or png file can be chosen, and cancelling the dialog ends the
            // command.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "请选择文件夹";
            openFileDialog.Filter = "图像文件(*.jpg;*.jpeg;*.png)|*.jpg;*.jpeg;*.png";
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            //文件地址
            string localFile = openFileDialog.FileName;
            //云端存储文件夹
            string imagefolder = AliyunOSSService.FOLDER + Program.systemParam.sid + CommBusiness.GetTimeStamp() + openFileDialog.SafeFileName;
            //将文件按MD5上传至阿里云
            if (AliyunOSSService.UpLoadFileWithMD5(localFile, imagefolder))
            {
                // After a successful upload, the object key (FOLDER + sid + timestamp + file name)
                // is mirrored under DownImage in the application folder, with '/' turned into '\',
                // so the local copy sits at a path derived from the same key.
                string URI = imagefolder.Replace('/', '\\');
                URI = AppDomain.CurrentDomain.BaseDirectory + "DownImage\\" + URI;
                // An exception from the local copy is caught and dropped; imageurl is still set to
                // the uploaded key.
                try
                {
                    System.IO.File.Copy(localFile, URI, true);
                }
                catch (Exception ex)
                {
                }
                ProductInfo.imageurl = imagefolder;
                Program.zmmainVeiwModel.IsAfterSetRefreshUI = true;
            }
        }

        /// <summary>
        /// 复制并新增窗体打开时重新新建商品的相关信息
        /// </summary>
        private void ModifyNewInit()
        {
            // Clearing productid and id on the product and on every split, barcode and colour-size
            // row leaves the copy without the ids of the record it came from.
            ProductInfo.productid = null;
            ProductInfo.id = 0;
            //如果商品的拆分商品清单还有值则，把清单id设置为0，售点号productid设置为null
            if (ProductSizeList != null && ProductSizeList.Count() > 0)
            {
                foreach (var item in ProductSizeList)
                {
                    item.productid = null;
                    item.id = 0;
                }
            }
            if (ProdcutBarCodeList != null && ProdcutBarCodeList.Count() > 0)
            {
                foreach (var item in ProdcutBarCodeList)
                {
                    item.productid = null;
                    item.id = 0;
                }
            }
            if (ProdcutColorSizeList != null && ProdcutColorSizeList.Count() > 0)
            {
                foreach (var item in ProdcutColorSizeList)
                {
                    item.productid = null;
                    item.id = 0;
                }
            }
        }

        /// <summary>
        /// 加载商品修改时的相关信息
        /// </summary>
        private void ProductAddModyfyInit()
        {
            // Child rows are loaded by productid. An empty split list hides the type-details
            // panel; otherwise ProductTypeNameAdd shows the panel for the itemtype and also
            // rewrites sellflag (0 for itemtype 4, 1 otherwise), replacing the loaded value.
            ProductSizeList = productBusiness.GetProductSizelistByProductid(ProductInfo.productid).ToObservableCollection();
            //如果清单没有值则重新新建一个，然后隐藏拆分信息标签Item
            if (ProductSizeList == null || (ProductSizeList != null && ProductSizeList.Count() == 0))
            {
                ProductSizeList = new ObservableCollection<ProductSizeModel>();
                ItemTypeTitemVisible = Visibility.Collapsed;
            }
            else
            {
                //有商品具体清单则拆分信息标签显示
                ProductTypeNameAdd();
            }

            // An empty barcode list gets one blank row so the grid has a row to type into; save
            // drops that row again if its code is still blank.
            ProdcutBarCodeList = productBusiness.GetProductbarcodelistByProductid(ProductInfo.productid).ToObservableCollection();
            //如果清单没有值则重新新建一个，然后增加一行信息
            if (ProdcutBarCodeList == null || (ProdcutBarCodeList != null && ProdcutBarCodeList.Count() == 0))
            {
                ProdcutBarCodeList = new ObservableCollection<t_bi_product_barcode_Model>();
                AddProdcutBarCodeListOneinfo();
            }

            // Colour-size rows are sorted by colour code, then size code, the same order
            // AutoGenProductColorSize leaves them in.
            ProdcutColorSizeList = productBusiness.GetLocalProductColorSizeList(ProductInfo.productid).ToObservableCollection();
            //如果清单没有值则重新新建一个
            if (ProdcutColorSizeList == null || (ProdcutColorSizeList != null && ProdcutColorSizeList.Count() == 0))
            {
                ProdcutColorSizeList = new ObservableCollection<ProductColorSizeModel>();
            }
            else
            {
                //排序
                ProdcutColorSizeList = ProdcutColorSizeList.OrderBy(c => c.colorcode).ThenBy(c => c.sizecode).ToObservableCollection();
            }
            // Replaying both change handlers with the stored selltype and deducttype brings the
            // dependent field visibility and widths in line with the loaded product.
            selltypeChangecommand(null);
            deducttypeChangecommand(null);

            // The loaded itemstatus is kept so save can tell whether this edit switches the
            // product to stop-sale (2).
            if (ProductInfo != null)
            {
                this.itemStatusOrg = (int)ProductInfo.itemstatus;
            }
        }

        /// <summary>
        /// 条码清单删除LIST内容
        /// </summary>
        /// <param name="obj"></param>
        private void ProdcutBarCodeGridDelcommand(object obj)
        {
            // With more than one row, the given row is removed; with exactly one row, the list is
            // cleared and a fresh blank row is added, so deleting the last row leaves a blank row
            // instead of none. A null row while several rows exist does nothing.
            var model = (t_bi_product_barcode_Model)obj;
            //如果清单只剩一行则清空后重新增加一行信息
            if (model != null && ProdcutBarCodeList.Count() > 1)
            {
                ProdcutBarCodeList.Remove(model);
            }
            else if (ProdcutBarCodeList.Count() == 1)
            {
                ProdcutBarCodeList.Clear();
                AddProdcutBarCodeListOneinfo();
            }
        }

        /// <summary>
        /// 条码清单新增LIST内容
        /// </summary>
        /// <param name="obj"></param>
        private void ProdcutBarCodeGridAddcommand(object obj)
        {
            AddProdcutBarCodeListOneinfo();
        }

        /// <summary>
        /// 拆分清单删除LIST内容
        /// </summary>
        /// <param name="obj"></param>
        private void ProductSizeGridDelcommand(object obj)
        {
            // Same rule as the barcode grid: remove when several rows exist, otherwise replace the
            // lone row with a new blank one that gets psort 1.
            var model = (ProductSizeModel)obj;
            //如果拆分清单只剩一行则清空后重新增加一行拆分信息
            if (model != null && ProductSizeList.Count() > 1)
            {
                ProductSizeList.Remove(model);
            }
            else if (ProductSizeList.Count() == 1)
            {
                ProductSizeList.Clear();
                AddProductSizeListOneinfo();
            }
        }

        /// <summary>
        /// 拆分清单新增LIST内容
        /// </summary>
        /// <param name="obj"></param>
        private void ProductSizeGridAddcommand(object obj)
        {
            AddProductSizeListOneinfo();
        }

        /// <summary>
        /// 拆分清单 行数据获取，根据条形码查询商品信息
        /// </summary>
        /// <param name="obj"></param>
        private void GridLostFocuscommand(object obj)
        {
            // Skipped while IsFocusDo is false, that is while the pointer is over the
            // product-select control, so clicking that control does not first run a lookup on the
            // typed barcode.
            if (IsFocusDo == false)
            {
                return;
            }
            ProductSizeModel model = (ProductSizeModel)obj;
            GLostfocus(model, null);
        }
        /// <summary>
        /// Fills a split or combination row from a product: either the one passed in from the
        /// select dialog or the one found by the row's barcode. The copied fields depend on
        /// ProductInfo.itemtype. Types 6 and 8 take name, unit, size, packageid and the old sell
        /// price. Types 4 and 5 take packageid, name and size. Type 7 takes name and size. Other
        /// types keep only barcode and productid. When nothing is found, a message is shown and the
        /// row's barcode is blanked.
        /// </summary>
        private void GLostfocus(ProductSizeModel model, t_bi_product_Model pmodel)
        {
            t_bi_product_Model resultmodel = new t_bi_product_Model();
            if (pmodel != null)
            {
                resultmodel = pmodel;
            }
            else
            {
                if (model != null)
                {
                    resultmodel = productBusiness.GetPTProductDTBybarcode(model.barcode); //查询
                }
            }
            if (resultmodel != null)
            {
                model.barcode = resultmodel.barcode;
                model.productid = resultmodel.productid;
                if (ProductInfo.itemtype == 6 || ProductInfo.itemtype == 8)   //如果为保质期的拆分单位 或特价打包
                {
                    model.name = resultmodel.name;
                    model.unit = resultmodel.unit;
                    model.sizename = resultmodel.size;
                    model.packageid = resultmodel.productid;
                    model.oldsellprice = resultmodel.sellprice; //原单价
                }
                else if (ProductInfo.itemtype == 4 || ProductInfo.itemtype == 5)  //如果不定量的商品 不定价的商品
                {
                    model.packageid = resultmodel.productid;
                    model.name = resultmodel.name;
                    model.sizename = resultmodel.size;
                }
                else if (ProductInfo.itemtype == 7)
                {
                    model.name = resultmodel.name;
                    model.sizename = resultmodel.size;
                }
                // Each found product also tags the row with the parent's item type, so itemtype
                // must have a value here.
                model.ptype = ProductInfo.itemtype.Value;
            }
            else
            {
                CMessageBox.Show(Constants.ProductAddProductsearchnull, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                // With a single row, the blank barcode then makes save stop with the type-specific
                // message for itemtypes 2 to 6.
                model.barcode = "";
            }
        }

        /// <summary>
        /// 商品类型发生变化时，清空拆分清单里面的对象
        /// </summary>
        /// <param name="obj"></param>
        private void itemtypeChangecommand(object obj)
        {
            // Switching item type discards every split row. Type 1 hides the details panel; any
            // other type starts with one blank row and shows the panel for that type.
            ProductTypeName = string.Empty;
            if (ProductSizeList != null)
            {
                ProductSizeList.Clear();
            }
            //如果商品类型是：普通商品则直接退出
            if (ProductInfo.itemtype == 1)
            {
                ItemTypeTitemVisible = Visibility.Collapsed;
                return;
            }
            AddProductSizeListOneinfo();
            ProductTypeNameAdd();
        }

        /// <summary>
        /// 显示具体产品类型，拆分组合保质打包商品规格等
        /// </summary>
        public void ProductTypeNameAdd()
        {
            // Maps itemtype to the details heading and to which of the four grids is visible.
            // Types 2 and 4 use the ProductSize grid under 拆分信息, and 3 and 5 use the same grid
            // under 组合信息. Type 6 shows the BZ grid, 7 the DGG grid and 8 the ProductPackage grid.
            // For any other value the panel is shown with the previous heading and grids.
            ItemTypeTitemVisible = Visibility.Visible;
            if (ProductInfo.itemtype == 2 || ProductInfo.itemtype == 4)
            {
                ProductTypeName = "拆分信息";
                ProductSizeDataGridvisible = Visibility.Visible;
                BZProductSizeDataGridvisible = Visibility.Collapsed;
                DGGProductSizeDataGridvisible = Visibility.Collapsed;
                ProductPackageDataGridvisible = Visibility.Collapsed;
            }
            else if (ProductInfo.itemtype == 3 || ProductInfo.itemtype == 5)
            {
                ProductTypeName = "组合信息";
                ProductSizeDataGridvisible = Visibility.Visible;
                BZProductSizeDataGridvisible = Visibility.Collapsed;
                DGGProductSizeDataGridvisible = Visibility.Collapsed;
                ProductPackageDataGridvisible = Visibility.Collapsed;
            }
            else if (ProductInfo.itemtype == 6)
            {
                ProductTypeName = "包装信息";
                ProductSizeDataGridvisible = Visibility.Collapsed;
                BZProductSizeDataGridvisible = Visibility.Visible;
                DGGProductSizeDataGridvisible = Visibility.Collapsed;
                ProductPackageDataGridvisible = Visibility.Collapsed;
            }
            else if (ProductInfo.itemtype == 7)
            {
                ProductTypeName = "商品规格";
                ProductSizeDataGridvisible = Visibility.Collapsed;
                BZProductSizeDataGridvisible = Visibility.Collapsed;
                DGGProductSizeDataGridvisible = Visibility.Visible;
                ProductPackageDataGridvisible = Visibility.Collapsed;
            }
            else if (ProductInfo.itemtype == 8)
            {
                ProductTypeName = "打包商品";
                ProductSizeDataGridvisible = Visibility.Collapsed;
                BZProductSizeDataGridvisible = Visibility.Collapsed;
                DGGProductSizeDataGridvisible = Visibility.Collapsed;
                ProductPackageDataGridvisible = Visibility.Visible;
            }

            // sellflag becomes 0 only for itemtype 4 (automatic split) and 1 for every other type,
            // overwriting whatever was set before.
            if (ProductInfo.itemtype == 4)
            {
                ProductInfo.sellflag = 0;
            }
            else
            {
                ProductInfo.sellflag = 1;
            }
        }

        /// <summary>
        /// 新增一个拆分清单对象到拆分清单集合里面
        /// </summary>
        public void AddProductSizeListOneinfo()
        {
            // psort is the row count plus one at the moment of adding; for example, two existing
            // rows give psort 3, and deleting rows does not renumber the rest. For itemtype 7 the
            // new row starts with the product's own barcode. Store ids, operator and timestamps
            // come from Program.systemParam.
            ProductSizeModel productSize = new ProductSizeModel();
            productSize.psort = ProductSizeList.Count() + 1;
            productSize.sid = Program.systemParam.sid;
            productSize.spid = Program.systemParam.spid;
            productSize.status = 1;
            productSize.createtime = CommBusiness.GetDateTimeNow();
            productSize.updatetime = CommBusiness.GetDateTimeNow();
            if (ProductInfo.itemtype == 7)
            {
                productSize.barcode = ProductInfo.barcode;
            }
            productSize.operid = Program.systemParam.StoreInfo.operid;
            productSize.opername = Program.systemParam.StoreInfo.opername;
            ProductSizeList.Add(productSize);
        }

        /// <summary>
        /// 新增一个条码清单对象到条码清单集合里面
        /// </summary>
        public void AddProdcutBarCodeListOneinfo()
        {
            // Blank barcode row stamped with spid, status 1, timestamps and the store operator;
            // its code stays empty until the user fills it.
            t_bi_product_barcode_Model productSize = new t_bi_product_barcode_Model();
            productSize.spid = Program.systemParam.spid;
            productSize.status = 1;
            productSize.createtime = CommBusiness.GetDateTimeNow();
            productSize.updatetime = CommBusiness.GetDateTimeNow();
            productSize.operid = Program.systemParam.StoreInfo.operid;
            productSize.opername = Program.systemParam.StoreInfo.opername;
            ProdcutBarCodeList.Add(productSize);
        }

        /// <summary>
        /// 商品新增时初始化商品的默认值
        /// </summary>
        private void ProductAddInit()
        {
            // Acts only for a new product (OperationType 1), including the reset after
            // save-and-continue. Defaults: category from the selected tree node; price, item,
            // sell, deduct and point types all 1; status 0 (normal); flags set to 1; unit and
            // brand empty.
            if (OperationType == 1)
            {
                ProductInfo.typeid = CurrentSelectPTModels.code;
                ProductInfo.typename = CurrentSelectPTModels.name;
                ProductInfo.changepriceflag = 1;
                ProductInfo.dscflag = 1;
                ProductInfo.presentflag = 1;
                ProductInfo.sellflag = 1;
                ProductInfo.stockflag = 1;
                ProductInfo.unit = "";
                ProductInfo.brandname = "";
                ProductInfo.pricetype = 1;
                ProductInfo.itemtype = 1;
                ProductInfo.selltype = 1;
                ProductInfo.deducttype = 1;
                ProductInfo.itemstatus = 0;
                ProductInfo.pointtype = 1;
                AddProdcutBarCodeListOneinfo();
                itemStatusOrg = (int)ProductInfo.itemstatus;
                //如果商品类型不为空则重新生成条码
                if (CurrentSelectPTModels != null && Program.systemParam.IsOnline)
                {
                    // When online, the barcode is prefilled from getTypeOrSuppBarcode for the
                    // chosen category; offline it stays empty.
                    ProductInfo.barcode = productBusiness.getTypeOrSuppBarcode(CurrentSelectPTModels.code);
                }
            }
        }

        /// <summary>
        /// 商品新增时界面下拉框初始化变量
        /// </summary>
        private void LableComboxLoad()
        {
            // The unit list gets a 请选择 entry at index 0. The brand list below gets the same entry,
            // and save turns a brand of 请选择 back into an empty string.
            unitList = productBusiness.GetProductUnitlist().ToObservableCollection<object>();
            t_bi_unit_Model unitmodel = new t_bi_unit_Model();
            unitmodel.name = "请选择";
            unitList.Insert(0, unitmodel);
            // Each option is an anonymous object holding a code and a display name. The codes are
            // the values stored in ProductInfo.pricetype and tested in this class, where 2 (计重)
            // and 3 (计份) are the types that need a five-digit PLU barcode.
            var itemObj = new
            {
                pricetype = 1,
                pricetypename = "普通商品"
            };
            var itemWeightObj = new
            {
                pricetype = 2,
                pricetypename = "计重"
            };
            var itemPriceObj = new
            {
                pricetype = 3,
                pricetypename = "计份"
            };
            var itemUncertainWeightObj = new
            {
                pricetype = 4,
                pricetypename = "不定量"
            };
            var itemUncertainPriceObj = new
            {
                pricetype = 5,
                pricetypename = "不定价"
            };
            var itemBothUncertainObj = new
            {
                pricetype = 6,
                pricetypename = "不定量+不定价"
            };
            var itemUncertainAmountObj = new
            {
                pricetype = 7,
                pricetypename = "不定金额(油品)"
            };
            // In colour-size mode, price types 2, 3, 4, 6 and 7 are left out, which leaves 1 and
            // 5.
            pricetypeList.Add(itemObj);
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                pricetypeList.Add(itemWeightObj);
                pricetypeList.Add(itemPriceObj);
                pricetypeList.Add(itemUncertainWeightObj);
            }
            pricetypeList.Add(itemUncertainPriceObj);
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                pricetypeList.Add(itemBothUncertainObj);
                pricetypeList.Add(itemUncertainAmountObj);
            }

            var itemCommonObj = new
            {
                itemtype = 1,
                itemtypename = "普通商品"
            };
            var itemSplitObj = new
            {
                itemtype = 2,
                itemtypename = "拆分商品"
            };
            var itemGroupObj = new
            {
                itemtype = 3,
                itemtypename = "组合商品"
            };
            var itemAutoSplitObj = new
            {
                itemtype = 4,
                itemtypename = "自动拆分商品"
            };
            var itemAutoGroupObj = new
            {
                itemtype = 5,
                itemtypename = "自动组合商品"
            };
            var itemPackageObj = new
            {
                itemtype = 6,
                itemtypename = "包装单位"
            };
            var itemSpecificationObj = new
            {
                itemtype = 7,
                itemtypename = "多规格商品"
            };

            var itemBargainPackObj = new
            {
                itemtype = 8,
                itemtypename = "特价打包商品"
            };
            // In colour-size mode, item types 2, 4, 5 and 6 are left out, which leaves 1, 3, 7 and
            // 8.
            itemtypeList.Add(itemCommonObj);
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                itemtypeList.Add(itemSplitObj);
            }
            itemtypeList.Add(itemGroupObj);
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                itemtypeList.Add(itemAutoSplitObj);
                itemtypeList.Add(itemAutoGroupObj);
                itemtypeList.Add(itemPackageObj);
            }
            itemtypeList.Add(itemSpecificationObj);
            itemtypeList.Add(itemBargainPackObj);

            // VerdorDataList keeps the typed supplier list with an in-store entry of supid "0" at
            // the front, because save looks up vendorname in it by supid.
            VerdorDataList = productBusiness.GetvendorList();
            t_supplier_info_Model verdormodel = new t_supplier_info_Model();
            verdormodel.supid = "0";
            verdormodel.name = "店内自采";
            VerdorDataList.Insert(0, verdormodel);
            vendorList = VerdorDataList.ToObservableCollection<object>();

            brandnameList = productBusiness.GetbrandnameList().ToObservableCollection<object>();
            t_bi_brand_Model brandmodel = new t_bi_brand_Model();
            brandmodel.name = "请选择";
            brandnameList.Insert(0, brandmodel);

            // Sell, deduct and status options are fixed; their codes match the checks in
            // selltypeChangecommand, deducttypeChangecommand and the stop-sale check in save.
            var itemSalesObj = new
            {
                selltype = 1,
                selltypename = "购销"
            };
            var itemJoinThreadObj = new
            {
                selltype = 2,
                selltypename = "联营"
            };
            selltypeList.Add(itemSalesObj);
            selltypeList.Add(itemJoinThreadObj);

            var itemNoneObj = new
            {
                deducttype = 1,
                deducttypename = "无"
            };
            var itemAmountObj = new
            {
                deducttype = 2,
                deducttypename = "按金额"
            };
            var itemByrate = new
            {
                deducttype = 3,
                deducttypename = "按比例"
            };
            deducttypeList.Add(itemNoneObj);
            deducttypeList.Add(itemAmountObj);
            deducttypeList.Add(itemByrate);

            var itemNormalObj = new
            {
                itemstatus = 0,
                itemstatusname = "正常"
            };
            var itemStopBuyObj = new
            {
                itemstatus = 1,
                itemstatusname = "停购"
            };
            var itemStopSellObj = new
            {
                itemstatus = 2,
                itemstatusname = "停售"
            };
            itemstatusList.Add(itemNormalObj);
            itemstatusList.Add(itemStopBuyObj);
            itemstatusList.Add(itemStopSellObj);

            // Colour-size management options: 0 none, 1 colour, 2 size, 3 colour and size.
            var its1Obj = new
            {
                id = 0,
                name = "不管"
            };
            ColorSizeFlagList.Add(its1Obj);
            var its2Obj = new
            {
                id = 1,
                name = "管理颜色"
            };
            ColorSizeFlagList.Add(its2Obj);
            var its3Obj = new
            {
                id = 2,
                name = "管理尺码"
            };
            ColorSizeFlagList.Add(its3Obj);
            var its4Obj = new
            {
                id = 3,
                name = "颜色尺码"
            };
            ColorSizeFlagList.Add(its4Obj);

            ColorGroupList = productBusiness.GetColorGrouplist().ToObservableCollection<object>();
            SizeGroupList = productBusiness.GetSizeGrouplist().ToObservableCollection<object>();
        }

        /// <summary>
        /// 生成随机条码
        /// </summary>
        /// <param name="obj"></param>
        private void Randombarcodecommand(object obj)
        {
            // Random barcode generation is refused for a plain edit (OperationType 2); add and
            // copy-and-add may replace the barcode.
            if (OperationType == 2)
            {
                return;
            }
            GenProductCode();
        }
        /// <summary>
        /// Requests a new barcode for the current category from
        /// ClientSynBusiness.GenProdcutBarCode. It stops when offline or when no category is set
        /// (empty or "-1"), and shows a message only if showmsg is true. Price types 2 and 3 ask
        /// for the "plu" kind of code. An empty result leaves the existing barcode in place.
        /// </summary>
        private void GenProductCode(bool showmsg = true)
        {
            if (!Program.systemParam.IsOnline)
            {
                if (showmsg)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                }
                return;
            }
            //如果商品类型为空则返回提示
            if (string.IsNullOrWhiteSpace(ProductInfo.typeid) || ProductInfo.typeid == "-1")
            {
                if (showmsg)
                {
                    CMessageBox.Show("请选择商品分类");
                }
                return;
            }
            String plutype = "";
            //计份 计重商品需要生成 plu编码
            if (ProductInfo.pricetype == 2 || ProductInfo.pricetype == 3)
            {
                plutype = "plu";//plu编码
            }
            string barcode = ClientSynBusiness.GenProdcutBarCode(ProductInfo.typeid, plutype);
            if (!string.IsNullOrWhiteSpace(barcode))
            {
                ProductInfo.barcode = barcode;
            }
        }

        /// <summary>
        /// 窗体关闭时执行
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 关闭商品新增的窗体并执行新增更改后同步到本地的方法
        /// </summary>
        /// <param name="obj"></param>
        private void OKClosecommand(object obj)
        {
            // Weighed and portion products (pricetype 2 or 3) need a barcode of exactly five
            // digits. "00123" passes, while "1234" or "12a45" stop with the same message. The
            // digit pattern runs first, so the length test only sees non-empty digit strings.
            if (ProductInfo.pricetype == 2 || ProductInfo.pricetype == 3)
            {
                if (string.IsNullOrEmpty(ProductInfo.barcode) || Regex.IsMatch(ProductInfo.barcode, @"^\d+$") != true)
                {
                    CMessageBox.Show(Constants.ProductElecbarcodeError, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
                else if (ProductInfo.barcode.Length != 5)
                {
                    CMessageBox.Show(Constants.ProductElecbarcodeError, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
            }
            // After a successful save, local product data is refreshed from the saved updatetime,
            // formatted as yyyy-MM-dd HH:mm:ss. A failed refresh shows a warning but the window
            // still closes, and unit or brand tables are pulled only when the refresh succeeds.
            if (save() == true)
            {
                if (productBusiness.RefreshProductManage(Convert.ToDateTime(ProductInfo.updatetime).ToString("yyyy-MM-dd HH:mm:ss")) != true)
                {
                    CMessageBox.Show(Constants.ProductAddRefreshfalse, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                }
                else
                {
                    CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                    RefreshUnit();
                }
                BaseOkClose();
            }
        }
        /// <summary>
        /// 保存完成后清空界面并继续新增一个
        /// </summary>
        /// <param name="obj"></param>
        private void OKContinuecommand(object obj)
        {
            // Same five-digit barcode rule as OKClosecommand.
            if (ProductInfo.pricetype == 2 || ProductInfo.pricetype == 3)
            {
                if (string.IsNullOrEmpty(ProductInfo.barcode) || Regex.IsMatch(ProductInfo.barcode, @"^\d+$") != true)
                {
                    CMessageBox.Show(Constants.ProductElecbarcodeError, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
                else if (ProductInfo.barcode.Length != 5)
                {
                    CMessageBox.Show(Constants.ProductElecbarcodeError, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
            }
            // After saving, the form is reset for the next product. The lists are set to null and
            // then to empty collections, ProductInfo becomes a new model, focus returns to the
            // barcode box, and ProductAddInit applies the new-product defaults and adds one blank
            // barcode row.
            if (save() == true)
            {
                if (productBusiness.RefreshProductManage(Convert.ToDateTime(ProductInfo.updatetime).ToString("yyyy-MM-dd HH:mm:ss")) != true)
                {
                    CMessageBox.Show(Constants.ProductAddRefreshfalse, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                }
                else
                {
                    CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                    RefreshUnit();
                }
                ProductSizeList = null;
                ProdcutBarCodeList = null;
                ProdcutColorSizeList = null;
                ProductInfo = new t_bi_product_Model();
                ProductSizeList = new ObservableCollection<ProductSizeModel>();
                ProdcutBarCodeList = new ObservableCollection<t_bi_product_barcode_Model>();
                ProdcutColorSizeList = new ObservableCollection<ProductColorSizeModel>();
                actSetBarCodeTxtInputFocusExe();
                chgUnit = false;
                ProductAddInit();
            }
        }

        /// <summary>
        /// 保存商品信息
        /// </summary>
        private bool save()
        {
            // Validates, normalises and submits the product with its split, barcode and
            // colour-size rows in one SynchProductInfo call. Checks run in order and stop at the
            // first failure: barcode, name, vendor when MustInputSupFlag is 1, category name, the
            // lone child row, then the stop-sale stock confirmation. Returns true only when the
            // server call succeeds.
            bool IsSave = false;
            if (string.IsNullOrWhiteSpace(ProductInfo.barcode))
            {
                CMessageBox.Show(Constants.ProductAddbarcodenull, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return IsSave;
            }
            else if (string.IsNullOrWhiteSpace(ProductInfo.name))
            {
                CMessageBox.Show(Constants.ProductAddnamenull, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return IsSave;
            }
            else if (Program.systemParam.MustInputSupFlag == 1 && string.IsNullOrWhiteSpace(ProductInfo.vendorid))
            {
                CMessageBox.Show(Constants.ProductAddunitnull, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return IsSave;
            }
            else if (string.IsNullOrWhiteSpace(ProductInfo.typename))
            {
                CMessageBox.Show(Constants.ProductAddtypenamenull, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return IsSave;
            }
            // The child-row check applies only to non-plain items with exactly one row. Example:
            // itemtype 2 with one blank-barcode row shows the split message, and itemtype 7 with a
            // barcode but no sizecode shows the specification message. Types 7 and 8 have no
            // message for a blank barcode, and two or more rows are not checked here.
            if ((ProductInfo.itemtype != 1 && ProductSizeList.Count == 1) &&
                ((ProductInfo.itemtype == 7 &&
                            (string.IsNullOrWhiteSpace(ProductSizeList.First().sizename)
                            ||
                         string.IsNullOrWhiteSpace(ProductSizeList.First().sizecode))
                )
                || string.IsNullOrWhiteSpace(ProductSizeList.First().barcode)))
            {
                if (ProductInfo.itemtype == 7)
                {
                    if (string.IsNullOrWhiteSpace(ProductSizeList.First().sizename)
                            || string.IsNullOrWhiteSpace(ProductSizeList.First().sizecode))
                    {
                        CMessageBox.Show(Constants.ProductAddProductSizeList7null, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return IsSave;
                    }
                }
                if (string.IsNullOrWhiteSpace(ProductSizeList.First().barcode))
                {
                    if (ProductInfo.itemtype == 2 || ProductInfo.itemtype == 4)
                    {
                        CMessageBox.Show(Constants.ProductAddProductSizeList24null, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return IsSave;
                    }
                    else if (ProductInfo.itemtype == 3 || ProductInfo.itemtype == 5)
                    {
                        CMessageBox.Show(Constants.ProductAddProductSizeList35null, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return IsSave;
                    }
                    else if (ProductInfo.itemtype == 6)
                    {
                        CMessageBox.Show(Constants.ProductAddProductSizeList6null, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        return IsSave;
                    }
                }
            }

            // Stop-sale check, only when an existing product's status changes to 2. Server stock
            // is queried, and a failed query stops the save. A positive quantity needs an explicit
            // Yes; zero or negative stock goes ahead without asking. tempbus.Data is cast straight
            // to decimal.
            if (itemStatusOrg != ProductInfo.itemstatus && ProductInfo.itemstatus == 2 && OperationType != 1)
            {
                BusunessResult tempbus = stockBusiness.GetServerItemStock(ProductInfo.productid);
                if (!tempbus.Success)
                {
                    CMessageBox.Show("停售商品时查询库存数量失败：\r\n" + tempbus.Message);
                    return false;
                }
                decimal Qty = (decimal)tempbus.Data;
                if (Qty > 0 && CMessageBox.Show("商品库存大于0，\r\n请确认是否要停销该商品？", "", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return false;
                }
            }

            if (ProductInfo.brandname == "请选择")
            {
                ProductInfo.brandname = "";
            }

            //只有一条清单且条码为空则清空清单
            if (ProdcutBarCodeList.Count() == 1 && string.IsNullOrWhiteSpace(ProdcutBarCodeList.First().code))
            {
                ProdcutBarCodeList.Clear();
            }

            // createtime is set only for a new product; copy-and-add keeps the createtime carried
            // over from the loaded product.
            if (OperationType == 1)
            {
                ProductInfo.createtime = CommBusiness.GetDateTimeNow();
            }

            // Values whose fields the layout hides are zeroed: joinrate for selltype 1 and
            // deductvalue for deducttype 1.
            if (ProductInfo.selltype == 1)
            {
                ProductInfo.joinrate = 0;
            }

            if (ProductInfo.deducttype == 1)
            {
                ProductInfo.deductvalue = 0;
            }

            // vendorname is looked up by supid in VerdorDataList; an id not in the list leaves the
            // previous vendorname.
            if (!string.IsNullOrWhiteSpace(ProductInfo.vendorid))
            {
                var vendorobj = VerdorDataList.FirstOrDefault(c => c.supid == ProductInfo.vendorid);
                if (vendorobj != null)
                {
                    ProductInfo.vendorname = vendorobj.name;
                }
            }
            // updatetime is stamped just before the sync, and both OK commands format this same
            // value for RefreshProductManage.
            ProductInfo.updatetime = CommBusiness.GetDateTimeNow();
            BusunessResult result = ClientSynBusiness.SynchProductInfo(ProductInfo, ProductSizeList, ProdcutBarCodeList, ProdcutColorSizeList);      //保存并上传到服务器
            if (result.Success)
            {
                IsSave = true;
                // A new product writes one add log entry with its barcode and name. Edits and
                // copy-and-add take the other branch and write one entry per ChangLogList item;
                // nothing in this class adds to that list, so its entries come through the public
                // property.
                if (OperationType == 1)
                {
                    ClientSynBusiness.SynSysLog("PC商品新增", "条码: " + ProductInfo.barcode + " [" + ProductInfo.name + "]");
                }
                else
                {
                    //确保修改的时候，有留存的修改 修改记录
                    if (ChangLogList.Count() > 0)
                    {
                        foreach (var item in ChangLogList)
                        {
                            ClientSynBusiness.SynSysLog("PC商品修改", item);
                        }
                    }
                }
            }
            else
            {
                CMessageBox.Show(result.Message, "", CMessageBoxButton.OK, CMessageBoxImage.None);
            }
            return IsSave;
        }




        /// <summary>
        /// Opens the colour picker only when colorsizeflag is the colour or the colour-and-size
        /// mode. On OK, a non-empty selection replaces SelectColorConfigList (an empty one keeps
        /// the previous choice), and the colour-size rows are rebuilt.
        /// </summary>
        private void SelectColorcommand(object obj)
        {
            if (ProductInfo.colorsizeflag != (int)ColorSizeFlagEnum.COLOR && ProductInfo.colorsizeflag != (int)ColorSizeFlagEnum.COLORSIZE)
            {
                CMessageBox.Show("未管理颜色");
                return;
            }
            SelectColor selectColor = new UI.SelectColor(ProductInfo, ProdcutColorSizeList.ToList());
            if (selectColor.ShowDialog() == true)
            {
                SelectColorViewModel selectcolorVM = (SelectColorViewModel)selectColor.DataContext;
                if (selectcolorVM.SelectColorConfigList.Count() > 0)
                {
                    SelectColorConfigList = selectcolorVM.SelectColorConfigList.ToList();
                }
                AutoGenProductColorSize();
            }
        }
        /// <summary>
        /// Size counterpart of SelectColorcommand, gated on the size or colour-and-size mode; it
        /// feeds SelectSizeConfigList the same way.
        /// </summary>
        private void SelectSizecommand(object obj)
        {
            if (ProductInfo.colorsizeflag != (int)ColorSizeFlagEnum.SIZE && ProductInfo.colorsizeflag != (int)ColorSizeFlagEnum.COLORSIZE)
            {
                CMessageBox.Show("未管理尺码");
                return;
            }
            SelectSize selectSize = new UI.SelectSize(ProductInfo, ProdcutColorSizeList.ToList());
            if (selectSize.ShowDialog() == true)
            {
                SelectSizeViewModel selectcolorVM = (SelectSizeViewModel)selectSize.DataContext;
                if (selectcolorVM.SelectSizeConfigList.Count() > 0)
                {
                    SelectSizeConfigList = selectcolorVM.SelectSizeConfigList.ToList();
                }
                AutoGenProductColorSize();
            }
        }

        /// <summary>
        /// Rebuilds unsaved colour-size rows from the chosen colours and sizes. Rows with id 0 are
        /// removed first, so stored rows stay and new ones are regenerated. After copy-and-add
        /// every row has id 0, so all of them are rebuilt. ProductInfo.barcode must be non-null
        /// here because it is trimmed.
        /// </summary>
        private void AutoGenProductColorSize()
        {
            //清除新增的默认值
            for (int i = ProdcutColorSizeList.Count() - 1; i >= 0; i--)
            {
                if (ProdcutColorSizeList[i].id == 0)
                {
                    ProdcutColorSizeList.RemoveAt(i);
                }
            }

            // cscode is the trimmed barcode followed by the codes. With barcode 12345, colour 01
            // and size 02: mode 1 gives 1234501 with size 00, mode 2 gives 1234502 with colour 00,
            // and mode 3 gives 123450102. Mode 3 makes one row per pair, so 2 colours and 3 sizes
            // give 6 rows. Other flag values add nothing.
            switch (ProductInfo.colorsizeflag)
            {
                case 1:
                    foreach (var item in SelectColorConfigList)
                    {
                        string cscode = ProductInfo.barcode.Trim() + item.colorcode.Trim();
                        if (ProdcutColorSizeList.Where(c => c.cscode == cscode && c.colorcode == item.colorcode).Count() <= 0)
                        {
                            ProdcutColorSizeList.Add(new ProductColorSizeModel
                            {
                                id = 0,
                                productid = ProductInfo.productid,
                                colorcode = item.colorcode,
                                colorname = item.name,
                                cscode = cscode,
                                sizecode = "00",
                                status = 1,
                                createtime = CommBusiness.GetDateTimeNow(),
                                updatetime = CommBusiness.GetDateTimeNow(),
                                operid = Program.systemParam.SysUserModel.userid,
                                opername = Program.systemParam.SysUserModel.name
                            });
                        }
                    }
                    break;
                case 2:
                    foreach (var item in SelectSizeConfigList)
                    {
                        string cscode = ProductInfo.barcode.Trim() + item.sizecode.Trim();
                        if (ProdcutColorSizeList.Where(c => c.cscode == cscode && c.sizecode == item.sizecode).Count() <= 0)
                        {
                            ProdcutColorSizeList.Add(new ProductColorSizeModel
                            {
                                id = 0,
                                productid = ProductInfo.productid,
                                colorcode = "00",
                                sizecode = item.sizecode,
                                sizename = item.name,
                                cscode = cscode,
                                status = 1,
                                createtime = CommBusiness.GetDateTimeNow(),
                                updatetime = CommBusiness.GetDateTimeNow(),
                                operid = Program.systemParam.SysUserModel.userid,
                                opername = Program.systemParam.SysUserModel.name
                            });
                        }
                    }
                    break;
                case 3:
                    foreach (var color in SelectColorConfigList)
                    {
                        foreach (var size in SelectSizeConfigList)
                        {
                            string cscode = ProductInfo.barcode.Trim() + color.colorcode.Trim() + size.sizecode.Trim();
                            if (ProdcutColorSizeList.Where(c => c.cscode == cscode && c.sizecode == size.sizecode && c.colorcode == color.colorcode).Count() <= 0)
                            {
                                ProdcutColorSizeList.Add(new ProductColorSizeModel
                                {
                                    id = 0,
                                    productid = ProductInfo.productid,
                                    colorcode = color.colorcode,
                                    colorname = color.name,
                                    sizecode = size.sizecode,
                                    sizename = size.name,
                                    cscode = cscode,
                                    status = 1,
                                    createtime = CommBusiness.GetDateTimeNow(),
                                    updatetime = CommBusiness.GetDateTimeNow(),
                                    operid = Program.systemParam.SysUserModel.userid,
                                    opername = Program.systemParam.SysUserModel.name
                                });
                            }
                        }
                    }
                    break;
            }

            //排序
            ProdcutColorSizeList = ProdcutColorSizeList.OrderBy(c => c.colorcode).ThenBy(c => c.sizecode).ToObservableCollection();
        }

        /// <summary>
        /// Any text change in the unit combo marks units for a server refresh after the next
        /// successful save.
        /// </summary>
        private void unitLableCbTextChangeCommand(object obj)
        {
            chgUnit = true;
        }

        private void brandLableCbTextChangeCommand(object obj)
        {
            chgBrand = true;
        }

        /// <summary>
        /// Pulls units and/or brands changed on the server since GetLastRequestTime and replaces
        /// the local t_bi_unit or t_bi_brand rows with them. It does nothing when neither combo was
        /// edited, and a null or empty result leaves the tables as they are.
        /// </summary>
        private void RefreshUnit()
        {
            if (!chgUnit && !chgBrand) return;
            string lastTime = ComBusinessLayer.BaseBusiness.CommBusiness.GetLastRequestTime();
            if (chgUnit)
            {
                List<t_bi_unit_Model> list = ClientSynBusiness.CheckUnit(lastTime);
                if (list != null && list.Count > 0)
                {
                    DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_unit", "", list);
                }
            }
            if (chgBrand)
            {
                List<t_bi_brand_Model> list = ClientSynBusiness.CheckBrand(lastTime);
                if (list != null && list.Count > 0)
                {
                    DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_brand", "", list);
                }
            }
        }

        private void pricetypeChangecommand(object obj)
        {
            // Choosing a weighed or portion type quietly requests a PLU barcode; offline or
            // without a category nothing happens and no message is shown.
            if (ProductInfo.pricetype == 2 || ProductInfo.pricetype == 3)
            {//点击计重计份时 自动生成 plu条码
                GenProductCode(false);
            }
        }

    }
}
