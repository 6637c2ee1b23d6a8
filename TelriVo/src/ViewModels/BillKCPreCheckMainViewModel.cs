/*
 * Runs the edit window for a stock pre-check bill: one master record with its detail lines, built
 * from a given master or started empty. Lines come in from the product picker, barcode scans or an
 * .xls import. Each line carries the counted quantity, the stock taken from the KCBatchTotalList
 * cache that GetStockQty fills, and the difference between them. KCPreCheckDetailList holds every
 * line, and ShowPage copies an eight-line slice of it into BindKCPreCheckDetailList for the grid,
 * so any change to the full list shows only after ShowPage or gotoCurrentPage runs. Save and
 * confirm both need online mode, drop blank rows, pass CheckSave, round the differences, save
 * through the business layer, may print a ticket, and close through BaseOkClose.
 */
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// View model behind the pre-check bill window; one instance edits one master and its lines,
    /// and the view supplies the two focus callbacks used after rows are added.
    /// </summary>
    public class BillKCPreCheckMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for the window title, which is set to the edit or new title in the
        /// constructor or NewMaster.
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
        /// Master being edited: the result of master.DeepClone() when a bill is passed in,
        /// otherwise the record NewMaster creates; its planid, id, status and billid drive
        /// validation, the new-bill branch, printing and auditing.
        /// </summary>
        private t_kc_precheck_master_Model m_KCPreCheckMaster;

        public t_kc_precheck_master_Model KCPreCheckMaster
        {
            get { return m_KCPreCheckMaster; }
            set
            {
                m_KCPreCheckMaster = value;
                RaisePropertyChanged("KCPreCheckMaster");
            }
        }

        /// <summary>
        /// Full set of detail lines; adding, importing, deleting and saving all work on this list,
        /// while the grid binds to the paged copy below.
        /// </summary>
        private ObservableCollection<t_kc_precheck_detail_Model> m_KCPreCheckDetailList = new ObservableCollection<t_kc_precheck_detail_Model>();
        /// <summary>
        /// 明细
        /// </summary>
        public ObservableCollection<t_kc_precheck_detail_Model> KCPreCheckDetailList
        {
            get { return m_KCPreCheckDetailList; }
            set
            {
                m_KCPreCheckDetailList = value;
                RaisePropertyChanged("KCPreCheckDetailList");
            }
        }

        /// <summary>
        /// Only the lines of the current page, rebuilt as a new collection by every ShowPage call;
        /// it is not written to directly anywhere else.
        /// </summary>
        private ObservableCollection<t_kc_precheck_detail_Model> m_BindKCPreCheckDetailList = new ObservableCollection<t_kc_precheck_detail_Model>();
        /// <summary>
        /// 明细
        /// </summary>
        public ObservableCollection<t_kc_precheck_detail_Model> BindKCPreCheckDetailList
        {
            get { return m_BindKCPreCheckDetailList; }
            set
            {
                m_BindKCPreCheckDetailList = value;
                RaisePropertyChanged("BindKCPreCheckDetailList");
            }
        }

        /// <summary>
        /// Row the grid highlights: the last row after an add, the new blank row from addCommand,
        /// the first row after a delete, or the row handed to the batch and valid-date commands.
        /// </summary>
        private t_kc_precheck_detail_Model m_SelectedItem;

        /// <summary>
        /// 选中
        /// </summary>
        public t_kc_precheck_detail_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Plans from GetKCCheckPlan exposed as plain objects for binding; the master's planid is
        /// later matched against each plan's billid.
        /// </summary>
        private ObservableCollection<object> m_ShowPlanList = new ObservableCollection<object>();
        /// <summary>
        /// 盘点计划集合
        /// </summary>
        public ObservableCollection<object> ShowPlanList
        {
            get { return m_ShowPlanList; }
            set
            {
                m_ShowPlanList = value;
                RaisePropertyChanged("ShowPlanList");
            }
        }

        /// <summary>
        /// Page number kept as text; PageUpcommand and PageDowncommand read it with int.Parse, so
        /// it is only set by ShowPage, which always writes a number.
        /// </summary>
        private string m_currentPage;
        /// <summary>
        /// 当前页
        /// </summary>
        public virtual string currentPage
        {
            get
            {
                return m_currentPage;
            }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// Page count as text, the ceiling of line count over Num; for example 17 lines at 8 per
        /// page give "3".
        /// </summary>
        private string m_totalPage;
        /// <summary>
        /// 总页数
        /// </summary>
        public virtual string totalPage
        {
            get
            {
                return m_totalPage;
            }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// Print option: "1" prints when saving, "0" when auditing. It starts as "1", is replaced
        /// by the stored parameter in the constructor, and is written back by the two print
        /// commands; save and confirm re-read the stored value instead of this property.
        /// </summary>
        private string m_PrintPT = "1";
        /// <summary>
        /// 预盘单打印配置
        /// </summary>
        public virtual string PrintPT
        {
            get
            {
                return m_PrintPT;
            }
            set
            {
                m_PrintPT = value;
                RaisePropertyChanged("PrintPT");
            }
        }
        #region 函数变量保存

        /// <summary>
        /// 焦点事件
        /// </summary>
        public Focus FocusBarcode;

        /// <summary>
        /// 焦点事件
        /// </summary>
        public Focus FocusQty;

        /// <summary>
        /// 当前计划
        /// </summary>
        List<t_kc_check_plan_Model> kcCheckPlanList = new List<t_kc_check_plan_Model>();

        /// <summary>
        /// 当前批次汇总信息
        /// </summary>
        List<t_kc_batch_total_Model> KCBatchTotalList = new List<t_kc_batch_total_Model>();
        #endregion

        #region 命令
        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 选择商品
        /// </summary>
        public DelegateCommand SelectProdCommand { get; set; }

        /// <summary>
        /// 删除
        /// </summary>
        public DelegateCommand DeleteCommand { get; set; }

        /// <summary>
        /// 确认
        /// </summary>
        public DelegateCommand ConfirmCommand { get; set; }

        /// <summary>
        /// 补货
        /// </summary>
        public DelegateCommand ApplyReplenishCommand { get; set; }

        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand PageUpCommand { get; set; }
        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand PageDownCommand { get; set; }
        /// <summary>
        /// 打印
        /// </summary>
        public DelegateCommand PrintClickCommand { get; set; }
        /// <summary>
        /// 打印切换
        /// </summary>
        public DelegateCommand PrintClickKeyCommand { get; set; }
        /// <summary>
        /// 更多
        /// </summary>
        public DelegateCommand MoreCommand { get; set; }
        /// <summary>
        /// 首页
        /// </summary>
        public DelegateCommand FirstPageCommand { get; set; }
        /// <summary>
        /// 尾页
        /// </summary>
        public DelegateCommand EndPageCommand { get; set; }
        /// <summary>
        /// 扫描
        /// </summary>
        public DelegateCommand ScanCommand { get; set; }
        /// <summary>
        /// 导入
        /// </summary>
        public DelegateCommand ImportCommand { get; set; }
        /// <summary>
        /// 下载模板
        /// </summary>
        public DelegateCommand DownDemoCommand { get; set; }
        /// <summary>
        /// 选择批次号
        /// </summary>
        public DelegateCommand SelectBatchNoCommand { get; set; }
        /// <summary>
        /// 生效天数
        /// </summary>
        public DelegateCommand UpdateValidDateCommand { get; set; }
        #endregion

        #region 控件显示
        /// <summary>
        /// Open state of the "more" popup; moreCommand toggles it and the first and last page
        /// commands close it.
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
        #endregion

        /// <summary>
        /// Sets up the window in a fixed order: commands, print option, focus callbacks, stock
        /// column visibility, the plan list, then the master and lines, and finally the first page.
        /// The plan list is loaded before any save can run because CheckSave looks plans up in it.
        /// </summary>
        public BillKCPreCheckMainViewModel(Action closeAction, Action OkcloseAction, t_kc_precheck_master_Model master, Focus barcodFocus, Focus qtyFocus)
        {
            #region 初始化命令
            OKCommand = new DelegateCommand(okCommand);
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
            // Opens the replenish application dialog; its result is not used by this view model.
            ApplyReplenishCommand = new DelegateCommand(obj => new BillShopApplyReplenish().ShowDialog());
            #endregion

            string temp = DBBusiness.GetBillKCPreCheckParam();
            // A blank stored parameter falls back to "1", printing on save.
            PrintPT = string.IsNullOrWhiteSpace(temp) ? "1" : temp;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // Both focus callbacks are invoked without a null check, in addCommand and AddProduct,
            // so the view has to pass real delegates.
            FocusBarcode = barcodFocus;
            FocusQty = qtyFocus;

            //控制是否显示库存
            if (Program.systemParam.InventoryStockflag == "1" && Program.systemParam.SysUserModel.checkstockflag != 1)
            {
                // The stock column shows only when the system inventory-stock flag is "1" and the
                // current user's checkstockflag is not 1.
                StockQtyVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                StockQtyVisibility = System.Windows.Visibility.Collapsed;
            }

            // If loading fails the plan list stays empty, and then CheckSave rejects every planid
            // as an invalid plan.
            GetKCCheckPlan();

            if (master != null)
            {
                // Edit mode: the master comes from master.DeepClone(), and its detail lines are
                // copied one by one into KCPreCheckDetailList below.
                KCPreCheckMaster = master.DeepClone();
                if (KCPreCheckMaster.DetailList != null && KCPreCheckMaster.DetailList.Count > 0)
                {
                    foreach (var item in KCPreCheckMaster.DetailList)
                    {
                        // Each line is added through its own DeepClone() call, so the grid's list
                        // is built separately from the passed master's DetailList.
                        KCPreCheckDetailList.Add(item.DeepClone());
                    }
                }
                winTitle = "修改预盘单";
            }
            else
            {
                // No master given: start a new bill stamped with the current user as creator.
                NewMaster();
            }

            // Shows page 1 at once so the grid has data before any paging command runs.
            ShowPage(1);
        }

        #region 单据主方法
        /// <summary>
        /// 当前计划集合
        /// </summary>
        private void GetKCCheckPlan()
        {
            // Fetches the current check plans; on failure the message is only logged and
            // kcCheckPlanList and ShowPlanList keep their previous contents.
            BusunessResult result = shopBillBusiness.GetKCCheckPlanList();
            if (!result.Success)
            {
                Log4NetService.NotesToFile(result.Message);
                return;
            }
            // result.Data is cast straight to a list of plans, so the business call has to return
            // exactly that type on success.
            kcCheckPlanList = (List<t_kc_check_plan_Model>)result.Data;
            ShowPlanList = BaseHelper.ToObservableCollection<object>(kcCheckPlanList);
        }

        /// <summary>
        /// 新增预盘单
        /// </summary>
        private void NewMaster()
        {
            // Counter kept by this class and increased each time a new master is created.
            TempMasterID++;
            // The new master gets only creator fields; its id stays at its default, which
            // okCommand tests with id == 0 to take the new-bill path.
            KCPreCheckMaster = new t_kc_precheck_master_Model()
            {
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow()
            };
            // The line list is replaced rather than cleared, and the constructor calls ShowPage
            // afterwards so the paged copy reflects it.
            KCPreCheckDetailList = new ObservableCollection<t_kc_precheck_detail_Model>();
            winTitle = "新增预盘单";
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        private void okCommand(object obj)
        {
            // Saving is refused in offline mode before anything else runs.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Blank rows, such as the one addCommand leaves for barcode entry, are removed first
            // so CheckSave and the save call never see them.
            DeleteEmptyRow();
            if (CheckSave() < 0)
            {
                return;
            }

            // Only a bill that has not been stored yet gets shop ids and creator stamps, and is
            // offered auditing in the same step.
            if (KCPreCheckMaster.id == 0)
            {
                KCPreCheckMaster.spid = CommBusiness.GetSPID();
                KCPreCheckMaster.sid = CommBusiness.GetSID();
                KCPreCheckMaster.createid = Program.systemParam.SysUserModel.userid;
                KCPreCheckMaster.createname = Program.systemParam.SysUserModel.name;
                KCPreCheckMaster.createtime = CommBusiness.GetDateTimeNow();

                if (string.IsNullOrWhiteSpace(KCPreCheckMaster.signid))
                {
                    // Answering yes needs the audit permission; if it is denied the method returns
                    // without saving anything.
                    if (CMessageBox.Show("是否审核？", "盘点单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        PermissionResult resultx = CommViewModel.CheckPermission(EnumPermission.BillKCPreCheckAudit);
                        if (!resultx.permission)
                        {
                            return;
                        }
                        KCPreCheckMaster.signid = Program.systemParam.SysUserModel.userid;
                        KCPreCheckMaster.signname = Program.systemParam.SysUserModel.name;
                        KCPreCheckMaster.signtime = CommBusiness.GetDateTimeNow();
                        // Status 1 marks the bill as audited and is what the print check below
                        // looks at.
                        KCPreCheckMaster.status = 1;
                    }
                }
            }


            foreach (var item in KCPreCheckDetailList)
            {
                // Difference is counted minus stock, rounded to 2 places with .NET's default
                // banker's rounding; for example 10.125 counted and 3 in stock gives 7.12.
                item.qty = Math.Round(item.precheckqty - item.stockqty, 2);
            }

            // Lines are passed as a list snapshot of the grid collection.
            BusunessResult result = shopBillBusiness.SaveKCPreCheck(KCPreCheckMaster, KCPreCheckDetailList.ToList());
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            else
            {
                //【打印选项1：保存时打印，0：审核时打印；默认为1】
                string temp = DBBusiness.GetBillKCPreCheckParam();
                // The print option is re-read from storage and a blank value means "1", so
                // printing follows the stored setting.
                string _prnType = string.IsNullOrWhiteSpace(temp) ? "1" : temp;

                t_kc_precheck_master_Model data = new t_kc_precheck_master_Model();
                // Prints only when the option is print-on-save and the bill is audited: a new bill
                // the user just chose to audit, or an edited bill whose status was already 1.
                if (_prnType == "1" && KCPreCheckMaster.status == 1)
                {
                    data = (t_kc_precheck_master_Model)result.Data;
                    if (data != null)
                    {
                        // The bill number comes from the saved record in result.Data, so the
                        // ticket shows the number the save assigned.
                        KCPreCheckMaster.billno = data.billno;
                    }

                    List<PrnTicketInfo> list = new List<PrnTicketInfo>();
                    list = shopBillBusiness.GetBillKCPreCheckPrnInfo(KCPreCheckMaster, KCPreCheckDetailList.ToList());
                    if (list != null && list.Count > 0)
                    {
                        PrnSendModel para = new PrnSendModel();
                        // One ticket copy, printed as an original rather than a reprint.
                        para.PrnTicketNums = 1;
                        para.TicketRePrint = false;
                        PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, para);
                    }
                }

                CMessageBox.ShowOK(Constants.SaveSuccessfully);
                // Closes through the success path only after the save went through; any failure
                // above leaves the window open.
                BaseOkClose();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            // Cancels through the base close helper without saving.
            BaseClose();
        }

        /// <summary>
        /// 选择商品
        /// </summary>
        /// <param name="obj"></param>
        private void selectProdCommand(object obj)
        {
            // An empty type id leaves the product picker unrestricted.
            string typeId = "";

            t_kc_check_plan_Model Plan = kcCheckPlanList.FirstOrDefault(c => c.billid == KCPreCheckMaster.planid);
            // The picker is limited to the plan's product type unless there is no matching plan,
            // its typeid is "0", or its checktype is 1.
            if (Plan != null && Plan.typeid != "0" && Plan.checktype != 1)
            {
                typeId = Plan.typeid;
            }

            // checkSelectProduct is handed to the picker as a callback, so products that fail
            // CheckAdd are refused while the picker is still open.
            ProductSelect productselect = new ProductSelect(false, typeId, checkSelectProduct);
            bool? yn = productselect.ShowDialog();
            // Only an explicit false counts as cancel; any other dialog result goes on to read the
            // selection.
            if (yn == false)
            {
                return;
            }

            // Takes every product ticked in the picker's list; nothing ticked means nothing is
            // added.
            var list = ((ProductSelectViewModel)productselect.DataContext).ProductList.ToList().FindAll(c => c.IsSelected == true);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            AddProduct(list);
        }

        /// <summary>
        /// Runs CheckAdd over the picked products and returns -1 at the first refused one, whose
        /// message CheckAdd has already shown; 1 means all may be added.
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
        /// <summary>
        /// 检验商品能否添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int CheckAdd(t_bi_product_Model model)
        {
            if (model.itemtype == 5)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n" + "为自动组合商品，不允许盘点");
                return -1;
            }
            if (productBusiness.IsAutoSplitDetailProduct(model))
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n" + "为自动拆分明细商品，不允许盘点");
                return -1;
            }
            if (model.stockflag != 1)
            {
                CMessageBox.Show("商品[" + model.name + "]\r\n" + "未管理库存，不允许盘点");
                return -1;
            }

            return 1;
        }
        /// <summary>
        /// Adds products to the lines or merges them into existing ones. billNterUsetType follows
        /// the scan modes: 2 sets the counted quantity to inputQty, 3 always adds a new row, and
        /// any other value adds 1 to an existing match. For example, a row with 4 counted and 6 in
        /// stock, scanned again in mode 0, becomes 5 counted with a difference of -1.
        /// </summary>
        public void AddProduct(List<t_bi_product_Model> productList, decimal inputQty = 1, int billNterUsetType = 0)
        {
            // Set when a product merges into an existing row; the method then ends by adding a
            // blank row instead of selecting the last one.
            bool needRefresh = false;   //需要刷新
            // Blank rows are removed before matching so a leftover blank row is neither matched
            // nor kept.
            DeleteEmptyRow();

            // Fills the stock cache for these products before any stock lookup in the loop.
            GetStockQty(productList);

            foreach (var productModel in productList)
            {
                List<ProductColorSizeModel> list = null;

                //开启使用颜色尺码
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    // With colour and size enabled, a product that has colour/size variants but
                    // came in without a specific colour or size code opens a variant picker;
                    // cancelling skips only this product.
                    if ((productModel.colorsizeflag != null && productModel.colorsizeflag != 0) && string.IsNullOrWhiteSpace(productModel.colorcode) && string.IsNullOrWhiteSpace(productModel.sizecode))
                    {
                        t_sale_detail_Model detail = new t_sale_detail_Model();
                        detail.productid = productModel.productid;
                        var selectproductcolorsize = new SelectProductColorSize(detail, true);
                        if (selectproductcolorsize.ShowDialog() != true)
                        {
                            continue;
                        }
                        list = ((SelectProductColorSizeViewModel)selectproductcolorsize.DataContext).ProductColorSizeList.Where(c => c.IsSelected == true).ToList();
                    }
                }

                // No variant list means a plain product or one that already carries its own colour
                // and size codes.
                if (list == null)
                {
                    // An existing row matches on product id plus colour and size codes compared
                    // exactly as stored.
                    var item = KCPreCheckDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == productModel.colorcode && c.sizeid == productModel.sizecode);
                    // Mode 3 always creates a new row, even when a matching row exists.
                    if (item == null || billNterUsetType == 3)
                    {
                        //获取库存
                        decimal stockQty = 0;
                        // Stock is taken from the cached row with the same productid, colour and
                        // size, with blanks normalised to "" as in GetStockQty.
                        string itemColorID = !string.IsNullOrWhiteSpace(productModel.colorcode) ? productModel.colorcode : "";
                        string itemSieID = !string.IsNullOrWhiteSpace(productModel.sizecode) ? productModel.sizecode : "";
                        var stockItem = KCBatchTotalList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                        if (stockItem != null)
                        {
                            stockQty = stockItem.qty;
                        }
                        // New row: counted quantity is inputQty and the difference is inputQty
                        // minus the cached stock, which is 0 when nothing is cached for it.
                        KCPreCheckDetailList.Add(new t_kc_precheck_detail_Model()
                        {
                            mbillid = KCPreCheckMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = productModel.productid,
                            productcode = productModel.barcode,
                            productname = productModel.name,
                            productsize = productModel.size,
                            productunit = productModel.unit,
                            producttypeid = productModel.typeid,
                            itemtype = productModel.itemtype,
                            packageid = productModel.packageid,
                            packagenum = productModel.packagenum,
                            colorid = productModel.colorcode,
                            colorname = productModel.colorname,
                            sizeid = productModel.sizecode,
                            sizename = productModel.sizename,
                            stockqty = stockQty,
                            precheckqty = inputQty,
                            qty = inputQty - stockQty
                        });
                    }
                    else
                    {
                        needRefresh = true;
                        if (billNterUsetType == 2)
                        {
                            item.precheckqty = inputQty;
                        }
                        else
                        {
                            // Any mode other than 2 adds exactly 1, whatever inputQty is.
                            item.precheckqty++;
                        }

                        item.qty = Math.Round(item.precheckqty - item.stockqty, 2);
                    }
                }
                else
                {
                    // needRefresh takes this product's result, replacing the value from any
                    // earlier product in the loop.
                    needRefresh = AddColorSizeProduct(productModel, list, inputQty, billNterUsetType);
                }
            }
            if (needRefresh)
            {
                // After a merge a blank row is appended and the barcode field gets focus, ready
                // for the next scan.
                addCommand(null);
            }
            else
            {
                // After only new rows, the last row is selected, the grid jumps to the last page
                // and the quantity field gets focus for typing the count.
                SelectedItem = KCPreCheckDetailList.LastOrDefault();
                gotoCurrentPage();
                FocusQty();
            }
        }
        /// <summary>
        /// 添加颜色尺码商品
        /// </summary>
        /// <param name="productModel"></param>
        /// <param name="list"></param>
        private bool AddColorSizeProduct(t_bi_product_Model productModel, List<ProductColorSizeModel> list, decimal inputQty = 1, int billNterUsetType = 0)
        {
            // Adds or merges one row per chosen colour/size variant. The return value reflects
            // only the last variant handled: false if it added a row, true if it merged. For
            // example, a new variant followed by an existing one gives true, and the reverse order
            // gives false.
            bool needRefresh = false;
            if (list == null || list.Count <= 0)
            {
                // An empty variant list returns true, so the caller appends a blank row.
                return true;
            }

            foreach (var item in list)
            {
                var detail = KCPreCheckDetailList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);

                if (detail == null || billNterUsetType == 3)
                {
                    //获取库存
                    decimal stockQty = 0;
                    // Stock is looked up with the variant's colour and size codes as they come
                    // from the picker.
                    var stockItem = KCBatchTotalList.FirstOrDefault(c => c.productid == productModel.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);
                    if (stockItem != null)
                    {
                        stockQty = stockItem.qty;
                    }

                    KCPreCheckDetailList.Add(new t_kc_precheck_detail_Model()
                    {
                        mbillid = KCPreCheckMaster.billid,
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        productid = productModel.productid,
                        productcode = productModel.barcode,
                        productname = productModel.name,
                        productsize = productModel.size,
                        productunit = productModel.unit,
                        producttypeid = productModel.typeid,
                        itemtype = productModel.itemtype,
                        packageid = productModel.packageid,
                        packagenum = productModel.packagenum,
                        colorid = item.colorcode,
                        colorname = item.colorname,
                        sizeid = item.sizecode,
                        sizename = item.sizename,
                        stockqty = stockQty,
                        precheckqty = inputQty,
                        qty = inputQty - stockQty
                    });

                    needRefresh = false;
                }
                else
                {
                    if (billNterUsetType == 2)
                    {
                        // Mode 2 replaces the counted quantity; every other mode adds 1 to it.
                        detail.precheckqty = inputQty;
                    }
                    else
                    {
                        detail.precheckqty++;
                    }
                    detail.qty = Math.Round(detail.precheckqty - detail.stockqty, 2);

                    needRefresh = true;
                }
            }

            return needRefresh;
        }



        /// <summary>
        /// 从表格中删除空行
        /// </summary>
        private void DeleteEmptyRow()
        {
            // Walks backwards so removing a row does not shift the indexes still to be visited. A
            // row counts as empty when either its product code or its name is blank.
            for (int i = KCPreCheckDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(KCPreCheckDetailList[i].productcode)
                    || string.IsNullOrWhiteSpace(KCPreCheckDetailList[i].productname))
                {
                    KCPreCheckDetailList.Remove(KCPreCheckDetailList[i]);
                }
            }
        }

        /// <summary>
        /// 删除，可以删除多条
        /// </summary>
        /// <param name="obj"></param>
        private void deleteCommand(object obj)
        {
            // Deletion works on the rows ticked through IsSelected, not on SelectedItem; at least
            // one ticked row is required.
            t_kc_precheck_detail_Model model = KCPreCheckDetailList.FirstOrDefault(c => c.IsSelected == true);
            if (model == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            if (CMessageBox.Show("是否删除已勾选商品？", "盘点单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // Walks backwards so removals do not skip rows.
            for (int i = KCPreCheckDetailList.Count - 1; i >= 0; i--)
            {
                if (KCPreCheckDetailList[i].IsSelected == true)
                {
                    KCPreCheckDetailList.Remove(KCPreCheckDetailList[i]);
                }
            }

            if (KCPreCheckDetailList.Count > 0)
            {
                // After deleting, the first remaining row is selected and the grid returns to page
                // 1.
                SelectedItem = KCPreCheckDetailList[0];
            }
            else
            {
                SelectedItem = null;
            }

            ShowPage(1);
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="obj"></param>
        private void confirmCommand(object obj)
        {
            // Audits the bill. It needs online mode and the audit permission before anything else
            // runs.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            PermissionResult result = CommViewModel.CheckPermission(EnumPermission.BillKCPreCheckAudit);
            if (!result.permission)
            {
                return;
            }

            DeleteEmptyRow();
            // A bill without lines may still be audited once the user agrees.
            if (KCPreCheckDetailList == null || KCPreCheckDetailList.Count <= 0)
            {
                if (CMessageBox.Show("单据无明细，是否继续？", "盘点单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            if (CheckSave() < 0)
            {
                return;
            }
            // A bill not yet stored is handed to okCommand, which asks its own audit question and
            // may save the bill without auditing it.
            if (KCPreCheckMaster.id == 0)
            {
                okCommand(null);
                return;
            }

            if (CMessageBox.Show("是否审核？", "盘点单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            foreach (var item in KCPreCheckDetailList)
            {
                // Same rounded counted-minus-stock difference as in okCommand.
                item.qty = Math.Round(item.precheckqty - item.stockqty, 2);
            }

            // The auditing user is recorded on the master before the save, so the saved record
            // carries it.
            KCPreCheckMaster.signid = Program.systemParam.SysUserModel.userid;
            KCPreCheckMaster.signname = Program.systemParam.SysUserModel.name;

            // Saves first, then audits by billid; if the audit call fails, the saved changes stay
            // and the window stays open.
            BusunessResult saveResult = shopBillBusiness.SaveKCPreCheck(KCPreCheckMaster, KCPreCheckDetailList.ToList());
            if (!saveResult.Success)
            {
                CMessageBox.Show(saveResult.Message);
                return;
            }

            BusunessResult auditResult = shopBillBusiness.AuditKCPreCheck(KCPreCheckMaster.billid);
            if (!auditResult.Success)
            {
                CMessageBox.Show(auditResult.Message);
                return;
            }
            // Status is set locally only after the audit call succeeded.
            KCPreCheckMaster.status = 1;

            //【打印选项1：保存时打印，0：审核时打印；默认为1】
            string temp = DBBusiness.GetBillKCPreCheckParam();
            string _prnType = string.IsNullOrWhiteSpace(temp) ? "1" : temp;

            t_kc_precheck_master_Model data = new t_kc_precheck_master_Model();
            // The audit above set status 1, so printing depends on the option being "1".
            if (_prnType == "1" && KCPreCheckMaster.status == 1)
            {
                // The bill number is taken from the save result, not from the audit result.
                data = (t_kc_precheck_master_Model)saveResult.Data;
                if (data != null)
                {
                    KCPreCheckMaster.billno = data.billno;
                }

                List<PrnTicketInfo> list = new List<PrnTicketInfo>();
                list = shopBillBusiness.GetBillKCPreCheckPrnInfo(KCPreCheckMaster, KCPreCheckDetailList.ToList());
                if (list != null && list.Count > 0)
                {
                    PrnSendModel para = new PrnSendModel();
                    para.PrnTicketNums = 1;
                    para.TicketRePrint = false;
                    PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, para);
                }
            }

            CMessageBox.ShowOK(Constants.OperSuccessfully);

            // Writes a system log entry that includes the bill number, then closes on the success
            // path.
            ClientSynBusiness.SynSysLog("PC盘点单", "审核盘点单 单据号:[" + KCPreCheckMaster.billno + "]");
            BaseOkClose();
        }

        /// <summary>
        /// 检验保存合法性
        /// </summary>
        /// <returns></returns>
        private int CheckSave()
        {
            // Checks run in order and stop at the first failure, which shows a message and returns
            // -1. Only the zero-quantity check lets the user continue.
            if (string.IsNullOrWhiteSpace(KCPreCheckMaster.planid))
            {
                CMessageBox.Show("请选择盘点计划");
                return -1;
            }
            // The plan has to be one of those loaded when the window opened; a plan id not in that
            // list is rejected.
            var Plan = kcCheckPlanList.FirstOrDefault(c => c.billid == KCPreCheckMaster.planid);
            if (Plan == null)
            {
                CMessageBox.Show("当前盘点计划无效，请检查");
                return -1;
            }
            // For a plan limited to one product type, every line's type must be among the subtypes
            // returned for that type's code.
            if (Plan.typeid != "0" && KCPreCheckDetailList.Count > 0)
            {
                t_bi_type_Model typeModel = productBusiness.QueryType(Plan.typeid);
                if (typeModel == null || typeModel.id == 0)
                {
                    CMessageBox.Show("当前计划的盘点类别在本地无效");
                    return -1;
                }
                var typelist = productBusiness.QueryProductSubType(typeModel.code);
                foreach (var detail in KCPreCheckDetailList)
                {
                    var typeitem = typelist.FirstOrDefault(c => c.typeid == detail.producttypeid);
                    if (typeitem == null)
                    {
                        CMessageBox.Show("商品[" + detail.productname + "]\r\n不属于当前盘点类别[" + Plan.typename + "]");
                        return -1;
                    }
                }
            }

            // Any line with a counted quantity of 0 asks for confirmation; answering no stops the
            // save.
            var precheckitem = KCPreCheckDetailList.FirstOrDefault(c => c.precheckqty == 0);
            if (precheckitem != null)
            {
                if (CMessageBox.Show("明细含盘点数量为0的商品\r\n是否继续", "盘点单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            // A counted quantity above Constants.MaxPriceNumber is refused for the first such line
            // found.
            precheckitem = KCPreCheckDetailList.FirstOrDefault(c => c.precheckqty > Constants.MaxPriceNumber);
            if (precheckitem != null)
            {
                CMessageBox.Show("商品[" + precheckitem.productname + "]\r\n盘点数量不能超过" + Constants.MaxPriceNumber);
                return -1;
            }

            #region 开启批次
            if (CommBusiness.BatchFlag == "1")
            {
                // With batches on and the paired-date setting "1", production date and batch
                // number must be both present or both absent; a default DateTime counts as no
                // date.
                if (Program.systemParam.datedatemeanwhile == "1")
                {
                    precheckitem = this.KCPreCheckDetailList.FirstOrDefault(c => c.birthdate != null && c.birthdate != default(DateTime) && string.IsNullOrWhiteSpace(c.batchno));
                    if (precheckitem != null)
                    {
                        CMessageBox.Show("商品[" + precheckitem.productname + "]\r\n" + "输入了生产日期，必须输入生产批次");
                        return -1;
                    }
                    precheckitem = this.KCPreCheckDetailList.FirstOrDefault(c => (c.birthdate == null || c.birthdate == default(DateTime)) && !string.IsNullOrWhiteSpace(c.batchno));
                    if (precheckitem != null)
                    {
                        CMessageBox.Show("商品[" + precheckitem.productname + "]\r\n" + "输入了生产批次，必须输入生产日期");
                        return -1;
                    }
                }
            }
            #endregion

            return 1;
        }

        /// <summary>获取指定商品库存信息</summary>
        /// <param name="list"></param>
        private void GetStockQty(List<t_bi_product_Model> list)
        {
            // Fills KCBatchTotalList with batch stock totals for the given products; an empty list
            // leaves the cache as it is.
            if (list.Count() <= 0)
            {
                return;
            }

            //单条记录且已存在库存记录
            if (list.Count() == 1)
            {
                string itemColorID = !string.IsNullOrWhiteSpace(list[0].colorcode) ? list[0].colorcode : "";
                string itemSieID = !string.IsNullOrWhiteSpace(list[0].sizecode) ? list[0].sizecode : "";
                // A single product already in the cache skips the query. The lookup uses colour
                // and size codes with blanks turned into "".
                var temp = KCBatchTotalList.FirstOrDefault(c => c.productid == list[0].productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                if (temp != null)
                {
                    return;
                }
            }

            string ids = "";
            //汇初该批次 库存
            foreach (var item in list)
            {
                // Builds a quoted, comma-separated id list with single quotes doubled; ids A1 and
                // B'2 become 'A1','B''2', before the trailing comma is cut off.
                ids = ids + "'" + item.productid.Trim().Replace("'", "''") + "',";
            }

            ids = ids.Substring(0, ids.Length - 1);
            // The cache is cleared before querying, so it then holds only these products, and
            // after a failed query it stays empty and every lookup gives stock 0.
            KCBatchTotalList.Clear();
            BusunessResult result = stockBusiness.QueryBatchStockList(ids, "");
            if (result.Success)
            {
                KCBatchTotalList = (List<t_kc_batch_total_Model>)result.Data;
            }
        }
        #endregion

        #region 表格相关
        /// <summary>
        /// 新增明细
        /// </summary>
        /// <param name="obj"></param>
        public void addCommand(object obj)
        {
            // Appends a blank line tied to the master's billid and shop ids, selects it, shows the
            // last page and focuses the barcode field; if it stays blank, DeleteEmptyRow removes
            // it later.
            SelectedItem = new t_kc_precheck_detail_Model() { mbillid = KCPreCheckMaster.billid, sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID() };
            KCPreCheckDetailList.Add(SelectedItem);
            gotoCurrentPage();
            FocusBarcode();
        }

        /// <summary>
        /// 分页逻辑
        /// </summary>
        private void gotoCurrentPage()
        {
            int AllodCount = KCPreCheckDetailList.Count;
            // Last page number by ceiling division: 16 lines give 2 and 17 give 3; with no lines
            // it gives 0, and ShowPage then shows an empty slice.
            int new_PageSize = AllodCount % Num == 0 ? AllodCount / Num : AllodCount / Num + 1;
            ShowPage(new_PageSize);
        }
        private void PageUpcommand(object obj)
        {
            int currentLast = int.Parse(currentPage);

            // Does nothing on page 1.
            if (currentLast > 1)
            {
                ShowPage(currentLast - 1);
            }
        }
        private void PageDowncommand(object obj)
        {

            int currentLast = int.Parse(currentPage);

            // Does nothing on the last page.
            if (currentLast < int.Parse(totalPage))
            {
                ShowPage(currentLast + 1);
            }

        }
        /// <summary>
        /// Lines per page, used by every paging calculation in this class.
        /// </summary>
        public int Num = 8;  //每页显示8项
        /// <summary>
        /// 绑定具体页数据
        /// </summary>
        /// <param name="currentSize"></param>
        private void ShowPage(int currentSize)
        {
            int Allsold = KCPreCheckDetailList.Count;
            int Alodpage = 0;

            if (Allsold % Num == 0)
            {
                Alodpage = Allsold / Num;
            }
            else
            {
                // Ceiling division for the page count, same as gotoCurrentPage.
                Alodpage = Allsold / Num + 1;
            }

            BindKCPreCheckDetailList = BaseHelper.ToObservableCollection(KCPreCheckDetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)));
            totalPage = Alodpage + "";
            currentPage = currentSize + "";
        }

        #endregion

        /// <summary>
        /// 【选择打印选项1：保存时打印，0：审核时打印；默认为1】
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickCommandEvent(object obj)
        {
            // Stores the current PrintPT value as the print setting.
            DBBusiness.RefreshBillKCPreCheckParam(PrintPT);
        }
        /// <summary>
        /// 打印方式切换
        /// </summary>
        /// <param name="obj"></param>
        private void PrintClickKeyCommandEvent(object obj)
        {
            // Flips between "1" and "0" and stores the result immediately.
            PrintPT = PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshBillKCPreCheckParam(PrintPT);
        }

        /// <summary>
        /// 更多
        /// </summary>
        /// <param name="ob"></param>
        private void moreCommand(object ob)
        {
            // Opens or closes the "more" popup.
            popOpen = !popOpen;
        }
        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="obj"></param>
        private void firstPageCommand(object obj)
        {
            ShowPage(1);
            popOpen = false;
        }
        /// <summary>
        /// 尾页
        /// </summary>
        /// <param name="obj"></param>
        private void endPageCommand(object obj)
        {
            // A blank page count, which cannot be parsed, is skipped.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                popOpen = false;
            }
        }

        /// <summary>
        /// Increased by NewMaster.
        /// </summary>
        private int TempMasterID = 0;
        /// <summary>
        /// Backing field for the stock column visibility, which is set once in the constructor.
        /// </summary>
        private System.Windows.Visibility m_StockQtyVisibility;

        /// <summary>是否显示库存</summary>
        public System.Windows.Visibility StockQtyVisibility
        {
            get { return m_StockQtyVisibility; }
            set
            {
                m_StockQtyVisibility = value;
                RaisePropertyChanged("StockQtyVisibility");
            }
        }

        #region 扫描
        /// <summary>
        /// 扫描
        /// </summary>
        /// <param name="obj"></param>
        private void scanCommand(object obj)
        {
            // Opens the scan dialog with scanFinal as the callback that receives each scanned code
            // and quantity.
            ProductScan prod = new ProductScan(scanFinal, 1);
            prod.ShowDialog();
        }
        /// <summary>
        /// 扫描结果
        /// </summary>
        /// <param name="code"></param>
        private void scanFinal(string code, decimal qty)
        {
            // Handles one scan: a blank code is ignored, the code is trimmed, the product is
            // looked up, and it passes through CheckAdd before AddProduct.
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();

            //获取商品信息
            var model = Program.zmmainVeiwModel.SearchProductByALL(code, false);

            //加入列表
            if (model == null)
            {
                // An unknown code is ignored here.
                return;
            }
            if (CheckAdd(model) < 0)
            {
                return;
            }

            int billNterUsetType = int.Parse(Program.systemParam.billNterUse);   //0.重复自动追加 1.填写时弹框确认 2.自动覆盖 3.自动新增
            // Only in mode 0 and only when the product already has a row does a dialog ask how to
            // handle the duplicate; the mode picked there replaces billNterUsetType. Mode 1 goes
            // on unchanged, and AddProduct treats it like mode 0, adding 1.
            if (billNterUsetType == 0)
            {
                var item = KCPreCheckDetailList.FirstOrDefault(c => c.productid == model.productid && c.colorid == model.colorcode && c.sizeid == model.sizecode);
                if (item != null)
                {
                    t_bi_product_Model productModel = new t_bi_product_Model() { barcode = item.productcode, name = item.productname, sizename = item.sizename, colorname = item.colorname };
                    BillProductDupSelect selectDlg = new BillProductDupSelect(productModel, item.precheckqty, qty);
                    bool? isSucess = selectDlg.ShowDialog();
                    // An explicit false cancels the scan without changing the lines.
                    if (isSucess == false)
                    {
                        return;
                    }
                    var data = (BillProductDupSelectViewModel)selectDlg.DataContext;
                    if (data != null)
                    {
                        billNterUsetType = data.usetype;
                    }
                }
            }

            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(model);
            // Passes the scanned quantity as inputQty, which matters for modes 2 and 3 and for new
            // rows.
            AddProduct(productList, qty, billNterUsetType);
        }
        #endregion

        #region excel导入
        /// <summary>
        /// Imports lines from a sheet chosen by the user; only the first sheet is read.
        /// </summary>
        private void importCommand(object obj)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Title = "请选择要导入的文件";
            // The filter also offers .txt files, but reading goes through HSSFWorkbook, the legacy
            // binary Excel reader, and anything it cannot parse ends in the catch below.
            fileDialog.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Blank rows are removed before imported lines are appended.
            DeleteEmptyRow();

            #region 上传文件并且读取里面的内容，列表作为表头，
            //===========读取excel============
            string fileName = fileDialog.FileName;
            FileStream fs = null;
            ISheet sheet = null;
            IWorkbook workbook = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                workbook = new HSSFWorkbook(fs);
                if (workbook == null)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }

                //获得sheet
                sheet = workbook.GetSheetAt(0);
                if (sheet == null)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }

                List<t_bi_product_Model> productList = new List<t_bi_product_Model>();

                //统计
                int rows = 0;   //总行数
                int suc = 0;    //成功
                int err = 0;    //失败
                int exist = 0;    //商品不存在
                int validerr = 0; //数据合法性
                int staterr = 0;  //商品状态不对


                //第0行是标题，所以遍历从第1行开始
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    //没有商品编码忽略这行
                    if (row.GetCell(1) != null && string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                    {
                        continue;
                    }

                    t_bi_product_Model productModel = null;
                    //遍历当前行
                    decimal qty = 0;    //数量
                    decimal sellprice = 0;  //零售价
                    string remark = "";
                    // Columns are read relative to FirstCellNum: +1 is the barcode or colour code,
                    // +3 the quantity, +4 the price and +5 the remark. With FirstCellNum 0 these
                    // are the second, fourth, fifth and sixth columns. Blank cells are skipped.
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

                        //商品条码 
                        if (j == row.FirstCellNum + 1)
                        {
                            // With colour and size enabled the code is looked up as a colour code,
                            // otherwise as a product barcode.
                            if (CommBusiness.GetColorSizeFlag() == "1")
                            {
                                productModel = productBusiness.QueryProductByColorCode(value);
                            }
                            else
                            {
                                productModel = productBusiness.QueryProductByBarCode(value);
                            }
                            if (productModel == null)
                            {
                                exist++;
                                // Each break stops reading the row, so productModel or qty stays
                                // unusable and the row is also counted as failed below.
                                break;
                            }

                            if (productModel.itemtype == 5)
                            {
                                staterr++;
                                break;
                            }
                            if (productBusiness.IsAutoSplitDetailProduct(productModel))
                            {
                                staterr++;
                                break;
                            }

                            if (productModel.stockflag != 1)
                            {
                                staterr++;
                                break;
                            }
                        }

                        if (j == row.FirstCellNum + 3)
                        {
                            // A value that fails to parse becomes 0 and is counted as an invalid
                            // quantity; an empty quantity cell is skipped instead and only counts
                            // as a general failure.
                            decimal.TryParse(value, out decimal itemqty);
                            if (itemqty <= 0)
                            {
                                validerr++;
                                break;
                            }
                            qty = itemqty;
                        }
                        else if (j == row.FirstCellNum + 4)
                        {
                            decimal.TryParse(value, out decimal itemprice);
                            if (itemprice > 0)
                            {
                                sellprice = itemprice;
                            }
                        }
                        else if (j == row.FirstCellNum + 5)
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                remark = value;
                            }

                        }
                    }

                    // A row counts as imported only with a product and a positive quantity. Each
                    // such row becomes a new line without merging into existing lines, while
                    // productList keeps one entry per product id for the stock query.
                    if (productModel != null && qty > 0)
                    {
                        if (productList.Where(c => c.productid == productModel.productid).Count() <= 0)
                        {
                            productList.Add(productModel);
                        }
                        if (sellprice == 0)
                        {
                            sellprice = productModel.sellprice;
                        }
                        KCPreCheckDetailList.Add(new t_kc_precheck_detail_Model()
                        {
                            mbillid = KCPreCheckMaster.billid,
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            productid = productModel.productid,
                            productcode = productModel.barcode,
                            productname = productModel.name,
                            productsize = productModel.size,
                            productunit = productModel.unit,
                            producttypeid = productModel.typeid,
                            itemtype = productModel.itemtype,
                            packageid = productModel.packageid,
                            packagenum = productModel.packagenum,
                            colorid = productModel.colorcode,
                            colorname = productModel.colorname,
                            sizeid = productModel.sizecode,
                            sizename = productModel.sizename,
                            precheckqty = qty,
                            remark = remark
                        });
                        // Lines are added without stockqty; the loop after the sheet fills in
                        // stock and difference.
                        suc++;
                    }
                    else
                    {
                        err++;
                    }


                    // Counts every row that reached the column loop, whether it was imported or
                    // not.
                    rows++;
                }

                //刷新界面
                if (productList.Count > 0)
                {
                    // The stock cache is replaced with the imported products. Then every line in
                    // the grid for an imported product gets stock and difference set from the
                    // cache as it now stands, without rounding.
                    GetStockQty(productList);
                    foreach (var item in KCPreCheckDetailList)
                    {
                        if (!productList.Any(c => c.productid == item.productid))
                        {
                            continue;
                        }
                        string itemColorID = !string.IsNullOrWhiteSpace(item.colorid) ? item.colorid : "";
                        string itemSieID = !string.IsNullOrWhiteSpace(item.sizeid) ? item.sizeid : "";
                        //获取库存
                        decimal stockQty = 0;
                        var stockItem = KCBatchTotalList.FirstOrDefault(c => c.productid == item.productid && c.colorid == itemColorID && c.sizeid == itemSieID);
                        if (stockItem != null)
                        {
                            stockQty = stockItem.qty;
                        }
                        item.stockqty = stockQty;
                        item.qty = item.precheckqty - stockQty;
                    }
                }
                // The last line is selected and the grid jumps to the last page.
                SelectedItem = KCPreCheckDetailList.LastOrDefault();

                gotoCurrentPage();

                // The summary gives total, imported and failed counts, then a breakdown of unknown
                // codes (worded by the colour/size setting), invalid quantities and refused
                // products.
                string msg = "";
                if (exist > 0)
                {
                    if (CommBusiness.GetColorSizeFlag() == "1")
                    {
                        msg = msg + "\r\n  -【" + exist + "】条色码无效";
                    }
                    else
                    {
                        msg = msg + "\r\n  -【" + exist + "】条商品条码无效";
                    }

                }
                if (validerr > 0)
                {
                    msg = msg + "\r\n -【" + validerr + "】条数量无效";
                }
                if (staterr > 0)
                {
                    msg = msg + "\r\n  -【" + staterr + "】条商品状态不正常";
                }
                MessageBox.Show("共处理【" + rows + "】条数据\r\n【" + suc + "】条导入成功\r\n【" + err + "】条导入失败" + msg);
            }
            catch (Exception ex)
            {
                // Any exception during reading shows the full exception text and is also logged.
                MessageBox.Show("预盘单导入失败：" + ex.ToString());
                Log4NetService.NotesToFile("预盘单导入失败：" + ex.ToString());
            }
            #endregion
        }
        #region 下载模板
        /// <summary>
        /// 下载模板
        /// </summary>
        private void downDemoCommand(object obj)
        {
            // The template file depends on whether colour and size are enabled.
            string demoUrl = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                demoUrl = "yhsqColorSize.xls";
            }
            else
            {
                demoUrl = "yhsq.xls";
            }

            string pathUrl = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("预盘单明细导入模板");

            string appPath = AppDomain.CurrentDomain.BaseDirectory;  //获得当前程序运行目录
            // Templates are read from the ImportModel folder under the application's base
            // directory.
            string openUrl = appPath + @"ImportModel\" + demoUrl;

            if (!string.IsNullOrWhiteSpace(pathUrl))
            {
                // Copies the template only when a target path was chosen, overwriting any file
                // already there.
                System.IO.File.Copy(openUrl, pathUrl, true);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 选择批次
        /// </summary>
        /// <param name="obj"></param>
        private void selectBatchNoCommand(object obj)
        {
            // Receives the grid row as the command parameter and makes it the selected row before
            // opening the batch picker for its product.
            if (obj == null)
            {
                return;
            }

            t_kc_precheck_detail_Model model = (t_kc_precheck_detail_Model)obj;
            if (model == null)
            {
                return;
            }

            SelectedItem = model;
            // A row with no product cannot take a batch.
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                CMessageBox.Show("请先选择商品");
                return;
            }

            BatchNoSelect selectbatchno = new BatchNoSelect(SelectedItem.productid, null);
            bool? yn = selectbatchno.ShowDialog();
            // Only an explicit false cancels.
            if (yn == false)
            {
                return;
            }
            var selectbatchnoviewmodel = (BatchNoSelectViewModel)selectbatchno.DataContext;
            if (selectbatchnoviewmodel.CurrentBatchTotalModel != null)
            {
                SelectedItem.batchno = selectbatchnoviewmodel.CurrentBatchTotalModel.batchno;
                // Both dates are cleared first, so a batch without dates leaves them empty instead
                // of keeping the row's old values.
                SelectedItem.birthdate = null; SelectedItem.validdate = null;
                if (selectbatchnoviewmodel.CurrentBatchTotalModel.birthdate.HasValue)
                {
                    SelectedItem.birthdate = selectbatchnoviewmodel.CurrentBatchTotalModel.birthdate.Value;
                }
                if (selectbatchnoviewmodel.CurrentBatchTotalModel.validdate.HasValue)
                {
                    SelectedItem.validdate = selectbatchnoviewmodel.CurrentBatchTotalModel.validdate.Value;
                }
            }
        }
        /// <summary>
        /// 更新生效日期
        /// </summary>
        /// <param name="obj"></param>
        private void updateValidDateCommand(object obj)
        {
            // Works out the row's valid date from its production date, usually after the date has
            // been edited.
            if (obj == null)
            {
                return;
            }

            t_kc_precheck_detail_Model model = (t_kc_precheck_detail_Model)obj;
            if (model == null)
            {
                return;
            }

            SelectedItem = model;
            if (string.IsNullOrWhiteSpace(SelectedItem.productid))
            {
                // Rows without a product are left unchanged.
                return;
            }

            // Starts from the production date itself, which may be null; with a product validday
            // of 30, the valid date becomes the production date plus 30 days.
            SelectedItem.validdate = SelectedItem.birthdate;
            if (!string.IsNullOrWhiteSpace(SelectedItem.productid) && SelectedItem.birthdate != null)
            {
                var product = productBusiness.QueryProduct(SelectedItem.productid);
                if (product != null)
                {
                    if (product.validday != null && product.validday > 0)
                    {
                        SelectedItem.validdate = SelectedItem.birthdate.Value.AddDays(product.validday.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Parameterless callback the view supplies to move keyboard focus to the barcode or
        /// quantity field.
        /// </summary>
        public delegate void Focus();

    }

}
