/*
 * Backs the window for creating or editing a purchase stock-in bill. The bill is a master record
 * plus detail rows kept in StockInDetailList, and ShowPage exposes one page of Num rows of that
 * list through BindStockInDetailList. Rows come from a sale-detail list passed to the constructor,
 * the product picker, the scan dialog or an .xls import, and AddProduct with AddColorSizeProduct
 * decides whether an entry merges into a matching row or becomes a new one. Saving runs through
 * oKCommand or confirmCommand: blank rows are dropped, CheckSave validates, amounts and the bill
 * total are recomputed, then the business layer saves and may audit and print. Adding and deleting
 * rows end with ShowPage or gotoCurrentPage so the bound page matches the full list.
 */
namespace TelriVo.ViewModels
{
    using Models.Commands;
    using TelriVo.CommControls;
    using TelriVo.CommControls.CMessageBox;
    using TelriVo.UI;
    using ComBusinessLayer.BaseBusiness;
    using Models.DBModels;
    using Models.PrintModels;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;
    using SeviceLayer;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Forms;

    public class BillStockInMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Window caption, set to the edit or the new-bill text by the constructor or NewMaster.
        /// </summary>
        private string m_winTitle;
        /// <summary>
        /// Master record being edited. When an existing bill is opened it is a deep clone, so the
        /// caller's object is not changed by edits made here.
        /// </summary>
        private t_cg_stockin_master_Model m_StockInMaster;
        /// <summary>
        /// Full list of detail rows. Saving, validation and the amount totals all read from this
        /// list, never from the paged view.
        /// </summary>
        private ObservableCollection<t_cg_stockin_detail_Model> m_StockInDetailList = new ObservableCollection<t_cg_stockin_detail_Model>();
        /// <summary>
        /// Rows of the current page only, rebuilt by ShowPage from StockInDetailList each time the
        /// page or the row count changes.
        /// </summary>
        private ObservableCollection<t_cg_stockin_detail_Model> m_BindStockInDetailList = new ObservableCollection<t_cg_stockin_detail_Model>();
        /// <summary>
        /// Batch stock rows loaded by GetStockQty. The list is cleared before each query and
        /// replaced only when the query succeeds.
        /// </summary>
        private List<t_kc_batch_total_Model> KCBatchTotalList = new List<t_kc_batch_total_Model>();
        /// <summary>
        /// Row the grid treats as current; adding, scanning, batch selection and valid-date updates
        /// all set it.
        /// </summary>
        private t_cg_stockin_detail_Model m_SelectedItem;
        /// <summary>
        /// Page numbers are kept as strings for binding; PageUpcommand, PageDowncommand and
        /// endPageCommand parse them back with int.Parse.
        /// </summary>
        private string m_currentPage;
        private string m_totalPage;
        /// <summary>
        /// Supplier list exposed as objects for binding, built from SupperList in the constructor.
        /// </summary>
        private ObservableCollection<object> m_ShowSupList = new ObservableCollection<object>();
        /// <summary>
        /// Auto-print setting, "1" or "0". It starts from the stored bill stock-in parameter and is
        /// written back by the print commands.
        /// </summary>
        private string m_PrintPT = "1";
        /// <summary>
        /// Whether the extra-actions popup is open; moreCommand toggles it and the first-page and
        /// last-page commands close it.
        /// </summary>
        private bool m_popOpen;
        private int TempMasterID;
        /// <summary>
        /// Callbacks supplied by the view to move keyboard focus: FocusBarcode after a blank row is
        /// appended, FocusQty after a product row is added.
        /// </summary>
        public Focus FocusBarcode;
        public Focus FocusQty;
        /// <summary>
        /// Suppliers loaded once in the constructor; both save paths look up the chosen supid here
        /// to copy the supplier name onto the master.
        /// </summary>
        private List<t_supplier_info_Model> SupperList = new List<t_supplier_info_Model>();
        /// <summary>
        /// Rows per page. ShowPage and gotoCurrentPage both derive page counts from it, so with 8
        /// rows per page, 17 rows give 3 pages.
        /// </summary>
        public int Num = 8;

        // Methods
        public BillStockInMainViewModel(Action closeAction, Action OkcloseAction, t_cg_stockin_master_Model master, Focus barcodFocus, Focus qtyFocus, List<t_sale_detail_Model> detailList)
        {
            this.OKCommand = new DelegateCommand(new Action<object>(this.oKCommand));
            this.CloseCommand = new DelegateCommand(new Action<object>(this.closeCommand));
            this.SelectProdCommand = new DelegateCommand(new Action<object>(this.selectProdCommand));
            this.DeleteCommand = new DelegateCommand(new Action<object>(this.deleteCommand));
            this.ConfirmCommand = new DelegateCommand(new Action<object>(this.confirmCommand));
            this.PageUpCommand = new DelegateCommand(new Action<object>(this.PageUpcommand));
            this.PageDownCommand = new DelegateCommand(new Action<object>(this.PageDowncommand));
            this.ImportCommand = new DelegateCommand(new Action<object>(this.importCommand));
            this.SelectSupplierCommand = new DelegateCommand(new Action<object>(this.selectSupplierCommand));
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
            // Opens the replenish-application dialog directly; it does not read or change this
            // bill.
            this.ApplyReplenishCommand = new DelegateCommand(obj => new BillShopApplyReplenish().ShowDialog());
            string printParam = ComBusinessLayer.BaseBusiness.DBBusiness.GetBillStockInParam();
            // An empty or blank stored parameter means auto-print is on ("1").
            this.PrintPT = string.IsNullOrWhiteSpace(printParam) ? "1" : printParam;
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.FocusBarcode = barcodFocus;
            this.FocusQty = qtyFocus;
            this.SupperList = this.productBusiness.GetvendorList();
            this.ShowSupList = BaseHelper.ToObservableCollection<object>(this.SupperList);
            // A non-null master means edit mode: the master and each of its detail rows are
            // deep-cloned, so cancelling leaves the caller's data untouched.
            if (master != null)
            {
                this.StockInMaster = master.DeepClone();
                if ((this.StockInMaster.DetailList != null) && (this.StockInMaster.DetailList.Count > 0))
                {
                    foreach (t_cg_stockin_detail_Model model3 in this.StockInMaster.DetailList)
                    {
                        this.StockInDetailList.Add(model3.DeepClone());
                    }
                }
                this.winTitle = "修改入库单";
            }
            else
            {
                // New mode: NewMaster replaces StockInDetailList with a fresh collection, so rows
                // must be added only after this call.
                this.NewMaster();
                if ((detailList != null) && (detailList.Count<t_sale_detail_Model>() > 0))
                {
                    foreach (t_sale_detail_Model model4 in detailList)
                    {
                        t_bi_product_Model productInfo = model4.ProductInfo;
                        // Uses the product attached to the sale line when present, otherwise looks
                        // it up by id; a line whose product cannot be found is skipped.
                        if (productInfo == null)
                        {
                            productInfo = this.productBusiness.QueryProduct(model4.productid);
                        }
                        if (productInfo != null)
                        {
                            // The purchase price comes from the product's inprice, with 0 when it
                            // has none, and amt = price × qty. For example, inprice 2.50 and qty 4
                            // give amt 10.00. The selling price and the color and size are copied
                            // from the sale line.
                            this.StockInDetailList.Add(new t_cg_stockin_detail_Model { mbillid = this.StockInMaster.billid, sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), productid = model4.productid, productcode = model4.productcode, productname = model4.productname, productsize = model4.size, productunit = model4.unit, producttypeid = model4.typeid, price = productInfo.inprice.HasValue ? productInfo.inprice.Value : 0M, oldprice = productInfo.inprice.HasValue ? productInfo.inprice.Value : 0M, sellprice = model4.sellprice, qty = model4.qty, amt = (productInfo.inprice.HasValue ? productInfo.inprice.Value : 0M) * model4.qty, colorid = model4.colorid, colorname = model4.colorname, sizeid = model4.sizeid, sizename = model4.sizename });
                        }
                    }
                }
            }
            // Page 1 is shown in both modes so the bound page list and the page counters are set
            // before the view reads them.
            this.ShowPage(1);
        }

        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1M, int billNterUsetType = 0)
        {
            bool flag = false;
            // Blank rows are removed first, so a blank row appended by addCommand is not left in
            // the middle of the list.
            this.DeleteEmptyRow();
            foreach (t_bi_product_Model model in productList)
            {
                List<ProductColorSizeModel> selectColorSizeModel = null;
                // The color/size dialog is shown only when color/size mode is on, the product is
                // flagged for it and no specific color or size code is set yet. A null
                // colorsizeflag also passes, because a lifted comparison of null with 0 is not
                // equal.
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    int? colorsizeflag = model.colorsizeflag;
                    if ((colorsizeflag != 0) && string.IsNullOrWhiteSpace(model.colorcode) && string.IsNullOrWhiteSpace(model.sizecode))
                    {
                        SelectProductColorSize size = new SelectProductColorSize(new t_sale_detail_Model { productid = model.productid }, true);
                        bool? nullable2 = size.ShowDialog();
                        // Cancelling the color/size dialog skips only this product; the rest of
                        // the list is still processed.
                        if (nullable2 != true)
                        {
                            continue;
                        }
                        selectColorSizeModel = ((SelectProductColorSizeViewModel) size.DataContext).ProductColorSizeList.Where<ProductColorSizeModel>(new Func<ProductColorSizeModel, bool>(c => c.IsSelected)).ToList<ProductColorSizeModel>();
                    }
                }
                if (selectColorSizeModel == null)
                {
                    // A match needs the same productid, colorid and sizeid. For example, an
                    // existing row with qty 5 and inputQty 3 becomes 3 with type 2, stays 5 next
                    // to a new row of 3 with type 3, and becomes 6 with any other type.
                    t_cg_stockin_detail_Model model2 = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => (c.productid == model.productid) && ((c.colorid == model.colorcode) && (c.sizeid == model.sizecode)));
                    if ((model2 == null) || (billNterUsetType == 3))
                    {
                        this.StockInDetailList.Add(new t_cg_stockin_detail_Model { mbillid = this.StockInMaster.billid, sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), productid = model.productid, productcode = model.barcode, productname = model.name, productsize = model.size, productunit = model.unit, producttypeid = model.typeid, price = model.inprice.HasValue ? model.inprice.Value : 0M, oldprice = model.inprice.HasValue ? model.inprice.Value : 0M, sellprice = model.sellprice, qty = inputQty, amt = (model.inprice.HasValue ? model.inprice.Value : 0M) * inputQty, colorid = model.colorcode, colorname = model.colorname, sizeid = model.sizecode, sizename = model.sizename });
                    }
                    else
                    {
                        flag = true;
                        if (billNterUsetType == 2)
                        {
                            model2.qty = inputQty;
                        }
                        else
                        {
                            model2.qty += 1M;
                        }
                    }
                }
                else
                {
                    flag = this.AddColorSizeProduct(model, selectColorSizeModel, inputQty, billNterUsetType);
                }
            }
            // If an existing row was merged, a blank row is appended and focus goes to the barcode
            // field for the next entry. Otherwise the newly added last row is selected, its page
            // is shown and focus moves to its quantity.
            if (flag)
            {
                this.addCommand(null);
            }
            else
            {
                this.SelectedItem = this.StockInDetailList.LastOrDefault<t_cg_stockin_detail_Model>();
                this.gotoCurrentPage();
                this.FocusQty();
            }
        }

        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 1M, int billNterUsetType = 0)
        {
            bool flag = false;
            if ((list == null) || (list.Count <= 0))
            {
                return true;
            }
            foreach (ProductColorSizeModel item in list)
            {
                // Each selected entry is cast to t_bi_product_colorsize_list_Model to read its
                // color and size codes; the names come from the entry itself.
                t_cg_stockin_detail_Model model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => (c.productid == productModel.productid) && ((c.colorid == ((t_bi_product_colorsize_list_Model) item).colorcode) && (c.sizeid == ((t_bi_product_colorsize_list_Model) item).sizecode)));
                if ((model == null) || (billNterUsetType == 3))
                {
                    this.StockInDetailList.Add(new t_cg_stockin_detail_Model { mbillid = this.StockInMaster.billid, sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), productid = productModel.productid, productcode = productModel.barcode, productname = productModel.name, productsize = productModel.size, productunit = productModel.unit, producttypeid = productModel.typeid, price = productModel.inprice.HasValue ? productModel.inprice.Value : 0M, oldprice = productModel.inprice.HasValue ? productModel.inprice.Value : 0M, sellprice = productModel.sellprice, qty = inputQty, amt = (productModel.inprice.HasValue ? productModel.inprice.Value : 0M) * inputQty, colorid = ((t_bi_product_colorsize_list_Model) item).colorcode, colorname = item.colorname, sizeid = ((t_bi_product_colorsize_list_Model) item).sizecode, sizename = item.sizename });
                    flag = false;
                    continue;
                }
                flag = true;
                if (billNterUsetType == 2)
                {
                    model.qty = inputQty;
                }
                else
                {
                    model.qty += 1M;
                }
            }
            return flag;
        }

        public void addCommand(object obj)
        {
            this.SelectedItem = new t_cg_stockin_detail_Model { mbillid = this.StockInMaster.billid, sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID() };
            this.StockInDetailList.Add(this.SelectedItem);
            this.gotoCurrentPage();
            this.FocusBarcode();
        }

        public int CheckAdd(t_bi_product_Model model)
        {
            if (model.itemtype == 3)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n为组合商品，不允许入库", 0, "");
                return -1;
            }
            if (model.itemtype == 5)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n为自动组合商品，不允许入库", 0, "");
                return -1;
            }
            if (model.itemstatus == 1)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n已停购，不允许入库", 0, "");
                return -1;
            }
            if (model.itemstatus == 2)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n已停售，不允许入库", 0, "");
                return -1;
            }
            if (this.productBusiness.IsAutoSplitDetailProduct(model))
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n为自动拆分明细商品，不允许入库", 0, "");
                return -1;
            }
            if (model.stockflag != 1)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n未管理库存，不允许入库", 0, "");
                return -1;
            }
            return 1;
        }

        private int checkSelectProduct(List<t_bi_product_Model> list)
        {
            foreach (t_bi_product_Model model in list)
            {
                if (this.CheckAdd(model) < 0)
                {
                    return -1;
                }
            }
            return 1;
        }

        private void closeCommand(object obj)
        {
            this.BaseClose();
        }

        private void confirmCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else
            {
                PermissionResult result = CommViewModel.CheckPermission(EnumPermission.INSTOCKINPUTPERMISSION, null, true);
                if (result.permission)
                {
                    this.DeleteEmptyRow();
                    if ((this.StockInDetailList == null) || (this.StockInDetailList.Count <= 0))
                    {
                        if (CMessageBox.Show("单据无明细，是否继续？", "入库单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                    }
                    if (this.CheckSave() >= 0)
                    {
                        // id 0 means the master has never been saved.
                        if (this.StockInMaster.id == 0L)
                        {
                            this.oKCommand(null);
                        }
                        else if (CMessageBox.Show("是否审核？", "入库单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                        {
                            string str;
                            // Amounts are recomputed as qty × price rounded to 2 places before the
                            // total, so edits made in the grid are reflected. For example, qty 3 ×
                            // price 1.333 gives 4.00.
                            foreach (t_cg_stockin_detail_Model model in this.StockInDetailList)
                            {
                                model.amt = Math.Round(model.qty * model.price, 2);
                            }
                            t_supplier_info_Model model2 = this.SupperList.FirstOrDefault<t_supplier_info_Model>(c => c.supid == this.StockInMaster.supid);
                            if (model2 != null)
                            {
                                this.StockInMaster.supname = model2.name;
                            }
                            this.StockInMaster.billamt = this.StockInDetailList.Sum<t_cg_stockin_detail_Model>(c => c.amt);
                            this.StockInMaster.signid = Program.systemParam.SysUserModel.userid;
                            this.StockInMaster.signname = Program.systemParam.SysUserModel.name;
                            // The bill is saved first; auditing runs only if the save succeeds,
                            // and it uses the billid of this master.
                            BusunessResult result2 = this.shopBillBusiness.SaveStockIn(this.StockInMaster, this.StockInDetailList.ToList<t_cg_stockin_detail_Model>());
                            if (!result2.Success)
                            {
                                CMessageBox.Show(result2.Message, 0, "");
                            }
                            else
                            {
                                BusunessResult result3 = this.shopBillBusiness.AuditStockIn(this.StockInMaster.billid);
                                if (result3.Success)
                                {
                                    // The status is set to 1 locally only after the audit
                                    // succeeds, so the print condition below holds.
                                    this.StockInMaster.status = 1;
                                    // The print setting is read again from storage instead of
                                    // PrintPT; the print commands keep the two in step.
                                    string billStockInParam = ComBusinessLayer.BaseBusiness.DBBusiness.GetBillStockInParam();
                                    if (string.IsNullOrWhiteSpace(billStockInParam))
                                    {
                                        str = "1";
                                    }
                                    else
                                    {
                                        str = billStockInParam;
                                    }
                                    if ((str == "1") && (this.StockInMaster.status == 1))
                                    {
                                        // The bill number assigned by the save is copied onto the
                                        // master so the printed ticket shows it.
                                        t_cg_stockin_master_Model data = (t_cg_stockin_master_Model) result2.Data;
                                        if (data != null)
                                        {
                                            this.StockInMaster.billno = data.billno;
                                        }
                                        List<PrnTicketInfo> list = new List<PrnTicketInfo>();
                                        list = this.shopBillBusiness.GetBillStockInPrnInfo(this.StockInMaster, this.StockInDetailList.ToList<t_cg_stockin_detail_Model>());
                                        if ((list != null) && (list.Count > 0))
                                        {
                                            PrnSendModel prnSendModel = new PrnSendModel();
                                            prnSendModel.PrnTicketNums = 1;
                                            prnSendModel.TicketRePrint = false;
                                            ComBusinessLayer.BaseBusiness.PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, prnSendModel);
                                        }
                                    }
                                    // A success message, a system-log entry with the bill number
                                    // and closing the window with an OK result follow only a
                                    // successful audit; a failed audit leaves the window open.
                                    CMessageBox.ShowOK(Constants.OperSuccessfully, "", 0);
                                    ClientSynBusiness.SynSysLog("PC入库单", "审核入库单 单据号:[" + this.StockInMaster.billno + "]");
                                    this.BaseOkClose();
                                }
                                else
                                {
                                    CMessageBox.Show(result3.Message, 0, "");
                                }
                            }
                        }
                    }
                }
            }
        }

        private int CheckSave()
        {
            // A supplier is required; the later checks scan the rows and report only the first row
            // that fails each rule.
            if (string.IsNullOrWhiteSpace(this.StockInMaster.supid))
            {
                CMessageBox.Show("请选择货商", 0, "");
                return -1;
            }
            t_cg_stockin_detail_Model model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.qty < 0M);
            if (model != null)
            {
                CMessageBox.Show("商品[" + model.productname + "]\r\n入库数量不能小于0", 0, "");
                return -1;
            }
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.presentqty < 0M);
            if (model != null)
            {
                CMessageBox.Show("商品[" + model.productname + "]\r\n赠送数量不能小于0", 0, "");
                return -1;
            }
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.qty == 0M);
            if ((model != null) && (CMessageBox.Show("商品[" + model.productname + "]\r\n入库数量为0，是否继续", "入库单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes))
            {
                return -1;
            }
            // Quantities share the MaxPriceNumber limit with the prices.
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.qty > Constants.MaxPriceNumber);
            if (model != null)
            {
                CMessageBox.Show(string.Concat(new object[] { "商品[", model.productname, "]\r\n入库数量不能超过", Constants.MaxPriceNumber }), 0, "");
                return -1;
            }
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.presentqty > Constants.MaxPriceNumber);
            if (model != null)
            {
                CMessageBox.Show(string.Concat(new object[] { "商品[", model.productname, "]\r\n赠送数量不能超过", Constants.MaxPriceNumber }), 0, "");
                return -1;
            }
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.price > Constants.MaxPriceNumber);
            if (model != null)
            {
                CMessageBox.Show(string.Concat(new object[] { "商品[", model.productname, "]\r\n单价不能超过", Constants.MaxPriceNumber }), 0, "");
                return -1;
            }
            model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.sellprice > Constants.MaxPriceNumber);
            if (model != null)
            {
                CMessageBox.Show(string.Concat(new object[] { "商品[", model.productname, "]\r\n零售价不能超过", Constants.MaxPriceNumber }), 0, "");
                return -1;
            }
            // Batch pairing is enforced only when batch management and the matching system
            // parameter are both "1". A birth date and a batch number must then be given together.
            // A default DateTime counts as no date.
            if ((CommBusiness.BatchFlag == "1") && (Program.systemParam.datedatemeanwhile == "1"))
            {
                model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => (c.birthdate.HasValue && (c.birthdate.GetValueOrDefault() != new DateTime())) && string.IsNullOrWhiteSpace(c.batchno));
                if (model != null)
                {
                    CMessageBox.Show("商品[" + model.productname + "]\r\n输入了生产日期，必须输入生产批次", 0, "");
                    return -1;
                }
                model = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => (!c.birthdate.HasValue || (c.birthdate.GetValueOrDefault() == new DateTime())) && !string.IsNullOrWhiteSpace(c.batchno));
                if (model != null)
                {
                    CMessageBox.Show("商品[" + model.productname + "]\r\n输入了生产批次，必须输入生产日期", 0, "");
                    return -1;
                }
            }
            return 1;
        }

        private void DeleteEmptyRow()
        {
            for (int i = this.StockInDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(this.StockInDetailList[i].productcode) || string.IsNullOrWhiteSpace(this.StockInDetailList[i].productname))
                {
                    this.StockInDetailList.Remove(this.StockInDetailList[i]);
                }
            }
        }

        private void deleteCommand(object obj)
        {
            if (this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => c.IsSelected) == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst, 0, "");
            }
            else if (CMessageBox.Show("是否删除已勾选商品？", "入库单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                for (int i = this.StockInDetailList.Count - 1; i >= 0; i--)
                {
                    if (this.StockInDetailList[i].IsSelected)
                    {
                        this.StockInDetailList.Remove(this.StockInDetailList[i]);
                    }
                }
                if (this.StockInDetailList.Count > 0)
                {
                    this.SelectedItem = this.StockInDetailList[0];
                }
                else
                {
                    this.SelectedItem = null;
                }
                this.ShowPage(1);
            }
        }

        private void downDemoCommand(object obj)
        {
            string sourceFileName = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                sourceFileName = "yhsqColorSize.xls";
            }
            else
            {
                sourceFileName = "yhsq.xls";
            }
            string ExportExcelFileName = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("入库单明细导入模板");
            string str2 = AppDomain.CurrentDomain.BaseDirectory + @"ImportModel\" + sourceFileName;
            if (!string.IsNullOrWhiteSpace(ExportExcelFileName))
            {
                File.Copy(str2, ExportExcelFileName, true);
            }
        }

        /// <summary>
        /// Jumps to the last page and closes the popup. Nothing happens while totalPage is still
        /// blank.
        /// </summary>
        private void endPageCommand(object obj)
        {
            if (!string.IsNullOrWhiteSpace(this.totalPage))
            {
                this.ShowPage(int.Parse(this.totalPage));
                this.popOpen = false;
            }
        }

        /// <summary>
        /// Returns to page 1 and closes the popup.
        /// </summary>
        private void firstPageCommand(object obj)
        {
            this.ShowPage(1);
            this.popOpen = false;
        }

        private void gotoCurrentPage()
        {
            int count = this.StockInDetailList.Count;
            int currentSize = (count % this.Num) == 0 ? (count / this.Num) : ((count / this.Num) + 1);
            this.ShowPage(currentSize);
        }

        private void GetStockQty(List<t_bi_product_Model> list)
        {
            if (list.Count<t_bi_product_Model>() > 0)
            {
                string str = "";
                foreach (t_bi_product_Model model in list)
                {
                    str = str + "'" + model.productid.Trim() + "',";
                }
                str = str.Substring(0, str.Length - 1);
                this.KCBatchTotalList.Clear();
                BusunessResult result = this.stockBusiness.QueryBatchStockList(str, "");
                if (result.Success)
                {
                    this.KCBatchTotalList = (List<t_kc_batch_total_Model>) result.Data;
                }
            }
        }

        private void importCommand(object obj)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Title = "请选择要导入的文件";
            dialog.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Blank rows are removed before import so imported rows follow the existing product
            // rows.
            this.DeleteEmptyRow();
            string fileName = dialog.FileName;
            FileStream stream = null;
            ISheet sheet = null;
            IWorkbook workbook = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                workbook = new HSSFWorkbook(stream);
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
                int totalCount = 0;
                int successCount = 0;
                int failCount = 0;
                int invalidCodeCount = 0;
                int invalidQtyCount = 0;
                int invalidStatusCount = 0;
                // Rows start at 1 to skip the header. A row whose second cell exists but is blank
                // is skipped without being counted in any total.
                for (int rowIndex = 1; rowIndex <= sheet.LastRowNum; rowIndex++)
                {
                    IRow row = sheet.GetRow(rowIndex);
                    if (row == null)
                    {
                        continue;
                    }
                    if ((row.GetCell(1) != null) && string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                    {
                        continue;
                    }
                    t_bi_product_Model product = null;
                    decimal qty = 0M;
                    decimal price = 0M;
                    string remark = "";
                    // Columns are offsets from the row's first defined cell. When that cell is
                    // column A, B is the code, D the quantity, E the price and F the remark.
                    for (int cellIndex = row.FirstCellNum; cellIndex < row.LastCellNum; cellIndex++)
                    {
                        if (row.GetCell(cellIndex) == null)
                        {
                            continue;
                        }
                        string cellValue = row.GetCell(cellIndex).ToString().Trim();
                        if (string.IsNullOrWhiteSpace(cellValue))
                        {
                            continue;
                        }
                        // Code column: in color/size mode it is looked up as a color code,
                        // otherwise as a barcode. Any failed rule stops reading the row (break),
                        // leaving product set only when every rule passed.
                        if (cellIndex == row.FirstCellNum + 1)
                        {
                            if (CommBusiness.GetColorSizeFlag() == "1")
                            {
                                product = this.productBusiness.QueryProductByColorCode(cellValue);
                            }
                            else
                            {
                                product = this.productBusiness.QueryProductByBarCode(cellValue);
                            }
                            if (product == null)
                            {
                                invalidCodeCount++;
                                break;
                            }
                            // Unlike CheckAdd, import takes only itemstatus 0. Every status or
                            // type rejection is counted under invalidStatusCount.
                            if (product.itemstatus != 0)
                            {
                                invalidStatusCount++;
                                break;
                            }
                            if (product.itemtype == 3)
                            {
                                invalidStatusCount++;
                                break;
                            }
                            if (product.itemtype == 5)
                            {
                                invalidStatusCount++;
                                break;
                            }
                            if (this.productBusiness.IsAutoSplitDetailProduct(product))
                            {
                                invalidStatusCount++;
                                break;
                            }
                            // A valid product continues to the next cell, skipping the column
                            // checks below for this cell.
                            if (product.stockflag == 1)
                            {
                                continue;
                            }
                            invalidStatusCount++;
                            break;
                        }
                        if (cellIndex == row.FirstCellNum + 3)
                        {
                            decimal inputQty;
                            // An unparsable quantity becomes 0 and is counted as invalid, like a
                            // zero or negative value.
                            decimal.TryParse(cellValue, out inputQty);
                            if (inputQty <= 0M)
                            {
                                invalidQtyCount++;
                                break;
                            }
                            qty = inputQty;
                        }
                        else if (cellIndex == row.FirstCellNum + 4)
                        {
                            decimal inputPrice;
                            decimal.TryParse(cellValue, out inputPrice);
                            // A missing, unparsable or non-positive price leaves price at 0, which
                            // falls back to the product's inprice below.
                            if (inputPrice > 0M)
                            {
                                price = inputPrice;
                            }
                        }
                        else if ((cellIndex == row.FirstCellNum + 5) && !string.IsNullOrWhiteSpace(cellValue))
                        {
                            remark = cellValue;
                        }
                    }
                    // A row needs both a product and a positive quantity. A row with no quantity
                    // cell fails without adding to any reason count, so the reason counts can sum
                    // to less than failCount.
                    if ((product != null) && (qty > 0M))
                    {
                        if (price == 0M)
                        {
                            price = product.inprice.HasValue ? product.inprice.Value : 0M;
                        }
                        t_cg_stockin_detail_Model detail = new t_cg_stockin_detail_Model();
                        detail.mbillid = this.StockInMaster.billid;
                        detail.sid = CommBusiness.GetSID();
                        detail.spid = CommBusiness.GetSPID();
                        detail.productid = product.productid;
                        detail.productcode = product.barcode;
                        detail.productname = product.name;
                        detail.productsize = product.size;
                        detail.productunit = product.unit;
                        detail.producttypeid = product.typeid;
                        detail.price = price;
                        // oldprice always keeps the product's inprice even when the file supplies
                        // its own price, and amt = price × qty. For example, 2.5 × 4 = 10. It is
                        // rounded only when the bill is saved.
                        detail.oldprice = product.inprice.HasValue ? product.inprice.Value : 0M;
                        detail.sellprice = product.sellprice;
                        detail.qty = qty;
                        detail.amt = price * qty;
                        detail.colorid = product.colorcode;
                        detail.colorname = product.colorname;
                        detail.sizeid = product.sizecode;
                        detail.sizename = product.sizename;
                        detail.remark = remark;
                        this.StockInDetailList.Add(detail);
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }
                    totalCount++;
                }
                // The last row is selected and its page shown before the summary, so imported rows
                // are visible.
                this.SelectedItem = this.StockInDetailList.LastOrDefault<t_cg_stockin_detail_Model>();
                this.gotoCurrentPage();
                string failDetail = "";
                if (invalidCodeCount > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        failDetail = string.Concat(new object[] { failDetail, "\r\n  -【", invalidCodeCount, "】条色码无效" });
                    }
                    else
                    {
                        failDetail = string.Concat(new object[] { failDetail, "\r\n  -【", invalidCodeCount, "】条商品条码无效" });
                    }
                }
                if (invalidQtyCount > 0)
                {
                    failDetail = string.Concat(new object[] { failDetail, "\r\n  -【", invalidQtyCount, "】条数量无效" });
                }
                if (invalidStatusCount > 0)
                {
                    failDetail = string.Concat(new object[] { failDetail, "\r\n  -【", invalidStatusCount, "】条商品状态不正常" });
                }
                // For example, 10 counted rows with 7 added give 7 successes and 3 failures,
                // followed by one line per non-zero reason.
                MessageBox.Show(string.Concat(new object[] { "共处理【", totalCount, "】条数据\r\n【", successCount, "】条导入成功\r\n【", failCount, "】条导入失败", failDetail }));
            }
            catch (Exception exception)
            {
                MessageBox.Show("入库单单导入失败：" + exception.ToString());
                Log4NetService.NotesToFile("入库单导入失败：" + exception.ToString());
            }
            finally
            {
                // The file stream is closed whether the import succeeds, returns early or throws.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        private void moreCommand(object ob)
        {
            this.popOpen = !this.popOpen;
        }

        /// <summary>
        /// Starts an empty bill stamped with the current user and time, replaces the row collection
        /// and sets the new-bill title.
        /// </summary>
        private void NewMaster()
        {
            this.TempMasterID++;
            this.StockInMaster = new t_cg_stockin_master_Model { createid = Program.systemParam.SysUserModel.userid, createname = Program.systemParam.SysUserModel.name, createtime = CommBusiness.GetDateTimeNow() };
            this.StockInDetailList = new ObservableCollection<t_cg_stockin_detail_Model>();
            this.winTitle = "新增入库单";
        }

        private void oKCommand(object obj)
        {
            string str;
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else
            {
                this.DeleteEmptyRow();
                if (this.CheckSave() >= 0)
                {
                    if (this.StockInMaster.id == 0L)
                    {
                        this.StockInMaster.spid = CommBusiness.GetSPID();
                        this.StockInMaster.sid = CommBusiness.GetSID();
                        this.StockInMaster.bsid = CommBusiness.GetSID();
                        this.StockInMaster.createid = Program.systemParam.SysUserModel.userid;
                        this.StockInMaster.createname = Program.systemParam.SysUserModel.name;
                        this.StockInMaster.createtime = CommBusiness.GetDateTimeNow();
                        // The audit offer appears only for a never-saved bill without a signer.
                        // Saying yes without the permission returns before anything is saved.
                        if (string.IsNullOrWhiteSpace(this.StockInMaster.signid) && (CMessageBox.Show("是否审核？", "入库单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes))
                        {
                            PermissionResult result = CommViewModel.CheckPermission(EnumPermission.INSTOCKINPUTPERMISSION, null, true);
                            if (!result.permission)
                            {
                                return;
                            }
                            this.StockInMaster.signid = Program.systemParam.SysUserModel.userid;
                            this.StockInMaster.signname = Program.systemParam.SysUserModel.name;
                            this.StockInMaster.signtime = CommBusiness.GetDateTimeNow();
                            // Status 1 marks the bill as audited at save time; an existing bill
                            // keeps the status it already had.
                            this.StockInMaster.status = 1;
                        }
                    }
                    // Amounts are rounded to 2 places before summing, so billamt equals the sum of
                    // the stored row amounts.
                    foreach (t_cg_stockin_detail_Model model in this.StockInDetailList)
                    {
                        model.amt = Math.Round(model.qty * model.price, 2);
                    }
                    t_supplier_info_Model model2 = this.SupperList.FirstOrDefault<t_supplier_info_Model>(c => c.supid == this.StockInMaster.supid);
                    if (model2 != null)
                    {
                        this.StockInMaster.supname = model2.name;
                    }
                    this.StockInMaster.billamt = this.StockInDetailList.Sum<t_cg_stockin_detail_Model>(c => c.amt);
                    BusunessResult result2 = this.shopBillBusiness.SaveStockIn(this.StockInMaster, this.StockInDetailList.ToList<t_cg_stockin_detail_Model>());
                    if (!result2.Success)
                    {
                        CMessageBox.Show(result2.Message, 0, "");
                    }
                    else
                    {
                        string billStockInParam = ComBusinessLayer.BaseBusiness.DBBusiness.GetBillStockInParam();
                        if (string.IsNullOrWhiteSpace(billStockInParam))
                        {
                            str = "1";
                        }
                        else
                        {
                            str = billStockInParam;
                        }
                        // Printing happens only when the stored print setting is "1" and the bill
                        // is audited (status 1); a plain save prints nothing.
                        if ((str == "1") && (this.StockInMaster.status == 1))
                        {
                            t_cg_stockin_master_Model data = (t_cg_stockin_master_Model) result2.Data;
                            if (data != null)
                            {
                                this.StockInMaster.billno = data.billno;
                            }
                            List<PrnTicketInfo> list = new List<PrnTicketInfo>();
                            list = this.shopBillBusiness.GetBillStockInPrnInfo(this.StockInMaster, this.StockInDetailList.ToList<t_cg_stockin_detail_Model>());
                            if ((list != null) && (list.Count > 0))
                            {
                                PrnSendModel prnSendModel = new PrnSendModel();
                                prnSendModel.PrnTicketNums = 1;
                                prnSendModel.TicketRePrint = false;
                                ComBusinessLayer.BaseBusiness.PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, prnSendModel);
                            }
                        }
                        CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                        this.BaseOkClose();
                    }
                }
            }
        }

        /// <summary>
        /// Moves one page forward, unless the current page is already the last one.
        /// </summary>
        private void PageDowncommand(object obj)
        {
            int num = int.Parse(this.currentPage);
            if (num < int.Parse(this.totalPage))
            {
                this.ShowPage(num + 1);
            }
        }

        /// <summary>
        /// Moves one page back, unless the current page is already the first one.
        /// </summary>
        private void PageUpcommand(object obj)
        {
            int num = int.Parse(this.currentPage);
            if (num > 1)
            {
                this.ShowPage(num - 1);
            }
        }

        /// <summary>
        /// Writes the current PrintPT value to the stored bill stock-in parameter, which the save
        /// paths read back.
        /// </summary>
        private void PrintClickCommandEvent(object obj)
        {
            ComBusinessLayer.BaseBusiness.DBBusiness.RefreshBillStockInParam(this.PrintPT);
        }

        /// <summary>
        /// Toggles auto-print between "1" and "0" and writes the new value to storage.
        /// </summary>
        private void PrintClickKeyCommandEvent(object obj)
        {
            this.PrintPT = (this.PrintPT == "1") ? "0" : "1";
            ComBusinessLayer.BaseBusiness.DBBusiness.RefreshBillStockInParam(this.PrintPT);
        }

        /// <summary>
        /// Opens the scan dialog modally; each scanned code and quantity is passed to scanFinal.
        /// </summary>
        private void scanCommand(object obj)
        {
            ProductScan scan = new ProductScan(new ProductScanHander(this.scanFinal), 1);
            scan.ShowDialog();
        }

        private void scanFinal(string code, decimal qty)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();
            t_bi_product_Model model = Program.zmmainVeiwModel.SearchProductByALL(code, false);
            if (model == null)
            {
                return;
            }
            if (this.CheckAdd(model) < 0)
            {
                return;
            }
            int useType = int.Parse(Program.systemParam.billNterUse);
            // With rule 0 and an existing matching row, the user picks how to combine the scan
            // with the existing quantity in BillProductDupSelect. Its usetype then replaces 0.
            if (useType == 0)
            {
                t_cg_stockin_detail_Model existing = this.StockInDetailList.FirstOrDefault<t_cg_stockin_detail_Model>(c => (c.productid == model.productid) && ((c.colorid == model.colorcode) && (c.sizeid == model.sizecode)));
                if (existing != null)
                {
                    t_bi_product_Model dupProduct = new t_bi_product_Model { barcode = existing.productcode, name = existing.productname, sizename = existing.sizename, colorname = existing.colorname };
                    BillProductDupSelect dupSelect = new BillProductDupSelect(dupProduct, existing.qty, qty);
                    bool? result = dupSelect.ShowDialog();
                    // Only an explicit false cancels; a null dialog result goes on with the
                    // current rule.
                    if (result == false)
                    {
                        return;
                    }
                    BillProductDupSelectViewModel dataContext = (BillProductDupSelectViewModel) dupSelect.DataContext;
                    if (dataContext != null)
                    {
                        useType = dataContext.usetype;
                    }
                }
            }
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(model);
            // A single-item list reuses AddProduct's merge logic, with the scanned quantity passed
            // as inputQty.
            this.AddProduct(productList, qty, useType);
        }

        private void selectBatchNoCommand(object obj)
        {
            if (obj != null)
            {
                t_cg_stockin_detail_Model model = (t_cg_stockin_detail_Model) obj;
                if (model != null)
                {
                    this.SelectedItem = model;
                    if (string.IsNullOrWhiteSpace(this.SelectedItem.productid))
                    {
                        CMessageBox.Show("请先选择商品", 0, "");
                    }
                    else
                    {
                        BatchNoSelect select = new BatchNoSelect(this.SelectedItem.productid, null);
                        bool? nullable = select.ShowDialog();
                        // Any result other than false, including null, goes on to read the
                        // dialog's selection.
                        if (nullable != false)
                        {
                            BatchNoSelectViewModel dataContext = (BatchNoSelectViewModel) select.DataContext;
                            if (dataContext.CurrentBatchTotalModel != null)
                            {
                                this.SelectedItem.batchno = dataContext.CurrentBatchTotalModel.batchno;
                                // Dates are cleared before copying, so a batch without a birth or
                                // valid date leaves the row without one too.
                                this.SelectedItem.birthdate = null;
                                this.SelectedItem.validdate = null;
                                if (dataContext.CurrentBatchTotalModel.birthdate.HasValue)
                                {
                                    this.SelectedItem.birthdate = new DateTime?(dataContext.CurrentBatchTotalModel.birthdate.Value);
                                }
                                if (dataContext.CurrentBatchTotalModel.validdate.HasValue)
                                {
                                    this.SelectedItem.validdate = new DateTime?(dataContext.CurrentBatchTotalModel.validdate.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void selectProdCommand(object obj)
        {
            ProductSelect select = new ProductSelect(false, "", new ProductSelectCheckProductHandler(this.checkSelectProduct));
            bool? nullable = select.ShowDialog();
            if (nullable != false)
            {
                List<t_bi_product_Model> productList = ((ProductSelectViewModel) select.DataContext).ProductList.ToList<t_bi_product_Model>().FindAll(c => c.IsSelected);
                if ((productList != null) && (productList.Count > 0))
                {
                    this.AddProduct(productList, 1M, 0);
                }
            }
        }

        /// <summary>
        /// Sets the master's supplier id and name only when the dialog returns true and a supplier
        /// is current.
        /// </summary>
        private void selectSupplierCommand(object obj)
        {
            SupplierSelect select = new SupplierSelect();
            bool? nullable = select.ShowDialog();
            if (nullable == true)
            {
                SupplierSelectViewModel dataContext = (SupplierSelectViewModel) select.DataContext;
                if ((dataContext != null) && (dataContext.CurrentSupplier != null))
                {
                    this.StockInMaster.supid = dataContext.CurrentSupplier.supid;
                    this.StockInMaster.supname = dataContext.CurrentSupplier.name;
                }
            }
        }

        private void ShowPage(int currentSize)
        {
            int count = this.StockInDetailList.Count;
            int num2 = 0;
            if ((count % this.Num) == 0)
            {
                num2 = count / this.Num;
            }
            else
            {
                num2 = (count / this.Num) + 1;
            }
            this.BindStockInDetailList = BaseHelper.ToObservableCollection<t_cg_stockin_detail_Model>(this.StockInDetailList.Take<t_cg_stockin_detail_Model>(this.Num * currentSize).Skip<t_cg_stockin_detail_Model>(this.Num * (currentSize - 1)));
            this.totalPage = num2.ToString();
            this.currentPage = currentSize.ToString();
        }

        private void updateValidDateCommand(object obj)
        {
            if (obj != null)
            {
                t_cg_stockin_detail_Model model = (t_cg_stockin_detail_Model) obj;
                if (model != null)
                {
                    this.SelectedItem = model;
                    if (!string.IsNullOrWhiteSpace(this.SelectedItem.productid))
                    {
                        this.SelectedItem.validdate = this.SelectedItem.birthdate;
                        if (!string.IsNullOrWhiteSpace(this.SelectedItem.productid) && this.SelectedItem.birthdate.HasValue)
                        {
                            t_bi_product_Model model2 = this.productBusiness.QueryProduct(this.SelectedItem.productid);
                            if (((model2 != null) && model2.validday.HasValue) && ((model2.validday.Value > 0) && model2.validday.HasValue))
                            {
                                t_cg_stockin_detail_Model model3 = this.SelectedItem;
                                DateTime? birthdate = this.SelectedItem.birthdate;
                                DateTime time = birthdate.Value;
                                int? validday = model2.validday;
                                model3.validdate = new DateTime?(time.AddDays((double) validday.Value));
                            }
                        }
                    }
                }
            }
        }

        // Properties
        public t_cg_stockin_master_Model StockInMaster
        {
            get
            {
                return this.m_StockInMaster;
            }
            set
            {
                this.m_StockInMaster = value;
                this.RaisePropertyChanged("StockInMaster");
            }
        }

        /// <summary>
        /// Replacing this collection (as NewMaster does) does not rebuild BindStockInDetailList; a
        /// page method has to run afterwards.
        /// </summary>
        public ObservableCollection<t_cg_stockin_detail_Model> StockInDetailList
        {
            get
            {
                return this.m_StockInDetailList;
            }
            set
            {
                this.m_StockInDetailList = value;
                this.RaisePropertyChanged("StockInDetailList");
            }
        }

        public ObservableCollection<t_cg_stockin_detail_Model> BindStockInDetailList
        {
            get
            {
                return this.m_BindStockInDetailList;
            }
            set
            {
                this.m_BindStockInDetailList = value;
                this.RaisePropertyChanged("BindStockInDetailList");
            }
        }

        public t_cg_stockin_detail_Model SelectedItem
        {
            get
            {
                return this.m_SelectedItem;
            }
            set
            {
                this.m_SelectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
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
                this.RaisePropertyChanged("currentPage");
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
                this.RaisePropertyChanged("totalPage");
            }
        }

        public ObservableCollection<object> ShowSupList
        {
            get
            {
                return this.m_ShowSupList;
            }
            set
            {
                this.m_ShowSupList = value;
                this.RaisePropertyChanged("ShowSupList");
            }
        }

        /// <summary>
        /// Bound auto-print flag, "1" on and "0" off, saved through RefreshBillStockInParam.
        /// </summary>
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

        public bool popOpen
        {
            get
            {
                return this.m_popOpen;
            }
            set
            {
                this.m_popOpen = value;
                this.RaisePropertyChanged("popOpen");
            }
        }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SelectProdCommand { get; set; }

        public DelegateCommand DeleteCommand { get; set; }

        public DelegateCommand ConfirmCommand { get; set; }

        public DelegateCommand ApplyReplenishCommand { get; set; }

        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }

        public DelegateCommand SelectSupplierCommand { get; set; }

        public DelegateCommand PrintClickCommand { get; set; }

        public DelegateCommand PrintClickKeyCommand { get; set; }

        public DelegateCommand MoreCommand { get; set; }

        public DelegateCommand FirstPageCommand { get; set; }

        public DelegateCommand EndPageCommand { get; set; }

        public DelegateCommand ScanCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }

        public DelegateCommand DownDemoCommand { get; set; }

        public DelegateCommand SelectBatchNoCommand { get; set; }

        public DelegateCommand UpdateValidDateCommand { get; set; }

        public string winTitle
        {
            get
            {
                return this.m_winTitle;
            }
            set
            {
                this.m_winTitle = value;
                this.RaisePropertyChanged("winTitle");
            }
        }

        /// <summary>
        /// Parameterless callback type the view implements to move keyboard focus to a particular
        /// input.
        /// </summary>
        public delegate void Focus();
    }
}
