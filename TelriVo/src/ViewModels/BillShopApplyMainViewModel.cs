/*
 * Edits one shop replenishment request ("要货申请单"), which is a master record plus detail rows. Rows
 * are added through a product picker, a barcode scan or a spreadsheet import, and the grid pages
 * them eight at a time. The bill is then saved, and can also be audited and printed, through the
 * business layer. ApplyDetailList holds every row. BindApplyDetailList holds only the visible page
 * and is rebuilt by ShowPage, so the add, delete and import paths end with ShowPage or
 * gotoCurrentPage. Each add path needs a requesting store other than CommBusiness.GetSPID(),
 * validates products with CheckAdd, and fills price and stock from the ApplyPriceList and
 * KCBatchTotalList caches.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// View model of the request window. The two Actions from the constructor are stored in
    /// _closeAction and _OkcloseAction. closeCommand closes through BaseClose. BaseOkClose runs
    /// only after a save or an audit succeeds; a failure leaves the window open with all edits in
    /// place.
    /// </summary>
    public class BillShopApplyMainViewModel:BaseViewModel
    {
        /// <summary>
        /// 委托
        /// </summary>
        public delegate void Focus();

        /// <summary>
        /// 当前主表实体类
        /// </summary>
        private t_shop_apply_master_Model m_ApplyMaster;
        /// <summary>
        /// Set in the constructor, either from master.DeepClone() or by NewMaster. The save and
        /// audit commands then change this instance in place (creator, signer, status, billamt,
        /// billno) before passing it to SaveApply.
        /// </summary>
        public t_shop_apply_master_Model ApplyMaster
        {
            get { return m_ApplyMaster; }
            set
            {
                m_ApplyMaster = value;
                RaisePropertyChanged("ApplyMaster");
            }
        }

        /// <summary>
        /// 当前从表列表类
        /// </summary>
        private ObservableCollection<t_shop_apply_detail_Model> m_ApplyDetailList = new ObservableCollection<t_shop_apply_detail_Model>();
        /// <summary>
        /// Holds every row of the bill across all pages, including blank placeholder rows appended
        /// by addCommand. The add paths find an existing row by productid plus colorid and sizeid,
        /// and add to its quantity instead of appending a duplicate.
        /// </summary>
        public ObservableCollection<t_shop_apply_detail_Model> ApplyDetailList
        {
            get { return m_ApplyDetailList; }
            set
            {
                m_ApplyDetailList = value;
                RaisePropertyChanged("ApplyDetailList");
            }
        }

        /// <summary>
        /// 绑定的从表列表类
        /// </summary>
        private ObservableCollection<t_shop_apply_detail_Model> m_BindApplyDetailList = new ObservableCollection<t_shop_apply_detail_Model>();
        /// <summary>
        /// Holds only the rows of the current page. ShowPage replaces it with a new collection each
        /// time, so changes to ApplyDetailList reach the grid only after ShowPage or
        /// gotoCurrentPage runs.
        /// </summary>
        public ObservableCollection<t_shop_apply_detail_Model> BindApplyDetailList
        {
            get { return m_BindApplyDetailList; }
            set
            {
                m_BindApplyDetailList = value;
                RaisePropertyChanged("BindApplyDetailList");
            }
        }

        /// <summary>
        /// 门店列表
        /// </summary>
        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStoreList
        {
            get { return m_ShowStoreList; }
            set
            {
                m_ShowStoreList = value;
                RaisePropertyChanged("ShowStoreList");
            }
        }

        /// <summary>
        /// 当前从表选择项
        /// </summary>
        private t_shop_apply_detail_Model m_SelectedItem;
        public t_shop_apply_detail_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// 分页属性
        /// </summary>
        private string m_currentPage;
        /// <summary>
        /// Page numbers are kept as strings for binding. Only ShowPage assigns them, and the
        /// constructor calls ShowPage(1), so the int.Parse calls in the paging commands find
        /// numeric text.
        /// </summary>
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }
        private string m_totalPage;
        /// <summary>
        /// Total page count as text, computed by ShowPage with ceiling division of the row count by
        /// Num. endPageCommand and PageDowncommand parse it.
        /// </summary>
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
        /// 打印配置
        /// </summary>
        private string m_PrintPT="1";
        /// <summary>
        /// Starts from the stored parameter read through DBBusiness, or "1" when that is blank; the
        /// print click commands write it back. The print decision after a save or audit reads the
        /// stored parameter again rather than this property.
        /// </summary>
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
        /// 弹出框
        /// </summary>
        private bool m_popOpen = false;
        /// <summary>
        /// Toggled by moreCommand. firstPageCommand and endPageCommand set it back to false after
        /// jumping.
        /// </summary>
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
        /// 要货价
        /// </summary>
        private List<t_shop_apply_detail_Model> m_ApplyPriceList = new List<t_shop_apply_detail_Model>();
        /// <summary>
        /// Price lookup cache filled by GetApplyPrice. Rows match it by productid only, so every
        /// colour and size of a product gets the same price; a product missing from it gets price
        /// 0.
        /// </summary>
        public List<t_shop_apply_detail_Model> ApplyPriceList
        {
            get { return m_ApplyPriceList; }
            set
            {
                m_ApplyPriceList = value;
                RaisePropertyChanged("ApplyPriceList");
            }
        }

        /// <summary>
        /// 库存
        /// </summary>
        private List<t_kc_batch_total_Model> KCBatchTotalList = new List<t_kc_batch_total_Model>();

        /// <summary>
        /// 金额列显隐
        /// </summary>
        private Visibility m_PriceColVisibility;
        /// <summary>
        /// Set once in the constructor from the store's distprice setting and the user's price
        /// flags; the commands do not change it.
        /// </summary>
        public Visibility PriceColVisibility
        {
            get { return m_PriceColVisibility; }
            set
            {
                m_PriceColVisibility = value;
                RaisePropertyChanged("PriceColVisibility");
            }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand SelectProdCommand { get; set; }
        public DelegateCommand DeleteCommand { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }
        public DelegateCommand ApplyReplenishCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand PrintClickCommand { get; set; }
        public DelegateCommand PrintClickKeyCommand { get; set; }
        public DelegateCommand MoreCommand { get; set; }
        public DelegateCommand FirstPageCommand { get; set; }
        public DelegateCommand EndPageCommand { get; set; }
        public DelegateCommand ScanCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand DownDemoCommand { get; set; }

        /// <summary>
        /// Invoked after rows are added: FocusBarcode after a placeholder row is appended, FocusQty
        /// after a new product row. They are called without a null check, so the constructor must
        /// receive non-null delegates.
        /// </summary>
        public Focus FocusBarcode;
        public Focus FocusQty;

        /// <summary>
        /// 页条数
        /// </summary>
        public int Num = 8;

        private int TempMasterID = 0;
        public BillShopApplyMainViewModel(Action closeAction, Action OkcloseAction, t_shop_apply_master_Model master, Focus barcodFocus, Focus qtyFocus)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SelectProdCommand = new DelegateCommand(selectProdCommand);
            DeleteCommand = new DelegateCommand(deleteCommand);
            ConfirmCommand = new DelegateCommand(confirmCommand);
            ApplyReplenishCommand = new DelegateCommand(applyReplenishCommand);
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
           
            #region 打印默认配置分单重打
            // Reads the stored print setting once so the print toggle shows the saved value; a
            // blank value falls back to "1".
            string orderram = DBBusiness.GetBillShopApplyParam();
            PrintPT = string.IsNullOrWhiteSpace(orderram) ? "1" : orderram;
            #endregion

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            FocusBarcode = barcodFocus;
            FocusQty = qtyFocus;

            // The price column is hidden in two cases: distprice 1 while the user's newinpriceflag
            // is not 1, and distprice 6 while inpriceflag is not 1. Any other distprice leaves it
            // visible. Example: distprice 6 with inpriceflag 0 gives Collapsed, while distprice 6
            // with inpriceflag 1 gives Visible.
            bool visable = true;
            if (CommBusiness.systemParam.StoreInfo.distprice == 1 && CommBusiness.systemParam.SysUserModel.newinpriceflag != 1)
            {
                visable = false;
            }
            if (CommBusiness.systemParam.StoreInfo.distprice == 6 && CommBusiness.systemParam.SysUserModel.inpriceflag != 1)
            {
                visable = false;
            }
            if (visable)
            {
                PriceColVisibility = Visibility.Visible;
            }
            else
            {
                PriceColVisibility = Visibility.Collapsed;
            }

            // An existing bill has each of its detail rows deep-cloned into ApplyDetailList. A
            // null or empty DetailList leaves the initial empty collection. Without a master,
            // NewMaster builds a blank one.
            if (master != null)
            {
                ApplyMaster = master.DeepClone();
                if (ApplyMaster.DetailList != null && ApplyMaster.DetailList.Count > 0)
                {
                    foreach (var d in ApplyMaster.DetailList)
                    {
                        ApplyDetailList.Add(d.DeepClone());
                    }
                }
            }
            else
            {
                NewMaster();
            }

            // When sid differs from spid, the store list is narrowed to the entry whose id equals
            // sid. When nothing matches, the full store list is used instead, so the picker is not
            // left empty. When sid equals spid, the full list is shown.
            if (Program.systemParam.sid != Program.systemParam.spid)
            {
                ShowStoreList = storeBusiness.QueryStoreList<sys_store_Model>()
                    .Where(a => a.id == Program.systemParam.sid)
                    .ToObservableCollection<object>();
                if (ShowStoreList == null || (ShowStoreList != null && ShowStoreList.Count() == 0))
                {
                    ShowStoreList = storeBusiness.QueryStoreList<sys_store_Model>().ToObservableCollection<object>();
                }
            }
            else
            {
                ShowStoreList = storeBusiness.QueryStoreList<sys_store_Model>().ToObservableCollection<object>();
            }

            // Sets currentPage and totalPage for the first time. PageUpcommand and PageDowncommand
            // need both before they can parse them.
            ShowPage(1);
        }

        /// <summary>
        /// Builds an unsaved master stamped with the current user, the current time and sendsid
        /// from GetSPID, plus an empty detail list. applysid is preset only when sid differs from
        /// spid. Otherwise it keeps the model's default, and the add and save commands refuse 0
        /// until a store is picked.
        /// </summary>
        private void NewMaster()
        {
            TempMasterID++;
            ApplyMaster = new t_shop_apply_master_Model
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow(),
                sendsid = CommBusiness.GetSPID()
            };
            if (Program.systemParam.sid != Program.systemParam.spid)
            {
                ApplyMaster.applysid = CommBusiness.GetSID();
            }
            ApplyDetailList = new ObservableCollection<t_shop_apply_detail_Model>();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定-制单保存
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(object obj)
        {
            // Saving needs an online connection; offline it shows a warning and does nothing.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // These two store checks are repeated in selectProdCommand, scanCommand and
            // importCommand. They block any work until a requesting store other than GetSPID() is
            // chosen.
            if (ApplyMaster.applysid == 0)
            {
                CMessageBox.Show("请选择要货门店");
                return;
            }
            if (ApplyMaster.applysid == CommBusiness.GetSPID())
            {
                CMessageBox.Show("要货门店不能是总部");
                return;
            }
            // Rejects the bill if any row's qty exceeds Constants.MaxPriceNumber and names the
            // first such product. The test runs before DeleteEmptyRow, so placeholder rows are
            // checked as well.
            t_shop_apply_detail_Model failItem = ApplyDetailList.FirstOrDefault(c => c.qty > Constants.MaxPriceNumber);
            if (failItem != null)
            {
                CMessageBox.Show("商品["+failItem.productname+"]\r\n申请数量不能超过"+ Constants.MaxPriceNumber);
                return;
            }

            // Only for a bill not yet stored (id 0). Creator and time are stamped again at save
            // time. The audit question is asked only when signid is still blank.
            if (ApplyMaster.id == 0)
            {
                ApplyMaster.sendsid = CommBusiness.GetSPID();
                ApplyMaster.createid = Program.systemParam.SysUserModel.userid;
                ApplyMaster.createname = Program.systemParam.SysUserModel.name;
                ApplyMaster.createtime = CommBusiness.GetDateTimeNow();
                if (string.IsNullOrWhiteSpace(ApplyMaster.signid) && CMessageBox.Show("是否审核？", "要货申请单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                {
                    // If the audit permission is denied, the method returns here and nothing is
                    // saved, not even an unaudited bill. Answering No to the audit question saves
                    // the bill unaudited.
                    PermissionResult permissionResult = CommViewModel.CheckPermission(EnumPermission.门店要货审核, null, true);
                    if (!permissionResult.permission)
                    {
                        return;
                    }
                    ApplyMaster.signid = Program.systemParam.SysUserModel.userid;
                    ApplyMaster.signname = Program.systemParam.SysUserModel.name;
                    ApplyMaster.signtime = CommBusiness.GetDateTimeNow();
                    ApplyMaster.status = 1;
                }
            }

            // billamt is the sum of the row amt values. Example: rows of 2 × 12.50 and 3 × 4.00
            // give 25.00 + 12.00 = 37.00.
            ApplyMaster.billamt = ApplyDetailList.Sum(c => c.amt);
            DeleteEmptyRow();
            // SaveApply gets a list snapshot of the rows. On failure its message is shown and the
            // window stays open with every edit kept.
            BusunessResult result = shopBillBusiness.SaveApply(ApplyMaster, ApplyDetailList.ToList());
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            // Print only when the stored parameter is "1" (blank counts as "1") and the bill is
            // audited (status 1). An unaudited save never prints.
            string systemDicOrderParam = DBBusiness.GetBillShopApplyParam();
            string printpt = string.IsNullOrWhiteSpace(systemDicOrderParam) ? "1" : systemDicOrderParam;
            t_shop_apply_master_Model dataModel = new t_shop_apply_master_Model();
            if (printpt == "1" && ApplyMaster.status == 1)
            {
                // result.Data is cast to the master model. billno and sendname are taken from it
                // so the printed ticket carries values returned by the save; a null Data leaves
                // them unchanged.
                dataModel = (t_shop_apply_master_Model)result.Data;
                if (dataModel != null)
                {
                    ApplyMaster.billno = dataModel.billno;
                    ApplyMaster.sendname = dataModel.sendname;
                }
                List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>();
                prnTicketInfoList = shopBillBusiness.GetBillShopApplyPrnInfo(ApplyMaster, ApplyDetailList.ToList());
                if (prnTicketInfoList != null && prnTicketInfoList.Count > 0)
                {
                    PrnSendModel prnSendModel = new PrnSendModel();
                    // Prints one copy, not marked as a reprint. Printing happens only when
                    // GetBillShopApplyPrnInfo returns at least one ticket.
                    prnSendModel.PrnTicketNums = 1;
                    prnSendModel.TicketRePrint = false;
                    PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfoList, Program.sysPrnParam, prnSendModel);
                }
            }

            // Success message, then BaseOkClose closes the window through the OK action.
            CMessageBox.ShowOK(Constants.SaveSuccessfully);
            BaseOkClose();
        }

        /// <summary>
        /// 选择商品
        /// </summary>
        /// <param name="obj"></param>
        private void selectProdCommand(object obj)
        {
            if (ApplyMaster.applysid == 0)
            {
                CMessageBox.Show("请选择要货门店");
                return;
            }
            if (ApplyMaster.applysid == CommBusiness.GetSPID())
            {
                CMessageBox.Show("要货门店不能是总部");
                return;
            }
            // checkSelectProduct is passed to the picker, so products are validated by CheckAdd
            // while they are being chosen.
            UI.ProductSelect ui = new UI.ProductSelect(false, "", checkSelectProduct);
            bool? dialogResult = ui.ShowDialog();
            // Only an explicit false from ShowDialog cancels. A null result continues and reads
            // the selections.
            if (dialogResult != null && !(bool)dialogResult)
            {
                return;
            }
            // Reads the checked products from the picker's own view model. With no product
            // checked, nothing is added.
            List<t_bi_product_Model> showInfo = ((ProductSelectViewModel)ui.DataContext).ProductList.ToList().FindAll(c => c.IsSelected == true);
            if (showInfo == null || showInfo.Count <= 0)
            {
                return;
            }
            AddProduct(showInfo);
        }

        /// <summary>
        /// Stops at the first product that fails CheckAdd and returns -1. CheckAdd has already
        /// shown the message, so one call shows at most one message. Returns 1 when all products
        /// pass, including an empty list.
        /// </summary>
        private int checkSelectProduct(List<t_bi_product_Model> list)
        {
            foreach (var item in list)
            {
                if (CheckAdd(item) < 0)
                {
                    return -1;
                }
            }
            return 1;
        }

        #region 新增商品可行性验证
        /// <summary>
        /// 新增商品可行性验证
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int CheckAdd(t_bi_product_Model model)
        {
            #region 1 以下商品不允许要货
            //1，自动组合商品
            if (model.itemtype == 5)
            {
                // CheckAdd tests its four rules in this order: itemtype 5, auto-split detail
                // product, itemstatus 1, and stockflag not 1. The first rule that fails shows its
                // message and returns -1; otherwise 1. importCommand applies the same rules
                // without messages and counts them in noStateType.
                CMessageBox.Show("商品[" + model.name + "]\r\n为自动组合商品，不允许要货");
                return -1;
            }

            //2，自动拆分明细商品
            if (productBusiness.IsAutoSplitDetailProduct(model))
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n自动拆分明细商品，不允许要货");
                return -1;
            }

            //3，停购商品
            if (model.itemstatus == 1)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n已停购，不允许要货");
                return -1;
            }

            //4，非管理库存商品
            if (model.stockflag != 1)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n未管理库存，不允许要货");
                return -1;
            }
            #endregion

            return 1;
        }
        #endregion

        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="productList"></param>
        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1, int billNterUsetType = 0)
        {
            // Once the non-colour branch sets isAddQty to true it stays true. The colour branch
            // overwrites it with AddColorSizeProduct's result, so a later colour-size product can
            // clear it. The final value decides where focus goes after the loop.
            bool isAddQty = false;
            // Placeholder rows are removed first so new rows follow the real ones and no empty row
            // sits among them.
            DeleteEmptyRow();

            #region 要货价与库存
            // Prices and stock are fetched once for the whole list before the loop. The per-row
            // lookups below only read the two caches.
            GetApplyPrice(productList);
            GetStockQty(productList);
            #endregion

            foreach (t_bi_product_Model model in productList)
            {
                #region 编辑添加商品时
                List<ProductColorSizeModel> SelectProductColorSizeList = null;
                if (CommBusiness.GetColorSizeFlag() == "1")  //开启了色码查询
                {
                    // The colour/size picker opens only when the colour-size flag is "1", the
                    // product's colorsizeflag is 0, and it carries neither a colour code nor a
                    // size code. Cancelling skips this product only; the loop moves on to the
                    // rest.
                    if (model.colorsizeflag != null && model.colorsizeflag == 0 && string.IsNullOrWhiteSpace(model.colorcode) && string.IsNullOrWhiteSpace(model.sizecode))
                    {
                        t_sale_detail_Model t_sale_detail = new t_sale_detail_Model()
                        {
                            productid = model.productid
                        };
                        UI.SelectProductColorSize ui = new UI.SelectProductColorSize(t_sale_detail, true);
                        if (ui.ShowDialog() != true)
                        {
                            continue;
                        }
                        SelectProductColorSizeList = ((SelectProductColorSizeViewModel)ui.DataContext).ProductColorSizeList.Where(c => c.IsSelected).ToList();
                    }
                }

                if (SelectProductColorSizeList == null)
                {
                    // The match compares colorcode and sizecode with the row's ids as they are.
                    // The stock lookup below treats blank codes as "" instead.
                    t_shop_apply_detail_Model selectModel = ApplyDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                    // Mode 3 always appends a new row, even when the same product, colour and size
                    // is already listed.
                    if (selectModel == null || billNterUsetType == 3)
                    {
                        decimal applyPriceAmt = 0;
                        t_shop_apply_detail_Model item4 = ApplyPriceList.FirstOrDefault(c => c.productid == model.productid);
                        if (item4 != null)
                        {
                            applyPriceAmt = item4.price;
                        }
                        decimal stockqty = 0;
                        // Blank colour or size codes are matched as "" in the stock cache. Stock
                        // not found gives stockqty 0.
                        t_kc_batch_total_Model t_kc_batch_total_model = KCBatchTotalList.FirstOrDefault(c => c.productid == model.productid && c.colorid == (!string.IsNullOrWhiteSpace(model.colorcode) ? model.colorcode : "") && c.sizeid == (!string.IsNullOrWhiteSpace(model.sizecode) ? model.sizecode : ""));
                        if (t_kc_batch_total_model != null)
                        {
                            stockqty = Convert.ToDecimal(t_kc_batch_total_model.qty);
                        }
                        // Example of a new row: price 12.50 and inputQty 2 give amt 25.00;
                        // sellprice 19.99 gives sellamt 2 × 19.99 = 39.98, rounded to two
                        // decimals.
                        ApplyDetailList.Add(new t_shop_apply_detail_Model
                        {
                            mbillid = ApplyMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = model.productid,
                            productcode = model.barcode,
                            productname = model.name,
                            productsize = model.size,
                            productunit = model.unit,
                            price = applyPriceAmt,
                            qty = inputQty,
                            amt = applyPriceAmt * inputQty,
                            sellprice = model.sellprice,
                            sellamt = Math.Round(inputQty * model.sellprice, 2),
                            colorid = model.colorcode,
                            colorname = model.colorname,
                            sizeid = model.sizecode,
                            sizename = model.sizename,
                            stockqty = stockqty
                        });
                    }
                    else
                    {
                        isAddQty = true;
                        // Mode 2 replaces the quantity with inputQty. Any other mode adds exactly
                        // 1 whatever inputQty is. Example: a row at 3 scanned with qty 5 becomes 5
                        // in mode 2 and 4 in mode 0 or 1.
                        if (billNterUsetType == 2)
                        {
                            selectModel.qty = inputQty;
                        }
                        else
                        {
                            selectModel.qty += 1;
                        }
                        // Both amounts are recomputed from the new quantity. Example: price 2.40
                        // with qty 4 gives amt 9.60. sellamt is not rounded on this path, while
                        // new rows round it to two decimals.
                        selectModel.amt = selectModel.price * selectModel.qty;
                        selectModel.sellamt = selectModel.sellprice * selectModel.qty;
                    }
                }
                else    //其它情况
                {
                    isAddQty = AddColorSizeProduct(model, SelectProductColorSizeList, inputQty, billNterUsetType);
                }
                #endregion
            }

            // After a quantity merge, addCommand appends a blank row and focuses the barcode field
            // for the next entry. Otherwise the last row is selected, the grid moves to the last
            // page, and the quantity field gets focus.
            if (isAddQty)
            {
                addCommand(null);
            }
            else
            {
                SelectedItem = ApplyDetailList.LastOrDefault();
                gotoCurrentPage();
                FocusQty();
            }
        }

        /// <summary>
        /// 添加颜色尺码商品
        /// </summary>
        /// <param name="productModel"></param>
        /// <param name="list"></param>
        /// <param name="inputQty"></param>
        /// <returns>单行有Qty 则返回true; 单行Qty==0返回false，在循环遍历定位单行</returns>
        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 1, int billNterUsetType = 0)
        {
            bool isAddQty = false;
            // An empty or null selection returns true, so AddProduct appends a blank placeholder
            // row.
            if (list == null || list.Count <= 0)
            {
                return true;
            }
            foreach (ProductColorSizeModel productColorSizeModel in list)
            {
                // Each chosen colour/size combination is matched against the existing rows the
                // same way as the non-colour path, using the picker's colour and size codes.
                t_shop_apply_detail_Model t2 = ApplyDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == productColorSizeModel.colorcode && c.sizeid == productColorSizeModel.sizecode);
                if (t2 == null || billNterUsetType == 3)
                {
                    decimal applyPriceAmt = 0;
                    // The price is looked up by productid only, so every combination of the
                    // product gets the same price.
                    t_shop_apply_detail_Model item4 = ApplyPriceList.FirstOrDefault(c => c.productid == productModel.productid);
                    if (item4 != null)
                    {
                        applyPriceAmt = item4.price;
                    }
                    decimal stockqty = 0;
                    t_kc_batch_total_Model t_kc_batch_total_model = KCBatchTotalList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == productColorSizeModel.colorcode && c.sizeid == productColorSizeModel.sizecode);
                    if (t_kc_batch_total_model != null)
                    {
                        stockqty = Convert.ToDecimal(t_kc_batch_total_model.qty);
                    }
                    ApplyDetailList.Add(new t_shop_apply_detail_Model
                    {
                        mbillid = ApplyMaster.billid,
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        productid = productModel.productid,
                        productcode = productModel.barcode,
                        productname = productModel.name,
                        productsize = productModel.size,
                        productunit = productModel.unit,
                        price = applyPriceAmt,
                        qty = inputQty,
                        amt = applyPriceAmt * inputQty,
                        sellprice = productModel.sellprice,
                        sellamt = Math.Round(inputQty * productModel.sellprice, 2),
                        colorid = productColorSizeModel.colorcode,
                        colorname = productColorSizeModel.colorname,
                        sizeid = productColorSizeModel.sizecode,
                        sizename = productColorSizeModel.sizename,
                        stockqty = stockqty
                    });
                    // isAddQty is overwritten on every pass, so the result reflects only the last
                    // combination. Example: [new, existing] returns true, while [existing, new]
                    // returns false.
                    isAddQty = false;
                }
                else
                {
                    isAddQty = true;
                    if (billNterUsetType == 2)
                    {
                        t2.qty = inputQty;
                    }
                    else
                    {
                        t2.qty += 1;
                    }
                    t2.amt = t2.price * t2.qty;
                    t2.sellamt = t2.sellprice * t2.qty;
                }
            }
            return isAddQty;
        }

        /// <summary>
        /// A row is empty when its product code or name is blank, which is how addCommand's
        /// placeholders look. The loop walks backwards so each removal does not shift indices it
        /// has yet to visit.
        /// </summary>
        private void DeleteEmptyRow()
        {
            for (int i = ApplyDetailList.Count - 1; i >= 0; i--)
            {
                t_shop_apply_detail_Model t = ApplyDetailList[i];
                if (string.IsNullOrWhiteSpace(t.productcode) || string.IsNullOrWhiteSpace(t.productname))
                {
                    ApplyDetailList.Remove(t);
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private void deleteCommand(object obj)
        {
            // Deletion works on rows whose IsSelected check is set, not on SelectedItem. At least
            // one checked row is needed before the confirmation appears.
            t_shop_apply_detail_Model t = ApplyDetailList.FirstOrDefault(c => c.IsSelected);
            if (t == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            if (CMessageBox.Show("是否删除已勾选商品？", "要货申请单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Backwards iteration keeps the remaining indices valid while checked rows are
            // removed.
            for (int i = ApplyDetailList.Count - 1; i >= 0; i--)
            {
                t_shop_apply_detail_Model model = ApplyDetailList[i];
                if (model.IsSelected)
                {
                    ApplyDetailList.Remove(model);
                }
            }
            // Selection moves to the first remaining row, or null when none remain. ShowPage(1) is
            // used because the previous page may no longer exist after rows are removed.
            if (ApplyDetailList.Count > 0)
            {
                SelectedItem = ApplyDetailList[0];
            }
            else
            {
                SelectedItem = null;
            }

            ShowPage(1);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="obj"></param>
        private void confirmCommand(object obj)
        {
            // Auditing needs an online connection and the 门店要货审核 permission, checked before
            // anything else.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            PermissionResult permissionResult = CommViewModel.CheckPermission(EnumPermission.门店要货审核, null, true);
            if (!permissionResult.permission)
            {
                return;
            }
            // A bill with no rows may still be audited after the user confirms.
            if (ApplyDetailList == null || ApplyDetailList.Count <= 0)
            {
                if (CMessageBox.Show("单据无明细，是否继续？", "要货申请单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            // An unsaved bill is handed to oKCommand, which saves it and asks its own audit
            // question. oKCommand checks the permission again, so the user may answer two prompts.
            if (ApplyMaster.id == 0)
            {
                oKCommand(null);
                return;
            }
            if (CMessageBox.Show("是否审核？", "要货申请单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Signer id and name are set before the save, but signtime and status are not. status
            // becomes 1 only after AuditApply succeeds.
            ApplyMaster.billamt = ApplyDetailList.Sum(c => c.amt);
            ApplyMaster.signid = Program.systemParam.SysUserModel.userid;
            ApplyMaster.signname = Program.systemParam.SysUserModel.name;
            // Placeholder rows are removed after billamt is summed and before the rows go to
            // SaveApply.
            DeleteEmptyRow();
            //保存要货单
            BusunessResult result = shopBillBusiness.SaveApply(ApplyMaster, ApplyDetailList.ToList());
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            //审核要货单
            BusunessResult resultAudit = shopBillBusiness.AuditApply(Convert.ToInt32(ApplyMaster.id));
            if (!resultAudit.Success)
            {
                CMessageBox.Show(resultAudit.Message);
                return;
            }
            ApplyMaster.status = 1;

            #region 审核成功后直接提示重打
            string systemDicOrderParam = DBBusiness.GetBillShopApplyParam();
            string printpt = string.IsNullOrWhiteSpace(systemDicOrderParam) ? "1" : systemDicOrderParam;
            t_shop_apply_master_Model dataModel = new t_shop_apply_master_Model();
            // The test reads the status held in ApplyMaster. It is set to 1 once the audit
            // succeeds.
            if (printpt == "1" && ApplyMaster.status == 1)
            {
                // The billno and sendname printed come from the save result's Data, not from the
                // audit result.
                dataModel = (t_shop_apply_master_Model)result.Data;
                if (dataModel != null)
                {
                    ApplyMaster.billno = dataModel.billno;
                    ApplyMaster.sendname = dataModel.sendname;
                }
                List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>();
                prnTicketInfoList = shopBillBusiness.GetBillShopApplyPrnInfo(ApplyMaster, ApplyDetailList.ToList());
                if (prnTicketInfoList != null && prnTicketInfoList.Count > 0)
                {
                    PrnSendModel prnSendModel = new PrnSendModel();
                    prnSendModel.PrnTicketNums = 1;
                    prnSendModel.TicketRePrint = false;
                    PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfoList, Program.sysPrnParam, prnSendModel);
                }
            }
            #endregion

            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // After a successful audit, writes a log entry with the bill number, then closes
            // through the OK action.
            ClientSynBusiness.SynSysLog("PC要货申请单", "审核要货申请单 单据号:["+ApplyMaster.billno+"]");
            BaseOkClose();
        }

        /// <summary>
        /// 生成要货申请单
        /// </summary>
        private void applyReplenishCommand(object obj)
        {
            // Opens the replenish generator modally. Its result is not read and this bill is not
            // refreshed afterwards.
            UI.BillShopApplyReplenish ui = new UI.BillShopApplyReplenish();
            ui.ShowDialog();
        }

        #region 添加与分页
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="obj"></param>
        public void addCommand(object obj)
        {
            // The placeholder row carries only the bill id and store ids. Its blank code and name
            // let DeleteEmptyRow drop it if it is never filled. It becomes SelectedItem so a
            // barcode typed next edits this row.
            SelectedItem = new t_shop_apply_detail_Model
            {
                mbillid = ApplyMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID()
            };
            ApplyDetailList.Add(SelectedItem);

            // Moves to the last page so the new row is visible, then focuses barcode entry.
            gotoCurrentPage();
            FocusBarcode();
        }

        private void gotoCurrentPage()
        {
            int AllSize = ApplyDetailList.Count;
            // Ceiling division gives the last page. Example: 17 rows with Num 8 give 17 / 8 = 2
            // remainder 1, so 3 pages; 16 rows give 2; 0 rows give 0, so ShowPage(0) shows an
            // empty page and currentPage "0".
            int totalPageInt = AllSize % Num == 0 ? AllSize / Num : AllSize / Num + 1;
            ShowPage(totalPageInt);
        }

        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpcommand(object obj)
        {
            // Page 1 is the lower bound; at page 1 nothing happens.
            int tempCurrentPage = int.Parse(currentPage);
            if (tempCurrentPage > 1)
            {
                ShowPage(tempCurrentPage - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="obj"></param>
        private void PageDowncommand(object obj)
        {
            // Moves forward only while currentPage is below totalPage; on the last page nothing
            // happens.
            int tempCurrentPage = int.Parse(currentPage);
            if (tempCurrentPage < int.Parse(totalPage))
            {
                ShowPage(tempCurrentPage + 1);
            }
        }

        /// <summary>
        /// 展示页
        /// </summary>
        /// <param name="currentSize"></param>
        private void ShowPage(int currentSize)
        {
            //当前总条数
            int AllSize = ApplyDetailList.Count;
            //总页数
            int totalPageInt = 0;
            // Same ceiling division as gotoCurrentPage, using the page size Num (8).
            if (AllSize % Num == 0)
            {
                totalPageInt = AllSize / Num;
            }
            else
            {
                totalPageInt = AllSize / Num + 1;
            }
            // Take then Skip picks one page. Example: page 3 with Num 8 takes the first 24 rows
            // and skips 16, leaving rows 17–24. A short last page simply holds fewer rows.
            BindApplyDetailList = ApplyDetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)).ToObservableCollection<t_shop_apply_detail_Model>();
            totalPage = totalPageInt.ToString();
            currentPage = currentSize.ToString();
        }
        #endregion

        #region 打印设置
        /// <summary>
        /// 打印配置
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickCommandEvent(object obj)
        {
            // Writes the current PrintPT value to the stored bill parameter, which the save and
            // audit paths read later.
            DBBusiness.RefreshBillShopApplyParam(PrintPT);
        }
        /// <summary>
        /// 快捷键打印
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickKeyCommandEvent(object obj)
        {
            // The shortcut flips "1" to "0" and any other value to "1", then stores it.
            PrintPT = PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshBillShopApplyParam(PrintPT);
        }
        #endregion

        #region 快捷按钮
        /// <summary>
        /// 更多
        /// </summary>
        /// <param name="ob"></param>
        private void moreCommand(object ob)
        {
            // Shows or hides the extra-buttons popup.
            popOpen = !popOpen;
        }

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="obj"></param>
        private void firstPageCommand(object obj)
        {
            // Jumps to the first page and closes the popup.
            ShowPage(1);
            popOpen = false;
        }

        /// <summary>
        /// 末页
        /// </summary>
        /// <param name="obj"></param>
        private void endPageCommand(object obj)
        {
            // A blank totalPage skips the jump and leaves the popup open.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                popOpen = false;
            }
        }
        #endregion

        /// <summary>
        /// 扫描
        /// </summary>
        /// <param name="obj"></param>
        private void scanCommand(object obj)
        {
            if (ApplyMaster.applysid == 0)
            {
                CMessageBox.Show("请选择要货门店");
                return;
            }
            if (ApplyMaster.applysid == CommBusiness.GetSPID())
            {
                CMessageBox.Show("要货门店不能是总部");
                return;
            }
            // ProductScan calls scanFinal once for each scanned code, passing the code and its
            // quantity.
            UI.ProductScan productScan = new UI.ProductScan(scanFinal, 1);
            productScan.ShowDialog();
        }

        /// <summary>
        /// 扫描录入
        /// </summary>
        /// <param name="code"></param>
        /// <param name="qty"></param>
        private void scanFinal(string code, decimal qty)
        {
            // Blank codes are ignored and the code is trimmed before the lookup. A code with no
            // product, or one that fails CheckAdd, returns without adding anything.
            if (string.IsNullOrWhiteSpace(code))
            { 
            return;
            }
            code = code.Trim();
            t_bi_product_Model productModel = Program.zmmainVeiwModel.SearchProductByALL(code, false);
            if (productModel == null)
                {
                    return;
                }
                if (CheckAdd(productModel) < 0)
                {
                    return;
                }
            // billNterUse is parsed with int.Parse, which throws on non-numeric text. AddProduct
            // treats the value as a mode: 2 replaces the quantity, 3 appends a new row, and any
            // other value adds 1 to an existing row.
            int billNewInUse = int.Parse(Program.systemParam.billNterUse);
            // In mode 0, when the scanned product, colour and size is already listed, a dialog
            // shows the existing and scanned quantities. The user's choice, viewModel.usetype,
            // becomes the mode.
            if (billNewInUse == 0)
            {
                t_shop_apply_detail_Model selectModel = ApplyDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == productModel.colorcode && c.sizeid == productModel.sizecode);
                if (selectModel != null)
                {
                    t_bi_product_Model model = new t_bi_product_Model()
                    {
                        barcode = selectModel.productcode,
                        name = selectModel.productname,
                        sizename = selectModel.sizename,
                        colorname = selectModel.colorname
                    };
                    UI.BillProductDupSelect ui = new UI.BillProductDupSelect(model, selectModel.qty, qty);
                    bool? dialogResult = ui.ShowDialog();
                    // Only an explicit false cancels the scan. A null result continues with the
                    // mode unchanged unless the dialog's view model provides one.
                    if (dialogResult != null && !(bool)dialogResult)
                    {
                        return;
                    }
                    BillProductDupSelectViewModel viewModel = (BillProductDupSelectViewModel)ui.DataContext;
                    if (viewModel != null)
                    {
                        billNewInUse = viewModel.usetype;
                    }
                }
            }
            List<t_bi_product_Model> showInfo = new List<t_bi_product_Model>();
                showInfo.Add(productModel);
                // The scanned quantity becomes inputQty. With no matching row, a new row is added
                // at that quantity whatever the mode.
                AddProduct(showInfo, qty, billNewInUse);

        }

        private void importCommand(object obj)
        {
            if (ApplyMaster.applysid == 0)
            {
                CMessageBox.Show("请选择要货门店");
                return;
            }
            if (ApplyMaster.applysid == CommBusiness.GetSPID())
            {
                CMessageBox.Show("要货门店不能是总部");
                return;
            }
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Title = "请选择要导入的文件";
            // The dialog offers .xls and .txt files, but the file is opened below as an
            // HSSFWorkbook.
            dlg.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Placeholder rows are removed so imported rows follow the real ones.
            DeleteEmptyRow();

            string path = dlg.FileName;
            FileStream fs = null;
            ISheet hst = null;
            IWorkbook wk = null;
            try
            {
                #region 读取Excel
                // Opened read-only. The finally block closes the stream whether reading succeeds,
                // returns early or throws.
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                wk = new HSSFWorkbook(fs);
                if (wk == null)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                // Only the first sheet is read.
                hst = wk.GetSheetAt(0);
                if (hst == null)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }

                // totalNum counts every row that reaches the end of the row loop, split into
                // successNum and failNum. A failed row adds to at most one reason counter; a row
                // failing with no recognised reason, such as a missing quantity cell, adds to
                // failNum only.
                int totalNum = 0;
                int successNum = 0;
                int failNum = 0;
                int noProductNum = 0;
                int noCounteqty = 0;
                int noStateType = 0;
                // Each product is listed once in each list. applyPriceModelList holds only
                // products whose first counted row had no usable price, and productModelList holds
                // every imported product.
                List<t_bi_product_Model> applyPriceModelList = new List<t_bi_product_Model>();
                List<t_bi_product_Model> productModelList = new List<t_bi_product_Model>();

                // 写入数据
                for (int i = 1; i <= hst.LastRowNum; i++)
                {
                    // Row 0 is treated as a header and skipped. Null rows are skipped and counted
                    // nowhere.
                    IRow row4 = hst.GetRow(i);
                    if (row4 == null)
                    {
                        continue;
                    }
                    // A row whose cell 1 exists but is blank is skipped and counted nowhere.
                    if (row4.GetCell(1) != null && string.IsNullOrWhiteSpace(row4.GetCell(1).ToString()))
                    {
                        continue;
                    }
                    t_bi_product_Model modelItem = null;
                    decimal counteqty = 0;
                    decimal amt = 0;
                    string remark = "";

                    // Columns are read relative to FirstCellNum: +1 is the code, +3 the quantity,
                    // +4 the price, +5 the remark; other columns are ignored. With FirstCellNum 0
                    // these are columns B, D, E and F. Columns run in ascending order, so the code
                    // is checked before the quantity.
                    for (int j = row4.FirstCellNum; j < row4.LastCellNum; j++)
                    {
                        if (row4.GetCell(j) == null)
                            continue;

                        // Blank cells are skipped. A blank quantity cell therefore leaves
                        // counteqty at 0 and the row fails.
                        string strItem = row4.GetCell(j).ToString().Trim();
                        if (string.IsNullOrWhiteSpace(strItem))
                        {
                            continue;
                        }
                        if (j == row4.FirstCellNum + 1)
                        {
                            // With colour-size enabled the code is looked up as a colour code,
                            // otherwise as a barcode.
                            if (CommBusiness.GetColorSizeFlag() == "1")  //开启了色码查询
                            {
                                modelItem = productBusiness.QueryProductByColorCode(strItem);
                            }
                            else
                            {
                                modelItem = productBusiness.QueryProductByBarCode(strItem);
                            }
                            
                            // An unknown code adds to noProductNum, and break abandons the rest of
                            // the row.
                            if (modelItem == null)
                            {
                                noProductNum = noProductNum + 1;
                                break;
                            }
                            //自动组合商品
                            if (modelItem.itemtype == 5)
                            {
                                noStateType = noStateType + 1;
                                break;
                            }
                            //自动拆分明细商品
                            if (productBusiness.IsAutoSplitDetailProduct(modelItem))
                            {
                                noStateType = noStateType + 1;
                                break;
                            }
                            //非管理库存商品
                            if (modelItem.stockflag != 1)
                            {
                                noStateType = noStateType + 1;
                                break;
                            }
                            //停购
                            if (modelItem.itemstatus == 1)
                            {
                                noStateType = noStateType + 1;
                                break;
                            }
                        }
                        else if (j == row4.FirstCellNum + 3)
                        {
                            // Unparsable text leaves decCounteqty at 0. Example: "abc" or "-2"
                            // counts in noCounteqty and abandons the row.
                            decimal.TryParse(strItem, out decimal decCounteqty);
                            if (decCounteqty <= 0)
                            {
                                noCounteqty = noCounteqty + 1;
                                break;
                            }
                            counteqty = decCounteqty;
                        }
                        else if (j == row4.FirstCellNum + 4)
                        {
                            // Only a positive price is kept. Otherwise amt stays 0 and the row is
                            // priced from the lookup below.
                            decimal.TryParse(strItem, out decimal decAmt);
                            if (decAmt > 0)
                            {
                                amt = decAmt;
                            }
                        }
                        else if (j == row4.FirstCellNum + 5)
                        {
                            if (!string.IsNullOrWhiteSpace(strItem))
                            {
                                remark = strItem;
                            }
                        }
                    }

                    // A row succeeds only with a valid product and a positive quantity. A product
                    // rejected by a state check keeps modelItem set but counteqty 0, so it still
                    // fails.
                    if (modelItem != null && counteqty > 0)
                    {
                        // A product enters the price lookup list once, the first time one of its
                        // rows arrives without a price.
                        if (amt == 0 && applyPriceModelList.Where(c => c.productid == modelItem.productid).Count() <= 0)
                        {
                            applyPriceModelList.Add(modelItem);
                        }
                        if (productModelList.Where(c => c.productid == modelItem.productid).Count() <= 0)
                        {
                            productModelList.Add(modelItem);
                        }
                        // Imported rows are always appended, even for products already listed.
                        // Example: qty 3 with price 2.50 gives amt 7.50. stockqty is left unset
                        // here and filled in below.
                        ApplyDetailList.Add(new t_shop_apply_detail_Model
                        {
                            mbillid = ApplyMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = modelItem.productid,
                            productcode = modelItem.barcode,
                            productname = modelItem.name,
                            productsize = modelItem.size,
                            productunit = modelItem.unit,
                            price = amt,
                            qty = counteqty,
                            amt = amt * counteqty,
                            sellprice = modelItem.sellprice,
                            sellamt = Math.Round(counteqty * modelItem.sellprice, 2),
                            colorid = modelItem.colorcode,
                            colorname = modelItem.colorname,
                            sizeid = modelItem.sizecode,
                            sizename = modelItem.sizename,
                            remark = remark
                        });

                        successNum = successNum + 1;
                    }
                    else
                    {
                        failNum = failNum + 1;
                    }
                    totalNum = totalNum + 1;
                }
                #endregion

                #region 要货价与库存
                // The price lookup runs only for products that had no usable spreadsheet price.
                // Its result is then applied to rows in ApplyDetailList of the products it
                // returns that still have no price.
                if (applyPriceModelList.Count() > 0)
                {
                    // Example: an unpriced row with qty 4, looked up at 3.20, gets price 3.20 and
                    // amt 12.80. Rows with a price already, including those from the sheet, keep
                    // it.
                    GetApplyPrice(applyPriceModelList);
                    foreach (t_shop_apply_detail_Model item in ApplyDetailList)
                    {
                        t_shop_apply_detail_Model item2 = ApplyPriceList.FirstOrDefault(c => c.productid == item.productid);
                        if (item2 != null && item.price == 0)
                        {
                            item.price = item2.price;
                            item.amt = item2.price * item.qty;
                        }
                    }
                }
                if (productModelList.Count > 0)
                {
                    // Stock is queried for all imported products at once; GetStockQty replaces the
                    // stock cache with the result.
                    GetStockQty(productModelList);
                    foreach (t_shop_apply_detail_Model item in ApplyDetailList)
                    {
                        // Rows of products that were not imported keep the stockqty they already
                        // had.
                        if (!productModelList.Exists(c => c.productid == item.productid))
                        {
                            continue;
                        }
                        // Blank colour and size ids are matched as "". The stockqty of rows of
                        // the imported products is rewritten, and rows not found get 0.
                        string itemColorID = !string.IsNullOrWhiteSpace(item.colorid) ? item.colorid : "";
                        string itemSieID = !string.IsNullOrWhiteSpace(item.sizeid) ? item.sizeid : "";
                        decimal stockqty = 0;
                        t_kc_batch_total_Model t_kc_batch_total_model = KCBatchTotalList.FirstOrDefault(c => c.productid == item.productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                        if (t_kc_batch_total_model != null)
                        {
                            stockqty = Convert.ToDecimal(t_kc_batch_total_model.qty);
                        }
                        item.stockqty = stockqty;
                    }
                }
                #endregion

                // Selects the last row and shows the last page so the imported rows are visible.
                SelectedItem = ApplyDetailList.LastOrDefault();
                gotoCurrentPage();

                // Builds the summary text: only non-zero reason counters are added, and the
                // wording for unknown codes depends on the colour-size flag.
                string noProduct = "";
                if (noProductNum > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        noProduct += "\r\n  -【" + noProductNum + "】条色码无效";
                    }
                    else
                    {
                        noProduct += "\r\n  -【" + noProductNum + "】条商品条码无效";
                    }
                    
                }
                if (noCounteqty > 0)
                {
                    noProduct += "\r\n -【" + noCounteqty + "】条数量无效";
                }
                if (noStateType > 0)
                {
                    noProduct += "\r\n  -【" + noStateType + "】条商品状态不正常";
                }
                MessageBox.Show("共处理【" + totalNum + "】条数据" + "\r\n【" + successNum + "】条导入成功" + "\r\n【" + failNum + "】条导入失败" + noProduct);

            }
            catch (Exception ex)
            {
                // Any exception is shown and logged. Rows appended before it stay in
                // ApplyDetailList, but the page view is not rebuilt on this path.
                MessageBox.Show("要货申请单导入失败：" + ex.ToString());
                Log4NetService.NotesToFile("要货申请单导入失败：" + ex.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        private void downDemoCommand(object obj)
        {
            // The template file depends on the colour-size flag, because its code column holds
            // colour codes instead of barcodes.
            string modelname = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                modelname = "yhsqColorSize.xls";
            }
            else
            {
                modelname = "yhsq.xls";
            }
            string filePath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("要货单明细导入模板");
            // The template is read from the ImportModel folder under the application's base
            // directory.
            string modalFileName = AppDomain.CurrentDomain.BaseDirectory + "ImportModel\\" + modelname;
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                // A blank path from the save dialog means cancel and nothing is copied. Otherwise
                // any existing file at the target is overwritten.
                File.Copy(modalFileName, filePath, true);
            }
        }

        /// <summary>
        /// 获取要货价
        /// </summary>
        /// <param name="list"></param>
        private void GetApplyPrice(List<t_bi_product_Model> list)
        {
            // An empty list leaves the cache unchanged. For a single product already in
            // ApplyPriceList the query is skipped, so a repeated scan costs no lookup.
            if (list.Count() <= 0)
            {
                return;
            }
            if (list.Count() == 1)
            {
                t_shop_apply_detail_Model item = ApplyPriceList.FirstOrDefault(c => c.productid == list[0].productid);
                if (item != null)
                {
                    return;
                }
            }
            // The cache is cleared before the query. It then holds only the products of the latest
            // query, or nothing if the query fails. Example: after querying [A], adding [B]
            // queries B alone and drops A's price.
            ApplyPriceList.Clear();
            // Prices are requested for the bill's requesting store, ApplyMaster.applysid, so they
            // can differ per store.
            BusunessResult resultData = shopBillBusiness.GetApplyPrice(ApplyMaster.applysid, list);
            if (resultData.Success)
            {
                ApplyPriceList = (List<t_shop_apply_detail_Model>)resultData.Data;
            }
        }

        /// <summary>
        /// 获取库存
        /// </summary>
        /// <param name="list"></param>
        private void GetStockQty(List<t_bi_product_Model> list)
        {
            // An empty list returns before the id list is built, which keeps the Substring below
            // from running on an empty string.
            if (list.Count() <= 0)
            {
                return;
            }
            // A single product already cached for its product, colour and size (blank codes as "")
            // skips the query.
            if (list.Count() == 1)
            {
                string itemColorID = !string.IsNullOrWhiteSpace(list[0].colorcode) ? list[0].colorcode : "";
                string itemSieID = !string.IsNullOrWhiteSpace(list[0].sizecode) ? list[0].sizecode : "";
                t_kc_batch_total_Model item = KCBatchTotalList.FirstOrDefault(c => c.productid == list[0].productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                if (item != null)
                {
                    return;
                }
            }
            string strWhere = "";
            foreach (t_bi_product_Model model in list)
            {
                // Each id is trimmed, single quotes are doubled, and the result is wrapped in
                // quotes with a trailing comma. Example: ids A1 and O'K give 'A1','O''K',.
                strWhere = strWhere + "'" + model.productid.Trim().Replace("'", "''") + "',";
            }
            // Drops the trailing comma. The list is known to be non-empty at this point.
            strWhere = strWhere.Substring(0, strWhere.Length - 1);
            // The stock cache is cleared before the query, so a failed query leaves it empty and
            // every row found through it gets stockqty 0.
            KCBatchTotalList.Clear();
            BusunessResult resultData = stockBusiness.QueryBatchStockList(strWhere, "");
            if (resultData.Success)
            {
                KCBatchTotalList = (List<t_kc_batch_total_Model>)resultData.Data;
            }
        }

    }
}
