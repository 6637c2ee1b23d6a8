/*
 * Backs a window that edits one stock bill, made of a master record plus detail rows, whose rules
 * switch on an EnumKCBillType value (引退单 or 库存调整) and, for 库存调整, also on the master's billtype.
 * The constructor either takes an existing master and copies its rows into a working list, or
 * builds a new master and seeds rows from sale details, then fills each row's stockqty from the
 * KCBatchTotalList cache that GetStockQty refreshes. Product picking, scanning and spreadsheet
 * import all add rows, and ChangeModifyQty keeps modifyqty and amt in step with qty and stockqty.
 * ShowPage copies one page of Num rows from KCModifyDetailList into BindKCModifyDetailList for
 * display. oKCommand saves the bill and can sign a new one, while confirmCommand saves a stored
 * bill and then audits it; both re-derive each row's quantities before calling the business layer
 * and may send a cloud print job.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// The view passes in two close actions and three Focus callbacks through the constructor, and
    /// the base class's BaseClose and BaseOkClose end the dialog.
    /// </summary>
    public class BillKCModifyMainViewModel : BaseViewModel
    {
        #region
        /// <summary>
        /// Holds every detail row of the bill, including any blank placeholder row that addCommand
        /// appends. Validation, saving and paging all read this list, and NewMaster replaces it
        /// with a fresh collection.
        /// </summary>
        ObservableCollection<t_kc_modify_detail_Model> m_KCModifyDetailList = new ObservableCollection<t_kc_modify_detail_Model>();
        /// <summary>
        /// Holds only the rows of the page on screen. ShowPage rebuilds it from KCModifyDetailList,
        /// so adding or removing entries here has no effect on what gets saved.
        /// </summary>
        ObservableCollection<t_kc_modify_detail_Model> m_BindKCModifyDetailList = new ObservableCollection<t_kc_modify_detail_Model>();
        /// <summary>
        /// Set once in the constructor. It selects the title, the messages, the permission checked,
        /// the save and audit calls, and the quantity formulas in ChangeModifyQty.
        /// </summary>
        ComBusinessLayer.BaseBusiness.EnumKCBillType enumKCBillType;
        string m_winTitle;
        
        t_kc_modify_master_Model m_KCModifyMaster;

        t_kc_modify_detail_Model m_SelectedItem;

        string m_currentPage;

        string m_totalPage;

        /// <summary>
        /// Starts as "1" and is replaced in the constructor by the stored print parameter, with a
        /// blank value counting as "1". The two print commands flip it and persist it, but saving
        /// reads the persisted value again rather than this field.
        /// </summary>
        string m_PrintPT = "1";

        bool m_popOpen;

        /// <summary>
        /// The full user list, loaded once in the constructor. oKCommand and confirmCommand look up
        /// recipientid in it to fill recipientname.
        /// </summary>
        List<sys_user_Model> UserList;

        int TempMasterID;

        /// <summary>
        /// Set in the constructor from the bill kind and used in the window title, the message-box
        /// captions and the sync log entry. It stays empty for any other EnumKCBillType value.
        /// </summary>
        string billTypeName = "";

        /// <summary>
        /// Page size for ShowPage and gotoCurrentPage. With 8, rows 1 to 8 form page 1 and rows 9
        /// to 16 form page 2.
        /// </summary>
        public int Num = 8;
        #endregion

        /// <summary>
        /// The view supplies these callbacks so the view model can move keyboard focus after rows
        /// are added without touching any control itself.
        /// </summary>
        public delegate void Focus();

        #region

        public string winTitle
        {

            get { return m_winTitle; }

            set
            {
                m_winTitle = value;

                this.RaisePropertyChanged("winTitle");
            }
        }

        public t_kc_modify_master_Model KCModifyMaster
        {

            get { return m_KCModifyMaster; }

            set
            {
                m_KCModifyMaster = value;

                this.RaisePropertyChanged("KCModifyMaster");
            }
        }

        public ObservableCollection<t_kc_modify_detail_Model> KCModifyDetailList
        {
            get
            {
                return m_KCModifyDetailList;
            }
            set
            { m_KCModifyDetailList = value;
                this.RaisePropertyChanged("KCModifyDetailList");
            }
        }

        public ObservableCollection<t_kc_modify_detail_Model> BindKCModifyDetailList
        {
            get
            {
                return m_BindKCModifyDetailList;
            }
            set
            {
                m_BindKCModifyDetailList = value;
                this.RaisePropertyChanged("BindKCModifyDetailList");
            }

        }


        /// <summary>
        /// Set by addCommand, AddProduct, deleteCommand, importCommand and the two batch commands.
        /// The batch commands then edit the row through this property.
        /// </summary>
        public t_kc_modify_detail_Model SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                m_SelectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
                
            }

        }

        /// <summary>
        /// Kept as text for binding. ShowPage writes it and the page commands read it back with
        /// int.Parse, so it must hold digits before any page command runs; the constructor's final
        /// ShowPage(1) makes sure it does.
        /// </summary>
        public virtual string currentPage
        {
            get
            {
                return this.m_currentPage;
            }
            set
            {
                m_currentPage = value;
                this.RaisePropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// Written only by ShowPage, as the rounded-up page count. PageDowncommand and
        /// endPageCommand parse it back to a number.
        /// </summary>
        public virtual string totalPage
        {
            get
            {
                return this.m_totalPage;
            }
            set
            {
                this.m_totalPage = value;
                this.RaisePropertyChanged("totalPage");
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
                this.RaisePropertyChanged("PrintPT");
            }
        }

        /// <summary>
        /// Filled once in the constructor from shopBillBusiness. Nothing in this class reloads it
        /// later.
        /// </summary>
        private ObservableCollection<object> m_BillTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> BillTypeList
        {
            get { return m_BillTypeList; }
            set
            {
                m_BillTypeList = value;
                this.RaisePropertyChanged("BillTypeList");
            }
        }

        private ObservableCollection<object> m_BillOutTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> BillOutTypeList
        {
            get { return m_BillOutTypeList; }
            set
            {
                m_BillOutTypeList = value;
                this.RaisePropertyChanged("BillOutTypeList");
            }
        }

        private ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowUserList
        {
            get
            {
                return m_ShowUserList;
            }
            set
            {
                m_ShowUserList = value;
                this.RaisePropertyChanged("ShowUserList");
            }
        }

        /// <summary>
        /// Toggled by moreCommand. firstPageCommand and endPageCommand close it after they jump to
        /// a page.
        /// </summary>
        public bool popOpen
        {
            get
            {
                return this.m_popOpen;
            }
            set
            {
                m_popOpen = value;
                this.RaisePropertyChanged("popOpen");
            }
        }

        /// <summary>
        /// Command to save or cancel editing
        /// </summary>

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SelectProdCommand { get; set; }

        /// <summary>
        /// Command to delete
        /// </summary>
        public DelegateCommand DeleteCommand { get; set; }

        /// <summary>
        /// 审核
        /// </summary>
        public DelegateCommand ConfirmCommand { get; set; }

        /// <summary>
        /// Command to PageUp
        /// </summary>
        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }

        /// <summary>
        /// PrintClickCommand persists PrintPT as it stands, while PrintClickKeyCommand first flips
        /// it between "1" and "0" and then persists it.
        /// </summary>
        public DelegateCommand PrintClickCommand { get; set; }

        public DelegateCommand PrintClickKeyCommand { get; set; }

        public DelegateCommand MoreCommand { get; set; }

        public DelegateCommand FirstPageCommand { get; set; }

        public DelegateCommand EndPageCommand { get; set; }

        /// <summary>
        /// Opens the scan dialog, which hands its results to scanFinal.
        /// </summary>
        public DelegateCommand ScanCommand { get; set; }

        /// <summary>
        /// ImportCommand loads rows from the first sheet of an .xls file, and DownDemoCommand
        /// copies the matching template file out.
        /// </summary>
        public DelegateCommand ImportCommand { get; set; }

        public DelegateCommand DownDemoCommand { get; set; }

        /// <summary>
        /// Both commands take the grid row as their parameter rather than reading SelectedItem.
        /// </summary>
        public DelegateCommand SelectBatchNoCommand { get; set; }

        public DelegateCommand UpdateValidDateCommand { get; set; }

        /// <summary>
        /// Invoked by addCommand after it appends a blank row.
        /// </summary>
        public Focus FocusBarcode;

        /// <summary>
        /// Invoked by AddProduct after new rows are added, except when billtype is 2 or 4, where
        /// FocusQty2 is used instead.
        /// </summary>
        public Focus FocusQty;
        public Focus FocusQty2;//试衣消耗数量焦点
        #endregion

        /// <summary>
        /// Initializes a new instance of the BillKCModifyMainViewModel class.
        /// </summary>
        public BillKCModifyMainViewModel(Action closeAction,Action OkcloseAction, t_kc_modify_master_Model master, EnumKCBillType enumType, Focus barcodFocus, Focus qtyFocus, List<t_sale_detail_Model> detailList,Focus qty2Focus )
        {

            #region
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SelectProdCommand = new DelegateCommand(selectProdCommand);
            DeleteCommand = new DelegateCommand(deleteCommand);
            ConfirmCommand = new DelegateCommand(confirmCommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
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
            #endregion

            #region
            // A blank or whitespace parameter counts as "1", which is the same default that
            // oKCommand and confirmCommand apply when they read the parameter again.
            string billKCModify = DBBusiness.GetBillKCModifyParam();
            PrintPT = string.IsNullOrWhiteSpace(billKCModify) ? "1" : billKCModify;

            // The focus callbacks are called without null checks by addCommand and AddProduct, so
            // the caller must pass all three.
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            FocusBarcode = barcodFocus;
            FocusQty = qtyFocus;
            FocusQty2 = qty2Focus;
            enumKCBillType = enumType;
            // Only the two known kinds get a name. Any other value leaves billTypeName empty in
            // titles and captions.
            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    billTypeName = "报损单";
                    break;
                case EnumKCBillType.库存调整:
                    billTypeName = "库存调整单";
                    break;
                default:
                    break;
            }

            // The bill-type list, the out-type list and the user list are loaded once for each
            // window and are not reloaded afterwards.
            BillTypeList = shopBillBusiness.GetKCModifyBillType().ToObservableCollection<object>();
            BillOutTypeList = shopBillBusiness.GetKCModifyBillOutType().ToObservableCollection<object>();
            UserList = sysUserBusiness.GetUserList().ToList();
            ShowUserList = UserList.ToObservableCollection<object>();
            // The extra entry with an empty userid and name goes into the displayed list only, not
            // into UserList. On save, an empty recipientid becomes an empty recipientname.
            ShowUserList.Add(new
            {
                userid = "",
                name = ""
            });
            #endregion

            // Rows are added to KCModifyDetailList one by one from the master's DetailList through
            // DeepClone. The rest of the class edits and saves that working list, not
            // KCModifyMaster.DetailList.
            if (master != null)
            {
                KCModifyMaster = master.DeepClone();
                if (KCModifyMaster.DetailList != null && KCModifyMaster.DetailList.Count > 0)
                {
                    foreach (var item in KCModifyMaster.DetailList)
                    {
                        KCModifyDetailList.Add(item.DeepClone());
                    }
                }
                winTitle = "修改" + billTypeName;
            }
            else
            {
                // NewMaster sets the title and a fresh row list before any seeding happens.
                NewMaster();


                // Adds one row for each sale detail whose product can be resolved, either from
                // ProductInfo or by productid; a detail whose product cannot be found is dropped
                // without a message. amt is qty times inprice, so qty 3 at 2.5 gives 7.5. stockqty
                // is filled in afterwards from the stock cache.
                if (detailList != null && detailList.Count() > 0)
                {
                    List<t_bi_product_Model> prodList = new List<t_bi_product_Model>();
                    foreach (var item in detailList)
                    {
                        var prod = item.ProductInfo;
                        if (prod == null)
                        {
                            prod = productBusiness.QueryProduct(item.productid);
                        }
                        if (prod != null)
                        {
                            KCModifyDetailList.Add(new t_kc_modify_detail_Model
                            {
                                mbillid = KCModifyMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),

                                productid = prod.productid,
                                productcode = prod.barcode,
                                productname = prod.name,
                                productsize = prod.size,
                                productunit = prod.unit,
                                saleprice = prod.sellprice,
                                costprice = prod.inprice ?? 0,
                                colorid = item.colorid,
                                colorname = item.colorname,
                                sizeid = item.sizeid,
                                sizename = item.sizename,
                                qty = item.qty,
                                amt = Math.Round(item.qty * (prod.inprice ?? 0), 2)
                            });

                            // Collects the resolved products so that one stock query covers all
                            // seeded rows. A product that appears in several details is added more
                            // than once.
                            prodList.Add(prod);

                        }


                    }

                    // Skipped when no product was resolved, so the cache stays as it is and no row
                    // gets a stock match.
                    if (prodList.Count() > 0)
                    {

                        SearchStockHandler searchFun = this.GetStockQty;
                        // The stock lookup runs on a thread pool thread and the constructor waits
                        // for it. searchAsyncCallBack then fills stockqty on this thread.
                        IAsyncResult searchResult = searchFun.BeginInvoke(prodList, null, null);
                        searchFun.EndInvoke(searchResult);
                        // BeginInvoke is given a null callback, so searchAsyncCallBack is called
                        // here directly, after EndInvoke has returned and the cache is complete.
                        this.searchAsyncCallBack(searchResult);
                    }

                }
            }

            // Page 1 is shown even when the list is empty; with no rows, currentPage becomes "1"
            // and totalPage becomes "0".
            ShowPage(1);
        }


        #region
        /// <summary>
        /// Background Task for Total
        /// </summary>
        delegate void SearchStockHandler(List<t_bi_product_Model> list);

        /// <summary>
        /// Runs on the constructor's thread, after GetStockQty has refreshed KCBatchTotalList.
        /// </summary>
        void searchAsyncCallBack(IAsyncResult result)
        {
            SearchStockHandler newDel = (SearchStockHandler)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;
           
            // A row with a colour or a size must match the cache on product, colour and size. A
            // row with neither takes the first cache entry for its product. A row with no match
            // keeps its current stockqty.
            foreach(var prod in KCModifyDetailList)
            {
                t_kc_batch_total_Model batchModel = null;
                if (!string.IsNullOrWhiteSpace(prod.colorid) || !string.IsNullOrWhiteSpace(prod.sizeid))
                {
                    batchModel = KCBatchTotalList.FirstOrDefault(c => c.productid == prod.productid && c.colorid == prod.colorid && c.sizeid==prod.sizeid);
                }
                else
                {
                    batchModel = KCBatchTotalList.FirstOrDefault(c => c.productid == prod.productid );
                }
                if (batchModel!=null)
                {
                    prod.stockqty = batchModel.qty;
                }
            }

        }


        /// <summary>
        /// The creator fields come from the logged-in user, and oKCommand refreshes them again for
        /// a bill that has not been saved. For 库存调整 the default billtype is 3 with outtype 1; every
        /// other kind gets billtype 1.
        /// </summary>
        void NewMaster()
        {
            TempMasterID++;
            KCModifyMaster = new t_kc_modify_master_Model
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow()
            };
            if (enumKCBillType == EnumKCBillType.库存调整)
            {
                KCModifyMaster.billtype = 3;//盘点类型
                KCModifyMaster.outtype = 1;
            }
            else
            {
                KCModifyMaster.billtype = 1;//报损类型
            }



            // Replacing the collection through the setter, rather than clearing it, raises the
            // change notice for KCModifyDetailList.
            KCModifyDetailList = new ObservableCollection<t_kc_modify_detail_Model>();

            winTitle = "新增" + billTypeName;
        }

        void closeCommand(object obj)
        {
            base.BaseClose();
        }


        /// <summary>
        /// Saves the bill in a fixed order: offline refusal, blank-row removal, the quantity cap,
        /// the paired batch and birth-date check, the positive-quantity check, optional signing of
        /// an unsaved bill, the recipient name, per-row recomputation and save, an optional cloud
        /// print, and finally closing. Any failed check shows a message and returns with nothing
        /// saved.
        /// </summary>
        void oKCommand(object obj)
        {
            // In offline mode the method stops here, before any row is removed or changed.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            DeleteEmptyRow();

            // The quantity cap uses Constants.MaxPriceNumber. Only the first row over the cap is
            // reported, and the 引退单 case gets its own wording.
            var nullProduct = KCModifyDetailList.FirstOrDefault(c => c.qty > Constants.MaxPriceNumber);
            if (nullProduct != null)
            {
                if (enumKCBillType == EnumKCBillType.引退单)
                {
                    CMessageBox.Show("商品[" + nullProduct.productname + "]\r\n报损数量不能超过" + Constants.MaxPriceNumber);
                    return;
                }
                CMessageBox.Show("商品[" + nullProduct.productname + "]\r\n数量不能超过" + Constants.MaxPriceNumber);
                return;
            }


            // Runs only when both the batch flag and datedatemeanwhile are "1". A row may then
            // have both a birth date and a batch number, or neither, and a default DateTime counts
            // as no date.
            if (CommBusiness.BatchFlag == "1" && Program.systemParam.datedatemeanwhile == "1")
            {
                //输入两个保质期条件：1.生产日期 2.生产批次 都必须要有
                nullProduct = KCModifyDetailList.FirstOrDefault(c => c.birthdate != null && c.birthdate != default(DateTime) && string.IsNullOrWhiteSpace(c.batchno));
                if (nullProduct != null)
                {
                    CMessageBox.Show("商品[" + nullProduct.productname + "]\r\n输入了生产日期，必须输入生产批次");
                    return;
                }
                nullProduct = KCModifyDetailList.FirstOrDefault(c => (c.birthdate == null || c.birthdate == default(DateTime)) && !string.IsNullOrWhiteSpace(c.batchno));
                if (nullProduct != null)
                {
                    CMessageBox.Show("商品[" + nullProduct.productname + "]\r\n输入了生产批次，必须输入生产日期");
                    return;
                }
            }


            // billtype 3 is exempt because its qty is later derived as modifyqty minus stockqty,
            // which may be zero or negative.
            if (KCModifyMaster.billtype != 3)
            {
                nullProduct = KCModifyDetailList.FirstOrDefault(c => c.qty <= 0m);
                if (nullProduct != null)
                {
                    CMessageBox.Show("商品[" + nullProduct.productname + "]\r\n数量必须大于0");
                    return;
                }
            }
            
            // An id of 0 marks a bill that has not been saved yet. Only such bills get their
            // creator fields refreshed and are offered signing, and only while signid is still
            // blank. Answering No saves the bill unsigned.
            if (KCModifyMaster.id == 0)
            {
                KCModifyMaster.createid = Program.systemParam.SysUserModel.userid;
                KCModifyMaster.createname = Program.systemParam.SysUserModel.name;
                KCModifyMaster.createtime = CommBusiness.GetDateTimeNow();
                if (string.IsNullOrWhiteSpace(KCModifyMaster.signid) && CMessageBox.Show("是否审核？", billTypeName, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                {
                    // The permission checked depends on the bill kind. For any other kind, result
                    // stays null and the method returns. A failed check abandons the whole save,
                    // not just the signing.
                    PermissionResult result = null;
                    switch (enumKCBillType)
                    {
                        case EnumKCBillType.引退单:
                            result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.库存报损, null, true);
                            break;
                        case EnumKCBillType.库存调整:
                            result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.库存调账, null, true);
                            break;
                    }

                    if (result == null || !result.permission)
                    {
                        return;
                    }
                    KCModifyMaster.signid = Program.systemParam.SysUserModel.userid;
                    KCModifyMaster.signname = Program.systemParam.SysUserModel.name;
                    KCModifyMaster.signtime = CommBusiness.GetDateTimeNow();

                    // A status of 1 is what allows the cloud print further down. Bills saved
                    // unsigned keep whatever status they already had.
                    KCModifyMaster.status = 1;
                }
            }





            DeleteEmptyRow();


            // The recipient name is resolved from UserList on every save. An id that is not in the
            // list leaves the existing name unchanged.
            if (string.IsNullOrWhiteSpace(KCModifyMaster.recipientid))
            {
                KCModifyMaster.recipientname = "";
            }
            else
            {
                var recipientItem = UserList.FirstOrDefault(c => c.userid == KCModifyMaster.recipientid);
                if (recipientItem != null)
                {
                    KCModifyMaster.recipientname = recipientItem.name;
                }
            }

            BusunessResult result2 = null;

            // Each row's values are rebuilt from its current qty, stockqty and modifyqty just
            // before the save, so grid edits made after ChangeModifyQty last ran are included.
            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    // For 引退单, stockqty 10 and qty 3 give modifyqty 7 with outflag 1, and amt
                    // follows from qty times costprice.
                    foreach (var item in KCModifyDetailList)
                    {
                        item.amt = Math.Round(item.qty * item.costprice, 2);
                        item.modifyqty = item.stockqty - item.qty;
                        item.outflag = 1;
                    }
                    result2 = shopBillBusiness.SaveKCModify(KCModifyMaster, KCModifyDetailList.ToList());
                    if (!result2.Success)
                    {
                        CMessageBox.Show(result2.Message);
                        return;
                    }
                    break;
                case EnumKCBillType.库存调整:
                    foreach (var item in KCModifyDetailList)
                    {
                        // billtype 2, and billtype 4 with outtype 1, subtract qty from stock.
                        // billtype 3 derives qty from modifyqty, so modifyqty 7 against stockqty
                        // 10 gives qty -3. Any other billtype 4 row adds qty, so 10 plus 4 gives
                        // 14. Any other billtype only has amt recomputed.
                        switch (KCModifyMaster.billtype)
                        {
                            case 2:
                                item.modifyqty = item.stockqty - item.qty;
                                item.outflag = 1;
                                break;
                            case 3:

                                item.qty = item.modifyqty - item.stockqty;
                                item.outflag = -1;
                                break;
                            case 4:
                                if (KCModifyMaster.outtype == 1)
                                {
                                    item.modifyqty = item.stockqty - item.qty;
                                    item.outflag = 1;
                                }
                                else
                                {
                                    item.modifyqty = item.stockqty + item.qty;
                                    item.outflag = -1;
                                }
                                break;
                        }
                        // amt follows qty after it may have changed, so billtype 3 can store a
                        // negative amount: qty -3 at costprice 2.5 gives -7.5.
                        item.amt = Math.Round(item.qty * item.costprice, 2);
                    }
                    result2 = shopBillBusiness.SaveKCAdjust(KCModifyMaster, KCModifyDetailList.ToList());
                    if (!result2.Success)
                    {
                        CMessageBox.Show(result2.Message);
                        return;
                    }
                    break;
            }



            // The print parameter is read back from storage, not from PrintPT, so a print choice
            // takes effect only once a print command has persisted it.
            string billPar = DBBusiness.GetBillKCModifyParam();
            string billKCModifyParam = string.IsNullOrWhiteSpace(billPar) ? "1" : billPar;//0：小票打印【连续换行】1：云打印

            t_kc_modify_master_Model tempMaster = new t_kc_modify_master_Model();
            // Printing needs status 1, so it runs only for a bill signed in this save or one
            // loaded already signed. result2.Data is cast to the master type to copy back the
            // billno from the save before the ticket info is built.
            if (billKCModifyParam == "1" && KCModifyMaster.status == 1)//云打印
            {
                tempMaster = (t_kc_modify_master_Model)result2.Data;
                if (tempMaster != null)
                {
                    KCModifyMaster.billno = tempMaster.billno;
                }
                //小票云打印
                List<PrnTicketInfo> ptList = new List<PrnTicketInfo>();
                ptList = shopBillBusiness.GetBillKCModifyPrnInfo(KCModifyMaster, KCModifyDetailList.ToList());
                if (ptList != null && ptList.Count > 0)
                {
                    // Sends one copy, not marked as a reprint.
                    PrnSendModel sendModel = new PrnSendModel();
                    sendModel.PrnTicketNums = 1;
                    sendModel.TicketRePrint = false;
                    PrnModelBusiness.PrnBillBusinessInfo(ptList, Program.sysPrnParam, sendModel);
                }
            }

            // The window closes only after a successful save. Every earlier return leaves it open
            // with the edits intact.
            CMessageBox.ShowOK(Constants.SaveSuccessfully);
            base.BaseOkClose();
        }



        /// <summary>
        /// checkSelectProduct is handed to the dialog as its check callback. Only the rows the user
        /// ticked (IsSelected) go to AddProduct, and a cancelled dialog or an empty selection adds
        /// nothing.
        /// </summary>
        void selectProdCommand(object obj)
        {
            ProductSelectCheckProductHandler checkprod = this.checkSelectProduct;
            TelriVo.UI.ProductSelect prodSelect = new UI.ProductSelect(false, "", checkprod);

            if (prodSelect.ShowDialog()==false)
            {
                return;
            }
            var list = ((TelriVo.ViewModels.ProductSelectViewModel)prodSelect.DataContext).ProductList.ToList().FindAll(c => c.IsSelected == true);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            AddProduct(list);
        }

        /// <summary>
        /// 增加商品前的核查
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        int checkSelectProduct(List<t_bi_product_Model> list)
        {
            // Stops at the first product that CheckAdd rejects and returns -1, so at most one
            // message appears. An empty list returns 1.
            foreach (var item in list)
            {
                if (CheckAdd(item) < 0)
                    return -1;
            }
            return 1;
        }
        /// <summary>
        /// 增加商品前的核查
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int CheckAdd(Models.DBModels.t_bi_product_Model model)
        {

            // The checks run in this order and stop at the first failure: itemtype 5, then an
            // auto-split detail product, then a stockflag other than 1. The message names the bill
            // kind; for any other kind no message appears, but -1 is still returned. importCommand
            // repeats these same three checks inline.
            if (model.itemtype == 5)
            {
                switch (enumKCBillType)
                {
                    case EnumKCBillType.库存调整:
                        CMessageBox.Show("商品[" + model.name + "]\r\n为自动组合商品，不允许调整库存");
                        break;
                    case EnumKCBillType.引退单:
                        CMessageBox.Show("商品[" + model.name + "]\r\n为自动组合商品，不允许报损");
                        break;
                }

                return -1;
            }
            if (productBusiness.IsAutoSplitDetailProduct(model))
            {
                switch (enumKCBillType)
                {
                    case EnumKCBillType.库存调整:
                        CMessageBox.Show("商品[" + model.name + "]\r\n为自动拆分明细商品，不允许调整库存");
                        break;
                    case EnumKCBillType.引退单:
                        CMessageBox.Show("商品[" + model.name + "]\r\n为自动拆分明细商品，不允许报损");
                        break;
                }

                return -1;
            }
            if (model.stockflag != 1)
            {
                switch (enumKCBillType)
                {
                    case EnumKCBillType.库存调整:
                        CMessageBox.Show("商品[" + model.name + "]\r\n未管理库存，不允许调整库存");
                        break;
                    case EnumKCBillType.引退单:

                        CMessageBox.Show("商品[" + model.name + "]\r\n未管理库存，不允许报损");
                        break;
                }

                return -1;
            }
            return 1;
        }




        /// <summary>
        /// 根据 输入数量的类型 设置数量
        /// </summary>
        /// <param name="billNterUsetType">输入数量的类型：0.+1 1.加数量 2.替换数量 3.盘点</param>
        /// <param name="detail"></param>
        public void AddProduct(List<t_bi_product_Model> productList,decimal inputQty=0, int billNterUsetType = 0)
        {

            // hasSame decides how the method ends: when true, a blank row is appended for the next
            // barcode; otherwise the last row is selected for quantity entry. The colour-size
            // branch assigns it outright, so its result can replace a true set by an earlier
            // product.
            bool hasSame = false;
            // Removing blank rows first drops any placeholder that addCommand left behind, so
            // matching and paging see only real rows.
            DeleteEmptyRow();
            // One stock query covers the whole list. For a single product that is already cached
            // this does nothing; any other call replaces the cache with entries for just these
            // products.
            this.GetStockQty(productList);

            foreach (var item in productList)
            {


                List<ProductColorSizeModel> prodColorSizeList = null;
                // The colour-size dialog appears only in colour-size mode, for a product whose
                // colorsizeflag is not 0, when the input carried neither a colour code nor a size
                // code. Cancelling skips that product only.
                if (CommBusiness.GetColorSizeFlag() == "1" && item.colorsizeflag != 0 && string.IsNullOrWhiteSpace(item.colorcode) && string.IsNullOrWhiteSpace(item.sizecode))
                {
                    t_sale_detail_Model add = new t_sale_detail_Model { productid = item.productid };
                    UI.SelectProductColorSize newwin = new UI.SelectProductColorSize(add,true);
                    if (newwin.ShowDialog() != true)
                    {
                        continue;
                    }
                    else
                    {
                        prodColorSizeList = ((SelectProductColorSizeViewModel)newwin.DataContext).ProductColorSizeList.Where(c => c.IsSelected == true).ToList();
                    }
                }

                if (prodColorSizeList == null)
                {

                    // An existing row is reused only when product, colour and size all match. Mode
                    // 3 always creates a new row, even when a matching row exists.
                    var detail = KCModifyDetailList.FirstOrDefault(c => c.productid == item.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);//盘点
                    if (detail == null || billNterUsetType == 3)
                    {
                        decimal stockqty = 0;
                        decimal newQty = 0;
                        // A scanned colour or size is matched together with the product id;
                        // otherwise the first stock entry for the product is used.
                        string itemColorID = !string.IsNullOrWhiteSpace(item.colorcode) ? item.colorcode : "";
                        string itemSizeID = !string.IsNullOrWhiteSpace(item.sizecode) ? item.sizecode : "";
                        var batchModel = KCBatchTotalList.FirstOrDefault(c => c.productid == item.productid && ((itemColorID == "" && itemSizeID == "") || (c.colorid == itemColorID && c.sizeid == itemSizeID)));
                        if (batchModel != null)
                        {
                            stockqty = batchModel.qty;
                            // For 库存调整 with billtype 3, a new row starts with qty equal to minus
                            // the stock, so ChangeModifyQty gives modifyqty 0: stock 10 gives qty
                            // -10 and modifyqty 0.
                            if (enumKCBillType == EnumKCBillType.库存调整 && KCModifyMaster.billtype == 3)
                            {
                                newQty = batchModel.qty * -1;
                            }
                        }
                        // An inputQty of 0 means no quantity was given, as when selectProdCommand
                        // calls this, so the default worked out above is kept.
                        newQty = inputQty == 0 ? newQty : inputQty;
                        


                        t_kc_modify_detail_Model newdetail = new t_kc_modify_detail_Model
                        {
                            mbillid = KCModifyMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),

                            productid = item.productid,
                            productcode = item.barcode,
                            productname = item.name,
                            productsize = item.size,
                            productunit = item.unit,
                            saleprice = item.sellprice,
                            costprice = item.inprice ?? 0,
                            colorid = item.colorcode,
                            colorname = item.colorname,
                            sizeid = item.sizecode,
                            sizename = item.sizename,
                            stockqty = stockqty,
                            qty = newQty

                        };
                        // For billtype 3, a positive input becomes the new modifyqty and qty
                        // becomes the difference. Input 12 against stock 10 gives qty 2, which
                        // ChangeModifyQty turns back into modifyqty 10 plus 2, that is 12.
                        if (inputQty > 0 && KCModifyMaster.billtype == 3)
                        {
                            newdetail.modifyqty = inputQty;
                            newdetail.qty = inputQty - stockqty;
                        }
                        this.ChangeModifyQty(newdetail);
                        KCModifyDetailList.Add(newdetail);
                    }
                    else
                    {
                        // For an existing row, mode 2 replaces the quantity and every other mode
                        // adds one. For billtype 3 with a positive input this applies to modifyqty
                        // and qty is then re-derived, so modifyqty 5 plus 1 is 6, which against
                        // stock 10 gives qty -4. Otherwise the change applies to qty directly.
                        hasSame = true;
                        if ( inputQty > 0 && KCModifyMaster.billtype == 3)
                        {
                            if (billNterUsetType == 2)
                            {
                                detail.modifyqty = inputQty;
                            }
                            else
                            {
                                detail.modifyqty += 1;
                            }
                            detail.qty = detail.modifyqty - detail.stockqty;
                        }
                        else
                        {
                            if (billNterUsetType == 2)
                            {
                                detail.qty = inputQty;
                            }
                            else
                            {
                                detail.qty += 1;
                            }
                        }

                        this.ChangeModifyQty(detail);
                    }
                }
                else
                {
                    hasSame = this.AddColorSizeProduct(item, prodColorSizeList, inputQty, billNterUsetType);
                }
            }

            // After a match, a fresh blank row and barcode focus follow. When only new rows were
            // added, the last row is selected on the last page and the quantity field gets focus.
            if (hasSame)
            {
                addCommand(null);
            }
            else
            {
                SelectedItem = KCModifyDetailList.LastOrDefault();
                gotoCurrentPage();
                if (KCModifyMaster.billtype == 2 || KCModifyMaster.billtype == 4)
                {
                    this.FocusQty2();
                }
                else
                {
                    this.FocusQty();
                }
            }
        }

        /// <summary>
        /// 增加带色码的商品
        /// </summary>
        /// <param name="productModel"></param>
        /// <param name="list"></param>
        /// <param name="inputQty"></param>
        /// <param name="billNterUsetType">输入数量的类型  0.+1 1.加数量 2.替换数量 3.盘点</param>
        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 0, int billNterUsetType = 0)
        {
            // Applies the same create-or-update rules as AddProduct to each chosen colour-size
            // combination. It returns true for an empty list; otherwise it reflects only the last
            // combination: true if that one updated an existing row, false if it created a new
            // one.
            bool result = false;

            if(list==null || list.Count<=0)
            {
                return true;
            }


            foreach (var item in list)
            {
                var detail = KCModifyDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);
                if (detail == null || billNterUsetType == 3)
                {
                    decimal stockqty = 0;
                    decimal newQty = 0;
                    // Unlike AddProduct, there is no fallback to the product's first entry, so a
                    // combination with no exact stock entry gets stockqty 0.
                    var batchModel = KCBatchTotalList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);
                    if (batchModel != null)
                    {
                        stockqty = batchModel.qty;
                        if (enumKCBillType == EnumKCBillType.库存调整 && KCModifyMaster.billtype == 3)
                        {
                            newQty = batchModel.qty * -1;
                        }
                    }
                    newQty = inputQty == 0 ? newQty : inputQty;
                    

                    t_kc_modify_detail_Model newdetail = new t_kc_modify_detail_Model
                    {
                        mbillid = KCModifyMaster.billid,
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),

                        productid = productModel.productid,
                        productcode = productModel.barcode,
                        productname = productModel.name,
                        productsize = productModel.size,
                        productunit = productModel.unit,
                        saleprice = productModel.sellprice,
                        costprice = productModel.inprice ?? 0,
                        colorid = item.colorcode,
                        colorname = item.colorname,
                        sizeid = item.sizecode,
                        sizename = item.sizename,
                        stockqty = stockqty,
                        qty = newQty

                    };
                    if (inputQty > 0 && KCModifyMaster.billtype == 3)
                    {
                        newdetail.modifyqty = inputQty;
                        newdetail.qty = inputQty - stockqty;
                    }
                    this.ChangeModifyQty(newdetail);
                    KCModifyDetailList.Add(newdetail);
                    result = false;
                }
                else
                {
                    
                    if (inputQty > 0 && KCModifyMaster.billtype == 3)
                    {
                        if (billNterUsetType == 2)
                        {
                            detail.modifyqty = inputQty;
                        }
                        else
                        {
                            detail.modifyqty += 1;
                        }
                        detail.qty = detail.modifyqty - detail.stockqty;
                    }
                    else
                    {
                        if (billNterUsetType == 2)
                        {
                            detail.qty = inputQty;
                        }
                        else
                        {
                            detail.qty += 1;
                        }
                    }

                    this.ChangeModifyQty(detail);
                    result = true;
                }
            }

            return result;
        }


        /// <summary>
        /// 删除空行数据
        /// </summary>
        void DeleteEmptyRow()
        {

            // Walks the list backwards so that removing a row never shifts an index that has not
            // been visited yet. A row counts as empty when its barcode or its name is blank, which
            // includes the placeholder from addCommand.
            for (int i = KCModifyDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(KCModifyDetailList[i].productcode) || string.IsNullOrWhiteSpace(KCModifyDetailList[i].productname))
                {
                    KCModifyDetailList.Remove(KCModifyDetailList[i]);
                }
            }
        }

        /// <summary>
        /// 删除明细
        /// </summary>
        /// <param name="obj"></param>
        void deleteCommand(object obj)
        {
            // Deletion works on the ticked rows (IsSelected), not on SelectedItem, and at least
            // one ticked row is required before the prompt appears. Afterwards the first remaining
            // row is selected and page 1 is shown.
            var detail = KCModifyDetailList.FirstOrDefault(c => c.IsSelected == true);
            if (detail == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            if (CMessageBox.Show("是否删除已勾选商品？", billTypeName, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            for (int i = KCModifyDetailList.Count - 1; i >= 0; i--)
            {
                if (KCModifyDetailList[i].IsSelected)
                {
                    KCModifyDetailList.Remove(KCModifyDetailList[i]);
                }
            }

            if (KCModifyDetailList.Count > 0)
            {
                SelectedItem = KCModifyDetailList[0];
            }
            else
            {
                SelectedItem = null;
            }
            this.ShowPage(1);
        }


        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="obj"></param>
        void confirmCommand(object obj)
        {
            // Audits the bill. Unlike oKCommand, the permission check comes before any validation,
            // and a bill with no rows may go ahead after a prompt. The remaining checks match
            // oKCommand but run in a different order.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // For any bill kind other than the two handled here, result stays null and nothing
            // happens.
            PermissionResult result = null;

            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.库存报损, null, true);
                    break;
                case EnumKCBillType.库存调整:
                    result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.库存调账, null, true);
                    break;
            }

            if (result == null || !result.permission)
            {
                return;
            }



            DeleteEmptyRow();

            // A bill with no rows left after blank-row removal goes ahead only if the user answers
            // Yes.
            if ((this.KCModifyDetailList == null || this.KCModifyDetailList.Count <= 0) && CMessageBox.Show("单据无明细，是否继续？", billTypeName, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            #region 保质期
            t_kc_modify_detail_Model detail = null;


            if (CommBusiness.BatchFlag == "1" && Program.systemParam.datedatemeanwhile == "1")
            {
                //输入两个保质期条件：1.生产日期 2.生产批次 都必须要有
                detail = KCModifyDetailList.FirstOrDefault(c => c.birthdate != null && c.birthdate != default(DateTime) && string.IsNullOrWhiteSpace(c.batchno));
                if (detail != null)
                {
                    CMessageBox.Show("商品[" + detail.productname + "]\r\n输入了生产日期，必须输入生产批次");
                    return;
                }
                detail = KCModifyDetailList.FirstOrDefault(c => (c.birthdate == null || c.birthdate == default(DateTime)) && !string.IsNullOrWhiteSpace(c.batchno));
                if (detail != null)
                {
                    CMessageBox.Show("商品[" + detail.productname + "]\r\n输入了生产批次，必须输入生产日期");
                    return;
                }
            }

            #endregion

            #region  验证数量
            if (KCModifyMaster.billtype != 3)
            {
                detail = KCModifyDetailList.FirstOrDefault(c => c.qty <= 0m);
                if (detail != null)
                {
                    CMessageBox.Show("商品[" + detail.productname + "]\r\n数量必须大于0");
                    return;
                }
            }
            #endregion

            detail = KCModifyDetailList.FirstOrDefault(c => c.qty > Constants.MaxPriceNumber);
            if (detail != null)
            {
                if (enumKCBillType == EnumKCBillType.引退单)
                {
                    CMessageBox.Show("商品[" + detail.productname + "]\r\n报损数量不能超过" + Constants.MaxPriceNumber);
                    return;
                }
                CMessageBox.Show("商品[" + detail.productname + "]\r\n数量不能超过" + Constants.MaxPriceNumber);
                return;
            }




            // An unsaved bill (id 0) is handed to oKCommand instead. That method re-runs
            // validation and offers signing as part of the save, and the audit calls below are not
            // made for such a bill.
            if (KCModifyMaster.id == 0)
            {
                oKCommand(null);
                return;
            }

            if (CMessageBox.Show("是否审核？", billTypeName, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // The signer fields are set before the save, so the saved master carries them.
            KCModifyMaster.signid = Program.systemParam.SysUserModel.userid;
            KCModifyMaster.signname = Program.systemParam.SysUserModel.name;
            KCModifyMaster.signtime = CommBusiness.GetDateTimeNow();
            if (string.IsNullOrWhiteSpace(KCModifyMaster.recipientid))
            {
                KCModifyMaster.recipientname = "";
            }
            else
            {
                var recipientItem = UserList.FirstOrDefault(c => c.userid == KCModifyMaster.recipientid);
                if (recipientItem != null)
                {
                    KCModifyMaster.recipientname = recipientItem.name;
                }
            }


            BusunessResult result2 = null;


            // Uses the same per-row formulas and save calls as oKCommand.
            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    foreach (var item in KCModifyDetailList)
                    {
                        item.amt = Math.Round(item.qty * item.costprice, 2);
                        item.modifyqty = item.stockqty - item.qty;
                        item.outflag = 1;
                    }
                    result2 = shopBillBusiness.SaveKCModify(KCModifyMaster, KCModifyDetailList.ToList());
                    if (!result2.Success)
                    {
                        CMessageBox.Show(result2.Message);
                        return;
                    }
                    break;
                case EnumKCBillType.库存调整:
                    foreach (var item in KCModifyDetailList)
                    {
                        switch (KCModifyMaster.billtype)
                        {
                            case 2:
                                item.modifyqty = item.stockqty - item.qty;
                                item.outflag = 1;
                                break;
                            case 3:

                                item.qty = item.modifyqty - item.stockqty;
                                item.outflag = -1;
                                break;
                            case 4:
                                if (KCModifyMaster.outtype == 1)
                                {
                                    item.modifyqty = item.stockqty - item.qty;
                                    item.outflag = 1;
                                }
                                else
                                {
                                    item.modifyqty = item.stockqty + item.qty;
                                    item.outflag = -1;
                                }
                                break;
                        }
                        item.amt = Math.Round(item.qty * item.costprice, 2);
                    }
                    result2 = shopBillBusiness.SaveKCAdjust(KCModifyMaster, KCModifyDetailList.ToList());
                    if (!result2.Success)
                    {
                        CMessageBox.Show(result2.Message);
                        return;
                    }
                    break;
            }

            #region 云打印
            // The audit by billid runs only after a successful save. A failed save or audit shows
            // its message and returns, leaving the window open. status becomes 1 only after the
            // audit succeeds.
            BusunessResult result3 = null;
            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    result3 = shopBillBusiness.AuditKCModify(KCModifyMaster.billid);
                    if (!result3.Success)
                    {
                        CMessageBox.Show(result3.Message);
                        return;
                    }
                    break;
                case EnumKCBillType.库存调整:
                    result3 = shopBillBusiness.AuditKCAdjust(KCModifyMaster.billid);
                    if (!result3.Success)
                    {
                        CMessageBox.Show(result3.Message);
                        return;
                    }
                    break;
                default:
                    break;
            }
            KCModifyMaster.status = 1;

            // Because status is now 1, printing here depends only on the stored print parameter.
            // The billno comes from the save result, not from the audit result.
            string billPar = DBBusiness.GetBillKCModifyParam();
            string billKCModifyParam = string.IsNullOrWhiteSpace(billPar) ? "1" : billPar;//0：小票打印【连续换行】1：云打印

            t_kc_modify_master_Model tempMaster = new t_kc_modify_master_Model();
            if (billKCModifyParam == "1" && KCModifyMaster.status == 1)//云打印
            {
                tempMaster = (t_kc_modify_master_Model)result2.Data;
                if (tempMaster != null)
                {
                    KCModifyMaster.billno = tempMaster.billno;
                }
                //小票云打印
                List<PrnTicketInfo> ptList = new List<PrnTicketInfo>();
                ptList = shopBillBusiness.GetBillKCModifyPrnInfo(KCModifyMaster, KCModifyDetailList.ToList());
                if (ptList != null && ptList.Count > 0)
                {
                    PrnSendModel sendModel = new PrnSendModel();
                    sendModel.PrnTicketNums = 1;
                    sendModel.TicketRePrint = false;
                    
                    PrnModelBusiness.PrnBillBusinessInfo(ptList, Program.sysPrnParam, sendModel);
                }
            }
            #endregion

            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // The log entry uses billno, which the block above refreshes only when printing ran.
            ClientSynBusiness.SynSysLog("PC" + billTypeName, "审核" + billTypeName + " 单据号:[" + KCModifyMaster.billno + "]");
            base.BaseOkClose();
        }


        /// <summary>
        /// Stock entries keyed by productid, colorid and sizeid. The cache only ever holds the
        /// result of the latest query, so each query drops entries for products outside it.
        /// </summary>
        List<t_kc_batch_total_Model> KCBatchTotalList = new List<t_kc_batch_total_Model>();

        void GetStockQty(List<t_bi_product_Model> list)
        {
            // An empty list returns without touching the cache.
            if (list.Count() <= 0)
            {
                return;
            }

            // A single product whose exact entry is already cached skips the query, with blank
            // colour and size codes compared as "". A list of two or more products always queries.
            if (list.Count() == 1)
            {
                string itemColorID = !string.IsNullOrWhiteSpace(list[0].colorcode) ? list[0].colorcode : "";
                string itemSieID = !string.IsNullOrWhiteSpace(list[0].sizecode) ? list[0].sizecode : "";
                var item = KCBatchTotalList.FirstOrDefault(c => c.productid == list[0].productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                if (item != null)
                {
                    return;
                }
            }

            // Ids are wrapped in single quotes, with any quote inside doubled, and joined with
            // commas. For example, A1 and O'K give 'A1','O''K' once the trailing comma is cut off.
            string ids = "";
            foreach (var item in list)
            {
                ids += "'" + item.productid.Trim().Replace("'", "''") + "',";
            }
            ids = ids.Substring(0, ids.Length - 1);

            // The cache is cleared before the query, so a failed query leaves it empty and no row
            // finds a stock match.
            KCBatchTotalList.Clear();
            var result = stockBusiness.QueryBatchStockList(ids, "");
            if (result.Success)
            {
                KCBatchTotalList = (List<t_kc_batch_total_Model>)result.Data;
            }
        }





        #endregion


        #region
        public void addCommand(object obj)
        {

            // Appends a blank row tied to the master's billid, selects it, jumps to the last page
            // and focuses the barcode cell. If no product is ever entered, DeleteEmptyRow removes
            // the row before the next add, save or import.
            SelectedItem = new t_kc_modify_detail_Model
            {
                mbillid = KCModifyMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID(),
            };
            KCModifyDetailList.Add(SelectedItem);
            gotoCurrentPage();
            FocusBarcode();
        }

        void gotoCurrentPage()
        {
            int totalCount = KCModifyDetailList.Count;
            // Rounds up: 17 rows with Num 8 give 17 / 8 + 1, that is 3 pages, while 16 rows give
            // exactly 2. With no rows it asks for page 0, which shows nothing.
            var totalPage = totalCount % Num == 0 ? totalCount / Num : totalCount / Num + 1;

            ShowPage(totalPage);
        }


        #region




        /// <summary>
        /// Up Page
        /// </summary>
        /// <param name="obj"></param>
        void PageUpcommand(object obj)
        {
            // int.Parse relies on currentPage holding digits, which ShowPage ensures from the
            // constructor onward.
            int currentSize = int.Parse(currentPage);

            if (currentSize > 1)
            {
                ShowPage(currentSize - 1);
            }
        }

        void PageDowncommand(object obj)
        {
            int currentSize = int.Parse(currentPage);
            // The page number stays the same on the last page, and totalPage is parsed again on
            // each call.
            if (currentSize < int.Parse(totalPage))
            {
                this.ShowPage(currentSize + 1);
            }
        }

        /// <summary>
        /// Show Member Page
        /// </summary>
        /// <param name="currentSize"></param>
        void ShowPage(int currentSize)
        {
            // Builds page currentSize by taking the first currentSize × Num rows and skipping all
            // but the last Num. With 17 rows, page 3 takes 17 and skips 16, which leaves row 17.
            // currentSize is not clamped, so callers pass a number from 1 to totalPage.
            int totalCount = KCModifyDetailList.Count;
            int totalPages = 0;
            if (totalCount % Num == 0)
            {
                totalPages = totalCount / Num;
            }
            else
            {
                totalPages = totalCount / Num + 1;
            }

            BindKCModifyDetailList = KCModifyDetailList.Take(currentSize * Num).Skip((currentSize - 1) * Num).ToObservableCollection<t_kc_modify_detail_Model>();
            totalPage = totalPages.ToString();
            currentPage = currentSize.ToString();
        }
        #endregion





        void PrintClickCommandEvent(object obj)
        {
            // Persists the current PrintPT, so the next save or audit, which reads the stored
            // value, uses it.
            DBBusiness.RefreshBillKCModifyParam(PrintPT);
        }

        void PrintClickKeyCommandEvent(object obj)
        {
            // Turns "1" into "0" and any other value into "1", then persists the result.
            this.PrintPT = this.PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshBillKCModifyParam(PrintPT);
        }


        void ChangeModifyQty(t_kc_modify_detail_Model detail)
        {
            // For 引退单, billtype 2, and billtype 4 with outtype 1, modifyqty is stockqty minus qty,
            // so stock 10 and qty 3 give 7. For billtype 3 and any other billtype 4, it is
            // stockqty plus qty, so qty -3 gives 7 and qty 4 gives 14. Other kinds and billtypes
            // leave modifyqty unchanged.
            switch (enumKCBillType)
            {
                case EnumKCBillType.引退单:
                    detail.modifyqty = detail.stockqty - detail.qty;
                    break;
                case EnumKCBillType.库存调整:
                    switch (KCModifyMaster.billtype)
                    {
                        case 2:
                            detail.modifyqty = detail.stockqty - detail.qty;
                            break;
                        case 3:
                            detail.modifyqty = detail.stockqty + detail.qty;
                            break;
                        case 4:
                            if (KCModifyMaster.outtype == 1)
                            {
                                detail.modifyqty = detail.stockqty - detail.qty;
                            }
                            else
                            {
                                detail.modifyqty = detail.stockqty + detail.qty;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
            // amt is always recomputed, rounded to two places with Math.Round's default, which
            // rounds a midpoint to the even digit: qty 3 at 2.345 gives 7.035, which is stored as
            // 7.04.
            detail.amt = Math.Round(detail.qty * detail.costprice, 2);
        }

        void moreCommand(object ob)
        {
            this.popOpen = !this.popOpen;
        }

        void firstPageCommand(object obj)
        {
            ShowPage(1);
            this.popOpen = false;
        }
        void endPageCommand(object obj)
        {
            // A blank totalPage is ignored. After the constructor's ShowPage it always holds a
            // number.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                this.popOpen = false;
            }
        }
        #region 扫描
        void scanCommand(object obj)
        {
            // scanFinal is handed to the dialog as its result callback, and the second argument 1
            // is passed through as it is.
            TelriVo.UI.ProductScan scan = new UI.ProductScan(scanFinal, 1);
            scan.ShowDialog();
        }


        void scanFinal(string code, decimal qty)
        {

            // Blank codes, and codes that match no product, are ignored without a message. The
            // lookup goes through the main window's view model using the trimmed code.
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();
            var product = Program.zmmainVeiwModel.SearchProductByALL(code, true);

            if (product == null)
            {
                return;
            }
            if (CheckAdd(product) < 0)
            {
                return;
            }

            // The entry mode comes from the system parameter billNterUse, which must be numeric or
            // int.Parse throws.
            int usetype = int.Parse(Program.systemParam.billNterUse);

            // In mode 0, scanning a product that is already on the bill opens a dialog showing the
            // row's current quantity (modifyqty for billtype 3) and the scanned quantity. The mode
            // chosen there then drives AddProduct, and cancelling drops the scan.
            if (usetype == 0)//+1模式
            {
                var detail = this.KCModifyDetailList.FirstOrDefault(c => c.productid == product.productid && c.colorid == product.colorcode && c.sizeid == product.sizecode);
                if (detail != null)
                {
                    t_bi_product_Model prod = new t_bi_product_Model
                    {
                        barcode = detail.productcode,
                        name = detail.productname,
                        sizename= detail.sizename,
                        colorname = detail.colorname
                    };
                    decimal newQty = KCModifyMaster.billtype == 3 ? detail.modifyqty : detail.qty;

                    UI.BillProductDupSelect win = new UI.BillProductDupSelect(prod, newQty, qty);
                    if (win.ShowDialog() == false)
                    {
                        return;
                    }
                    BillProductDupSelectViewModel vm = (BillProductDupSelectViewModel)win.DataContext;
                    if (vm != null)
                    {
                        usetype = vm.usetype;
                    }
                }
            }

            List<t_bi_product_Model> newList = new List<t_bi_product_Model>();
            newList.Add(product);

            // The scanned quantity is passed as inputQty along with the final mode, so a scanned
            // quantity of 0 counts as no input.
            this.AddProduct(newList, qty, usetype);
        }

        #endregion


        #region 导入
        void importCommand(object obj)
        {

            System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog();
            op.Multiselect = false;
            op.Title = "请选择要导入的文件";
            op.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";

            if (op.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Blank rows are removed first, so an unused placeholder does not stay among the
            // imported rows.
            DeleteEmptyRow();
            var fileName = op.FileName;
            System.IO.FileStream fs = null;
            NPOI.SS.UserModel.ISheet sheet = null;
            NPOI.SS.UserModel.IWorkbook workbook = null;
            try
            {
                fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);


                // HSSFWorkbook reads only the binary .xls format, so a file in any other format
                // makes it throw, and the catch below reports the error.
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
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


                #region
                List<t_bi_product_Model> prodList = new List<t_bi_product_Model>();
                int totalRow = 0;//总行数
                int successRow = 0;//成功条数
                int failRow = 0;//失败条数
                int noBarFailRow = 0;//无效条码条数
                int noNumFailRow = 0;//无效数量条数
                int invalidProdStssFailRow = 0;//无效商品状态条数

                // Row 0 is skipped as a header. A row is also skipped, without being counted, when
                // it is missing or when its column 1 cell exists but is blank.
                for (int j = 1; j <= sheet.LastRowNum; j++)
                {
                    var row = sheet.GetRow(j);
                    if (row == null)
                    {
                        continue;
                    }
                    if (row.GetCell(1) != null && string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                    {
                        continue;
                    }
                    t_bi_product_Model prod = null;
                    decimal qty = 0;
                    decimal costprice = 0;
                    string remark = "";

                    // Columns are counted from the row's first cell: +1 is the barcode (or the
                    // colour code in colour-size mode), +3 the quantity, +4 the cost price and +5
                    // the remark, and other columns are ignored. A failed barcode or quantity
                    // check breaks out of the row with qty still 0, so the row counts as failed.
                    for (int i = row.FirstCellNum; i < row.LastCellNum; i++)
                    {
                        if (row.GetCell(i) != null)
                        {
                            string cellValue = row.GetCell(i).ToString().Trim();
                            if (!string.IsNullOrWhiteSpace(cellValue))
                            {
                                if (i == row.FirstCellNum + 1)//商品条码
                                {
                                    if (CommBusiness.GetColorSizeFlag() == "1")
                                    {
                                        prod = productBusiness.QueryProductByColorCode(cellValue);

                                    }
                                    else
                                    {
                                        prod = productBusiness.QueryProductByBarCode(cellValue);
                                    }

                                    // Applies the same three rejections as CheckAdd, but counts
                                    // them instead of showing a message. A code that matches
                                    // nothing is counted separately.
                                    if (prod == null)
                                    {
                                        noBarFailRow++;
                                        break;
                                    }
                                    if (prod.itemtype == 5)
                                    {
                                        invalidProdStssFailRow++;
                                        break;
                                    }
                                    if (productBusiness.IsAutoSplitDetailProduct(prod))
                                    {
                                        invalidProdStssFailRow++;
                                        break;
                                    }
                                    if (prod.stockflag != 1)
                                    {
                                        invalidProdStssFailRow++;
                                        break;
                                    }
                                }
                                else if (i == row.FirstCellNum + 3)
                                {
                                    // A quantity that cannot be parsed becomes 0 and is counted as
                                    // invalid. A blank quantity cell is skipped entirely, so that
                                    // row fails without adding to noNumFailRow.
                                    decimal temqty = 0;
                                    decimal.TryParse(cellValue, out temqty);

                                    if (temqty <= 0)
                                    {
                                        noNumFailRow++;
                                        break;
                                    }
                                    qty = temqty;
                                }
                                else if (i == row.FirstCellNum + 4)
                                {
                                    decimal temval = 0;
                                    decimal.TryParse(cellValue, out temval);
                                    // A cost price that is 0 or less, or cannot be parsed, is
                                    // ignored, and the product's inprice is used later instead.
                                    if (temval > 0)
                                    {
                                        costprice = temval;
                                    }
                                }
                                else if (i == row.FirstCellNum + 5 && !string.IsNullOrWhiteSpace(cellValue))
                                {
                                    remark = cellValue;
                                }
                            }
                        }
                    }

                    #region
                    if (prod != null && qty > 0m)
                    {
                        // prodList stays distinct by productid for the single stock query. Detail
                        // rows are not merged: each valid sheet row adds its own row, even when
                        // the same product and colour-size is already present.
                        if (prodList.Where(c => c.productid == prod.productid).Count() <= 0)//为了取出明细的库存量，先存到明细表中，后面再取库存量
                        {
                            prodList.Add(prod);
                        }
                        if (costprice == 0)
                        {
                            costprice = prod.inprice ?? 0;
                        }
                        t_kc_modify_detail_Model detail = new t_kc_modify_detail_Model
                        {
                            mbillid = KCModifyMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),

                            productid = prod.productid,
                            productcode = prod.barcode,
                            productname = prod.name,
                            productsize = prod.size,
                            productunit = prod.unit,
                            saleprice = prod.sellprice,
                            costprice = costprice,
                            colorid = prod.colorcode,
                            colorname = prod.colorname,
                            sizeid = prod.sizecode,
                            sizename = prod.sizename,
                            remark = remark
                        };
                        // For billtype 3 the sheet quantity is taken as modifyqty, and qty is
                        // derived after the stock lookup. Other billtypes store it directly as
                        // qty.
                        if (KCModifyMaster.billtype == 3)
                        {
                            detail.modifyqty = qty;
                        }
                        else
                        {
                            detail.qty = qty;
                        }
                        KCModifyDetailList.Add(detail);
                        successRow++;
                    }
                    else
                    {
                        failRow++;
                    }
                    // Only rows that reach this point are counted, so skipped blank rows are left
                    // out and successRow plus failRow equals totalRow.
                    totalRow++;
                    #endregion
                }


                #region 
                if (prodList.Count > 0)
                {
                    this.GetStockQty(prodList);
                    // Rows for the imported products are matched against the refreshed cache. A
                    // row with no stock entry gets stockqty 0.
                    foreach (var item in KCModifyDetailList.Where(c => prodList.Any(p => p.productid == c.productid)))
                    {
                        string itemColorID = !string.IsNullOrWhiteSpace(item.colorid) ? item.colorid : "";
                        string itemSieID = !string.IsNullOrWhiteSpace(item.sizeid) ? item.sizeid : "";

                        decimal stockqty = 0;
                        var batchModel = KCBatchTotalList.FirstOrDefault(c => c.productid == item.productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                        if (batchModel != null)
                        {
                            stockqty = batchModel.qty;
                        }
                        item.stockqty = stockqty;
                        // For billtype 3, modifyqty 12 against stock 10 gives qty 2.
                        // ChangeModifyQty then recomputes modifyqty and amt for every matched row,
                        // including rows that were on the bill before the import.
                        if (KCModifyMaster.billtype == 3)
                        {
                            item.qty = item.modifyqty - item.stockqty;
                        }
                        ChangeModifyQty(item);
                    }
                }
                #endregion

                // Selects the last row and shows the last page, where the newest imported rows
                // are.
                SelectedItem = KCModifyDetailList.LastOrDefault();
                gotoCurrentPage();
                #endregion

                #region
                // The detail lines list only the causes that have their own counter. Failures with
                // no counter, such as a blank quantity cell, appear only in the failed total.
                string msg = "";
                if (noBarFailRow > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        msg += "\r\n  -【" + noBarFailRow + "】条色码无效";
                    }
                    else
                    {
                        msg += "\r\n  -【" + noBarFailRow + "】条商品条码无效";
                    }
                }
                if (noNumFailRow > 0)
                {
                    msg += "\r\n  -【" + noNumFailRow + "】条数量无效";
                }
                if (invalidProdStssFailRow > 0)
                {
                    msg += "\r\n  -【" + invalidProdStssFailRow + "】条商品状态不正常";
                }


                System.Windows.Forms.MessageBox.Show("共处理【" + totalRow + "】条数据" + "\r\n"
                                                    + "【" + successRow + "】条导入成功" + "\r\n"
                                                    + "【" + failRow + "】条导入失败"
                                                    + msg);
                #endregion

            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in KCModifyDetailList, and the error is
                // both shown and logged.
                System.Windows.Forms.MessageBox.Show("预盘单导入失败：" + ex.ToString());

                SeviceLayer.Log4NetService.NotesToFile("预盘单导入失败：" + ex.ToString());
                return;
            }
        }


        #endregion

        void downDemoCommand(object obj)
        {
            string filename = "";
            // The template file depends on colour-size mode, and the dialog title depends on the
            // bill kind.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                filename = "yhsqColorSize.xls";
            }
            else
            {
                filename = "yhsq.xls";
            }

            string title = "";
            if (enumKCBillType == EnumKCBillType.引退单)
            {
                title = "报损单明细导入模板";
            }
            else
            {
                title = "库存调整单明细导入模板";
            }

            // A blank path from the dialog copies nothing. Otherwise the template from the
            // ImportModel folder under the application directory overwrites any file at the chosen
            // path.
            var filepath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog(title);
            var sourcepath = AppDomain.CurrentDomain.BaseDirectory + @"ImportModel\" + filename;
            if (!string.IsNullOrWhiteSpace(filepath))
            {
                System.IO.File.Copy(sourcepath, filepath, true);
            }
        }

        #region 保质期
        /// <summary>
        /// 选择批次 保质期
        /// </summary>
        /// <param name="obj"></param>
        void selectBatchNoCommand(object obj)
        {
            // The grid row arrives as the parameter and becomes SelectedItem. A row with no
            // product gets a message instead of the dialog.
            if (obj == null)
            {
                return;
            }
            t_kc_modify_detail_Model detail = (t_kc_modify_detail_Model)obj;
            if (detail == null)
            { return; }
            SelectedItem = detail;


            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                CMessageBox.Show("请先选择商品");
                return;
            }

            TelriVo.UI.BatchNoSelect newwin = new UI.BatchNoSelect(SelectedItem.productid, null);

            if (newwin.ShowDialog() == false)
            {
                return;
            }
            var vm = (BatchNoSelectViewModel)newwin.DataContext;
            // The dates are cleared before copying, so choosing a batch without dates removes any
            // dates entered earlier. If no batch is chosen, the row is left unchanged.
            if (vm.CurrentBatchTotalModel != null)
            {
                SelectedItem.batchno = vm.CurrentBatchTotalModel.batchno;
                SelectedItem.birthdate = null;
                SelectedItem.validdate = null;
                if (vm.CurrentBatchTotalModel.birthdate != null)
                {
                    SelectedItem.birthdate = vm.CurrentBatchTotalModel.birthdate.Value;
                }
                if (vm.CurrentBatchTotalModel.validdate != null)
                {
                    SelectedItem.validdate = vm.CurrentBatchTotalModel.validdate.Value;
                }
            }
        }

        /// <summary>
        /// 计算失效日期
        /// </summary>
        /// <param name="obj"></param>
        void updateValidDateCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            t_kc_modify_detail_Model detail = (t_kc_modify_detail_Model)obj;
            if (detail == null)
            { return; }
            SelectedItem = detail;
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                return;
            }
            // validdate first copies birthdate, so without a positive validday it equals the birth
            // date, or stays null. With validday 30, the result is birthdate plus 30 days.
            SelectedItem.validdate = SelectedItem.birthdate;
            //根据商品的失效日期（保质期）计算失效日期
            if (!string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                if (SelectedItem.birthdate != null)
                {
                    // The product is queried again on every call, not taken from the row.
                    var prodmodel = productBusiness.QueryProduct(SelectedItem.productid);
                    if (prodmodel != null && prodmodel.validday != null && prodmodel.validday > 0)
                    {
                        SelectedItem.validdate = SelectedItem.birthdate.Value.AddDays(prodmodel.validday.Value);
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
