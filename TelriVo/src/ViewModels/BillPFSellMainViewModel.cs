/*
 * Runs the editing window for one wholesale sale bill: a header in PFSellMaster and every detail
 * row in PFSellDetailList, with only one page of Num rows at a time placed in BindPFSellDetailList
 * by ShowPage. Rows come from the constructor (an existing bill or prefilled sale lines), the
 * product picker, barcode scans, a chosen wholesale order, or an .xls import, and most of these
 * paths first drop blank rows with DeleteEmptyRow and then re-page. oKCommand validates with
 * CheckSave, recomputes amounts and names from the lookup lists loaded in the constructor, and
 * saves, optionally stamping a new bill as audited. confirmCommand does the same for an existing
 * bill and then calls the audit service. Either path may print a ticket when the stored print
 * parameter is "1", may open the settlement dialog, and closes the window on success.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Microsoft.Win32;
using Models;
using Models.DBModels;
using Models.PrintModels;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SeviceLayer;
using SeviceLayer.InterfaceService;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Works through the inherited RaisePropertyChanged, BaseClose, BaseOkClose and the business
    /// objects (productBusiness, sysUserBusiness, shopBillBusiness) it uses without declaring them
    /// here.
    /// </summary>
    public class BillPFSellMainViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Signature of the focus callbacks the view hands to the constructor. AddProduct and
        /// addCommand invoke FocusQty and FocusBarcode directly, so both delegates must be
        /// non-null.
        /// </summary>
        public delegate void Focus();

        /// <summary>
        /// Backing field for the window caption, set to the "modify" text for an existing bill and
        /// to the "new" text by NewMaster.
        /// </summary>
        private string m_winTitle;

        public string winTitle
        {
            get { return m_winTitle; }
            set
            {
                m_winTitle = value;
                RaisePropertyChanged("winTitle");
            }
        }

        /// <summary>
        /// Backing field for the bill header; SavePFSell, AuditPFSell, printing and settlement all
        /// read it, and NewMaster replaces the whole object.
        /// </summary>
        private t_pf_sell_master_Model m_PFSellMaster;

        public t_pf_sell_master_Model PFSellMaster
        {
            get { return m_PFSellMaster; }
            set
            {
                m_PFSellMaster = value;
                RaisePropertyChanged("PFSellMaster");
            }
        }

        /// <summary>
        /// Backing field for the complete row list. Saving, validation and totals all work on this
        /// list, never on the paged BindPFSellDetailList.
        /// </summary>
        private ObservableCollection<t_pf_sell_detail_Model> m_PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();

        public ObservableCollection<t_pf_sell_detail_Model> PFSellDetailList
        {
            get { return m_PFSellDetailList; }
            set
            {
                m_PFSellDetailList = value;
                RaisePropertyChanged("PFSellDetailList");
            }
        }

        /// <summary>
        /// Backing field for the rows of the current page only; ShowPage rebuilds it from
        /// PFSellDetailList on every call.
        /// </summary>
        private ObservableCollection<t_pf_sell_detail_Model> m_BindPFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();

        public ObservableCollection<t_pf_sell_detail_Model> BindPFSellDetailList
        {
            get { return m_BindPFSellDetailList; }
            set
            {
                m_BindPFSellDetailList = value;
                RaisePropertyChanged("BindPFSellDetailList");
            }
        }

        /// <summary>
        /// Row the grid treats as current. addCommand sets it to the new blank row, AddProduct and
        /// importCommand to the last row, and the batch and valid-date commands to the row passed
        /// in.
        /// </summary>
        private t_pf_sell_detail_Model m_SelectedItem;

        public t_pf_sell_detail_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Page number held as text for binding; ShowPage is the only writer, and PageUpcommand and
        /// PageDowncommand read it back with int.Parse.
        /// </summary>
        private string m_currentPage;

        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// Page count held as text; ShowPage writes it and endPageCommand jumps to it.
        /// </summary>
        private string m_totalPage;

        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// Customer list bound to the view, built from CustomerList in the constructor.
        /// </summary>
        private ObservableCollection<object> m_ShowCustList = new ObservableCollection<object>();

        public ObservableCollection<object> ShowCustList
        {
            get { return m_ShowCustList; }
            set
            {
                m_ShowCustList = value;
                RaisePropertyChanged("ShowCustList");
            }
        }

        /// <summary>
        /// Print switch kept as "1" or "0"; the constructor replaces the default with the stored
        /// parameter, and both print commands write the current value back to storage.
        /// </summary>
        private string m_PrintPT = "1";

        public virtual string PrintPT
        {
            get { return m_PrintPT; }
            set
            {
                m_PrintPT = value;
                RaisePropertyChanged("PrintPT");
            }
        }

        /// <summary>
        /// Salesperson list bound to the view, built from orgSalesManList.
        /// </summary>
        private ObservableCollection<object> m_SalesManList = new ObservableCollection<object>();

        public ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            set
            {
                m_SalesManList = value;
                RaisePropertyChanged("SalesManList");
            }
        }

        /// <summary>
        /// Open state of the popup holding the extra navigation buttons; moreCommand toggles it and
        /// the first- and last-page commands close it.
        /// </summary>
        private bool m_popOpen;

        public bool popOpen
        {
            get { return m_popOpen; }
            set
            {
                m_popOpen = value;
                RaisePropertyChanged("popOpen");
            }
        }

        /// <summary>
        /// Sender list bound to the view, including the blank entry the constructor appends.
        /// </summary>
        private ObservableCollection<object> m_ShowSenderList = new ObservableCollection<object>();

        public ObservableCollection<object> ShowSenderList
        {
            get { return m_ShowSenderList; }
            set
            {
                m_ShowSenderList = value;
                RaisePropertyChanged("ShowSenderList");
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// All commands below are assigned once in the constructor and are never reassigned
        /// afterwards.
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SelectProdCommand { get; set; }

        public DelegateCommand DeleteCommand { get; set; }

        public DelegateCommand ConfirmCommand { get; set; }

        /// <summary>
        /// Opens the replenish-application dialog directly, without using any state of this view
        /// model.
        /// </summary>
        public DelegateCommand ApplyReplenishCommand { get; set; }

        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }

        public DelegateCommand SelectCustomerCommand { get; set; }

        public DelegateCommand SelectOrderCommand { get; set; }

        public DelegateCommand PrintClickCommand { get; set; }

        /// <summary>
        /// Keyboard variant of the print switch; it flips PrintPT before storing it.
        /// </summary>
        public DelegateCommand PrintClickKeyCommand { get; set; }

        public DelegateCommand MoreCommand { get; set; }

        public DelegateCommand FirstPageCommand { get; set; }

        public DelegateCommand EndPageCommand { get; set; }

        public DelegateCommand ScanCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }

        public DelegateCommand DownDemoCommand { get; set; }

        public DelegateCommand SelectBatchNoCommand { get; set; }

        public DelegateCommand UpdateValidDateCommand { get; set; }

        /// <summary>
        /// Fired when the customer combo changes; it copies the customer's default salesperson into
        /// the header.
        /// </summary>
        public DelegateCommand CustomreLableCbSelectionChangedCommand { get; set; }

        #endregion

        #region 私有变量

        /// <summary>
        /// Counter raised by each NewMaster call.
        /// </summary>
        private int TempMasterID;

        /// <summary>
        /// Salesperson snapshot used at save time to turn PFSellMaster.saleid into salename.
        /// </summary>
        List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();

        /// <summary>
        /// Customer snapshot used at save time to refresh the header's contact fields, and on combo
        /// change to pick the salesperson.
        /// </summary>
        List<t_customer_info_Model> CustomerList = new List<t_customer_info_Model>();

        /// <summary>
        /// Sender snapshot, including the blank entry, used to turn senderid into sendername at
        /// save time.
        /// </summary>
        List<t_bi_otherdata_Model> SenderList = new List<t_bi_otherdata_Model>();

        /// <summary>
        /// Rows per page for ShowPage and gotoCurrentPage; changing it has no visible effect until
        /// one of those runs again.
        /// </summary>
        public int Num = 8;

        /// <summary>
        /// 输入焦点
        /// </summary>
        public Focus FocusBarcode;

        /// <summary>
        /// Callback that moves the keyboard focus to the quantity input, called after AddProduct
        /// finishes without appending a blank row.
        /// </summary>
        public Focus FocusQty;

        #endregion

        #region 构造

        /// <summary>
        /// A non-null master with a null detailList opens that bill for editing. Any other
        /// combination starts a new bill through NewMaster, and when detailList has rows each one
        /// becomes a detail row, with the customer, salesperson and reference fields taken from
        /// master if it was given.
        /// </summary>
        public BillPFSellMainViewModel(Action closeAction, Action OkcloseAction,
            t_pf_sell_master_Model master,
            Focus barcodFocus, Focus qtyFocus,
            List<t_sale_detail_Model> detailList)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SelectProdCommand = new DelegateCommand(selectProdCommand);
            DeleteCommand = new DelegateCommand(deleteCommand);
            ConfirmCommand = new DelegateCommand(confirmCommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            SelectCustomerCommand = new DelegateCommand(selectCustomerCommand);
            SelectOrderCommand = new DelegateCommand(selectOrderCommand);
            PrintClickCommand = new DelegateCommand(PrintClickCommandEvent);
            PrintClickKeyCommand = new DelegateCommand(PrintClickKeyCommandEvent);
            MoreCommand = new DelegateCommand(moreCommand);
            FirstPageCommand = new DelegateCommand(firstPageCommand);
            EndPageCommand = new DelegateCommand(endPageCommand);
            ScanCommand = new DelegateCommand(scanCommand);
            ImportCommand = new DelegateCommand(importCommand);
            DownDemoCommand = new DelegateCommand(downDemoCommand);
            SelectBatchNoCommand = new DelegateCommand(selectBatchNoCommand);
            UpdateValidDateCommand = new DelegateCommand(updateValidDateCommand);
            ApplyReplenishCommand = new DelegateCommand(obj => new BillShopApplyReplenish().ShowDialog());
            CustomreLableCbSelectionChangedCommand = new DelegateCommand(customreLableCbSelectionChangedCommand);

            // The print switch starts from the stored parameter; a blank or missing value counts
            // as "1".
            var PrintType = DBBusiness.GetBillPFSellParam();
            PrintPT = string.IsNullOrWhiteSpace(PrintType) ? "1" : PrintType;

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            this.FocusBarcode = barcodFocus;
            this.FocusQty = qtyFocus;

            // Lookup lists are fetched once here (customers with an empty filter). Save-time name
            // resolution uses only these snapshots, so an id not present at load keeps its
            // previous name on the header.
            CustomerList = productBusiness.GetCustomerList("");

            ShowCustList = BaseHelper.ToObservableCollection<object>(CustomerList);

            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            SalesManList = BaseHelper.ToObservableCollection<object>(orgSalesManList);
            SenderList = shopBillBusiness.GetSenderList();
            // Appends an entry with an empty code and name. On save, an empty senderid skips the
            // lookup and leaves sendername empty.
            SenderList.Add(new t_bi_otherdata_Model { code = "", name = "" });
            ShowSenderList = BaseHelper.ToObservableCollection<object>(SenderList);

            // Editing an existing bill: the header and each of its rows are run through DeepClone
            // before they are bound here.
            if (master != null && detailList == null)
            {
                PFSellMaster = master.DeepClone();
                if (PFSellMaster.DetailList != null && PFSellMaster.DetailList.Count > 0)
                {
                    foreach (t_pf_sell_detail_Model model in PFSellMaster.DetailList)
                    {
                        PFSellDetailList.Add(model.DeepClone());
                    }
                }
                winTitle = "修改批发销售单";
            }
            else
            {
                // New bill: NewMaster replaces both the header and the row list, so prefilled rows
                // go into the fresh collection.
                NewMaster();
                if (detailList != null && detailList.Count() > 0)
                {
                    // isrr marks a bill that carries a reference bill id; for those, each row's
                    // price is the source line's rrprice instead of the product price.
                    bool isrr = false;
                    if (master != null)
                    {
                        // Customer, salesperson and reference fields are copied only when a master
                        // accompanies the detail list; otherwise the new header keeps its
                        // defaults.
                        PFSellMaster.custid = master.custid;
                        PFSellMaster.custname = master.custname;
                        PFSellMaster.custlinkman = master.custlinkman;
                        PFSellMaster.custtel = master.custtel;
                        PFSellMaster.custadr = master.custadr;
                        PFSellMaster.saleid = master.saleid;
                        PFSellMaster.salename = master.salename;

                        PFSellMaster.refbillid = master.refbillid;
                        PFSellMaster.refbillno = master.refbillno;
                    }
                    if (!string.IsNullOrWhiteSpace(PFSellMaster.refbillid))
                    {
                        isrr = true;
                    }

                    foreach (var model in detailList)
                    {
                        t_bi_product_Model product = model.ProductInfo;
                        // A line without attached ProductInfo is looked up by productid; a line
                        // whose product still cannot be found is dropped with no message.
                        if (product == null)
                            product = productBusiness.QueryProduct(model.productid);
                        if (product != null)
                        {
                            // Price rule shared with AddProduct and importCommand: pfprice1 when
                            // it is set and non-zero, otherwise sellprice. For example, pfprice1
                            // null with sellprice 12.5 gives 12.5, and pfprice1 10 gives 10.
                            decimal price = (product.pfprice1 == 0 || product.pfprice1 == null) ? product.sellprice : (decimal)product.pfprice1;

                            if (isrr)//回收情况下默认价格等于回收价
                            {
                                price = model.rrprice;
                            }

                            // amt is rounded to two places here. otherqty1 of the source line
                            // becomes presentqty and otherqty2 becomes orderedqty.
                            t_pf_sell_detail_Model detailModel = new t_pf_sell_detail_Model()
                            {
                                mbillid = PFSellMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = model.productid,
                                productcode = model.productcode,
                                productname = model.productname,
                                productsize = model.size,
                                productunit = model.unit,
                                producttypeid = model.typeid,
                                price = price,
                                sellprice = model.sellprice,
                                qty = model.qty,
                                amt = Math.Round(price * model.qty, 2),
                                presentqty = model.otherqty1,
                                orderedqty = model.otherqty2,
                                colorid = model.colorid,
                                colorname = model.colorname,
                                sizeid = model.sizeid,
                                sizename = model.sizename
                            };
                            PFSellDetailList.Add(detailModel);
                        }
                    }
                }
            }

            // Runs on every construction path, so currentPage and totalPage are set before any
            // paging command can parse them.
            ShowPage(1);
        }

        /// <summary>
        /// Gives a fresh header stamped with the current user and time, and a fresh row collection.
        /// Replacing the collection instance raises PropertyChanged, so bindings follow the new
        /// list.
        /// </summary>
        private void NewMaster()
        {
            TempMasterID++;
            PFSellMaster = new t_pf_sell_master_Model()
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow()
            };
            PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();
            winTitle = "新增批发销售单";
        }

        #endregion

        #region 公共命令

        private void closeCommand(object obj)
        {
            // Closes without saving; nothing held here is written back.
            BaseClose();
        }

        /// <summary>
        /// Save flow: reject when offline, drop blank rows, validate, stamp and optionally audit a
        /// new bill, recompute amounts and names, save, copy back the bill id and number, and then
        /// print, settle and close.
        /// </summary>
        private void oKCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, (int)CMessageBoxImage.Warning, "");
                return;
            }
            // Placeholder rows from addCommand are removed before CheckSave, so they are neither
            // validated nor saved.
            DeleteEmptyRow();
            if (CheckSave() < 0)
            {
                return;
            }
            // Only a bill not yet stored (id 0) gets shop ids, creator stamps, and the audit
            // prompt; an existing bill keeps its stamps here.
            if (PFSellMaster.id == 0)
            {
                PFSellMaster.spid = CommBusiness.GetSPID();
                PFSellMaster.sid = CommBusiness.GetSID();
                PFSellMaster.bsid = CommBusiness.GetSID();
                PFSellMaster.createid = Program.systemParam.SysUserModel.userid;
                PFSellMaster.createname = Program.systemParam.SysUserModel.name;
                PFSellMaster.createtime = CommBusiness.GetDateTimeNow();
                // The audit prompt appears only when the bill has no signer yet. Answering No
                // saves the bill with its status unchanged.
                if (string.IsNullOrWhiteSpace(PFSellMaster.signid) && CMessageBox.Show("是否审核？", "批发销售单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                {
                    PermissionResult result =
                        CommViewModel.CheckPermission(EnumPermission.PFSellsingle,
                            null, true);
                    // A denied audit permission ends the whole save. The shop and creator stamps
                    // set above stay on the header.
                    if (!result.permission)
                    {
                        return;
                    }

                    PFSellMaster.signid = Program.systemParam.SysUserModel.userid;
                    PFSellMaster.signname = Program.systemParam.SysUserModel.name;
                    PFSellMaster.signtime = CommBusiness.GetDateTimeNow();
                    // Audit fields and status 1 are set before SavePFSell, so the bill is stored
                    // as audited in the same call.
                    PFSellMaster.status = 1;
                }
            }
            foreach (t_pf_sell_detail_Model item in PFSellDetailList)
            {
                // Every row's amount is recomputed because quantity and price may have been edited
                // in the grid. Math.Round on decimals rounds half to even: qty 3 at price 2.335
                // gives 7.005, which becomes 7.00.
                item.amt = Math.Round(item.qty * item.price, 2);
            }

            // When the customer id is in the snapshot, the header takes that record's name,
            // contact, phone and address; an unknown id keeps whatever the header already holds.
            t_customer_info_Model cusmodel = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (cusmodel != null)
            {
                PFSellMaster.custname = cusmodel.name;
                PFSellMaster.custlinkman = cusmodel.linkman;
                PFSellMaster.custtel = cusmodel.mobile;
                PFSellMaster.custadr = cusmodel.address;
            }
            // The bill total is the sum of the rounded row amounts computed just above.
            PFSellMaster.billamt = PFSellDetailList.Sum(c => c.amt);


            //更新销售人员及客户姓名

            PFSellMaster.salename = "";
            // salename is cleared first and then refilled from the snapshot, so a blank or unknown
            // saleid leaves it empty.
            if (!string.IsNullOrWhiteSpace(PFSellMaster.saleid))
            {
                sys_user_Model sys_ur_mode = orgSalesManList.FirstOrDefault(c => c.userid == PFSellMaster.saleid);

                if (sys_ur_mode != null)
                {
                    PFSellMaster.salename = sys_ur_mode.name;
                }
            }

            // Same pattern for the sender: cleared, then filled only when senderid matches a
            // snapshot entry.
            PFSellMaster.sendername = "";
            if (!string.IsNullOrWhiteSpace(PFSellMaster.senderid))
            {
                t_bi_otherdata_Model sender = SenderList.FirstOrDefault(c => c.code == PFSellMaster.senderid);

                if (sender != null)
                {
                    PFSellMaster.sendername = sender.name;
                }
            }

            BusunessResult result1 = shopBillBusiness.SavePFSell(PFSellMaster, PFSellDetailList.ToList());
            // On failure the message is shown and the window stays open, with all header changes
            // made above still in place.
            if (!result1.Success)
            {
                CMessageBox.Show(result1.Message);
                return;
            }
            // The returned header supplies billid and billno. PFSellPay needs billid, and the
            // printed ticket shows billno.
            t_pf_sell_master_Model sellModel = (t_pf_sell_master_Model)result1.Data;
            PFSellMaster.billid = sellModel.billid;
            PFSellMaster.billno = sellModel.billno;
            // The print switch is read back from storage rather than from PrintPT; the print
            // commands keep the two in step.
            var PrintType = DBBusiness.GetBillPFSellParam();
            var startType = string.IsNullOrWhiteSpace(PrintType) ? "1" : PrintType;
            t_pf_sell_master_Model sellMasterModel = new t_pf_sell_master_Model();

            // A ticket is printed only when printing is on and the bill was saved as audited
            // (status 1).
            if (startType == "1" && PFSellMaster.status == 1)
            {
                // result1.Data is cast again; its billno replaces the header's only when it is
                // non-blank.
                sellMasterModel = (t_pf_sell_master_Model)result1.Data;//重新取单号

                if (sellMasterModel != null && !string.IsNullOrWhiteSpace(sellMasterModel.billno))
                {
                    PFSellMaster.billno = sellMasterModel.billno;
                }

                //打印小票
                List<PrnTicketInfo> PrnTickets = new List<PrnTicketInfo>();
                // Ticket lines are built from the header and the full row list; one copy is
                // printed, without the duplicate part.
                PrnTickets = shopBillBusiness.GetBillPFSellPrnInfo(PFSellMaster, PFSellDetailList.ToList());
                if (PrnTickets != null && PrnTickets.Count > 0)
                {
                    PrnSendModel prn = new PrnSendModel();
                    prn.PrnTicketNums = 1;
                    prn.TicketRePrint = false; // 不打印副联
                    PrnModelBusiness.PrnBillBusinessInfo(PrnTickets, Program.sysPrnParam, prn);
                }
            }
            //判读是否审核打开
            if (PFSellMaster.status == 1 && Program.systemParam.OrderSignOpenCustormSetWindowFlag == "1")
            {
                PFSellPay();
            }
            else
            {
                CMessageBox.ShowOK(Constants.SaveSuccessfully);
            }

            // Reached after either branch above, so the window closes even when settlement fails.
            BaseOkClose();
        }

        /// <summary>
        /// Adding products requires a customer first. The picker's checked products go to
        /// AddProduct with quantity 1, a blank row appended after a merge, and merge mode 0.
        /// </summary>
        private void selectProdCommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户");
                return;
            }
            ProductSelect dialog = new ProductSelect(false, "", null);
            if (dialog.ShowDialog() == false)
            {
                return;
            }
            // Products are taken by their IsSelected flag in the picker's list, not by the
            // picker's current row.
            List<t_bi_product_Model> list = ((ProductSelectViewModel)dialog.DataContext).ProductList.ToList().FindAll(c => c.IsSelected);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            AddProduct(list);
        }

        /// <summary>
        /// Adds products or merges them into existing rows. billNterUsetType 3 always adds a new
        /// row, 2 replaces the quantity of a matching row, and any other value adds 1. For example,
        /// with an existing row at qty 4 and inputQty 3, mode 0 gives 5, mode 2 gives 3, and mode 3
        /// adds a second row with qty 3.
        /// </summary>
        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1, bool addRow = true, int billNterUsetType = 0)
        {
            bool tempFlag = false;
            // Removes the previous placeholder row first, so repeated adds do not leave blank rows
            // between products.
            DeleteEmptyRow();
            // 输入条码 扫条码都会走这个方法
            foreach (t_bi_product_Model model in productList)
            {
                List<ProductColorSizeModel> list = null;
                // The color/size dialog appears only when color-size mode is on, the product is
                // flagged for it, and no color or size code is already resolved on the model.
                // Cancelling skips that product only.
                if (CommBusiness.GetColorSizeFlag() == "1" && model.colorsizeflag != 0 && string.IsNullOrWhiteSpace(model.colorcode)
                    && string.IsNullOrWhiteSpace(model.sizecode))
                {
                    { //颜色 尺码
                        t_sale_detail_Model detail = new t_sale_detail_Model() { productid = model.productid };
                        SelectProductColorSize dialog = new SelectProductColorSize(detail, true);
                        if (dialog.ShowDialog() == false)
                        {
                            continue;
                        }
                        list = ((SelectProductColorSizeViewModel)dialog.DataContext).ProductColorSizeList.Where(c => c.IsSelected).ToList();
                    }
                }
                // Without a color/size selection, an existing row matches on productid, colorid
                // and sizeid together.
                if (list == null)//不是颜色尺码
                {
                    //检测商品是否已经存在列表
                    t_pf_sell_detail_Model detailModel = PFSellDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                    if (detailModel == null || billNterUsetType == 3) // 3 求和
                    {
                        //新增一条
                        {
                            // Same price rule as the constructor; amt is left unrounded here and
                            // is rounded when the bill is saved.
                            decimal price = (model.pfprice1 == 0 || model.pfprice1 == null) ? model.sellprice : (decimal)model.pfprice1;
                            PFSellDetailList.Add(new t_pf_sell_detail_Model()
                            {
                                mbillid = PFSellMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = model.productid,
                                productcode = model.barcode,
                                productname = model.name,
                                productsize = model.size,
                                productunit = model.unit,
                                producttypeid = model.typeid,
                                price = price,
                                sellprice = model.sellprice,
                                qty = inputQty,
                                amt = price * inputQty,
                                colorid = model.colorcode,
                                colorname = model.colorname,
                                sizeid = model.sizecode,
                                sizename = model.sizename
                            });
                        }
                    }
                    else
                    {
                        // Marks that an existing row was changed rather than a row added.
                        tempFlag = true;
                        //增加数量
                        if (billNterUsetType == 2)
                        {
                            detailModel.qty = inputQty;
                        }
                        else
                        {
                            // In the default mode the matched row grows by exactly 1 whatever
                            // inputQty is, so a scan of qty 5 on an existing row adds 1.
                            detailModel.qty += 1;
                        }

                        detailModel.amt = Math.Round(detailModel.qty * detailModel.price, 2);
                    }
                }
                else//颜色尺码查询。。。。。不是颜色尺码继续，是颜色尺码结算
                {
                    // tempFlag takes AddColorSizeProduct's return value, replacing any value set
                    // for earlier products in the loop.
                    tempFlag = AddColorSizeProduct(model, list, inputQty, billNterUsetType);
                }
            }
            // After a merge with addRow true, addCommand appends a blank row, pages to the end and
            // focuses the barcode input, and the method returns before selecting the last row or
            // focusing the quantity.
            if (tempFlag)
            {
                if (addRow)
                {
                    addCommand(null);
                    return;
                }
            }
            // Otherwise the last row is selected, the last page is shown, and focus moves to the
            // quantity input.
            SelectedItem = PFSellDetailList.LastOrDefault();
            gotoCurrentPage();
            FocusQty();
        }

        /// <summary>
        /// 添加颜色尺码货品
        /// </summary>
        /// <param name="productModel"></param>
        /// <param name="list"></param>
        private bool AddColorSizeProduct(t_bi_product_Model productModel,
            List<ProductColorSizeModel> list, decimal inputQty = 1, int billNterUsetType = 0)
        {
            // Applies the same add-or-merge rules per chosen color/size entry. The return value
            // reflects only the last entry handled (true if it merged, false if it added), and a
            // null or empty list returns true.
            bool result = false;
            if (list == null || list.Count <= 0)
            {
                return true;
            }
            foreach (var item in list)
            {
                //检测商品是否已经存在列表
                t_pf_sell_detail_Model detail = PFSellDetailList.FirstOrDefault(c => c.productid == productModel.productid
                    && c.colorid == ((t_bi_product_colorsize_list_Model)item).colorcode && c.sizeid == ((t_bi_product_colorsize_list_Model)item).sizecode);
                // Each entry is cast to t_bi_product_colorsize_list_Model to read its codes, so
                // the dialog's list must hold that type or the cast throws.
                if (detail == null || billNterUsetType == 3) // 表示求和
                {
                    //新增一条
                    {
                        decimal price = (productModel.pfprice1 == 0 || productModel.pfprice1 == null) ? productModel.sellprice : (decimal)productModel.pfprice1;
                        PFSellDetailList.Add(new t_pf_sell_detail_Model()
                        {
                            mbillid = PFSellMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = productModel.productid,
                            productcode = productModel.barcode,
                            productname = productModel.name,
                            productsize = productModel.size,
                            productunit = productModel.unit,
                            producttypeid = productModel.typeid,
                            price = price,
                            sellprice = productModel.sellprice,
                            qty = inputQty,
                            amt = price * inputQty,
                            colorid = ((t_bi_product_colorsize_list_Model)item).colorcode,
                            colorname = item.colorname,
                            sizeid = ((t_bi_product_colorsize_list_Model)item).sizecode,
                            sizename = item.sizename

                        });
                        result = false;
                    }
                }
                else
                {
                    result = true;
                    //增加数量
                    if (billNterUsetType == 2)
                    {
                        detail.qty = inputQty;
                    }
                    else
                    {
                        detail.qty += 1;
                    }

                    detail.amt = Math.Round(detail.qty * detail.price, 2);
                }
            }
            return result;
        }

        /// <summary>
        /// 删除所有商品编码为空的行
        /// </summary>
        private void DeleteEmptyRow()
        {
            // Walks backwards so removing a row does not shift the indexes still to be visited. A
            // row goes if either its code or its name is blank.
            for (int i = PFSellDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(PFSellDetailList[i].productcode) || string.IsNullOrWhiteSpace(PFSellDetailList[i].productname))
                {
                    PFSellDetailList.Remove(PFSellDetailList[i]);
                }
            }
        }

        private void deleteCommand(object obj)
        {
            // Deletion works on the rows whose checkbox (IsSelected) is set, not on SelectedItem.
            t_pf_sell_detail_Model m = PFSellDetailList.FirstOrDefault(c => c.IsSelected);
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            if (CMessageBox.Show("是否删除已勾选商品？", "批发销售单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Backwards loop for the same index reason as DeleteEmptyRow.
            for (int i = PFSellDetailList.Count - 1; i >= 0; i--)
            {
                if (PFSellDetailList[i].IsSelected)
                {
                    PFSellDetailList.Remove(PFSellDetailList[i]);
                }
            }
            // After deletion the first row becomes current and page 1 is shown, whatever page was
            // open before.
            if (PFSellDetailList.Count > 0)
            {
                SelectedItem = PFSellDetailList[0];
            }
            else
            {
                SelectedItem = null;
            }
            ShowPage(1);
        }

        /// <summary>
        /// Audit flow: online and permission checks come first, then blank-row cleanup, an
        /// empty-bill confirmation and CheckSave. A bill not yet stored is handed to oKCommand; a
        /// stored bill is saved and then audited.
        /// </summary>
        private void confirmCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, (int)CMessageBoxImage.Warning, "");
                return;
            }
            PermissionResult result =
                CommViewModel.CheckPermission(EnumPermission.PFSellsingle,
                    null, true);
            if (!result.permission)
            {
                return;
            }
            DeleteEmptyRow();
            // Every row may have been a blank one removed just above; the user can still go on
            // with a bill that has no rows.
            if (PFSellDetailList == null || PFSellDetailList.Count <= 0)
            {
                if (CMessageBox.Show("单据无明细，是否继续？", "批发销售单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            if (CheckSave() < 0)
            {
                return;
            }
            if (PFSellMaster.id == 0)
            {
                // oKCommand runs its own cleanup, CheckSave and audit prompt again, then saves and
                // closes the window.
                oKCommand(null);
                return;
            }
            // Declining the audit prompt leaves the stored bill untouched and the window open.
            if (CMessageBox.Show("是否审核？", "批发销售单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Only signid and signname are set here. status becomes 1 once the audit below
            // succeeds, so the print branch then runs.
            PFSellMaster.signid = Program.systemParam.SysUserModel.userid;
            PFSellMaster.signname = Program.systemParam.SysUserModel.name;
            foreach (t_pf_sell_detail_Model item in PFSellDetailList)
            {
                // Amounts are recomputed exactly as in oKCommand: qty times price, rounded half to
                // even to two places.
                item.amt = Math.Round(item.qty * item.price, 2);
            }

            // The header's contact fields are refreshed from the customer snapshot when the id is
            // found there.
            t_customer_info_Model cusmodel = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (cusmodel != null)
            {
                PFSellMaster.custname = cusmodel.name;
                PFSellMaster.custlinkman = cusmodel.linkman;
                PFSellMaster.custtel = cusmodel.mobile;
                PFSellMaster.custadr = cusmodel.address;
            }
            PFSellMaster.billamt = PFSellDetailList.Sum(c => c.amt);

            //更新销售人员及客户姓名

            if (!string.IsNullOrWhiteSpace(PFSellMaster.saleid))
            {
                // Here salename is cleared and refilled only when saleid is non-blank; with a
                // blank saleid the existing salename stays.
                PFSellMaster.salename = "";
                sys_user_Model sys_ur_mode = orgSalesManList.FirstOrDefault(c => c.userid == PFSellMaster.saleid);

                if (sys_ur_mode != null)
                {
                    PFSellMaster.salename = sys_ur_mode.name;
                }
            }

            // Sender name is cleared and then resolved from the snapshot, as in oKCommand.
            PFSellMaster.sendername = "";
            if (!string.IsNullOrWhiteSpace(PFSellMaster.senderid))
            {
                t_bi_otherdata_Model sender = SenderList.FirstOrDefault(c => c.code == PFSellMaster.senderid);

                if (sender != null)
                {
                    PFSellMaster.sendername = sender.name;
                }
            }

            // Saving comes before auditing. If the audit call fails, the saved changes stand, the
            // message is shown, and the window stays open.
            BusunessResult result1 = shopBillBusiness.SavePFSell(PFSellMaster, PFSellDetailList.ToList());
            if (!result1.Success)
            {
                CMessageBox.Show(result1.Message);
                return;
            }

            BusunessResult result2 = shopBillBusiness.AuditPFSell(PFSellMaster.billid);
            if (!result2.Success)
            {
                CMessageBox.Show(result2.Message);
                return;
            }
            PFSellMaster.status = 1;

            // The stored print switch decides the ticket; a blank value counts as "1".
            var PrintType = DBBusiness.GetBillPFSellParam();//1打印 0 取消
            var startType = string.IsNullOrWhiteSpace(PrintType) ? "1" : PrintType;

            t_pf_sell_master_Model sellMasterModel = new t_pf_sell_master_Model();
            if (startType == "1" && PFSellMaster.status == 1) // 后打印单据
            {
                //计费更新小票打印内容
                sellMasterModel = (t_pf_sell_master_Model)result1.Data;//重新取单号
                // The saved header's billno replaces the local one only when it is non-blank.
                if (sellMasterModel != null && !string.IsNullOrWhiteSpace(sellMasterModel.billno))
                {
                    PFSellMaster.billno = sellMasterModel.billno;
                }

                //打印小票
                List<PrnTicketInfo> PrnTickets = new List<PrnTicketInfo>();
                // One ticket copy without the duplicate part, built from the header and the full
                // row list.
                PrnTickets = shopBillBusiness.GetBillPFSellPrnInfo(PFSellMaster, PFSellDetailList.ToList());
                if (PrnTickets != null && PrnTickets.Count > 0)
                {
                    PrnSendModel prn = new PrnSendModel();
                    prn.PrnTicketNums = 1;
                    prn.TicketRePrint = false; // 不打印副联
                    PrnModelBusiness.PrnBillBusinessInfo(PrnTickets, Program.sysPrnParam, prn);
                }
            }


            // Status is 1 at this point, so only the system flag decides between the settlement
            // dialog and a success message.
            if (Program.systemParam.OrderSignOpenCustormSetWindowFlag == "1")
            {
                PFSellPay();
            }
            else
            {
                CMessageBox.ShowOK(Constants.OperSuccessfully);
            }

            // Writes a sync log entry that includes the bill number.
            ComBusinessLayer.BaseBusiness.ClientSynBusiness.SynSysLog("PC入库单", "审核批发销售单 单据号:["
                + PFSellMaster.billno + "]");
            BaseOkClose();
        }

        /// <summary>
        /// Returns -1 at the first failing rule and 1 when all pass. Checks run in order: customer
        /// chosen, no negative quantity, confirmation for the first zero-quantity row only,
        /// quantity, gift quantity and price each at most Constants.MaxPriceNumber, then the batch
        /// rules.
        /// </summary>
        private int CheckSave()
        {
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户");
                return -1;
            }
            var errModel = PFSellDetailList.FirstOrDefault((c) => { return c.qty < 0; });
            if (errModel != null)
            {
                CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "出货数量不能小于0");
                return -1;
            }
            // Only the first zero-quantity row is asked about; once the user accepts it, other
            // zero rows pass without a prompt.
            errModel = PFSellDetailList.FirstOrDefault((c) => { return c.qty == 0; });
            if (errModel != null)
            {
                if (CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "出货数量为0，是否继续", "批发销售单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }
            errModel = PFSellDetailList.FirstOrDefault((c) => { return c.qty > Constants.MaxPriceNumber; });
            if (errModel != null)
            {
                CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "出货数量不能超过" + Constants.MaxPriceNumber);
                return -1;
            }
            errModel = PFSellDetailList.FirstOrDefault((c) => { return c.presentqty > Constants.MaxPriceNumber; });
            if (errModel != null)
            {
                CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "赠送数量不能超过" + Constants.MaxPriceNumber);
                return -1;
            }
            errModel = PFSellDetailList.FirstOrDefault((c) => { return c.price > Constants.MaxPriceNumber; });
            if (errModel != null)
            {
                CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "单价不能超过" + Constants.MaxPriceNumber);
                return -1;
            }

            // Batch rules apply only when batch mode and the date-with-batch setting are both "1".
            if (CommBusiness.BatchFlag == "1" && Program.systemParam.datedatemeanwhile == "1")
            {
                // Fails a row that has a real production date (not null and not DateTime.MinValue)
                // but a blank batch number.
                errModel = PFSellDetailList.FirstOrDefault((c) =>
                {
                    if (c.birthdate.HasValue)
                    {
                        if (!c.birthdate.HasValue || c.birthdate != DateTime.MinValue)
                        {
                            if (string.IsNullOrWhiteSpace(c.batchno))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                });
                if (errModel != null)
                {
                    CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "输入了生产日期，必须输入生产批次");
                    return -1;
                }
                // Fails a row with a batch number but no real production date; for example, a null
                // birthdate with batchno "B1" fails here.
                errModel = PFSellDetailList.FirstOrDefault((c) =>
                {
                    if (c.birthdate.HasValue && c.birthdate != DateTime.MinValue)
                    {
                        return false;
                    }
                    return !string.IsNullOrWhiteSpace(c.batchno);
                });
                if (errModel != null)
                {
                    CMessageBox.Show("商品[" + errModel.productname + "]\r\n" + "输入了生产批次，必须输入生产日期");
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Appends a placeholder row carrying the bill and shop ids, makes it current, pages to it
        /// and focuses the barcode input. If it is never filled, the next DeleteEmptyRow removes
        /// it.
        /// </summary>
        public void addCommand(object obj)
        {
            SelectedItem = new t_pf_sell_detail_Model()
            {
                mbillid = PFSellMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID()
            };
            PFSellDetailList.Add(SelectedItem);
            gotoCurrentPage();
            FocusBarcode();
        }

        private void gotoCurrentPage()
        {
            // Page of the last row, rounding up: 17 rows with Num 8 gives 17/8 = 2 with remainder
            // 1, so page 3. An empty list gives page 0.
            int listCount = PFSellDetailList.Count;
            int page = listCount % Num == 0 ? listCount / Num : listCount / Num + 1;
            ShowPage(page);
        }

        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpcommand(object obj)
        {
            // int.Parse relies on currentPage always having been set by ShowPage; the page never
            // goes below 1 through this command.
            int curr = int.Parse(currentPage);
            if (curr > 1)
            {
                ShowPage(curr - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="obj"></param>
        private void PageDowncommand(object obj)
        {
            // Moves forward only while the current page is below the page count held in totalPage.
            int curr = int.Parse(currentPage);
            if (curr < int.Parse(totalPage))
            {
                ShowPage(curr + 1);
            }
        }

        /// <summary>
        /// 显示指定页
        /// </summary>
        /// <param name="currentSize"></param>
        private void ShowPage(int currentSize)
        {
            //总条数
            int lineCount = PFSellDetailList.Count;

            //总页数
            int pageCount = 0;

            // The page count rounds up as in gotoCurrentPage. The binding takes the first Num*page
            // rows and skips the first Num*(page-1), so page 2 with Num 8 takes rows 9 to 16. Page
            // 0 on an empty list yields an empty page and shows "0" for both the current page and
            // the total.
            if (lineCount % Num == 0)
            {
                //如果不存在余数，则总页数=总条数/每页条数
                pageCount = lineCount / Num;
            }
            else
            {
                //如果存在余数，则总页数=总条数/每页条数+1
                pageCount = (lineCount / Num) + 1;
            }


            //绑定的数据源
            BindPFSellDetailList = BaseHelper.ToObservableCollection<t_pf_sell_detail_Model>(PFSellDetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)));

            //显示共几页
            totalPage = pageCount.ToString();

            //显示当前页
            currentPage = currentSize.ToString();
        }

        /// <summary>
        /// 选择客户
        /// </summary>
        /// <param name="obj"></param>
        private void selectCustomerCommand(object obj)
        {
            // Header fields change only when the dialog returns true with a chosen customer. The
            // salesperson is replaced only when that customer has one, otherwise the current one
            // is kept.
            CustomerSelect dialog = new CustomerSelect();
            if (dialog.ShowDialog() == true)
            {
                var dialogModel = (CustomerSelectViewModel)dialog.DataContext;
                if (dialogModel != null && dialogModel.CurrentCustomer != null)
                {
                    PFSellMaster.custid = dialogModel.CurrentCustomer.custid;
                    PFSellMaster.custname = dialogModel.CurrentCustomer.name;
                    PFSellMaster.custlinkman = dialogModel.CurrentCustomer.linkman;
                    PFSellMaster.custtel = dialogModel.CurrentCustomer.mobile;
                    PFSellMaster.custadr = dialogModel.CurrentCustomer.address;
                    if (!string.IsNullOrWhiteSpace(dialogModel.CurrentCustomer.salesmanid))
                    {
                        PFSellMaster.saleid = dialogModel.CurrentCustomer.salesmanid;
                        PFSellMaster.salename = dialogModel.CurrentCustomer.salesmanname;
                    }
                }
            }
        }

        private void customreLableCbSelectionChangedCommand(object obj)
        {
            // Looks up the custid already written to the header by the combo binding; an id not in
            // the snapshot, or a customer with no salesperson, leaves the salesperson unchanged.
            t_customer_info_Model custMode = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (custMode != null)
            {
                if (!string.IsNullOrWhiteSpace(custMode.salesmanid))
                {
                    PFSellMaster.saleid = custMode.salesmanid;
                    PFSellMaster.salename = custMode.salesmanname;
                }
            }
        }

        /// <summary>
        /// 选择批发订单
        /// </summary>
        private void selectOrderCommand(object obj)
        {
            // Loading an order replaces all current rows and copies the order's customer,
            // salesperson and reference id and number into the header.
            BillPFOrderSelect dialog = new BillPFOrderSelect();
            if (dialog.ShowDialog() == true)
            {
                var dialogModel = (BillPFOrderSelectViewModel)dialog.DataContext;
                if (dialogModel.SelectedPFOrderMaster != null)
                {
                    PFSellDetailList.Clear();

                    PFSellMaster.custid = dialogModel.SelectedPFOrderMaster.custid;
                    PFSellMaster.custname = dialogModel.SelectedPFOrderMaster.custname;
                    PFSellMaster.custlinkman = dialogModel.SelectedPFOrderMaster.custlinkman;
                    PFSellMaster.custtel = dialogModel.SelectedPFOrderMaster.custtel;
                    PFSellMaster.custadr = dialogModel.SelectedPFOrderMaster.custadr;
                    PFSellMaster.saleid = dialogModel.SelectedPFOrderMaster.saleid;
                    PFSellMaster.salename = dialogModel.SelectedPFOrderMaster.salename;
                    PFSellMaster.refbillid = dialogModel.SelectedPFOrderMaster.billid;
                    PFSellMaster.refbillno = dialogModel.SelectedPFOrderMaster.billno;

                    foreach (var detail in dialogModel.SelectedPFOrderMaster.DetailList)
                    {
                        // The quantity to ship is the remaining quantity minus the gift quantity,
                        // floored at 0: remaining 10 and gift 2 give 8, while remaining 1 and gift
                        // 3 give 0.
                        decimal danum = detail.surplusqty - detail.presentqty;
                        if (danum<=0)//需求量小于0按照0输入
                        {
                            danum = 0;
                        }
                        // orderedqty keeps the remaining quantity and presentqty the gift
                        // quantity, while the order's own price is used and the amount is rounded
                        // to two places.
                        PFSellDetailList.Add(new t_pf_sell_detail_Model
                        {
                            mbillid = PFSellMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = detail.productid,
                            productcode = detail.productcode,
                            productname = detail.productname,
                            productsize = detail.productsize,
                            productunit = detail.productunit,
                            colorid = detail.colorid,
                            colorname = detail.colorname,
                            sizeid = detail.sizeid,
                            sizename = detail.sizename,
                            qty = danum,
                            presentqty = detail.presentqty,
                            orderedqty = detail.surplusqty,
                            price = detail.price,
                            amt = Math.Round(danum * detail.price, 2),
                            sellprice = detail.sellprice
                        });
                    }

                    // Shows page 1 of the rebuilt list.
                    ShowPage(1);
                }
            }
        }

        private void PrintClickCommandEvent(object obj)
        {
            // Stores the current PrintPT value; the save and audit paths read this stored value
            // back.
            DBBusiness.RefreshBillPFSellParam(PrintPT);
        }


        /// <summary>
        /// 亲求出单P快捷键
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickKeyCommandEvent(object obj)
        {
            // Flips "1" to "0"; any other value becomes "1". The new value is stored immediately.
            PrintPT = PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshBillPFSellParam(PrintPT);
        }

        private void moreCommand(object ob)
        {
            // Only toggles the popup; the navigation commands close it again.
            popOpen = !popOpen;
        }

        private void firstPageCommand(object obj)
        {
            // Jumps to page 1 and closes the popup.
            ShowPage(1);
            popOpen = false;
        }

        private void endPageCommand(object obj)
        {
            // Guards against a blank page count before parsing it; the popup closes only when the
            // jump happens.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                popOpen = false;
            }
        }

        private void scanCommand(object obj)
        {
            // Scanning requires a customer. ProductScan receives scanFinal as its callback along
            // with the argument 1.
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户");
                return;
            }
            ProductScan scan = new ProductScan(scanFinal, 1);
            scan.ShowDialog();
        }

        private void scanFinal(string code, decimal qty)
        {
            // Blank codes are ignored and the rest are trimmed before the product search.
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();
            t_bi_product_Model model = Program.zmmainVeiwModel.SearchProductByALL(code, false);
            // An unknown code is dropped with no message.
            if (model == null)
            {
                return;
            }
            // The bill input mode comes from a system setting parsed with int.Parse, so a
            // non-numeric value throws here.
            int usetype = int.Parse(Program.systemParam.billNterUse);
            // In mode 0 a duplicate product opens a dialog to choose how to merge: the dialog's
            // usetype then drives AddProduct, and cancelling discards the scan.
            if (usetype == 0)
            {
                //检测商品是否已经存在列表
                t_pf_sell_detail_Model detailModel = PFSellDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                if (detailModel != null)
                {
                    t_bi_product_Model intoModel = new t_bi_product_Model()
                    {
                        barcode = detailModel.productcode,
                        name = detailModel.productname,
                        sizename = detailModel.sizename,
                        colorname = detailModel.colorname
                    };
                    BillProductDupSelect dialog = new BillProductDupSelect(intoModel, detailModel.qty, qty);
                    if (dialog.ShowDialog() == false)
                    {
                        return;
                    }
                    var dialogModel = (BillProductDupSelectViewModel)dialog.DataContext;
                    if (dialogModel != null)
                    {
                        usetype = dialogModel.usetype;
                    }
                }
            }
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(model);
            // addRow is false, so a scan never appends a placeholder row; the scanned quantity and
            // chosen mode go to AddProduct.
            AddProduct(productList, qty, false, usetype);
        }

        private void importCommand(object obj)
        {
            // Whatever file is chosen is parsed as an .xls workbook by HSSFWorkbook; a parse
            // failure lands in the catch block.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Title = "请选择要导入的文件";
            ofd.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Blank rows go before import, so the counts and the final paging cover only real
            // rows.
            DeleteEmptyRow();
            string path = ofd.FileName;
            FileStream fs = null;
            ISheet sheet = null;
            HSSFWorkbook workbook = null;
            try
            {
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                workbook = new HSSFWorkbook(fs);
                if (workbook == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                // Only the first sheet is read.
                sheet = workbook.GetSheetAt(0);
                if (sheet == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }
                int alltotal = 0;
                int ok = 0, no = 0;
                //条码无效
                int erornull = 0;
                //数据为无效
                int errordata = 0;
                // Row 0 is treated as the header and skipped; data runs from row 1 up to and
                // including LastRowNum, and missing rows are passed over.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    // A row is processed when its second cell is absent or non-blank, and skipped
                    // only when that cell exists and is blank.
                    if (row.GetCell(1) == null || !string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                    {
                        t_bi_product_Model product = null;
                        decimal qty = 0;
                        decimal presentqty = 0;
                        string remarks = "";
                        // Columns are counted from the row's first cell: +1 product code, +3
                        // quantity, +4 gift quantity, +5 remark, and the others are ignored. Blank
                        // cells are skipped, so a blank quantity leaves qty at 0.
                        for (int j = row.FirstCellNum; j < row.LastCellNum; j++)
                        {
                            if (row.GetCell(j) == null)
                            {
                                continue;
                            }
                            string value = row.GetCell(j).ToString().Trim();
                            if (string.IsNullOrWhiteSpace(value))
                            {
                                continue;
                            }
                            if (j == row.FirstCellNum + 1)
                            {
                                //商品编码
                                if (CommBusiness.GetColorSizeFlag() == "1")
                                {
                                    // In color-size mode the code is looked up as a color code,
                                    // otherwise as a barcode. A miss counts as an invalid code and
                                    // stops reading that row.
                                    product = productBusiness.QueryProductByColorCode(value);
                                }
                                else
                                {
                                    product = productBusiness.QueryProductByBarCode(value);
                                }
                                if (product == null)
                                {
                                    erornull++;
                                    break;
                                }
                            }
                            else if (j == row.FirstCellNum + 3)
                            {
                                decimal tmp;
                                // TryParse leaves tmp at 0 when the text is not a number, so text
                                // like "abc" counts as invalid data just like 0 or a negative
                                // value.
                                decimal.TryParse(value, out tmp);
                                if (tmp <= 0)
                                {
                                    errordata++;
                                    break;
                                }
                                qty = tmp;
                            }
                            else if (j == row.FirstCellNum + 4)
                            {
                                decimal tmp;
                                decimal.TryParse(value, out tmp);
                                // Gift quantities that are zero, negative or not numeric are left
                                // at 0 without counting an error.
                                if (tmp > 0)
                                {
                                    presentqty = tmp;
                                }
                            }
                            else if (j == row.FirstCellNum + 5)
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                {
                                    remarks = value;
                                }
                            }
                        }
                        // Each valid line adds a new row even when that product is already listed.
                        // amt is left unrounded and is rounded again at save.
                        if (product != null && qty > 0)
                        {
                            decimal price = (product.pfprice1 == 0 || product.pfprice1 == null) ? product.sellprice : (decimal)product.pfprice1;
                            PFSellDetailList.Add(new t_pf_sell_detail_Model()
                            {
                                mbillid = PFSellMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = product.productid,
                                productcode = product.barcode,
                                productname = product.name,
                                productsize = product.size,
                                productunit = product.unit,
                                producttypeid = product.typeid,
                                price = price,
                                sellprice = product.sellprice,
                                qty = qty,
                                amt = price * qty,
                                presentqty = presentqty,
                                colorid = product.colorcode,
                                colorname = product.colorname,
                                sizeid = product.sizecode,
                                sizename = product.sizename,
                                remark = remarks
                            });
                            ok++;
                        }
                        else
                        {
                            // A row that fails, including one whose quantity cell was blank, adds
                            // to the failed count here but to neither specific error count.
                            no++;
                        }
                        // Counts every processed row, so successes plus failures equal this total.
                        alltotal++;
                    }
                }
                // The last row becomes current and the last page is shown before the summary.
                SelectedItem = PFSellDetailList.LastOrDefault();
                gotoCurrentPage();
                string errorMes = "";
                // The message names color codes or barcodes to match the lookup used above.
                if (erornull > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        errorMes += "\r\n  -【" + erornull + "】条色码无效";
                    }
                    else
                    {
                        errorMes += "\r\n  -【" + erornull + "】条商品条码无效";
                    }
                }
                if (errordata > 0)
                {
                    errorMes += "\r\n【" + errordata + "】条数量无效";
                }
                System.Windows.Forms.MessageBox.Show("共处理【" + alltotal + "】条数据\r\n【" + ok + "】条导入成功\r\n【" + no + "】条导入失败" + errorMes);
            }
            catch (Exception e)
            {
                // The full exception text is shown and also logged.
                System.Windows.Forms.MessageBox.Show("销售单单导入失败：" + e.ToString());
                SeviceLayer.Log4NetService.NotesToFile("销售单导入失败：" + e.ToString());
            }
        }

        private void downDemoCommand(object obj)
        {
            string flieName = "";
            // The template file matches the color-size setting.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                flieName = "pfxsColorSize.xls";
            }
            else
            {
                flieName = "pfxs.xls";
            }
            string saveFileName = ExcelService.OpenExportFileDialog("销售单明细导入模板");
            // The template is read from the ImportModel folder under the application directory.
            string name = AppDomain.CurrentDomain.BaseDirectory + @"ImportModel\" + flieName;
            if (!string.IsNullOrWhiteSpace(saveFileName))
            {
                // Copies only when a target name was chosen, overwriting any existing file.
                File.Copy(name, saveFileName, true);
            }
        }

        #endregion

        #region 选择批次

        private void selectBatchNoCommand(object obj)
        {
            // Receives the grid row as its parameter and makes it current before opening the batch
            // dialog.
            if (obj == null)
            {
                return;
            }
            t_pf_sell_detail_Model detailModel = (t_pf_sell_detail_Model)obj;
            if (detailModel == null)
            {
                return;
            }
            SelectedItem = detailModel;
            // A row without a product cannot have batches chosen; the user is told to pick a
            // product first.
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                CMessageBox.Show("请先选择商品");
                return;
            }
            BatchNoSelect dialog = new BatchNoSelect(SelectedItem.productid, null);
            if (dialog.ShowDialog() == false)
            {
                return;
            }
            BatchNoSelectViewModel viewModel = (BatchNoSelectViewModel)dialog.DataContext;
            if (viewModel.CurrentBatchTotalModel != null)
            {
                // A chosen batch replaces the row's batch number; both dates are cleared first, so
                // a date the batch lacks ends up null rather than keeping the old value.
                SelectedItem.batchno = viewModel.CurrentBatchTotalModel.batchno;
                SelectedItem.birthdate = null;
                SelectedItem.validdate = null;
                if (viewModel.CurrentBatchTotalModel.birthdate.HasValue)
                {
                    SelectedItem.birthdate = viewModel.CurrentBatchTotalModel.birthdate.Value;
                }
                if (viewModel.CurrentBatchTotalModel.validdate.HasValue)
                {
                    SelectedItem.validdate = viewModel.CurrentBatchTotalModel.validdate.Value;
                }
            }
        }

        private void updateValidDateCommand(object obj)
        {
            // Recomputes the valid date of the grid row passed in, after its production date was
            // edited.
            if (obj == null)
            {
                return;
            }
            t_pf_sell_detail_Model detailModel = (t_pf_sell_detail_Model)obj;
            if (detailModel == null)
            {
                return;
            }
            SelectedItem = detailModel;
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                return;
            }
            // The valid date starts equal to the production date, so a null production date yields
            // a null valid date.
            SelectedItem.validdate = SelectedItem.birthdate;
            if (!string.IsNullOrWhiteSpace(SelectedItem.productid) && SelectedItem.birthdate != null)
            {
                t_bi_product_Model product = productBusiness.QueryProduct(SelectedItem.productid);
                // When the product has a positive shelf life in days, the valid date becomes the
                // production date plus that many days, for example 30 days later when validday is
                // 30.
                if (product != null && product.validday != null && product.validday > 0)
                {
                    SelectedItem.validdate = SelectedItem.birthdate.Value.AddDays((double)product.validday.Value);
                }
            }
        }

        #endregion

        /// <summary>
        /// 批发销售结算
        /// </summary>
        private void PFSellPay()
        {
            // Fetches the settlement data for the saved bill id; both save paths call this only
            // after copying the saved billid back into the header.
            BusunessResult result = shopBillBusiness.FindPFSaleSettlement(PFSellMaster.billid);

            if (!result.Success)
            {
                CMessageBox.Show("结算失败:" + result.Message);
                return;
            }

            // result.Data must be a Dictionary<object, object>. Dictionary.Add throws
            // ArgumentException if it already holds a "billid" or "billno" key.
            var dic = (System.Collections.Generic.Dictionary<object, object>)result.Data;

            dic.Add(@"billid", PFSellMaster.billid);

            dic.Add(@"billno", PFSellMaster.billno);

            BillPFSellPay Billsell = new BillPFSellPay(dic);

            // The settlement dialog is modal; the caller closes this window only after it returns.
            Billsell.ShowDialog();
        }
    }
}
