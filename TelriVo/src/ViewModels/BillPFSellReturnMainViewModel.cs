/*
 * A view model for a dialog that creates or edits a wholesale sales return bill: a header
 * (PFSellMaster), its detail rows (PFSellDetailList), and an eight-row page (BindPFSellDetailList)
 * for display. The constructor chooses one of three starting states: editing an existing bill,
 * starting blank, or starting pre-filled from given detail rows. Rows come in through product
 * selection, barcode scanning, spreadsheet import or copying an earlier wholesale bill. Every row
 * change is followed by a page rebuild through ShowPage or gotoCurrentPage. Saving and auditing
 * both drop blank rows, validate through CheckSave, fill in derived names and totals, call the
 * bill business layer, then may print, open settlement and close.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
namespace TelriVo.ViewModels
{
    /// <summary>
    /// Commands are wired to private handlers in the constructor. PFSellDetailList is the working
    /// set of rows, and every save, check and merge reads it. BindPFSellDetailList is only ever
    /// rebuilt from it by ShowPage.
    /// </summary>
    public class BillPFSellReturnMainViewModel : BaseViewModel
    {
        private string m_winTitle;
        public string winTitle
        {
            get { return m_winTitle; }
            set { m_winTitle = value; RaisePropertyChanged("winTitle"); }
        }
        private t_pf_sell_master_Model m_PFSellMaster;
        public t_pf_sell_master_Model PFSellMaster
        {
            get { return m_PFSellMaster; }
            set { m_PFSellMaster = value; RaisePropertyChanged("PFSellMaster"); }
        }
        /// <summary>
        /// These are the full detail rows of the bill. AddProduct, the import, the scan path and
        /// selectPFSellCommand all add to this list, and saving sends it as a plain list.
        /// </summary>
        private ObservableCollection<t_pf_sell_detail_Model> m_PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();
        public ObservableCollection<t_pf_sell_detail_Model> PFSellDetailList
        {
            get { return m_PFSellDetailList; }
            set { m_PFSellDetailList = value; RaisePropertyChanged("PFSellDetailList"); }
        }
        /// <summary>
        /// This holds only the rows of the current page. It is reassigned by ShowPage and never
        /// edited directly, so a row added to PFSellDetailList is not shown until a page rebuild
        /// runs.
        /// </summary>
        private ObservableCollection<t_pf_sell_detail_Model> m_BindPFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();
        public ObservableCollection<t_pf_sell_detail_Model> BindPFSellDetailList
        {
            get { return m_BindPFSellDetailList; }
            set { m_BindPFSellDetailList = value; RaisePropertyChanged("BindPFSellDetailList"); }
        }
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
        /// Both paging values are kept as strings. PageUpcommand and PageDowncommand parse them
        /// back with int.Parse, which works because ShowPage always writes them from integers, and
        /// the constructor calls ShowPage before any command can run.
        /// </summary>
        private string m_currentPage;
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; RaisePropertyChanged("currentPage"); }
        }
        private string m_totalPage;
        public virtual string totalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; RaisePropertyChanged("totalPage"); }
        }
        /// <summary>
        /// This is filled once in the constructor from CustomerList, which is the same list
        /// oKCommand and confirmCommand search to refresh the customer name, link man, phone and
        /// address.
        /// </summary>
        private ObservableCollection<object> m_ShowCustList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowCustList
        {
            get { return m_ShowCustList; }
            set { m_ShowCustList = value; RaisePropertyChanged("ShowCustList"); }
        }
        /// <summary>
        /// This is loaded from the stored parameter in the constructor. The current value is
        /// written back to that parameter after every successful save or audit, whether or not a
        /// ticket was actually printed.
        /// </summary>
        private bool m_PrintFlag;
        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            set { m_PrintFlag = value; RaisePropertyChanged("PrintFlag"); }
        }
        private ObservableCollection<object> m_SalesManList = new ObservableCollection<object>();
        public ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            set { m_SalesManList = value; RaisePropertyChanged("SalesManList"); }
        }
        //点赠自动弹出框
        private bool m_popOpen;
        public bool popOpen
        {
            get { return m_popOpen; }
            set { m_popOpen = value; RaisePropertyChanged("popOpen"); }
        }
        private ObservableCollection<object> m_ShowSenderList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowSenderList
        {
            get { return m_ShowSenderList; }
            set { m_ShowSenderList = value; RaisePropertyChanged("ShowSenderList"); }
        }

        public Models.Commands.DelegateCommand OKCommand { get; set; }
        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        public Models.Commands.DelegateCommand SelectProdCommand { get; set; }
        public Models.Commands.DelegateCommand DeleteCommand { get; set; }
        public Models.Commands.DelegateCommand ConfirmCommand { get; set; }
        public Models.Commands.DelegateCommand ApplyReplenishCommand { get; set; }
        public Models.Commands.DelegateCommand PageUpCommand { get; set; }
        public Models.Commands.DelegateCommand PageDownCommand { get; set; }
        public Models.Commands.DelegateCommand SelectCustomerCommand { get; set; }
        public Models.Commands.DelegateCommand SelectPFSellCommand { get; set; }
        public Models.Commands.DelegateCommand PrintClickCommand { get; set; }
        public Models.Commands.DelegateCommand PrintClickKeyCommand { get; set; }
        public Models.Commands.DelegateCommand MoreCommand { get; set; }
        public Models.Commands.DelegateCommand FirstPageCommand { get; set; }
        public Models.Commands.DelegateCommand EndPageCommand { get; set; }
        public Models.Commands.DelegateCommand ScanCommand { get; set; }
        public Models.Commands.DelegateCommand ImportCommand { get; set; }
        public Models.Commands.DelegateCommand DownDemoCommand { get; set; }
        public Models.Commands.DelegateCommand SelectBatchNoCommand { get; set; }
        public Models.Commands.DelegateCommand UpdateValidDateCommand { get; set; }
        public Models.Commands.DelegateCommand CustomreLableCbSelectionChangedCommand { get; set; }
        /// <summary>
        /// Salesmen are loaded once at construction. Save and audit look up salename from this list
        /// by saleid instead of trusting the name already on the master.
        /// </summary>
        List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();
        /// <summary>
        /// Num is the number of rows per page. ShowPage, gotoCurrentPage and the page count all
        /// divide by it; for example, 17 rows with Num 8 give 3 pages.
        /// </summary>
        public int Num = 8;
        /// <summary>
        /// This parameter is read in the constructor with a default of "0", and its value field is
        /// overwritten and stored after each successful save or audit.
        /// </summary>
        t_bi_parameter_Model PrintFlagParam;
        int TempMasterID;//用于标示新增的空单据
        /// <summary>
        /// These two delegates come from the view. AddProduct calls FocusQty after adding rows, and
        /// addCommand calls FocusBarcode after inserting a blank row, so both must be non-null
        /// before those paths run.
        /// </summary>
        public Focus FocusBarcode;
        public Focus FocusQty;
        List<t_customer_info_Model> CustomerList = new List<t_customer_info_Model>();
        /// <summary>
        /// Sender codes are matched against PFSellMaster.senderid to store sendername on save. The
        /// constructor appends one entry with an empty code and name.
        /// </summary>
        List<t_bi_otherdata_Model> SenderList = new List<t_bi_otherdata_Model>();

        /// <summary>
        /// The master and detailList arguments together choose the mode. A master with a null
        /// detailList means edit. Anything else starts a new bill, pre-filled from detailList when
        /// it has rows, with the customer, salesman and reference bill copied from master when
        /// master is given.
        /// </summary>
        public BillPFSellReturnMainViewModel(Action closeAction, Action OkcloseAction, t_pf_sell_master_Model master, Focus barcodFocus, Focus qtyFocus, List<t_sale_detail_Model> detailList)
        {
            OKCommand = new Models.Commands.DelegateCommand(this.oKCommand);
            CloseCommand = new Models.Commands.DelegateCommand(this.closeCommand);
            SelectProdCommand = new Models.Commands.DelegateCommand(this.selectProdCommand);
            DeleteCommand = new Models.Commands.DelegateCommand(this.deleteCommand);
            ConfirmCommand = new Models.Commands.DelegateCommand(this.confirmCommand);
            PageUpCommand = new Models.Commands.DelegateCommand(this.PageUpcommand);
            PageDownCommand = new Models.Commands.DelegateCommand(this.PageDowncommand);
            SelectCustomerCommand = new Models.Commands.DelegateCommand(this.selectCustomerCommand);
            SelectPFSellCommand = new Models.Commands.DelegateCommand(this.selectPFSellCommand);
            PrintClickCommand = new Models.Commands.DelegateCommand(this.PrintClickCommandEvent);
            PrintClickKeyCommand = new Models.Commands.DelegateCommand(this.PrintClickKeyCommandEvent);
            MoreCommand = new Models.Commands.DelegateCommand(this.moreCommand);
            FirstPageCommand = new Models.Commands.DelegateCommand(this.firstPageCommand);
            EndPageCommand = new Models.Commands.DelegateCommand(this.endPageCommand);
            ScanCommand = new Models.Commands.DelegateCommand(this.scanCommand);
            ImportCommand = new Models.Commands.DelegateCommand(this.importCommand);
            DownDemoCommand = new Models.Commands.DelegateCommand(this.downDemoCommand);
            SelectBatchNoCommand = new Models.Commands.DelegateCommand(this.selectBatchNoCommand);
            UpdateValidDateCommand = new Models.Commands.DelegateCommand(this.updateValidDateCommand);
            ApplyReplenishCommand = new Models.Commands.DelegateCommand(obj => new BillShopApplyReplenish().ShowDialog());
            CustomreLableCbSelectionChangedCommand = new Models.Commands.DelegateCommand(this.customreLableCbSelectionChangedCommand);
            // This reads the print-after-save preference, defaulting to "0". Only the exact value
            // "1" turns PrintFlag on.
            PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.BillPFReturnPrintFlag, "0");
            this.PrintFlag = PrintFlagParam.value=="1" ? true : false;

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            FocusBarcode = barcodFocus;
            FocusQty = qtyFocus;

            // The customer, salesman and sender lists are loaded before the bill is set up. Later
            // lookups in oKCommand, confirmCommand and customreLableCbSelectionChangedCommand
            // search only these snapshots.
            CustomerList = productBusiness.GetCustomerList("");
            ShowCustList = BaseHelper.ToObservableCollection<object>(CustomerList);
            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            SalesManList = BaseHelper.ToObservableCollection<object>(orgSalesManList);
            //	常用发货方式用于组合第一个空值
            SenderList = shopBillBusiness.GetSenderList();
            // The blank entry has an empty code. Saving only searches SenderList when senderid is
            // non-blank, so choosing this entry leaves sendername as "".
            SenderList.Add(new t_bi_otherdata_Model { code = "", name = "" });
            ShowSenderList = BaseHelper.ToObservableCollection<object>(SenderList);
            // In edit mode the master and each existing detail row go through DeepClone before
            // being held, and the window title shows the edit wording.
            if (master != null && detailList == null)
            {
                PFSellMaster = master.DeepClone();
                //修改零售单
                if (PFSellMaster.DetailList != null && PFSellMaster.DetailList.Count > 0)
                {
                    foreach (var m in PFSellMaster.DetailList)
                    {
                        PFSellDetailList.Add(m.DeepClone());
                    }
                }
                winTitle = "修改批发退货单";
            }
            else
            {
                // NewMaster replaces PFSellDetailList with an empty collection. The rows from
                // detailList are therefore added to that new list, and the header fields copied
                // next land on the new master.
                NewMaster();
                if (detailList != null && detailList.Count() > 0)
                {
                    bool samecustflag = false;
                    if (master != null)
                    {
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
                    // refbillid can only be non-blank here if it came from master, because
                    // NewMaster does not set it. When it is set, each row takes its price from the
                    // source row's rrprice instead of the product's wholesale price.
                    if (!string.IsNullOrWhiteSpace(PFSellMaster.refbillid))
                    {
                        samecustflag= true;
                    }
                    foreach (var t in detailList)
                    {
                        // A row without attached ProductInfo is looked up by productid. If that
                        // lookup also returns null, the row is skipped.
                        t_bi_product_Model product = t.ProductInfo;
                        if (product == null)
                        {
                            product = productBusiness.QueryProduct(t.productid);
                        }
                        if (product != null)
                        {
                            // When pfprice1 is null or 0 the retail sellprice is used; otherwise
                            // pfprice1 is used. For example, pfprice1 null with sellprice 12.5
                            // gives 12.5, and pfprice1 10 gives 10.
                            decimal dPrice = (product.pfprice1 == 0 || product.pfprice1 == null) ? product.sellprice : product.pfprice1.Value;
                            if (samecustflag)
                            {
                                dPrice = t.rrprice;
                            }
                            // Quantities come from the source row: otherqty1 becomes presentqty
                            // and otherqty2 becomes orderedqty. The amount is rounded to two
                            // places.
                            t_pf_sell_detail_Model detail = new t_pf_sell_detail_Model
                            {
                                mbillid = PFSellMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = t.productid,
                                productcode = t.productcode,
                                productname = t.productname,
                                productsize = t.size,
                                productunit = t.unit,
                                producttypeid = t.typeid,
                                price = dPrice,
                                sellprice = t.sellprice,
                                qty = t.qty,
                                amt = Math.Round(dPrice * t.qty, 2),
                                presentqty = t.otherqty1,
                                orderedqty = t.otherqty2,
                                colorid = t.colorid,
                                colorname = t.colorname,
                                sizeid = t.sizeid,
                                sizename = t.sizename
                            };
                            PFSellDetailList.Add(detail);
                        }
                    }
                }
            }

            ShowPage(1);
        }
        /// <summary>
        /// This starts an empty bill stamped with the current user and time. id is left at its
        /// default, which oKCommand and confirmCommand treat as the sign of a bill that has not
        /// been saved yet.
        /// </summary>
        private void NewMaster()
        {
            TempMasterID++;
            PFSellMaster = new t_pf_sell_master_Model
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow(),
            };

            PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();
            winTitle = "新增批发退货单";
        }
        private void closeCommand(object obj)
        {
            BaseClose();
        }
        /// <summary>
        /// The save path. It works only online, removes blank rows, validates, and stamps creator
        /// and shop ids on unsaved bills. It can also audit immediately, recomputes amounts and
        /// names, then saves. On failure it shows the message and leaves the window open.
        /// </summary>
        private void oKCommand(object obj)
        {
            if (false == Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            // Blank rows left by addCommand are removed before validation, so CheckSave never
            // complains about a placeholder row.
            DeleteEmptyRow();
            if (CheckSave() < 0) { return; }
            // The id check picks out a bill that has never been saved. Existing bills keep their
            // original creator fields and status.
            if (PFSellMaster.id == 0)
            {
                //	只有是新单的时候保存会带创建时间、创建人等信息
                PFSellMaster.spid = CommBusiness.GetSPID();
                PFSellMaster.sid = CommBusiness.GetSID();
                PFSellMaster.bsid = CommBusiness.GetSID();
                PFSellMaster.createid = Program.systemParam.SysUserModel.userid;
                PFSellMaster.createname = Program.systemParam.SysUserModel.name;
                PFSellMaster.createtime = CommBusiness.GetDateTimeNow();
                // The audit question appears only when no signer is set yet. Answering Yes sets
                // status to 1, and only a bill with status 1 is printed or sent to settlement
                // below.
                if (string.IsNullOrWhiteSpace(PFSellMaster.signid)){
                    var result = CMessageBox.Show("是否审核？", "批发退货单", CMessageBoxButton.YesNO);
                    if (result == CMessageBoxResult.Yes)
                    {
                        PFSellMaster.signid = Program.systemParam.SysUserModel.userid;
                        PFSellMaster.signname = Program.systemParam.SysUserModel.name;
                        PFSellMaster.signtime = CommBusiness.GetDateTimeNow();
                        PFSellMaster.status = 1;
                    }
                }
            }
            // All amounts are recomputed with Math.Round, which on decimal rounds halves to even;
            // for example, qty 3 at price 2.335 gives 7.005, which rounds to 7.00. Rows added by
            // AddProduct or the import carry unrounded amounts until this point.
            foreach (var t in PFSellDetailList)
            {
                t.amt = Math.Round(t.qty * t.price, 2);
            }
            // When the customer is not found in CustomerList, the name, link man, phone and
            // address already on the master are kept as they are.
            var Customer = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (Customer != null)
            {
                PFSellMaster.custname = Customer.name;
                PFSellMaster.custlinkman = Customer.linkman;
                PFSellMaster.custtel = Customer.mobile;
                PFSellMaster.custadr = Customer.address;
            }
            // The bill total is the sum of the rounded row amounts computed just above.
            PFSellMaster.billamt = PFSellDetailList.Sum(c => c.amt);
            //销售员
            PFSellMaster.salename = "";
            // salename is cleared first, so a saleid that does not match orgSalesManList, or a
            // blank saleid, is saved with an empty name.
            if (!string.IsNullOrWhiteSpace(PFSellMaster.saleid))
            {
                var saleman = orgSalesManList.FirstOrDefault(c => c.userid == PFSellMaster.saleid);
                if (saleman != null)
                {
                    PFSellMaster.salename = saleman.name;
                }
            }
            PFSellMaster.sendername = "";
            if (!string.IsNullOrWhiteSpace(PFSellMaster.senderid))
            {
                //	PFSellMaster.sendername这个值是用于保存，当前发货方式的名称的，而不是用于控制
                //	NW的发货方式是索引，必须赋回具体的值
                var sender = SenderList.FirstOrDefault(c => c.code == PFSellMaster.senderid);
                if (sender != null)
                {
                    PFSellMaster.sendername = sender.name;
                }
            }

            // The business layer receives the master and a list copy of the rows. On success, its
            // Data is expected to be a t_pf_sell_master_Model carrying the assigned billid and
            // billno.
            BusunessResult result_Save = shopBillBusiness.SavePFSellReturn(PFSellMaster, PFSellDetailList.ToList());
            if (result_Save.Success == false)
            {
                CMessageBox.Show(result_Save.Message, CMessageBoxButton.OK, "");
            }
            else
            {
                // The assigned billid and billno are copied back before printing and settlement,
                // because PFSellPay and the ticket builder read them from PFSellMaster.
                var master = (t_pf_sell_master_Model)result_Save.Data;
                PFSellMaster.billid = master.billid;
                PFSellMaster.billno = master.billno;

                #region 打印
                t_pf_sell_master_Model returnMaster = new t_pf_sell_master_Model();
                // Printing happens only when the flag is on and the bill is audited (status 1). A
                // non-blank billno from the result overrides the current one, and one ticket is
                // sent with reprint off.
                if (PrintFlag == true && PFSellMaster.status == 1)
                {
                    returnMaster= (t_pf_sell_master_Model)result_Save.Data;
                    if (returnMaster != null && !string.IsNullOrWhiteSpace(returnMaster.billno))
                    {
                        PFSellMaster.billno = returnMaster.billno;
                    }
                    List<PrnTicketInfo> ticketList = new List<PrnTicketInfo>();
                    ticketList = shopBillBusiness.GetBillPFReturnPrnInfo(PFSellMaster, PFSellDetailList.ToList());
                    if (ticketList != null && ticketList.Count > 0)
                    {
                        PrnSendModel prnSendModel = new PrnSendModel();
                        prnSendModel.PrnTicketNums = 1;
                        prnSendModel.TicketRePrint = false;
                        PrnModelBusiness.PrnBillBusinessInfo(ticketList, Program.sysPrnParam, prnSendModel);
                    }
                }
                // 保存打印设置
                PrintFlagParam.value = PrintFlag == true ? "1" : "0";
                // The current PrintFlag is stored even when nothing was printed, so toggling it
                // and saving remembers the choice.
                DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);
                #endregion
                // An audited bill opens the settlement window when the system flag is "1";
                // otherwise a plain success message is shown. The dialog closes with the OK action
                // in both cases.
                if (PFSellMaster.status == 1 && Program.systemParam.OrderSignOpenCustormSetWindowFlag == "1")
                {
                    PFSellPay();
                }
                else
                {
                    CMessageBox.ShowOK(Constants.SaveSuccessfully, "");
                }
                BaseOkClose();
            }
        }
        /// <summary>
        /// A customer must be chosen before products can be added. Closing the product picker with
        /// false, or ticking nothing, adds no rows.
        /// </summary>
        private void selectProdCommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户", CMessageBoxButton.OK, "");
                return;
            }
            ProductSelect productSelect = new ProductSelect(false, "", null);
            var selectResult = productSelect.ShowDialog();
            if (selectResult.HasValue && selectResult == false)
            {
                return;
            }
            var productSelectModel = (ProductSelectViewModel)productSelect.DataContext;
            var productSelectedList = productSelectModel.ProductList.ToList().FindAll(c => c.IsSelected == true);
            if (productSelectedList == null || productSelectedList.Count <= 0)
            {
                return;
            }
            AddProduct(productSelectedList, 1);
        }
        #region 添加商品
        //addRow	按条码 以及共享库存的时候  都默认增加一行
        //billNterUsetType==0	合并；1	新增加行；2，数量叠加；3，不设置（就是新增加行）
        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1,bool addRow = true, int billNterUsetType = 0)
        {
            // flag records whether a product matched an existing row instead of adding one. When
            // it ends true and addRow is true, a blank row is appended for the next entry, and the
            // usual selection and quantity focus are skipped.
            bool flag = false;
            DeleteEmptyRow();
            foreach (t_bi_product_Model model in productList)
            {
                List<ProductColorSizeModel> colorSizeList = null;
                //彩码商品，且商品没有明确是否彩码时，需要弹出色码选择窗口
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    // The colour and size picker opens only when colour-size mode is on, the
                    // product has a colour-size flag, and no specific colour or size code is
                    // attached. Cancelling skips that product but continues with the rest.
                    if (model.colorsizeflag != 0 && string.IsNullOrWhiteSpace(model.colorcode) && string.IsNullOrWhiteSpace(model.sizecode))
                    {
                        var productModel = new t_sale_detail_Model() { productid = model.productid };
                        SelectProductColorSize selectProductColorSize = new SelectProductColorSize(productModel, true);
                        var colorSizeResult = selectProductColorSize.ShowDialog();
                        if (colorSizeResult.HasValue && colorSizeResult == false)
                        {
                            continue;
                        }
                        else
                        {
                            var colorSizeModel = (SelectProductColorSizeViewModel)selectProductColorSize.DataContext;
                            colorSizeList = colorSizeModel.ProductColorSizeList.Where(c => c.IsSelected == true).ToList();
                        }
                    }
                }
                // A row counts as a match when productid, colorid and sizeid are all equal to the
                // product's values. Type 3 always adds a new row even when a match exists.
                if (colorSizeList == null)
                {
                    var detail = PFSellDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                    if (detail == null || billNterUsetType == 3)//3 不设置
                    {
                        // The price rule is the same as in the constructor: pfprice1 is used
                        // unless it is null or 0, in which case sellprice is used. The amount here
                        // is not rounded until saving recomputes it.
                        decimal dPrice = (model.pfprice1 == 0 || model.pfprice1 == null) ? model.sellprice : model.pfprice1.Value;
                        PFSellDetailList.Add(new t_pf_sell_detail_Model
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
                            price = dPrice,
                            sellprice = model.sellprice,
                            qty = inputQty,
                            amt = dPrice * inputQty,
                            colorid = model.colorcode,
                            colorname = model.colorname,
                            sizeid = model.sizecode,
                            sizename = model.sizename
                        });
                    }
                    else
                    {
                        // On a match, type 2 replaces the quantity with inputQty, while types 0
                        // and 1 add exactly 1 regardless of inputQty. For example, an existing qty
                        // of 4 with inputQty 3 becomes 3 under type 2 and 5 under type 0. Any
                        // other type only re-rounds the amount.
                        flag = true;
                        if (billNterUsetType == 2)//数量叠加
                        {
                            detail.qty = inputQty;
                        }
                        else if (billNterUsetType == 0 || billNterUsetType == 1)//合并或者增加行 +1
                        {
                            detail.qty = detail.qty + 1;
                        }
                        detail.amt = Math.Round(detail.qty * detail.price, 2);
                    }
                }
                else
                {
                    // flag is overwritten with the colour-size result rather than combined with
                    // it, so the last processed product decides whether a blank row is appended.
                    flag=AddColorSizeProduct(model, colorSizeList, inputQty, billNterUsetType); ;
                }
            }
            // The blank-row path returns through addCommand, which selects the new blank row,
            // moves to the last page and focuses the barcode field.
            if (flag == true)
            {
                if (addRow == true)
                {
                    addCommand(null);
                    return;
                }
            }
            // Otherwise the last row is selected, the view jumps to the page holding it, and the
            // quantity field is focused.
            SelectedItem = PFSellDetailList.LastOrDefault();
            gotoCurrentPage();
            FocusQty();
        }
        /// <summary>
        /// This adds one row per chosen colour and size, using the same matching and
        /// billNterUsetType rules as AddProduct. The return value reflects only the last entry in
        /// the list: true if it merged into an existing row, false if it added a new one.
        /// </summary>
        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 1,int billNterUsetType=0)
        {
            bool flag = false;
            // An empty or null list returns true, which makes AddProduct append a blank row when
            // addRow is set.
            if (list == null || list.Count <= 0)
            {
                return true;
            }
            foreach (var item in list)
            {
                var detail = PFSellDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);
                if (detail == null || billNterUsetType == 3)
                {
                    decimal dPrice = (productModel.pfprice1 == 0 || productModel.pfprice1 == null) ? productModel.sellprice : productModel.pfprice1.Value;
                    PFSellDetailList.Add(new t_pf_sell_detail_Model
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
                        price = dPrice,
                        sellprice = productModel.sellprice,
                        qty = inputQty,
                        amt = dPrice * inputQty,
                        colorid = item.colorcode,
                        colorname = item.colorname,
                        sizeid = item.sizecode,
                        sizename = item.sizename
                    });
                    flag = false;
                }
                else
                {
                    flag = true;
                    if (billNterUsetType == 2)//数量叠加
                    {
                        detail.qty = inputQty;
                    }
                    else if (billNterUsetType == 0 || billNterUsetType == 1)//合并或者增加行 +1
                    {
                        detail.qty = detail.qty + 1;
                    }
                    detail.amt = Math.Round(detail.qty * detail.price, 2);
                }
            }
            return flag;
        }
        #endregion
        /// <summary>
        /// A row is treated as empty when its code or name is blank, which covers the placeholders
        /// created by addCommand.
        /// </summary>
        private void DeleteEmptyRow()
        {
            //反向移除
            for (var i = PFSellDetailList.Count - 1; i >= 0; i--)
            {
                if (String.IsNullOrWhiteSpace(PFSellDetailList[i].productcode) || String.IsNullOrWhiteSpace(PFSellDetailList[i].productname))
                {
                    PFSellDetailList.Remove(PFSellDetailList[i]);
                }
            }
        }
        /// <summary>
        /// Deletion works on the row checkboxes (IsSelected), not on SelectedItem. After
        /// confirmation, every ticked row is removed, the first remaining row is selected, and the
        /// view returns to page 1.
        /// </summary>
        private void deleteCommand(object obj)
        {
            var selectItem = PFSellDetailList.FirstOrDefault(c => c.IsSelected == true);
            if (selectItem == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst, CMessageBoxButton.OK, "");
                return;
            }
            var result = CMessageBox.Show("是否删除已勾选商品？", "批发退货单", CMessageBoxButton.YesNO);
            if (result != CMessageBoxResult.Yes)
            {
                return;
            }
            for (var i = PFSellDetailList.Count - 1; i >= 0; i--)
            {
                if (PFSellDetailList[i].IsSelected == true)
                {
                    PFSellDetailList.Remove(PFSellDetailList[i]);
                }
            }
            if (PFSellDetailList.Count > 0)
            { SelectedItem = PFSellDetailList[0]; }
            else
            {
                SelectedItem = null;
            }
            ShowPage(1);
        }
        /// <summary>
        /// The audit path. New bills are passed to oKCommand, which asks the audit question itself.
        /// Existing bills are confirmed, recomputed, saved and then audited by billid. An audit
        /// failure after a successful save leaves the saved bill unaudited and the window open.
        /// </summary>
        private void confirmCommand(object obj)
        {
            if (false == Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            DeleteEmptyRow();
            // An empty bill may still be audited if the user agrees. This question comes before
            // CheckSave, so the customer check still applies afterwards.
            if (PFSellDetailList == null || PFSellDetailList.Count <= 0)
            {
                var result = CMessageBox.Show("单据无明细，是否继续？", "批发退货单", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            if (CheckSave() < 0) { return; }
            // For an unsaved bill, control goes to oKCommand, which removes blank rows and runs
            // CheckSave a second time, so any zero-quantity question is asked again.
            if (PFSellMaster.id == 0)//审核
            {
                //	只有是新单的时候保存会带创建时间、创建人等信息
                oKCommand(null);
                return;
            }
            else
            {
                var result = CMessageBox.Show("是否审核？", "批发退货单", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                {
                    return;
                }

            }
            // Only signid and signname are set here. status is set to 1 only after
            // AuditPFSellReturn succeeds.
            PFSellMaster.signid = Program.systemParam.SysUserModel.userid;
            PFSellMaster.signname = Program.systemParam.SysUserModel.name;
            foreach (var t in PFSellDetailList)
            {
                t.amt = Math.Round(t.qty * t.price, 2);
            }

            var Customer = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (Customer != null)
            {
                PFSellMaster.custname = Customer.name;
                PFSellMaster.custlinkman = Customer.linkman;
                PFSellMaster.custtel = Customer.mobile;
                PFSellMaster.custadr = Customer.address;
            }
            PFSellMaster.billamt = PFSellDetailList.Sum(c => c.amt);
            //销售员
            if (!string.IsNullOrWhiteSpace(PFSellMaster.saleid))
            {
                // Unlike oKCommand, salename is cleared and looked up only when saleid is
                // non-blank, so a bill with no salesman keeps whatever salename it had.
                PFSellMaster.salename = "";
                var saleman = orgSalesManList.FirstOrDefault(c => c.userid == PFSellMaster.saleid);
                if (saleman != null)
                {
                    PFSellMaster.salename = saleman.name;
                }
            }
            PFSellMaster.sendername = "";
            if (!string.IsNullOrWhiteSpace(PFSellMaster.senderid))
            {
                //	PFSellMaster.sendername这个值是用于保存，当前发货方式的名称的，而不是用于控制
                //	NW的发货方式是索引，必须赋回具体的值
                var sender = SenderList.FirstOrDefault(c => c.code == PFSellMaster.senderid);
                if (sender != null)
                {
                    PFSellMaster.sendername = sender.name;
                }
            }

            // The bill is saved first so that AuditPFSellReturn audits the current rows under the
            // master's billid.
            BusunessResult result_Save = shopBillBusiness.SavePFSellReturn(PFSellMaster, PFSellDetailList.ToList());
            if (result_Save.Success == false)
            {
                CMessageBox.Show(result_Save.Message, CMessageBoxButton.OK, "");
                return;
            }
            BusunessResult result_SIGN = shopBillBusiness.AuditPFSellReturn(PFSellMaster.billid);
            if (result_SIGN.Success == false)
            {
                CMessageBox.Show(result_SIGN.Message, CMessageBoxButton.OK, "");
                return;
            }
            else
            {
                // status is set to 1 here, so the print check that follows always passes its
                // status test and depends only on PrintFlag.
                PFSellMaster.status = 1;
                //	打印(审核单据后，立刻购买自动打印)
                #region 打印
                t_pf_sell_master_Model returnMaster = new t_pf_sell_master_Model();
                if (PrintFlag == true && PFSellMaster.status == 1)
                {
                    returnMaster = (t_pf_sell_master_Model)result_Save.Data;
                    if (returnMaster != null && !string.IsNullOrWhiteSpace(returnMaster.billno))
                    {
                        PFSellMaster.billno = returnMaster.billno;
                    }
                    List<PrnTicketInfo> ticketList = new List<PrnTicketInfo>();
                    ticketList = shopBillBusiness.GetBillPFReturnPrnInfo(PFSellMaster, PFSellDetailList.ToList());
                    if (ticketList != null && ticketList.Count > 0)
                    {
                        PrnSendModel prnSendModel = new PrnSendModel();
                        prnSendModel.PrnTicketNums = 1;
                        prnSendModel.TicketRePrint = false;
                        PrnModelBusiness.PrnBillBusinessInfo(ticketList, Program.sysPrnParam, prnSendModel);
                    }
                }
                // 保存打印设置
                PrintFlagParam.value = PrintFlag == true ? "1" : "0";
                DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);
                #endregion


                // Settlement after auditing depends only on the system flag. The bill is already
                // audited at this point.
                if ( Program.systemParam.OrderSignOpenCustormSetWindowFlag == "1")
                {
                    PFSellPay();
                }
                else
                {
                    CMessageBox.ShowOK(Constants.OperSuccessfully, "");
                }

                // The system log entry records the bill number after any printing has updated it
                // from the save result.
                ClientSynBusiness.SynSysLog("PC批发退货单", "审核批发退货单 单据号:[" + PFSellMaster.billno + "]");
                BaseOkClose();
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, naming only the first
        /// offending row. Negative quantities always fail. A zero quantity can be accepted after a
        /// question. Quantity, gift quantity and price must not exceed Constants.MaxPriceNumber.
        /// Returns -1 on failure and 1 on success.
        /// </summary>
        private int CheckSave()
        {
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户", CMessageBoxButton.OK, "");
                return -1;
            }
            var error = PFSellDetailList.FirstOrDefault(c => c.qty < 0);
            if (error != null)
            {
                CMessageBox.Show("商品[" + error.productname + "]\r\n退货数量不能小于0", CMessageBoxButton.OK, "");
                return -1;
            }
            error = PFSellDetailList.FirstOrDefault(c => c.qty == 0);
            if (error != null)
            {
                if (CMessageBox.Show("商品[" + error.productname + "]\r\n退货数量为0，是否继续", "批发退货单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }
            error = PFSellDetailList.FirstOrDefault(c => c.qty > Constants.MaxPriceNumber);
            if (error != null)
            {
                CMessageBox.Show("商品[" + error.productname + "]\r\n退货数量不能超过" + Constants.MaxPriceNumber, CMessageBoxButton.OK, "");
                return -1;
            }
            error = PFSellDetailList.FirstOrDefault(c => c.presentqty > Constants.MaxPriceNumber);
            if (error != null)
            {
                CMessageBox.Show("商品[" + error.productname + "]\r\n赠送数量不能超过" + Constants.MaxPriceNumber, CMessageBoxButton.OK, "");
                return -1;
            }
            error = PFSellDetailList.FirstOrDefault(c => c.price > Constants.MaxPriceNumber);
            if (error != null)
            {
                CMessageBox.Show("商品[" + error.productname + "]\r\n单价不能超过" + Constants.MaxPriceNumber, CMessageBoxButton.OK, "");
                return -1;
            }
            // Batch pairing is enforced only when batch mode and the date-together parameter are
            // both "1". A production date counts as present when it is neither null nor
            // default(DateTime), and each row needs both a date and a batch number, or neither.
            if (CommBusiness.BatchFlag == "1" && Program.systemParam.datedatemeanwhile == "1")
            {
                error = PFSellDetailList.FirstOrDefault(c => c.birthdate != null && c.birthdate != default(DateTime) && string.IsNullOrWhiteSpace(c.batchno));
                if (error != null)
                {
                    CMessageBox.Show("商品[" + error.productname + "]\r\n输入了生产日期，必须输入生产批次", CMessageBoxButton.OK, "");
                    return -1;
                }
                error = PFSellDetailList.FirstOrDefault(c => (c.birthdate == null || c.birthdate == default(DateTime)) && !string.IsNullOrWhiteSpace(c.batchno));
                if (error != null)
                {
                    CMessageBox.Show("商品[" + error.productname + "]\r\n输入了生产批次，必须输入生产日期", CMessageBoxButton.OK, "");
                    return -1;
                }
            }
            return 1;
        }
        /// <summary>
        /// This appends an empty row carrying only the bill and shop ids. DeleteEmptyRow removes
        /// such rows before saving, auditing, adding products or importing.
        /// </summary>
        public void addCommand(object obj)
        {
            SelectedItem = new t_pf_sell_detail_Model
            {
                mbillid = PFSellMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
            };
            PFSellDetailList.Add(SelectedItem);
            gotoCurrentPage();
            FocusBarcode();
        }
        /// <summary>
        /// This shows the last page. The page count is rows divided by Num, rounded up; for
        /// example, 17 rows give 3. With no rows the count is 0, and ShowPage(0) shows nothing with
        /// currentPage "0".
        /// </summary>
        private void gotoCurrentPage()
        {
            int velocityCount = PFSellDetailList.Count;
            int modQuotient = velocityCount % Num == 0 ? velocityCount / Num : velocityCount / Num + 1;
            ShowPage(modQuotient);
        }
        private void PageUpcommand(object obj)
        {
            // int.Parse relies on ShowPage having written currentPage, which the constructor
            // guarantees.
            int current = int.Parse(currentPage);
            if (current > 1)
            {
                ShowPage(current - 1);
            }
        }
        private void PageDowncommand(object obj)
        {
            int current = int.Parse(currentPage);
            if (current < int.Parse(totalPage))
            {
                ShowPage(current + 1);
            }
        }
        /// <summary>
        /// currentSize is 1-based. The page is built by taking the first Num × currentSize rows and
        /// skipping the rows of the earlier pages; for example, page 3 with 17 rows takes 24, skips
        /// 16 and shows the 17th row.
        /// </summary>
        private void ShowPage(int currentSize)
        {
            int velocityCount = PFSellDetailList.Count;
            int pageTotal = 0;
            if (velocityCount % Num == 0)
            {
                pageTotal = velocityCount / Num;
            }
            else
            {
                pageTotal = velocityCount / Num + 1;
            }

            // With currentSize 0, Take(0) yields nothing, so the negative skip count has no effect
            // and the page is empty.
            BindPFSellDetailList = BaseHelper.ToObservableCollection(PFSellDetailList.Take(Num * currentSize).Skip((Num) * (currentSize - 1)));
            totalPage = pageTotal.ToString();
            currentPage = currentSize.ToString();
        }
        /// <summary>
        /// The customer's name, link man, phone and address are copied only when the picker returns
        /// true with a customer. The salesman is replaced only when that customer has one,
        /// otherwise the current salesman stays.
        /// </summary>
        private void selectCustomerCommand(object obj)
        {
            CustomerSelect customerSelect = new CustomerSelect();
            var result = customerSelect.ShowDialog();
            if (result == true)
            {
                var customerSelect1 = (CustomerSelectViewModel)customerSelect.DataContext;
                if (customerSelect1 != null && customerSelect1.CurrentCustomer != null)
                {
                    PFSellMaster.custid = customerSelect1.CurrentCustomer.custid;
                    PFSellMaster.custname = customerSelect1.CurrentCustomer.name;
                    PFSellMaster.custlinkman = customerSelect1.CurrentCustomer.linkman;
                    PFSellMaster.custtel = customerSelect1.CurrentCustomer.mobile;
                    PFSellMaster.custadr = customerSelect1.CurrentCustomer.address;
                    if (!string.IsNullOrWhiteSpace(customerSelect1.CurrentCustomer.salesmanid))
                    {
                        PFSellMaster.saleid = customerSelect1.CurrentCustomer.salesmanid;
                        PFSellMaster.salename = customerSelect1.CurrentCustomer.salesmanname;
                    }
                }
            }
        }
        /// <summary>
        /// This runs after the customer combo changes custid. It looks the customer up in
        /// CustomerList and copies that customer's salesman, leaving the current one if there is
        /// none.
        /// </summary>
        private void customreLableCbSelectionChangedCommand(object obj)
        {
            var customer = CustomerList.FirstOrDefault(c => c.custid == PFSellMaster.custid);
            if (customer != null && !string.IsNullOrWhiteSpace(customer.salesmanid))
            {
                PFSellMaster.saleid = customer.salesmanid;
                PFSellMaster.salename = customer.salesmanname;
            }
        }
        /// <summary>
        /// Choosing an earlier wholesale bill replaces all rows and sets the customer, salesman and
        /// reference fields from it. Each row's return quantity is surplusqty minus presentqty,
        /// floored at 0; for example, 10 and 2 give 8, and 1 and 3 give 0.
        /// </summary>
        private void selectPFSellCommand(object obj)
        {
            BillPFSellSelect pfOrderSelect = new BillPFSellSelect();
            var result = pfOrderSelect.ShowDialog();
            if (result == true)
            {
                var viewModel = (BillPFSellSelectViewModel)pfOrderSelect.DataContext;
                if (viewModel.SelectedPFOrderMaster != null)
                {
                    PFSellDetailList.Clear();
                    PFSellMaster.custid = viewModel.SelectedPFOrderMaster.custid;
                    PFSellMaster.custname = viewModel.SelectedPFOrderMaster.custname;
                    PFSellMaster.custlinkman = viewModel.SelectedPFOrderMaster.custlinkman;
                    PFSellMaster.custtel = viewModel.SelectedPFOrderMaster.custtel;
                    PFSellMaster.custadr = viewModel.SelectedPFOrderMaster.custadr;
                    PFSellMaster.saleid = viewModel.SelectedPFOrderMaster.saleid;
                    PFSellMaster.salename = viewModel.SelectedPFOrderMaster.salename;
                    PFSellMaster.refbillid = viewModel.SelectedPFOrderMaster.billid;
                    PFSellMaster.refbillno = viewModel.SelectedPFOrderMaster.billno;
                    foreach (var t in viewModel.SelectedPFOrderMaster.DetailList)
                    {
                        decimal qty = t.surplusqty - t.presentqty;
                        if (qty <= 0)
                        {
                            qty = 0;
                        }
                        // Prices come from the referenced bill's rows, not from the product's
                        // current wholesale price. Rows floored to 0 will meet CheckSave's
                        // zero-quantity question.
                        PFSellDetailList.Add(new t_pf_sell_detail_Model
                        {
                            mbillid = PFSellMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = t.productid,
                            productcode = t.productcode,
                            productname = t.productname,
                            productsize = t.productsize,
                            productunit = t.productunit,
                            colorid = t.colorid,
                            colorname = t.colorname,
                            sizeid = t.sizeid,
                            sizename = t.sizename,
                            qty=qty,
                            presentqty = t.presentqty,
                            price = t.price,
                            amt =Math.Round(qty*t.price,2),
                            sellprice = t.sellprice
                        });
                    }
                    ShowPage(1);
                }
            }
        }

        /// <summary>
        /// 点击“打印”按钮时触发的函数
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickCommandEvent(object obj)
        {
        }

        /// <summary>
        /// 键盘“打印”按钮时触发的函数
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickKeyCommandEvent(object obj)
        {
        }

        #region MyRegion
        //点赠自动弹出框
        private void moreCommand(object ob)
        {
            // This toggles the pop-up panel. The first-page and last-page commands close it after
            // moving.
            popOpen = !popOpen;
        }
        private void firstPageCommand(object obj)
        {
            ShowPage(1);
            popOpen = false;
        }
        private void endPageCommand(object obj)
        {
            // A blank totalPage is skipped instead of parsed, and the pop-up stays open in that
            // case.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                popOpen = false;
            }
        }
        #endregion
        /// <summary>
        /// A customer is required before scanning, as with product selection. scanFinal is handed
        /// to the scan window as its callback.
        /// </summary>
        private void scanCommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(PFSellMaster.custid))
            {
                CMessageBox.Show("请选择客户", CMessageBoxButton.OK, "");
                return;
            }
            ProductScan productSelect = new ProductScan(new ProductScanHander(scanFinal), 1);
            productSelect.ShowDialog();
        }
        /// <summary>
        /// This resolves a scanned code through the main view model's search and adds it with the
        /// scanned quantity. addRow is false, so a matched row never causes a blank row to be
        /// appended.
        /// </summary>
        private void scanFinal(string code,decimal qty)
        {
            if (string.IsNullOrWhiteSpace(code)) { return; }
            code = code.Trim();
            var model = Program.zmmainVeiwModel.SearchProductByALL(code, false);
            if (model == null) return;
            // The merge behaviour comes from the system parameter billNterUse, which must parse as
            // an integer. Only type 0 asks the user when the product, colour and size already have
            // a row.
            int billNterUsetType = int.Parse(Program.systemParam.billNterUse);
            if (billNterUsetType == 0)
            {
                var saleDetail = PFSellDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                if (saleDetail != null)////有重复的商品
                {
                    t_bi_product_Model baseInfo = new t_bi_product_Model() { barcode = saleDetail.productcode, name = saleDetail.productname, sizename = saleDetail.sizename, colorname = saleDetail.colorname };
                    BillProductDupSelect billProductDupSelect = new BillProductDupSelect(baseInfo, saleDetail.qty, qty);
                    var dupResult = billProductDupSelect.ShowDialog();
                    if (dupResult.HasValue && dupResult == false)
                    {
                        return;
                    }
                    var dupModel = (BillProductDupSelectViewModel)billProductDupSelect.DataContext;
                    if (dupModel != null)
                    {
                        // The duplicate dialog's choice replaces the type for this scan only.
                        // Cancelling the dialog drops the scanned item.
                        billNterUsetType = dupModel.usetype;
                    }
                }
            }
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(model);
            AddProduct(productList, qty, false, billNterUsetType);
        }
        /// <summary>
        /// This imports rows from the first sheet of a chosen file, opened as an HSSF (.xls)
        /// workbook. A file that cannot be read that way throws and is reported by the catch. Blank
        /// rows are removed first, and imported rows are appended after the existing ones without
        /// merging.
        /// </summary>
        private void importCommand(object obj)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = false;//该值确定是否可以选择多个文件
            dialog.Title = "请选择要导入的文件";
            dialog.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            DeleteEmptyRow();
            string file = dialog.FileName;

            System.IO.FileStream fs = null;
            NPOI.SS.UserModel.ISheet sheet = null;
            NPOI.SS.UserModel.IWorkbook wk = null;
            try
            {
                fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                wk = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
                if (wk == null)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                sheet = wk.GetSheetAt(0);
                if (sheet == null)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }
                //数据
                int total = 0;//总数
                int successCount = 0;//成功数
                int errorCount = 0;//无效数
                int barerrorCount = 0;//条码无效
                int priceerrorCount = 0;//单价无效
                // Row 0 is a header and is skipped. A data row is also skipped when the cell at
                // absolute index 1 exists but is blank.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                    if (row == null) continue;
                    if (row.GetCell(1) != null && String.IsNullOrWhiteSpace(row.GetCell(1).ToString())) continue;

                    t_bi_product_Model productBaseInfo = null;
                    decimal qty = 0;
                    decimal presentqty = 0;
                    string remark = "";
                    // Columns are read relative to FirstCellNum: +1 is the code, +2 is the name
                    // (ignored), +3 is the quantity, +4 is the gift quantity and +5 is the remark.
                    // The cell at +0 and any cell past +5 are ignored.
                    for (int j = row.FirstCellNum; j < row.LastCellNum; j++)
                    {
                        if (j > row.FirstCellNum + 5)
                        {
                            break;
                        }
                        if (row.GetCell(j) == null) continue;
                        var value = ((row.GetCell(j))).ToString().Trim();
                        if (String.IsNullOrWhiteSpace(value)) continue;
                        // In colour-size mode the code is looked up as a colour code, otherwise as
                        // a barcode. An unknown code stops reading the row, and the row then
                        // fails.
                        if (j == row.FirstCellNum + 1)//条码
                        {
                            if (CommBusiness.GetColorSizeFlag() == "1")
                            {
                                productBaseInfo = productBusiness.QueryProductByColorCode(value);
                            }
                            else
                            {
                                productBaseInfo = productBusiness.QueryProductByBarCode(value);
                            }
                            if (productBaseInfo == null)
                            {
                                barerrorCount++;
                                break;//条码无效，后续不计算了
                            }
                            continue;
                        }
                        if (j == row.FirstCellNum + 2)//商品名称
                        {
                            continue;
                        }
                        // A quantity that does not parse becomes 0 and, like any value of 0 or
                        // less, increases errorCount and stops reading the row. For example, "abc"
                        // gives 0 and the row fails.
                        if (j == row.FirstCellNum + 3)//数量
                        {
                            decimal dQty = 0;
                            decimal.TryParse(value, out dQty);
                            if (dQty <= 0)//数量小于0
                            {
                                errorCount++;
                                break;
                            }
                            qty = dQty;
                            continue;
                        }
                        // A gift quantity that is missing, non-numeric or not positive leaves
                        // presentqty at 0 instead of failing the row.
                        if (j == row.FirstCellNum + 4)//赠送数量
                        {
                            decimal dPresentQty = 0;
                            decimal.TryParse(value, out dPresentQty);
                            if (dPresentQty > 0)
                            {
                                presentqty = dPresentQty;
                            }
                            continue;
                        }
                        if (j == row.FirstCellNum + 5)//备注
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                remark = value;
                            }
                            continue;
                        }
                    }
                    // A row is added only with a valid product and a positive quantity. Every
                    // other row, including one with no code at all, increases priceerrorCount, so
                    // a row with a bad code or bad quantity is counted both in its own counter and
                    // as a failure.
                    if (productBaseInfo != null && qty > 0)//条码有效并且 数量 >0
                    {
                        decimal dPrice = (productBaseInfo.pfprice1 == 0 || productBaseInfo.pfprice1 == null) ? productBaseInfo.sellprice : productBaseInfo.pfprice1.Value;
                        PFSellDetailList.Add(new t_pf_sell_detail_Model
                        {
                            mbillid = PFSellMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = productBaseInfo.productid,
                            productcode = productBaseInfo.barcode,
                            productname = productBaseInfo.name,
                            productsize = productBaseInfo.size,
                            productunit = productBaseInfo.unit,
                            producttypeid = productBaseInfo.typeid,
                            price = dPrice,
                            sellprice = productBaseInfo.sellprice,
                            qty = qty,
                            amt = dPrice * qty,
                            presentqty = presentqty,
                            colorid = productBaseInfo.colorcode,
                            colorname = productBaseInfo.colorname,
                            sizeid = productBaseInfo.sizecode,
                            sizename = productBaseInfo.sizename,
                            remark = remark
                        });
                        successCount++;
                    }
                    else
                    {
                        priceerrorCount++;
                    }
                    total++;
                }

                SelectedItem = PFSellDetailList.LastOrDefault();
                gotoCurrentPage();

                // The summary reports total, successes and failures, then adds a line for invalid
                // codes (worded by colour-size mode) and a line for invalid quantities when either
                // count is above 0.
                string temp = "";
                if (barerrorCount > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        temp = temp + "\r\n  -【" + barerrorCount + "】条色码无效";
                    }
                    else
                    {
                        temp = temp + "\r\n  -【" + barerrorCount + "】条商品条码无效";
                    }
                }
                if (errorCount > 0)
                {
                    temp = temp + "\r\n【" + errorCount + "】条数量无效";
                }
                System.Windows.Forms.MessageBox.Show("共处理【" + total + "】条数据\r\n" + "【" + successCount + "】条导入成功\r\n" + "【" + priceerrorCount + "】条导入失败" + temp);
            }
            catch (Exception ex)
            {
                // Any exception, including a file that is not a readable .xls workbook, is shown
                // to the user and logged. Rows appended before the exception stay in the list.
                System.Windows.Forms.MessageBox.Show("退货单导入失败：" + ex.ToString());
                Log4NetService.NotesToFile("退货单导入失败：" + ex.ToString());
            }
        }
        /// <summary>
        /// This copies the import template matching colour-size mode from the ImportModel folder
        /// beside the executable to a user-chosen path, overwriting any existing file. A blank path
        /// from the save dialog copies nothing.
        /// </summary>
        private void downDemoCommand(object obj)
        {
            string demofilename = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                demofilename = "pfxsColorSize.xls";
            }
            else
            {
                demofilename = "pfxs.xls";
            }
            string savePath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("退货单明细导入模板");
            string fromPath = System.AppDomain.CurrentDomain.BaseDirectory + "ImportModel\\" + demofilename;
            if (!string.IsNullOrWhiteSpace(savePath))
            {
                System.IO.File.Copy(fromPath, savePath, true);
            }
        }
        /// <summary>
        /// The command parameter is the row that was clicked. It becomes SelectedItem, and a row
        /// without a product is rejected before the batch dialog opens.
        /// </summary>
        private void selectBatchNoCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var p = (t_pf_sell_detail_Model)obj;
            if (p == null)
            {
                return;
            }
            SelectedItem = p;
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                CMessageBox.Show("请先选择商品", CMessageBoxButton.OK, "");
                return;
            }
            BatchNoSelect BatchNoSelect = new BatchNoSelect(SelectedItem.productid, null);
            var result = BatchNoSelect.ShowDialog();
            if (result.HasValue && result == false)
            {
                return;
            }
            var loadugiModel = (BatchNoSelectViewModel)BatchNoSelect.DataContext;
            if (loadugiModel.CurrentBatchTotalModel != null)
            {
                // Both dates are cleared before being copied from the chosen batch, so a batch
                // without dates never keeps the dates of a previously chosen batch.
                SelectedItem.batchno = loadugiModel.CurrentBatchTotalModel.batchno;
                SelectedItem.birthdate = null;
                SelectedItem.validdate = null;
                if (loadugiModel.CurrentBatchTotalModel.birthdate != null)
                {
                    SelectedItem.birthdate = loadugiModel.CurrentBatchTotalModel.birthdate.Value;
                }
                if (loadugiModel.CurrentBatchTotalModel.validdate != null)
                {
                    SelectedItem.validdate = loadugiModel.CurrentBatchTotalModel.validdate.Value;
                }
            }
        }
        /// <summary>
        /// This recomputes a row's expiry date from its production date. A row without a product is
        /// ignored.
        /// </summary>
        private void updateValidDateCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var p = (t_pf_sell_detail_Model)obj;
            if (p == null)
            {
                return;
            }
            SelectedItem = p;
            if (String.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                return;
            }
            // validdate first copies birthdate, and becomes null if birthdate is null. It is then
            // moved forward by the product's validday when that is above 0; for example, validday
            // 30 gives birthdate plus 30 days.
            SelectedItem.validdate = SelectedItem.birthdate;
            if (!String.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                if (SelectedItem.birthdate != null)
                {
                    var productModel = productBusiness.QueryProduct(SelectedItem.productid);
                    if (productModel != null && productModel.validday != null && productModel.validday > 0)
                    {
                        SelectedItem.validdate = SelectedItem.birthdate.Value.AddDays(productModel.validday.Value);
                    }
                }
            }
        }
        /// <summary>
        /// This fetches the settlement data for the saved bill and opens the return payment window
        /// with it. The data is expected to be a Dictionary&lt;object, object&gt;, to which billid
        /// and billno are added. A failed lookup shows the message and opens nothing.
        /// </summary>
        private void PFSellPay()
        {
            BusunessResult result_Pay = shopBillBusiness.FindPFReturnSettlement(PFSellMaster.billid);
            if (result_Pay.Success == false)
            {
                CMessageBox.Show("结算失败:" + result_Pay.Message, CMessageBoxButton.OK, "");
                return;
            }
            var dicResult = (Dictionary<object, object>)result_Pay.Data;
            dicResult.Add("billid", PFSellMaster.billid);
            dicResult.Add("billno", PFSellMaster.billno);
            BillPFSellReturnPay billPFSellPay = new BillPFSellReturnPay(dicResult);
            billPFSellPay.ShowDialog();
        }
        /// <summary>
        /// This is a parameterless callback type that the view supplies to move keyboard focus,
        /// used for FocusBarcode and FocusQty.
        /// </summary>
        public delegate void Focus();
    }
}
