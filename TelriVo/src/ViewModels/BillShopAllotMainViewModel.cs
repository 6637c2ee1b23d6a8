/*
 * Backs the window for creating, editing and auditing a store-to-store transfer bill, which is a
 * t_shop_allot_master_Model with t_shop_allot_detail_Model rows. The constructor loads the store
 * lists and then either clones an existing bill or starts a new one, which may be seeded from sale
 * detail rows. Rows can then be added from a product picker, barcode scans, a shop-apply bill or
 * an .xls import. Every route changes the full ShopAllotDetailList, and ShowPage then copies an
 * eight-row slice into BindShopAllotDetailList for display. oKCommand saves and confirmCommand
 * saves and audits; both validate through CheckSave, recompute amounts and may print, depending on
 * the stored parameter that PrintPT edits.
 */
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Gets RaisePropertyChanged, BaseClose, BaseOkClose and the business objects productBusiness,
    /// shopBillBusiness and storeBusiness from BaseViewModel, since none of them is declared in
    /// this class.
    /// </summary>
    public class BillShopAllotMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Signature of the parameterless focus callbacks the view passes in. Both are invoked
        /// without a null check, so the constructor must receive real delegates.
        /// </summary>
        public delegate void Focus();

        private string m_winTitle;

        private t_shop_allot_master_Model m_ShopAllotMaster;

        /// <summary>
        /// Full list of detail rows for the bill, and the list that is validated and saved.
        /// Changing it does not refresh the grid by itself, so every path that changes it ends with
        /// ShowPage or gotoCurrentPage.
        /// </summary>
        private ObservableCollection<t_shop_allot_detail_Model> m_ShopAllotDetailList = new ObservableCollection<t_shop_allot_detail_Model>();

        /// <summary>
        /// Visible page of ShopAllotDetailList, rebuilt by ShowPage whenever the page or the row
        /// set changes.
        /// </summary>
        private ObservableCollection<t_shop_allot_detail_Model> m_BindShopAllotDetailList = new ObservableCollection<t_shop_allot_detail_Model>();

        private t_shop_allot_detail_Model m_SelectedItem;

        /// <summary>
        /// Page numbers are kept as strings for binding, and PageUpcommand, PageDowncommand and
        /// endPageCommand parse them back with int.Parse.
        /// </summary>
        private string m_currentPage;

        private string m_totalPage;

        /// <summary>
        /// Stores offered as the sending side. The constructor narrows this list to the current
        /// store unless GetSID equals GetSPID.
        /// </summary>
        private ObservableCollection<object> m_ShowOutStoreList = new ObservableCollection<object>();

        private ObservableCollection<object> m_ShowInStoreList = new ObservableCollection<object>();

        /// <summary>
        /// Print switch, "1" or "0". The constructor overwrites it with the stored bill parameter,
        /// and the two print commands write it back to that parameter.
        /// </summary>
        private string m_PrintPT = "1";

        /// <summary>
        /// Rows per page, and paging rounds up. For example, 17 rows give 17 / 8 = 2 with remainder
        /// 1, so 3 pages, and page 3 shows Take(24).Skip(16), which is the 17th row alone.
        /// </summary>
        public int Num = 8;

        /// <summary>
        /// Bound open state of a popup. moreCommand toggles it, and firstPageCommand and
        /// endPageCommand close it after jumping.
        /// </summary>
        private bool m_popOpen;

        /// <summary>
        /// Loaded once in the constructor. CheckSave looks store names up here by id, so a store
        /// missing from this list leaves inname or outname unchanged.
        /// </summary>
        private List<sys_store_Model> StoreList;

        private int TempMasterID;

        /// <summary>
        /// Invoked after a blank row is appended, so the next barcode can be typed straight away.
        /// </summary>
        public Focus FocusBarcode;

        /// <summary>
        /// Invoked after products are added without merging, so the quantity of the new last row
        /// can be edited.
        /// </summary>
        public Focus FocusQty;

        public string winTitle
        {
            get
            {
                return this.m_winTitle;
            }
            set
            {
                this.m_winTitle = value;
                base.RaisePropertyChanged("winTitle");
            }
        }

        public t_shop_allot_master_Model ShopAllotMaster
        {
            get
            {
                return this.m_ShopAllotMaster;
            }
            set
            {
                this.m_ShopAllotMaster = value;
                base.RaisePropertyChanged("ShopAllotMaster");
            }
        }

        public ObservableCollection<t_shop_allot_detail_Model> ShopAllotDetailList
        {
            get
            {
                return this.m_ShopAllotDetailList;
            }
            set
            {
                this.m_ShopAllotDetailList = value;
                base.RaisePropertyChanged("ShopAllotDetailList");
            }
        }

        public ObservableCollection<t_shop_allot_detail_Model> BindShopAllotDetailList
        {
            get
            {
                return this.m_BindShopAllotDetailList;
            }
            set
            {
                this.m_BindShopAllotDetailList = value;
                base.RaisePropertyChanged("BindShopAllotDetailList");
            }
        }

        public t_shop_allot_detail_Model SelectedItem
        {
            get
            {
                return this.m_SelectedItem;
            }
            set
            {
                this.m_SelectedItem = value;
                base.RaisePropertyChanged("SelectedItem");
            }
        }

        public virtual string currentPage
        {
            get
            {
                return this.m_currentPage;
            }
            set
            {
                this.m_currentPage = value;
                base.RaisePropertyChanged("currentPage");
            }
        }

        public virtual string totalPage
        {
            get
            {
                return this.m_totalPage;
            }
            set
            {
                this.m_totalPage = value;
                base.RaisePropertyChanged("totalPage");
            }
        }

        public ObservableCollection<object> ShowOutStoreList
        {
            get
            {
                return this.m_ShowOutStoreList;
            }
            set
            {
                this.m_ShowOutStoreList = value;
                base.RaisePropertyChanged("ShowOutStoreList");
            }
        }

        public ObservableCollection<object> ShowInStoreList
        {
            get
            {
                return this.m_ShowInStoreList;
            }
            set
            {
                this.m_ShowInStoreList = value;
                base.RaisePropertyChanged("ShowInStoreList");
            }
        }

        public virtual string PrintPT
        {
            get
            {
                return this.m_PrintPT;
            }
            set
            {
                this.m_PrintPT = value;
                base.RaisePropertyChanged("PrintPT");
            }
        }

        public bool popOpen
        {
            get
            {
                return this.m_popOpen;
            }
            set
            {
                this.m_popOpen = value;
                base.RaisePropertyChanged("popOpen");
            }
        }

        public DelegateCommand OKCommand
        {
            get;
            set;
        }

        public DelegateCommand CloseCommand
        {
            get;
            set;
        }

        public DelegateCommand SelectProdCommand
        {
            get;
            set;
        }

        public DelegateCommand DeleteCommand
        {
            get;
            set;
        }

        public DelegateCommand ConfirmCommand
        {
            get;
            set;
        }

        public DelegateCommand ApplyReplenishCommand
        {
            get;
            set;
        }

        public DelegateCommand PageUpCommand
        {
            get;
            set;
        }

        public DelegateCommand PageDownCommand
        {
            get;
            set;
        }

        public DelegateCommand SelectShopApplyCommand
        {
            get;
            set;
        }

        public DelegateCommand PrintClickCommand
        {
            get;
            set;
        }

        public DelegateCommand PrintClickKeyCommand
        {
            get;
            set;
        }

        public DelegateCommand MoreCommand
        {
            get;
            set;
        }

        public DelegateCommand FirstPageCommand
        {
            get;
            set;
        }

        public DelegateCommand EndPageCommand
        {
            get;
            set;
        }

        public DelegateCommand ScanCommand
        {
            get;
            set;
        }

        public DelegateCommand ImportCommand
        {
            get;
            set;
        }

        public DelegateCommand DownDemoCommand
        {
            get;
            set;
        }

        public DelegateCommand SelectBatchNoCommand
        {
            get;
            set;
        }

        public DelegateCommand UpdateValidDateCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Wires the commands and focus callbacks, loads the print setting and stores, then chooses
        /// one of three starts. A non-null master with a null detailList means editing that bill. A
        /// non-empty detailList seeds a new bill, copying store and reference fields from master if
        /// one is given. Anything else gives an empty new bill. In every case the constructor ends
        /// by showing page 1.
        /// </summary>
        public BillShopAllotMainViewModel(Action closeAction, Action OkcloseAction, t_shop_allot_master_Model master, Focus barcodFocus, Focus qtyFocus, List<t_sale_detail_Model> detailList)
        {
            this.OKCommand = new DelegateCommand(new Action<object>(this.oKCommand));
            this.CloseCommand = new DelegateCommand(new Action<object>(this.closeCommand));
            this.SelectProdCommand = new DelegateCommand(new Action<object>(this.selectProdCommand));
            this.DeleteCommand = new DelegateCommand(new Action<object>(this.deleteCommand));
            this.ConfirmCommand = new DelegateCommand(new Action<object>(this.confirmCommand));
            this.PageUpCommand = new DelegateCommand(new Action<object>(this.PageUpcommand));
            this.PageDownCommand = new DelegateCommand(new Action<object>(this.PageDowncommand));
            this.SelectShopApplyCommand = new DelegateCommand(new Action<object>(this.selectShopApplyCommand));
            this.PrintClickCommand = new DelegateCommand(new Action<object>(this.PrintClickCommandEvent));
            this.PrintClickKeyCommand = new DelegateCommand(new Action<object>(this.PrintClickKeyCommandEvent));
            this.MoreCommand = new DelegateCommand(new Action<object>(this.moreCommand));
            this.FirstPageCommand = new DelegateCommand(new Action<object>(this.firstPageCommand));
            this.EndPageCommand = new DelegateCommand(new Action<object>(this.endPageCommand));
            this.ScanCommand = new DelegateCommand(new Action<object>(this.scanCommand));
            this.ImportCommand = new DelegateCommand(new Action<object>(this.importCommand));
            this.DownDemoCommand = new DelegateCommand(new Action<object>(this.downDemoCommand));
            this.SelectBatchNoCommand = new DelegateCommand(new Action<object>(this.selectBatchNoCommand));
            this.UpdateValidDateCommand = new DelegateCommand(new Action<object>(this.updateValidDateCommand));
            // Opens the replenish dialog modally. Its result is not used by this view model.
            this.ApplyReplenishCommand = new DelegateCommand(obj => new BillShopApplyReplenish().ShowDialog());
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.FocusBarcode = barcodFocus;
            this.FocusQty = qtyFocus;
            // A blank stored parameter counts as "1", the same default the save paths use.
            string billShopAllotParam = DBBusiness.GetBillShopAllotParam();
            this.PrintPT = (string.IsNullOrWhiteSpace(billShopAllotParam) ? "1" : billShopAllotParam);
            this.StoreList = this.storeBusiness.QueryStoreList<sys_store_Model>();
            // When the current store id equals GetSPID, every store may be the sender. Otherwise
            // only the current store may be, and if it is not in StoreList the sending list stays
            // empty.
            if (CommBusiness.GetSID() == CommBusiness.GetSPID())
            {
                this.ShowOutStoreList = BaseHelper.ToObservableCollection<object>(this.StoreList);
            }
            else if (this.StoreList.Where((sys_store_Model c) => c.id == CommBusiness.GetSID()).Count<sys_store_Model>() > 0)
            {
                this.ShowOutStoreList = BaseHelper.ToObservableCollection<object>(
                    from c in this.StoreList
                    where c.id == CommBusiness.GetSID()
                    select c);
            }
            // Any store may be chosen as the receiver. CheckSave rejects a bill whose receiver
            // equals its sender.
            this.ShowInStoreList = BaseHelper.ToObservableCollection<object>(this.StoreList);
            if (master != null && detailList == null)
            {
                // Edits go to the DeepClone results, not to the passed master or the rows in its
                // DetailList.
                this.ShopAllotMaster = ObjectCopierExtensions.DeepClone(master);
                if (this.ShopAllotMaster.DetailList != null && this.ShopAllotMaster.DetailList.Count > 0)
                {
                    foreach (t_shop_allot_detail_Model detailList2 in ShopAllotMaster.DetailList)
                    {
                        this.ShopAllotDetailList.Add(ObjectCopierExtensions.DeepClone(detailList2));
                    }
                }
                this.winTitle = "修改调拔单";
            }
            else
            {
                // NewMaster replaces ShopAllotDetailList, so it must run before the seeded rows
                // below are added.
                this.NewMaster();
                if (detailList != null && detailList.Count<t_sale_detail_Model>() > 0)
                {
                    // A non-blank refbillid, copied from master, marks the seed as coming from an
                    // apply bill. Each row then keeps the detail's rrprice instead of the price
                    // from GetAllotPrice.
                    bool isApply = false;
                    if (master != null)
                    {
                        this.ShopAllotMaster.refbillid = master.refbillid;
                        this.ShopAllotMaster.refbillno = master.refbillno;
                        this.ShopAllotMaster.insid = master.insid;
                        this.ShopAllotMaster.inname = master.inname;
                        this.ShopAllotMaster.outsid = master.outsid;
                        this.ShopAllotMaster.outname = master.outname;
                    }
                    if (!string.IsNullOrWhiteSpace(this.ShopAllotMaster.refbillid))
                    {
                        isApply = true;
                    }
                    foreach (t_sale_detail_Model detail in detailList)
                    {
                        t_bi_product_Model model = detail.ProductInfo;
                        // ProductInfo is used when present; otherwise the product is queried by
                        // id. A detail whose product cannot be found adds no row.
                        if (model == null)
                        {
                            model = this.productBusiness.QueryProduct(detail.productid);
                        }
                        if (model != null)
                        {
                            decimal price = 0m;
                            if (isApply)
                            {
                                price = detail.rrprice;
                            }
                            else
                            {
                                price = this.shopBillBusiness.GetAllotPrice(model);
                            }
                            // Seeded amounts are rounded to 2 places with Math.Round's default
                            // midpoint-to-even rule. For example, price 1.235 at qty 3 gives
                            // 3.705, which is stored as 3.70.
                            this.ShopAllotDetailList.Add(new t_shop_allot_detail_Model
                            {
                                mbillid = this.ShopAllotMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = detail.productid,
                                productcode = detail.productcode,
                                productname = detail.productname,
                                productsize = detail.size,
                                productunit = detail.unit,
                                price = price,
                                qty = detail.qty,
                                amt = Math.Round(price * detail.qty, 2),
                                colorid = detail.colorid,
                                colorname = detail.colorname,
                                sizeid = detail.sizeid,
                                sizename = detail.sizename
                            });
                        }
                    }
                }
            }
            // Page 1 is shown even for an empty list, in which case totalPage becomes "0" and
            // currentPage "1".
            this.ShowPage(1);
        }

        /// <summary>
        /// Starts a blank bill with the current store as sender and the current user and time as
        /// creator. insid is not set here, so CheckSave makes the user pick a receiving store.
        /// </summary>
        private void NewMaster()
        {
            this.TempMasterID++;
            this.ShopAllotMaster = new t_shop_allot_master_Model
            {
                outsid = CommBusiness.GetSID(),
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow()
            };
            this.ShopAllotDetailList = new ObservableCollection<t_shop_allot_detail_Model>();
            this.winTitle = "新增调拔单";
        }

        private void closeCommand(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// Saves the bill, and the order of steps matters. Blank rows are dropped before CheckSave.
        /// Audit fields are stamped only on a bill not yet saved (id 0). Amounts are recomputed
        /// just before saving. Printing and closing happen only after SaveShopAllot succeeds.
        /// </summary>
        private void oKCommand(object obj)
        {
            if (!Program.systemParam.IsOnline) {
                CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            // Removes rows lacking a code or name so they are neither validated nor saved.
            this.DeleteEmptyRow();
            if (this.CheckSave() < 0)
            {
                return;
            }
            // id 0 marks a bill that has not been saved yet. It gets spid, sid and fresh creator
            // stamps, and may be audited in the same save.
            if (this.ShopAllotMaster.id == 0)
            {
                this.ShopAllotMaster.spid = CommBusiness.GetSPID();
                this.ShopAllotMaster.sid = CommBusiness.GetSID();
                this.ShopAllotMaster.createid = Program.systemParam.SysUserModel.userid;
                this.ShopAllotMaster.createname = Program.systemParam.SysUserModel.name;
                this.ShopAllotMaster.createtime = CommBusiness.GetDateTimeNow();
                // The side that audits depends on where the current store sits. As receiver it
                // needs the audit permission, signs the in-side and sets 收货; a refused permission
                // ends the method without saving. Otherwise, if the out-side is unsigned, it signs
                // that side and sets 已发货.
                if (this.ShopAllotMaster.insid == CommBusiness.GetSID())
                {
                    if (string.IsNullOrWhiteSpace(this.ShopAllotMaster.insignid) && CommControls.CMessageBox.CMessageBox.Show("是否审核？", "调拨单", CommControls.CMessageBox.CMessageBoxButton.YesNO) == CommControls.CMessageBox.CMessageBoxResult.Yes)
                    {
                        PermissionResult permissionRet = CommViewModel.CheckPermission(EnumPermission.审核调拨单, null, true);
                        if (!permissionRet.permission)
                        {
                            return;
                        }
                        this.ShopAllotMaster.insignid = Program.systemParam.SysUserModel.userid;
                        this.ShopAllotMaster.insignname = Program.systemParam.SysUserModel.name;
                        this.ShopAllotMaster.insigntime = CommBusiness.GetDateTimeNow();
                        this.ShopAllotMaster.status = (int)shop_allot_master_status_Enum.收货;
                    }
                }
                else if (string.IsNullOrWhiteSpace(this.ShopAllotMaster.outsignid) && CommControls.CMessageBox.CMessageBox.Show("是否审核？", "调拨单", CommControls.CMessageBox.CMessageBoxButton.YesNO) == CommControls.CMessageBox.CMessageBoxResult.Yes)
                {
                    this.ShopAllotMaster.outsignid = Program.systemParam.SysUserModel.userid;
                    this.ShopAllotMaster.outsignname = Program.systemParam.SysUserModel.name;
                    this.ShopAllotMaster.outsigntime = CommBusiness.GetDateTimeNow();
                    this.ShopAllotMaster.status = (int)shop_allot_master_status_Enum.已发货;
                }
            }
            // Add paths store price * qty unrounded, so each row amount is recomputed here to 2
            // places. For example, qty 3 at 0.335 gives 1.005, which becomes 1.00.
            foreach (t_shop_allot_detail_Model shopAllotDetailList2 in ShopAllotDetailList)
            {
                shopAllotDetailList2.amt = Math.Round(shopAllotDetailList2.qty * shopAllotDetailList2.price, 2);
            }
            // The bill total is the sum of the row amounts just rounded above.
            this.ShopAllotMaster.billamt = this.ShopAllotDetailList.Sum((t_shop_allot_detail_Model c) => c.amt);
            BusunessResult result = this.shopBillBusiness.SaveShopAllot(this.ShopAllotMaster, this.ShopAllotDetailList.ToList());
            if (!result.Success)
            {
                CommControls.CMessageBox.CMessageBox.Show(result.Message, 0, "");
                return;
            }
            // Printing reads the stored parameter again rather than PrintPT, and a blank value
            // counts as "1". Only a bill whose status is 已发货 or 收货 is printed.
            string billCfg = DBBusiness.GetBillShopAllotParam();
            billCfg = (string.IsNullOrWhiteSpace(billCfg) ? "1" : billCfg);
            t_shop_allot_master_Model thisModel = new t_shop_allot_master_Model();
            if (billCfg == "1" && (this.ShopAllotMaster.status == (int)shop_allot_master_status_Enum.已发货 || this.ShopAllotMaster.status == (int)shop_allot_master_status_Enum.收货))
            {
                // result.Data supplies the bill number shown on the ticket. A null Data keeps the
                // current billno.
                thisModel = (t_shop_allot_master_Model)result.Data;
                if (thisModel != null)
                {
                    this.ShopAllotMaster.billno = thisModel.billno;
                }
                List<PrnTicketInfo> ticketList = new List<PrnTicketInfo>();
                ticketList = this.shopBillBusiness.GetBillShopAllotPrnInfo(this.ShopAllotMaster, this.ShopAllotDetailList.ToList());
                if (ticketList != null && ticketList.Count > 0)
                {
                    // Prints one copy, flagged as not being a reprint.
                    PrnSendModel sendModel = new PrnSendModel
                    {
                        PrnTicketNums = 1,
                        TicketRePrint = false
                    };
                    PrnModelBusiness.PrnBillBusinessInfo(ticketList, Program.sysPrnParam, sendModel);
                }
            }
            CommControls.CMessageBox.CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
            this.BaseOkClose();
        }

        /// <summary>
        /// Opens the product picker with checkSelectProduct as its validation callback. An explicit
        /// false result cancels. A true or null result goes on to add every ticked product with
        /// quantity 1 and usetype 0.
        /// </summary>
        private void selectProdCommand(object obj)
        {
            ProductSelect selecProd = new ProductSelect(false, "", new ProductSelectCheckProductHandler(this.checkSelectProduct));
            bool? nullable = selecProd.ShowDialog();
            if (!nullable.GetValueOrDefault() && nullable.HasValue)
            {
                return;
            }
            List<t_bi_product_Model> productList = (from c in (selecProd.DataContext as ProductSelectViewModel).ProductList.ToList()
            where c.IsSelected
            select c).ToList();
            if (productList == null || productList.Count <= 0)
            {
                return;
            }
            this.AddProduct(productList, 1m, 0);
        }

        /// <summary>
        /// Validation callback for the picker. It returns -1 at the first product CheckAdd rejects,
        /// after that product's message has been shown, and 1 when all pass.
        /// </summary>
        private int checkSelectProduct(List<t_bi_product_Model> list)
        {
            int rslt;
            foreach (t_bi_product_Model model in list)
            {
                if (this.CheckAdd(model) < 0)
                {
                    rslt = -1;
                    return rslt;
                }
            }
            rslt = 1;
            return rslt;
        }

        /// <summary>
        /// Gate shared by the picker and scan paths. It rejects itemtype 5, products flagged by
        /// IsAutoSplitDetailProduct, and products whose stockflag is not exactly 1, null included.
        /// A rejection shows a message and returns -1; an accepted product returns 1. importCommand
        /// applies the same three tests but counts failures instead.
        /// </summary>
        public int CheckAdd(t_bi_product_Model model)
        {
            int? itemtype = model.itemtype;
            if (itemtype.GetValueOrDefault() == 5 && itemtype.HasValue)
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + model.name + "]\r\n为自动组合商品，不允许调拔", 0, "");
                return -1;
            }
            if (this.productBusiness.IsAutoSplitDetailProduct(model))
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + model.name + "]\r\n为自动拆分明细商品，不允许调拔", 0, "");
                return -1;
            }
            int? stockflag = model.stockflag;
            if (stockflag.GetValueOrDefault() != 1 || !stockflag.HasValue)
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + model.name + "]\r\n未管理库存，不允许调拔", 0, "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Adds each product to ShopAllotDetailList or merges it into an existing row, where a
        /// match needs equal productid, colorid and sizeid. billNterUsetType 3 always appends a new
        /// row. On a match, type 2 sets qty to inputQty and any other type adds 1, not inputQty.
        /// For example, a matching row at qty 4 with inputQty 6 becomes 6 under type 2 and 5 under
        /// type 0.
        /// </summary>
        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1m, int billNterUsetType = 0)
        {
            bool isAdd = false;
            // Clears unfilled rows first so a blank row is never matched or left behind the new
            // ones.
            this.DeleteEmptyRow();
            foreach (t_bi_product_Model model in productList)
            {
                List<ProductColorSizeModel> selectList = null;
                // With the color-size flag "1", a product needs an explicit color/size choice when
                // its colorsizeflag is not 0 (null counts as not 0) and it carries neither a color
                // code nor a size code. Any dialog result other than true skips that product.
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    int? colorsizeflag = model.colorsizeflag;
                    if ((colorsizeflag.GetValueOrDefault() != 0 || !colorsizeflag.HasValue) && string.IsNullOrWhiteSpace(model.colorcode) && string.IsNullOrWhiteSpace(model.sizecode))
                    {
                        t_sale_detail_Model detailModel = new t_sale_detail_Model
                        {
                            productid = model.productid
                        };
                        SelectProductColorSize selectProduct = new SelectProductColorSize(detailModel, true);
                        bool? nullable = selectProduct.ShowDialog();
                        if (!nullable.GetValueOrDefault())
                        {
                            continue;
                        }
                        else
                        {
                            selectList = ((selectProduct.DataContext as SelectProductColorSizeViewModel).ProductColorSizeList.Where((ProductColorSizeModel c) => c.IsSelected)).ToList();
                        }
                    }
                }
                // Without a color/size choice, the product's own colorcode and sizecode are used
                // for matching.
                if (selectList == null)
                {
                    t_shop_allot_detail_Model selectItem = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => { return c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode; });
                    if (selectItem == null || billNterUsetType == 3)
                    {
                        decimal price = this.shopBillBusiness.GetAllotPrice(model);
                        // The amount is stored unrounded here; oKCommand and confirmCommand round
                        // it before saving.
                        this.ShopAllotDetailList.Add(new t_shop_allot_detail_Model
                        {
                            mbillid = this.ShopAllotMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = model.productid,
                            productcode = model.barcode,
                            productname = model.name,
                            productsize = model.size,
                            productunit = model.unit,
                            price = price,
                            qty = inputQty,
                            amt = price * inputQty,
                            colorid = model.colorcode,
                            colorname = model.colorname,
                            sizeid = model.sizecode,
                            sizename = model.sizename
                        });
                    }
                    else
                    {
                        isAdd = true;
                        if (billNterUsetType == 2)
                        {
                            selectItem.qty = inputQty;
                        }
                        else
                        {
                            selectItem.qty += 1m;
                        }
                        selectItem.amt = Math.Round(selectItem.qty * selectItem.price, 2);
                    }
                }
                else
                {
                    // The merge flag is taken from the color/size helper for this product,
                    // replacing any value set by earlier products.
                    isAdd = this.AddColorSizeProduct(model, selectList, inputQty, billNterUsetType);
                }
            }
            // If a merge happened, a blank row is appended and the barcode box focused, ready for
            // the next scan. Otherwise the last row is selected, the last page shown and the
            // quantity box focused.
            if (isAdd)
            {
                this.addCommand(null);
                return;
            }
            this.SelectedItem = this.ShopAllotDetailList.LastOrDefault<t_shop_allot_detail_Model>();
            this.gotoCurrentPage();
            this.FocusQty();
        }

        /// <summary>
        /// Applies the same add-or-merge rule as AddProduct to each chosen color/size. An empty
        /// choice list returns true, so AddProduct appends a blank row. The flag is set on every
        /// pass and so reflects only the last entry: with two choices where the first exists and
        /// the second is new, it returns false.
        /// </summary>
        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 1m, int billNterUsetType = 0)
        {
            bool isAdd = false;
            if (list == null || list.Count <= 0)
            {
                return true;
            }
            foreach (ProductColorSizeModel item in list)
            {
                t_shop_allot_detail_Model selectItem = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => { return c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode; });
                if (selectItem == null || billNterUsetType == 3)
                {
                    decimal price = this.shopBillBusiness.GetAllotPrice(productModel);
                    this.ShopAllotDetailList.Add(new t_shop_allot_detail_Model
                    {
                        mbillid = this.ShopAllotMaster.billid,
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        productid = productModel.productid,
                        productcode = productModel.barcode,
                        productname = productModel.name,
                        productsize = productModel.size,
                        productunit = productModel.unit,
                        price = price,
                        qty = inputQty,
                        amt = price * inputQty,
                        colorid = item.colorcode,
                        colorname = item.colorname,
                        sizeid = item.sizecode,
                        sizename = item.sizename
                    });
                    isAdd = false;
                }
                else
                {
                    isAdd = true;
                    if (billNterUsetType == 2)
                    {
                        selectItem.qty = inputQty;
                    }
                    else
                    {
                        selectItem.qty += 1m;
                    }
                    selectItem.amt = Math.Round(selectItem.qty * selectItem.price, 2);
                }
            }
            return isAdd;
        }

        /// <summary>
        /// Removes rows missing a code or name, walking from the end so that removals do not shift
        /// rows still to be checked. It does not refresh the visible page; callers do that.
        /// </summary>
        private void DeleteEmptyRow()
        {
            for (int i = this.ShopAllotDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(this.ShopAllotDetailList[i].productcode) || string.IsNullOrWhiteSpace(this.ShopAllotDetailList[i].productname))
                {
                    this.ShopAllotDetailList.Remove(this.ShopAllotDetailList[i]);
                }
            }
        }

        /// <summary>
        /// Deletes every row ticked through IsSelected, not the SelectedItem, after a confirmation,
        /// and at least one ticked row is required. Afterwards the first remaining row is selected
        /// and page 1 is shown.
        /// </summary>
        private void deleteCommand(object obj)
        {
            t_shop_allot_detail_Model selectItem = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.IsSelected);
            if (selectItem == null)
            {
                CommControls.CMessageBox.CMessageBox.Show(Constants.SelectItemFirst, 0, "");
                return;
            }
            if (CommControls.CMessageBox.CMessageBox.Show("是否删除已勾选商品？", "调拔单", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return;
            }
            for (int i = this.ShopAllotDetailList.Count - 1; i >= 0; i--)
            {
                if (this.ShopAllotDetailList[i].IsSelected)
                {
                    this.ShopAllotDetailList.Remove(this.ShopAllotDetailList[i]);
                }
            }
            if (this.ShopAllotDetailList.Count > 0)
            {
                this.SelectedItem = this.ShopAllotDetailList[0];
            }
            else
            {
                this.SelectedItem = null;
            }
            this.ShowPage(1);
        }

        /// <summary>
        /// Audits the bill, requiring online mode and the audit permission first. A bill with no
        /// rows asks before going on. A bill not yet saved is handed to oKCommand, which repeats
        /// the cleanup and validation and offers its own audit prompt. A saved bill is signed on
        /// the side given by insid, saved, and then audited by billid.
        /// </summary>
        private void confirmCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult permissionRet = CommViewModel.CheckPermission(EnumPermission.审核调拨单, null, true);
            if (!permissionRet.permission)
            {
                return;
            }
            this.DeleteEmptyRow();
            if (this.ShopAllotDetailList == null || this.ShopAllotDetailList.Count <= 0)
            {
                if (CommControls.CMessageBox.CMessageBox.Show("单据无明细，是否继续？", "调拔单", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            if (this.CheckSave() < 0)
            {
                return;
            }
            // A bill with id 0 has never been saved, so it goes through oKCommand.
            if (this.ShopAllotMaster.id == 0)
            {
                this.oKCommand(null);
                return;
            }
            if (CommControls.CMessageBox.CMessageBox.Show("是否审核？", "调拔单", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return;
            }
            // As receiver the current store signs the in-side and sets 收货; otherwise it signs the
            // out-side and sets 已发货.
            if (this.ShopAllotMaster.insid == CommBusiness.GetSID())
            {
                this.ShopAllotMaster.insignid = Program.systemParam.SysUserModel.userid;
                this.ShopAllotMaster.insignname = Program.systemParam.SysUserModel.name;
                this.ShopAllotMaster.insigntime = CommBusiness.GetDateTimeNow();
                this.ShopAllotMaster.status = (int)shop_allot_master_status_Enum.收货;
            }
            else
            {
                this.ShopAllotMaster.outsignid = Program.systemParam.SysUserModel.userid;
                this.ShopAllotMaster.outsignname = Program.systemParam.SysUserModel.name;
                this.ShopAllotMaster.outsigntime = CommBusiness.GetDateTimeNow();
                this.ShopAllotMaster.status = (int)shop_allot_master_status_Enum.已发货;
            }
            foreach (t_shop_allot_detail_Model shopAllotDetailList in this.ShopAllotDetailList)
            {
                shopAllotDetailList.amt = Math.Round(shopAllotDetailList.qty * shopAllotDetailList.price, 2);
            }
            this.ShopAllotMaster.billamt = this.ShopAllotDetailList.Sum((t_shop_allot_detail_Model c) => c.amt);
            BusunessResult result = this.shopBillBusiness.SaveShopAllot(this.ShopAllotMaster, this.ShopAllotDetailList.ToList());
            if (!result.Success)
            {
                CommControls.CMessageBox.CMessageBox.Show(result.Message, 0, "");
                return;
            }
            // AuditShopAllot runs only after SaveShopAllot succeeds. If the audit fails, the
            // message is shown but the save has already gone through.
            BusunessResult auditResult = this.shopBillBusiness.AuditShopAllot(this.ShopAllotMaster.billid);
            if (!auditResult.Success)
            {
                CommControls.CMessageBox.CMessageBox.Show(auditResult.Message, 0, "");
                return;
            }
            string billCfg = DBBusiness.GetBillShopAllotParam();
            billCfg = (string.IsNullOrWhiteSpace(billCfg) ? "1" : billCfg);
            t_shop_allot_master_Model thisModel = new t_shop_allot_master_Model();
            if (billCfg == "1" && (this.ShopAllotMaster.status == (int)shop_allot_master_status_Enum.已发货 || this.ShopAllotMaster.status == (int)shop_allot_master_status_Enum.收货))
            {
                thisModel = (t_shop_allot_master_Model)result.Data;
                if (thisModel != null)
                {
                    this.ShopAllotMaster.billno = thisModel.billno;
                }
                List<PrnTicketInfo> ticketList = new List<PrnTicketInfo>();
                ticketList = this.shopBillBusiness.GetBillShopAllotPrnInfo(this.ShopAllotMaster, this.ShopAllotDetailList.ToList());
                if (ticketList != null && ticketList.Count > 0)
                {
                    PrnSendModel sendModel = new PrnSendModel
                    {
                        PrnTicketNums = 1,
                        TicketRePrint = false
                    };
                    PrnModelBusiness.PrnBillBusinessInfo(ticketList, Program.sysPrnParam, sendModel);
                }
            }
            CommControls.CMessageBox.CMessageBox.ShowOK(Constants.OperSuccessfully, "", 0);
            // Records the audit with the bill number in the system log before closing.
            ClientSynBusiness.SynSysLog("PC调拔单", "审核调拔单 单据号:[" + this.ShopAllotMaster.billno + "]");
            this.BaseOkClose();
        }

        /// <summary>
        /// Runs the checks in order, stops at the first failure with -1, and returns 1 when all
        /// pass. It also copies inname and outname from StoreList, so the names are refreshed
        /// before saving. A zero quantity only asks for confirmation, once for the first such row.
        /// Negative quantities, values above the limit, missing stores and equal stores are hard
        /// stops.
        /// </summary>
        private int CheckSave()
        {
            t_shop_allot_detail_Model detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.qty < 0m);
            if (detail != null)
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n调拔数量不能小于0", 0, "");
                return -1;
            }
            detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.qty == 0m);
            if (detail != null && CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n调拔数量为0，是否继续", "调拔单", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return -1;
            }
            // Quantity is capped by the same Constants.MaxPriceNumber as price.
            detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.qty > Constants.MaxPriceNumber);
            if (detail != null)
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n调拔数量不能超过" + Constants.MaxPriceNumber, 0, "");
                return -1;
            }
            detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.price > Constants.MaxPriceNumber);
            if (detail != null)
            {
                CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n单价不能超过" + Constants.MaxPriceNumber, 0, "");
                return -1;
            }
            // Applies only when both batch flags are "1". A row with a real birthdate (set and not
            // default(DateTime)) needs a batchno, and a row with a batchno needs a real birthdate.
            // For example, a filled batchno with a null birthdate fails the second test.
            if (CommBusiness.BatchFlag == "1" && Program.systemParam.datedatemeanwhile == "1")
            {
                detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => c.birthdate.HasValue && ((!c.birthdate.HasValue || c.birthdate.GetValueOrDefault() != default(DateTime)) && string.IsNullOrWhiteSpace(c.batchno)));
                if (detail != null)
                {
                    CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n输入了生产日期，必须输入生产批次", 0, "");
                    return -1;
                }
                detail = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => (!c.birthdate.HasValue || c.birthdate.GetValueOrDefault() == default(DateTime)) && !string.IsNullOrWhiteSpace(c.batchno));
                if (detail != null)
                {
                    CommControls.CMessageBox.CMessageBox.Show("商品[" + detail.productname + "]\r\n输入了生产批次，必须输入生产日期", 0, "");
                    return -1;
                }
            }
            // A store id of 0 means no store has been chosen.
            if (this.ShopAllotMaster.insid == 0)
            {
                CommControls.CMessageBox.CMessageBox.Show("请选择调入门店", 0, "");
                return -1;
            }
            sys_store_Model instore = this.StoreList.FirstOrDefault((sys_store_Model c) => c.id == this.ShopAllotMaster.insid);
            if (instore != null)
            {
                this.ShopAllotMaster.inname = instore.name;
            }
            if (this.ShopAllotMaster.outsid == 0)
            {
                CommControls.CMessageBox.CMessageBox.Show("请选择调出门店", 0, "");
                return -1;
            }
            sys_store_Model outstore = this.StoreList.FirstOrDefault((sys_store_Model c) => c.id == this.ShopAllotMaster.outsid);
            if (outstore != null)
            {
                this.ShopAllotMaster.outname = outstore.name;
            }
            // Compares ids only, after both have been confirmed to be non-zero.
            if (this.ShopAllotMaster.insid == this.ShopAllotMaster.outsid)
            {
                CommControls.CMessageBox.CMessageBox.Show("调入门店不能等于调出门店", 0, "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Appends an empty row that carries only the bill and store ids and makes it the
        /// selection. It then moves to the last page so the row is visible and focuses the barcode
        /// entry. DeleteEmptyRow later removes such rows if they are never filled.
        /// </summary>
        public void addCommand(object obj)
        {
            this.SelectedItem = new t_shop_allot_detail_Model
            {
                mbillid = this.ShopAllotMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID()
            };
            this.ShopAllotDetailList.Add(this.SelectedItem);
            this.gotoCurrentPage();
            this.FocusBarcode();
        }

        /// <summary>
        /// Shows the last page, which is ceil(count / Num). With 0 rows this calls ShowPage(0),
        /// which gives an empty page and currentPage "0".
        /// </summary>
        private void gotoCurrentPage()
        {
            int total = this.ShopAllotDetailList.Count;
            int toupage = (total % this.Num == 0) ? (total / this.Num) : (total / this.Num + 1);
            this.ShowPage(toupage);
        }

        /// <summary>
        /// Expects currentPage to hold a number; the constructor's ShowPage(1) sets one before any
        /// command can run. On page 1 nothing changes.
        /// </summary>
        private void PageUpcommand(object obj)
        {
            int current = int.Parse(this.currentPage);
            if (current > 1)
            {
                this.ShowPage(current - 1);
            }
        }

        /// <summary>
        /// Moves forward only while below totalPage, so the last page is never passed.
        /// </summary>
        private void PageDowncommand(object obj)
        {
            int current = int.Parse(this.currentPage);
            if (current < int.Parse(this.totalPage))
            {
                this.ShowPage(current + 1);
            }
        }

        /// <summary>
        /// Rebuilds the visible slice for the 1-based page currentSize and updates both page
        /// labels. The page number is not clamped; past the end, Take(Num * p).Skip(Num * (p - 1))
        /// just yields fewer rows or none. For example, with 16 rows and p = 2, Take(16).Skip(8)
        /// gives rows 9 to 16 and totalPage "2".
        /// </summary>
        private void ShowPage(int currentSize)
        {
            int total = this.ShopAllotDetailList.Count;
            int toupage = 0;
            if (total % this.Num == 0)
            {
                toupage = total / this.Num;
            }
            else
            {
                toupage = total / this.Num + 1;
            }
            this.BindShopAllotDetailList = BaseHelper.ToObservableCollection(this.ShopAllotDetailList.Take(this.Num * currentSize).Skip(this.Num * (currentSize - 1)));
            this.totalPage = toupage.ToString();
            this.currentPage = currentSize.ToString();
        }

        /// <summary>
        /// Rebuilds the bill from a chosen shop-apply bill. Each apply row with notapplyqty above 0
        /// becomes a row for that quantity at the apply price. For example, notapplyqty 3 at 2.50
        /// gives qty 3 and amt 7.50, and a row with notapplyqty 0 is skipped. The applying store
        /// becomes the receiver, the sending store the sender, and the apply bill's billid and
        /// billno become the reference.
        /// </summary>
        private void selectShopApplyCommand(object obj)
        {
            BillShopApplySelect selecProd = new BillShopApplySelect();
            bool? nullable = selecProd.ShowDialog();
            if (nullable.GetValueOrDefault() && nullable.HasValue)
            {
                BillShopApplySelectViewModel vmodel = selecProd.DataContext as BillShopApplySelectViewModel;
                if (vmodel == null)
                {
                    return;
                }
                if (vmodel.SelectedShopApplyMaster != null && vmodel.SelectedShopApplyMaster.DetailList != null)
                {
                    // Existing rows are cleared only when the dialog returned true and a master
                    // with a DetailList was chosen; otherwise the current rows stay.
                    this.ShopAllotDetailList.Clear();
                    foreach (t_shop_apply_detail_Model detail in vmodel.SelectedShopApplyMaster.DetailList)
                    {
                        if (detail.notapplyqty <= 0m)
                        {
                            continue;
                        }
                        this.ShopAllotDetailList.Add(new t_shop_allot_detail_Model
                        {
                            mbillid = this.ShopAllotMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = detail.productid,
                            productcode = detail.productcode,
                            productname = detail.productname,
                            productsize = detail.productsize,
                            productunit = detail.productunit,
                            price = detail.price,
                            qty = detail.notapplyqty,
                            amt = Math.Round(detail.price * detail.notapplyqty, 2),
                            colorid = detail.colorid,
                            colorname = detail.colorname,
                            sizeid = detail.sizeid,
                            sizename = detail.sizename
                        });
                    }
                    this.ShopAllotMaster.refbillid = vmodel.SelectedShopApplyMaster.billid;
                    this.ShopAllotMaster.refbillno = vmodel.SelectedShopApplyMaster.billno;
                    this.ShopAllotMaster.insid = vmodel.SelectedShopApplyMaster.applysid;
                    this.ShopAllotMaster.inname = vmodel.SelectedShopApplyMaster.applyname;
                    this.ShopAllotMaster.outsid = vmodel.SelectedShopApplyMaster.sendsid;
                    this.ShopAllotMaster.outname = vmodel.SelectedShopApplyMaster.sendname;
                    this.gotoCurrentPage();
                }
            }
        }

        /// <summary>
        /// Stores the current PrintPT as the bill print parameter. The save paths read that
        /// parameter, not PrintPT.
        /// </summary>
        private void PrintClickCommandEvent(object obj)
        {
            DBBusiness.RefreshBillShopAllotParam(this.PrintPT);
        }

        private void PrintClickKeyCommandEvent(object obj)
        {
            // Keyboard toggle: "1" becomes "0", and any other value becomes "1".
            this.PrintPT = ((this.PrintPT == "1") ? "0" : "1");
            DBBusiness.RefreshBillShopAllotParam(this.PrintPT);
        }

        private void moreCommand(object ob)
        {
            this.popOpen = !this.popOpen;
        }

        private void firstPageCommand(object obj)
        {
            this.ShowPage(1);
            this.popOpen = false;
        }

        private void endPageCommand(object obj)
        {
            if (!string.IsNullOrWhiteSpace(this.totalPage))
            {
                this.ShowPage(int.Parse(this.totalPage));
                this.popOpen = false;
            }
        }

        private void scanCommand(object obj)
        {
            // Opens the scan dialog with scanFinal as the handler for each scanned code.
            new ProductScan(new ProductScanHander(this.scanFinal), 1).ShowDialog();
        }

        /// <summary>
        /// Handler for each scan. It looks the code up, applies CheckAdd and decides how a
        /// duplicate is handled. The billNterUse system parameter gives the default mode, and 0
        /// means ask. When a matching row exists in that mode, BillProductDupSelect shows the
        /// existing and scanned quantities and returns the mode to use.
        /// </summary>
        private void scanFinal(string code, decimal qty)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();
            // Looks the trimmed code up through Program.zmmainVeiwModel. A null result ends the
            // scan with no message from this method.
            t_bi_product_Model model = Program.zmmainVeiwModel.SearchProductByALL(code, false);
            if (model == null)
            {
                return;
            }
            if (this.CheckAdd(model) < 0)
            {
                return;
            }
            // int.Parse throws if billNterUse is not a number.
            int usetype = int.Parse(Program.systemParam.billNterUse);
            if (usetype == 0)
            {
                t_shop_allot_detail_Model mdetailmodel = this.ShopAllotDetailList.FirstOrDefault((t_shop_allot_detail_Model c) => { return c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode; });
                if (mdetailmodel != null)
                {
                    t_bi_product_Model item = new t_bi_product_Model
                    {
                        barcode = mdetailmodel.productcode,
                        name = mdetailmodel.productname,
                        sizename = mdetailmodel.sizename,
                        colorname = mdetailmodel.colorname
                    };
                    BillProductDupSelect selectProduct = new BillProductDupSelect(item, mdetailmodel.qty, qty);
                    bool? nullable = selectProduct.ShowDialog();
                    // An explicit false cancels the scan; a null result continues using the
                    // dialog's usetype.
                    if (!nullable.GetValueOrDefault() && nullable.HasValue)
                    {
                        return;
                    }
                    BillProductDupSelectViewModel vmodel = selectProduct.DataContext as BillProductDupSelectViewModel;
                    if (vmodel != null)
                    {
                        usetype = vmodel.usetype;
                    }
                }
            }
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>
            {
                model
            };
            // The scanned qty reaches AddProduct as inputQty; it is used for a new row or under
            // mode 2, while other merge modes add 1.
            this.AddProduct(productList, qty, usetype);
        }

        /// <summary>
        /// Imports rows from the first sheet of a legacy .xls workbook read with NPOI's
        /// HSSFWorkbook. Row 0 is a header. From row 1 on, columns are read relative to the row's
        /// FirstCellNum: +1 code, +3 quantity, +4 price, +5 remark, and other columns are ignored.
        /// Imported rows are appended without merging into existing rows.
        /// </summary>
        private void importCommand(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Title = "请选择要导入的文件",
                Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt"
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Clears unfilled rows so the imported rows follow directly after the real ones.
            this.DeleteEmptyRow();
            string path = openFileDialog.FileName;
            FileStream fs = null;
            ISheet sheet = null;
            IWorkbook workbook = null;
            try
            {
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                workbook = new HSSFWorkbook(fs);
                if (workbook == null)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                sheet = workbook.GetSheetAt(0);
                if (sheet == null)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }
                // sucessCount counts rows added, fileCount rows rejected and dupCount every row
                // examined. eanCount2, qtyErrCount and statuserrorCount split the rejections by
                // reason. A rejected row with none of these reasons, such as one with no code
                // cell, counts only in fileCount.
                int sucessCount = 0;
                int dupCount = 0;
                int fileCount = 0;
                int eanCount2 = 0;
                int qtyErrCount = 0;
                int statuserrorCount = 0;
                // Starts at 1 to skip the header. NPOI's LastRowNum is the index of the last row,
                // so the bound is inclusive.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    // Skips rows whose absolute column 1 exists but is blank, and such rows are
                    // not counted. The code is read from FirstCellNum + 1, which is the same cell
                    // when the row starts at column 0.
                    if (row.GetCell(1) != null && string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                    {
                        continue;
                    }
                    t_bi_product_Model model = null;
                    decimal qty = default(decimal);
                    decimal price = default(decimal);
                    string remark = "";
                    // NPOI's LastCellNum is one past the last cell index, hence the strict bound.
                    for (int k = row.FirstCellNum; k < row.LastCellNum; k++)
                    {
                        if (row.GetCell(k) == null)
                        {
                            continue;
                        }
                        string cellValue = row.GetCell(k).ToString().Trim();
                        if (string.IsNullOrWhiteSpace(cellValue))
                        {
                            continue;
                        }
                        // Code column: with the color-size flag "1" the value is looked up as a
                        // color code, otherwise as a barcode. The CheckAdd rules apply here, and
                        // any failure breaks out of the row so later cells are not read.
                        if (k == row.FirstCellNum + 1)
                        {
                            if (CommBusiness.GetColorSizeFlag() == "1")
                            {
                                model = this.productBusiness.QueryProductByColorCode(cellValue);
                            }
                            else
                            {
                                model = this.productBusiness.QueryProductByBarCode(cellValue);
                            }
                            if (model == null)
                            {
                                eanCount2++;
                                break;
                            }
                            int? itemtype = model.itemtype;
                            if (itemtype.GetValueOrDefault() == 5 && itemtype.HasValue)
                            {
                                statuserrorCount++;
                                break;
                            }
                            if (this.productBusiness.IsAutoSplitDetailProduct(model))
                            {
                                statuserrorCount++;
                                break;
                            }
                            int? stockflag = model.stockflag;
                            if (stockflag.GetValueOrDefault() != 1 || !stockflag.HasValue)
                            {
                                statuserrorCount++;
                                break;
                            }
                            continue;
                        }
                        // A quantity that fails to parse stays 0 and is counted in qtyErrCount,
                        // like a zero or negative value.
                        if (k == row.FirstCellNum + 3)
                        {
                            decimal.TryParse(cellValue, out qty);
                            if (qty <= 0m)
                            {
                                qtyErrCount++;
                                break;
                            }
                            continue;
                        }
                        // Price is optional. An unparsable or non-positive value leaves price at
                        // 0, which falls back to GetAllotPrice below.
                        if (k == row.FirstCellNum + 4)
                        {
                            decimal inputPrice;
                            decimal.TryParse(cellValue, out inputPrice);
                            if (inputPrice > 0m)
                            {
                                price = inputPrice;
                            }
                        }
                        else if (k == row.FirstCellNum + 5 && !string.IsNullOrWhiteSpace(cellValue))
                        {
                            remark = cellValue;
                        }
                    }
                    // A row is added only with a found product and a positive quantity. For
                    // example, a header plus three rows (one valid, one with an unknown code, one
                    // with quantity 0) reports 3 processed, 1 imported and 2 failed, with 1
                    // invalid code and 1 invalid quantity.
                    if (model != null && qty > 0m)
                    {
                        if (price == 0m)
                        {
                            price = this.shopBillBusiness.GetAllotPrice(model);
                        }
                        // The amount stays unrounded until a save path recomputes it.
                        this.ShopAllotDetailList.Add(new t_shop_allot_detail_Model
                        {
                            mbillid = this.ShopAllotMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = model.productid,
                            productcode = model.barcode,
                            productname = model.name,
                            productsize = model.size,
                            productunit = model.unit,
                            price = price,
                            qty = qty,
                            amt = price * qty,
                            colorid = model.colorcode,
                            colorname = model.colorname,
                            sizeid = model.sizecode,
                            sizename = model.sizename,
                            remark = remark
                        });
                        sucessCount++;
                    }
                    else
                    {
                        fileCount++;
                    }
                    dupCount++;
                }
                // Selects the last row and shows the last page so the newest imported rows are
                // visible.
                this.SelectedItem = this.ShopAllotDetailList.LastOrDefault<t_shop_allot_detail_Model>();
                this.gotoCurrentPage();
                string erroMsg = "";
                if (eanCount2 > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        erroMsg = erroMsg + "\r\n  -【" + eanCount2 + "】条色码无效";
                    }
                    else
                    {
                        erroMsg = erroMsg + "\r\n  -【" + eanCount2 + "】条商品条码无效";
                    }
                }
                if (qtyErrCount > 0)
                {
                    erroMsg = erroMsg + "\r\n -【" + qtyErrCount + "】条数量无效";
                }
                if (statuserrorCount > 0)
                {
                    erroMsg += string.Concat(new object[]
                    {
                        "\r\n  -【",
                        statuserrorCount,
                        "】条商品状态不正常"
                    });
                }
                // The summary reports totals first, then a line for each rejection reason that
                // occurred.
                MessageBox.Show(string.Concat(new object[]
                {
                    "共处理【",
                    dupCount,
                    "】条数据\r\n【",
                    sucessCount,
                    "】条导入成功\r\n【",
                    fileCount,
                    "】条导入失败",
                    erroMsg
                }));
            }
            catch (Exception e)
            {
                // Any exception while opening or reading the file is shown and logged. Rows added
                // before the failure stay in ShopAllotDetailList.
                MessageBox.Show("调拨单导入失败：" + e.ToString());
                Log4NetService.NotesToFile("调拨申请单导入失败：" + e.ToString());
            }
        }

        /// <summary>
        /// Copies the import template from the ImportModel folder under the application directory
        /// to a path the user chooses, overwriting an existing file. The color-size template is
        /// chosen when the flag is "1", and a blank path copies nothing.
        /// </summary>
        private void downDemoCommand(object obj)
        {
            string fileName = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                fileName = "yhsqColorSize.xls";
            }
            else
            {
                fileName = "yhsq.xls";
            }
            string savePath = ExcelService.OpenExportFileDialog("调拨单明细导入模板");
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel\\" + fileName;
            if (!string.IsNullOrWhiteSpace(savePath))
            {
                System.IO.File.Copy(filePath, savePath, true);
            }
        }

        /// <summary>
        /// Takes the grid row passed as the command parameter, makes it the selection and requires
        /// a product on it. An explicit false dialog result cancels.
        /// </summary>
        private void selectBatchNoCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            t_shop_allot_detail_Model selectedmodel = (t_shop_allot_detail_Model)obj;
            if (selectedmodel == null)
            {
                return;
            }
            this.SelectedItem = selectedmodel;
            if (string.IsNullOrWhiteSpace(this.SelectedItem.productid))
            {
                CommControls.CMessageBox.CMessageBox.Show("请先选择商品", 0, "");
                return;
            }
            BatchNoSelect batchSelect = new BatchNoSelect(this.SelectedItem.productid, null);
            bool? nullable = batchSelect.ShowDialog();
            if (!nullable.GetValueOrDefault() && nullable.HasValue)
            {
                return;
            }
            BatchNoSelectViewModel vmodel = (BatchNoSelectViewModel)batchSelect.DataContext;
            if (vmodel.CurrentBatchTotalModel != null)
            {
                // Both dates are cleared before copying whichever ones the batch has, so dates
                // from an earlier batch never stay behind.
                this.SelectedItem.batchno = vmodel.CurrentBatchTotalModel.batchno;
                this.SelectedItem.birthdate = null;
                this.SelectedItem.validdate = null;
                if (vmodel.CurrentBatchTotalModel.birthdate.HasValue)
                {
                    this.SelectedItem.birthdate = vmodel.CurrentBatchTotalModel.birthdate.Value;
                }
                if (vmodel.CurrentBatchTotalModel.validdate.HasValue)
                {
                    this.SelectedItem.validdate = vmodel.CurrentBatchTotalModel.validdate.Value;
                }
            }
        }

        /// <summary>
        /// Derives validdate from birthdate for the row passed in. validdate first takes birthdate
        /// as it is, so clearing birthdate clears validdate. When the product has a validday above
        /// 0, validdate becomes birthdate plus that many days. For example, validday 30 gives a
        /// date 30 days after birthdate, while validday 0 or null leaves validdate equal to
        /// birthdate.
        /// </summary>
        private void updateValidDateCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            t_shop_allot_detail_Model selectedmodel = (t_shop_allot_detail_Model)obj;
            if (selectedmodel == null)
            {
                return;
            }
            this.SelectedItem = selectedmodel;
            if (string.IsNullOrWhiteSpace(this.SelectedItem.productid))
            {
                return;
            }
            this.SelectedItem.validdate = this.SelectedItem.birthdate;
            if (!string.IsNullOrWhiteSpace(this.SelectedItem.productid) && this.SelectedItem.birthdate.HasValue)
            {
                t_bi_product_Model model = this.productBusiness.QueryProduct(this.SelectedItem.productid);
                if (model != null && model.validday.HasValue && model.validday.Value > 0)
                {
                    t_shop_allot_detail_Model sypSelected = this.SelectedItem;
                    DateTime value = this.SelectedItem.birthdate.Value;
                    sypSelected.validdate = new DateTime?(value.AddDays(model.validday.Value));
                }
            }
        }
    }
}
