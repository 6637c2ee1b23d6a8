/*
 * Edits one bill made of a header and detail rows, where each row holds a product's current and
 * new cost, retail and member prices. Rows enter by product picker, scan, spreadsheet import or an
 * empty manual row. They are held in MPDetailList and shown eight per page through
 * BindMPDetailList. Saving and auditing go through shopBillBusiness. Once the header's singflag is
 * 1, the new prices are written to products, a ticket may be printed, and the rows can be sent to
 * scale devices. Every add or delete path ends in ShowPage or gotoCurrentPage, so the visible page
 * stays in step with the full list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using SeviceLayer;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// View model behind the bill window. The constructor needs the close callbacks, an optional
    /// existing header, and two focus callbacks supplied by the view.
    /// </summary>
    public class BillMPMainViewModel:BaseViewModel
    {
        private string m_winTitle;

        /// <summary>
        /// Parameterless callback the view provides so the view model can move keyboard focus
        /// without touching controls.
        /// </summary>
        public delegate void Focus();

        /// <summary>
        /// Invoked directly by addCommand with no null check, so the constructor must receive a
        /// non-null delegate before an empty row can be added.
        /// </summary>
        public Focus FocusBarcode;

        /// <summary>
        /// Invoked directly by AddProduct after products are appended, so it must also be non-null.
        /// </summary>
        public Focus FocusNewSell;
        /// <summary>
        /// Window caption, set by the constructor for an existing header and by NewMaster for a new
        /// one.
        /// </summary>
        public string winTitle
        {
            get { return m_winTitle; }
            set
            {
                m_winTitle = value;
                RaisePropertyChanged("winTitle");
            }
        }

        private t_mp_master_Model m_MPMaster;
        /// <summary>
        /// Header being edited. An id of 0 is treated by oKCommand and confirmCommand as not yet
        /// saved, and a singflag of 1 marks it as audited.
        /// </summary>
        public t_mp_master_Model MPMaster
        {
            get { return m_MPMaster; }
            set
            {
                m_MPMaster = value;
                RaisePropertyChanged("MPMaster");
            }
        }

        private ObservableCollection<t_mp_detail_Model> m_MPDetailList = new ObservableCollection<t_mp_detail_Model>();
        /// <summary>
        /// Full set of detail rows. Saving, auditing, price updates, deletion, scale sending and
        /// paging all read this list, not the page slice.
        /// </summary>
        public ObservableCollection<t_mp_detail_Model> MPDetailList
        {
            get { return m_MPDetailList; }
            set
            {
                m_MPDetailList = value;
                RaisePropertyChanged("MPDetailList");
            }
        }

        private ObservableCollection<t_mp_detail_Model> m_BindMPDetailList = new ObservableCollection<t_mp_detail_Model>();
        /// <summary>
        /// Slice of MPDetailList for the current page, rebuilt from scratch each time ShowPage
        /// runs.
        /// </summary>
        public ObservableCollection<t_mp_detail_Model> BindMPDetailList
        {
            get { return m_BindMPDetailList; }
            set
            {
                m_BindMPDetailList = value;
                RaisePropertyChanged("BindMPDetailList");
            }
        }

        private t_mp_detail_Model m_SelectedItem;
        /// <summary>
        /// Row the grid treats as current. Add paths set it to the newest row, and deletion resets
        /// it to the first remaining row or null.
        /// </summary>
        public t_mp_detail_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        #region 下传数据

        private ObservableCollection<t_bi_product_Model> m_CurrProdDownList;
        /// <summary>
        /// Products queued for scale sending, rebuilt on every run of ElecDownCommandEvent. The
        /// setter raises no change notification.
        /// </summary>
        public ObservableCollection<t_bi_product_Model> CurrProdDownList
        {
            get { return m_CurrProdDownList; }
            set { m_CurrProdDownList = value; }
        }


        #endregion
        private string m_currentPage;
        /// <summary>
        /// Page numbers are kept as text for binding, but PageUpcommand, PageDowncommand and
        /// endPageCommand parse them with int.Parse. They must therefore always hold integers,
        /// which ShowPage guarantees by setting both.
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
        /// Print setting, where "1" means print after a bill is audited and "0" turns that off. It
        /// starts as "1" and is replaced by the stored parameter in the constructor.
        /// </summary>
        private string m_PrintPT = "1";//打印小票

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
        /// Set in the constructor to false when DigitalDownPromotePrice is "1" and to true
        /// otherwise. When it is false, a successful save or audit closes the window. When it is
        /// true, the window stays open, so the audited bill can still be sent to scales.
        /// </summary>
        private bool m_ElecDownBool;
        /// <summary>
        /// 电子秤下传
        /// </summary>
        public virtual bool ElecDownBool
        {
            get { return m_ElecDownBool; }
            set
            {
                m_ElecDownBool = value;
                RaisePropertyChanged("ElecDownBool");
            }
        }

        #region Command
        /// <summary>
        /// OKCommand
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// CloseCommand
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 选择商品
        /// </summary>
        public DelegateCommand SelectProdCommand { get; set; }
        /// <summary>
        /// 刪除
        /// </summary>
        public DelegateCommand DeleteCommand { get; set; }
        /// <summary>
        /// 確認
        /// </summary>
        public DelegateCommand ConfirmCommand { get; set; }
        /// <summary>
        /// 电子秤下传
        /// </summary>
        public DelegateCommand ElecDownCommand { get; set; }

        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }

        public DelegateCommand PrintClickCommand { get; set; }

        public DelegateCommand PrintClickKeyCommand { get; set; }

        /// <summary>
        /// Rows per page. ShowPage and gotoCurrentPage divide by it, so it must stay above zero.
        /// </summary>
        public int Num = 8;

        private bool m_popOpen;
        /// <summary>
        /// Open state of the "more" popup. moreCommand toggles it, and the first-page and last-page
        /// commands close it.
        /// </summary>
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
        /// <summary>
        /// 更多按钮
        /// </summary>
        public DelegateCommand MoreCommand { get; set; }
        /// <summary>
        /// 首页
        /// </summary>
        public DelegateCommand FirstPageCommand { get; set; }
        /// <summary>
        /// 末页
        /// </summary>
        public DelegateCommand EndPageCommand { get; set; }

        public DelegateCommand ScanCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }
        /// <summary>
        /// 下载模版
        /// </summary>
        public DelegateCommand DownDemoCommand { get; set; }
        #endregion
        /// <summary>
        /// Bill type text placed in the sync log message written after a successful audit.
        /// </summary>
        string billTypeName = "调价单";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction">关闭</param>
        /// <param name="OkcloseAction">点击打印，关闭界面</param>
        /// <param name="master">原单</param>
        public BillMPMainViewModel(Action closeAction, Action OkcloseAction, t_mp_master_Model master, Focus barcodFocus, Focus newSellFocus)
        {
            #region 注册Command
            // Each command is bound to its private handler here, before any state is set, so
            // bindings find non-null commands as soon as the view attaches.
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SelectProdCommand = new DelegateCommand(selectProdCommand);
            DeleteCommand = new DelegateCommand(deleteCommand);
            ConfirmCommand = new DelegateCommand(confirmCommand);
            ElecDownCommand = new DelegateCommand(ElecDownCommandEvent);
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
            bPressElecDown = false;
            #endregion

            #region 初始化

            // A blank stored print parameter falls back to "1", so printing is on by default.
            string EleParam = DBBusiness.GetBillMPParam();

            PrintPT = string.IsNullOrWhiteSpace(EleParam) ? "1" : EleParam;

            // Only the exact string "1" disables staying open after a save. Any other value,
            // including null, leaves ElecDownBool true.
            if (CommBusiness.sysElecParam.DigitalDownPromotePrice == "1")
            {
                this.ElecDownBool = false;
            }
            else
            {
                this.ElecDownBool = true;
            }

            // The close callbacks are kept in fields that are not declared in this class and are
            // read by the base close helpers.
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            FocusBarcode = barcodFocus;

            FocusNewSell = newSellFocus;

            #endregion
            // For an existing header, the header and each of its detail rows are passed through
            // DeepClone. MPDetailList is therefore filled from DeepClone's results rather than
            // from the caller's own DetailList instances.
            if (master != null)
            {
                MPMaster = ObjectCopierExtensions.DeepClone(master);
                if (MPMaster.DetailList != null && MPMaster.DetailList.Count > 0)
                {
                    foreach (var item in MPMaster.DetailList)
                    {
                        MPDetailList.Add(ObjectCopierExtensions.DeepClone(item));
                    }
                }
                winTitle = "修改调价单";
            }
            else
            {
                // With no header passed, a fresh bill is started and the caption says so.
                NewMaster();
            }


            // Fills BindMPDetailList and the page labels for the first page. Without this call the
            // grid and page text would stay empty until the first paging action.
            ShowPage(1);


        }

        /// <summary>
        /// 新建单据
        /// </summary>
        private void NewMaster()
        {
            TempMasterID = TempMasterID + 1;
            // The new header sets mdsellprice and mdvip1 to 1 and stamps the current user and time
            // as creator. id is not assigned, so it keeps its default, which oKCommand treats as
            // an unsaved bill.
            MPMaster = new t_mp_master_Model
            {
                mdsellprice = 1,
                mdvip1 = 1,
                createid = Program.systemParam.SysUserModel.userid,
                createname = Program.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetDateTimeNow()
            };
            // The list is replaced rather than cleared. The constructor's later ShowPage call
            // rebuilds the page from this new list.
            MPDetailList = new ObservableCollection<t_mp_detail_Model>();
            winTitle = "新增调价单";
        }

        private int TempMasterID;

        private void closeCommand(object obj)
        {
            BaseClose();
        }

        //保存
        private void oKCommand(object obj)
        {
            // Saving needs the online connection. Offline, a warning is shown and nothing changes.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            #region 输入有效性
            //值为空的改价明细，给清除
            DeleteEmptyRow();

            //明细检查
            var bNewSellLessInprice = MPDetailList.FirstOrDefault(c => c.inprice >= c.newsellprice);
            // Matches the first row whose new retail price is not above its cost, so equal prices
            // match too. For example, inprice 5 with newsellprice 5 is blocked. The block applies
            // only when SalePriceLessInpriceFlag is "0".
            if (bNewSellLessInprice != null && Program.systemParam.SalePriceLessInpriceFlag == "0")
            {
                CMessageBox.Show("商品[" + bNewSellLessInprice.productname + "]\r\n现零售价不能小于进价");
                return;

            }
            #endregion 输入有效性

            #region 保存调价单

            // Only an unsaved header gets its creator and time re-stamped at save time. Only an
            // unsaved, unsigned header is offered an audit before the first save.
            if (MPMaster.id == 0)//保存调价单
            {
                MPMaster.createid = Program.systemParam.SysUserModel.userid;
                MPMaster.createname = Program.systemParam.SysUserModel.name;
                MPMaster.createtime = CommBusiness.GetDateTimeNow();

                //保存的时候如果单据未审核是否需要先审核
                if (string.IsNullOrWhiteSpace(MPMaster.signid))
                {
                    // Accepting the audit requires permission SP33. If permission is refused, the
                    // method returns before anything is saved. If the user declines the prompt,
                    // the bill is saved unaudited.
                    if (CMessageBox.Show("是否审核？", "调价单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        var permission = CommViewModel.CheckPermission(EnumPermission.SP33, null, true);
                        if (!permission.permission)
                        {
                            return;
                        }
                        MPMaster.signid = Program.systemParam.SysUserModel.userid;
                        MPMaster.signname = Program.systemParam.SysUserModel.name;
                        MPMaster.signtime = CommBusiness.GetDateTimeNow();
                        MPMaster.singflag = 1;
                    }
                }
            }
            //保存单据
            var saveResult = shopBillBusiness.SaveMP(MPMaster, MPDetailList.ToList());
            // On a failed save, the message from the business layer is shown, and prices, printing
            // and closing are all skipped.
            if (!saveResult.Success)
            {
                CMessageBox.Show(saveResult.Message);
                return;
            }
            // singflag is 1 either because the header was already audited or because the user just
            // signed it above. In both cases the new prices are applied to products and the main
            // view is refreshed.
            if (MPMaster.singflag == 1)
            {
                productBusiness.UpdatePriceByMP(MPDetailList.ToList());
                Program.zmmainVeiwModel.Refresh();
            }
            #endregion

            #region 根据参数判断是否打印
            // The print decision re-reads the stored parameter instead of PrintPT. It still prints
            // only for an audited bill.
            string param = DBBusiness.GetBillMPParam();

            string printparam = string.IsNullOrWhiteSpace(param) ? "1" : param;
            if (printparam == "1" && MPMaster.singflag == 1)
            {
                // The saved header returned in Data supplies the bill number for the ticket. A
                // null Data leaves billno unchanged.
                t_mp_master_Model model = (t_mp_master_Model)saveResult.Data;
                if (model != null)
                {
                    MPMaster.billno = model.billno;
                }
                List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>();

                prnTicketInfoList = shopBillBusiness.GetBillMPPrnInfo(MPMaster, MPDetailList.ToList());

                if (prnTicketInfoList != null && prnTicketInfoList.Count > 0)
                {
                    // One ticket, marked as a first print rather than a reprint.
                    PrnSendModel prnSendModel = new PrnSendModel()
                    {
                        PrnTicketNums = 1,
                        TicketRePrint = false
                    };
                    PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfoList, Program.sysPrnParam, prnSendModel);
                }
            }
            #endregion

            CMessageBox.ShowOK(Constants.SaveSuccessfully);

            //设置电子秤保底则关闭界面
            if (!this.ElecDownBool)
            {
                // The window closes only when ElecDownBool is false. Otherwise the user stays on
                // the bill, for example to send it to scales.
                BaseOkClose();
            }
        }

        /// <summary>
        /// 选择商品
        /// </summary>
        /// <param name="obj"></param>
        private void selectProdCommand(object obj)
        {
            // Opens the product picker. Any result other than false, including null, is treated as
            // accepted.
            ProductSelect selectProduct = new ProductSelect(false, "", null);
            List<t_bi_product_Model> vals;
            if (selectProduct.ShowDialog() != false)
            {
                // Only products ticked in the picker's list are taken. An empty selection adds
                // nothing.
                vals = ((ProductSelectViewModel)selectProduct.DataContext).ProductList.ToList().FindAll(c => c.IsSelected);
                if (vals != null && vals.Count > 0)
                {
                    AddProduct(vals);
                }
            }
        }

        /// <summary>
        /// Removes blank rows first. It then appends one row per product that is not already in the
        /// bill, matched by productid. Each new row starts with its new prices equal to the current
        /// ones, and null cost or member prices become 0. If any product was already present, an
        /// empty row is added and barcode focus is set. Otherwise the last row is selected and
        /// retail-price focus is set. For example, adding [A, B] when A exists appends B and then
        /// an empty row.
        /// </summary>
        public void AddProduct(List<t_bi_product_Model> productList)
        {
            var blExist = false;
            //值为空的改价明细，给清除
            DeleteEmptyRow();
            foreach (t_bi_product_Model item in productList)
            {
                var protmp = MPDetailList.FirstOrDefault(c => c.productid == item.productid);
                if (protmp == null)
                {
                    MPDetailList.Add(new t_mp_detail_Model
                    {
                        mbillid = MPMaster.billid,
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        productid = item.productid,
                        productcode = item.barcode,
                        productname = item.name,
                        productsize = item.size,
                        productunit = item.unit,
                        inprice = item.inprice == null ? 0 : item.inprice.Value,
                        newinprice = item.inprice == null ? 0 : item.inprice.Value,
                        sellprice = item.sellprice,
                        newsellprice = item.sellprice,
                        vipprice1 = item.mprice1 == null ? 0 : item.mprice1.Value,
                        newvipprice1 = item.mprice1 == null ? 0 : item.mprice1.Value,

                    });
                }
                else
                {
                    blExist = true;
                }
            }

            if (blExist)
            {
                addCommand(null);
            }
            else
            {
                SelectedItem = MPDetailList.LastOrDefault();

                gotoCurrentPage();

                FocusNewSell();
            }
        }

        /// <summary>
        /// 值为空的改价明细，给清除
        /// </summary>
        private void DeleteEmptyRow()
        {
            // Walks backwards so that removing a row does not shift rows not yet visited. A row is
            // dropped if either its code or its name is blank.
            for (int i = MPDetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(MPDetailList[i].productcode) || string.IsNullOrWhiteSpace(MPDetailList[i].productname))
                {
                    MPDetailList.Remove(MPDetailList[i]);
                }
            }
        }

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="obj"></param>
        private void deleteCommand(object obj)
        {
            // Deletion acts on ticked rows (IsSelected), not on SelectedItem. At least one ticked
            // row is required.
            var delItem = MPDetailList.FirstOrDefault(c => c.IsSelected);
            if (delItem == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            var vs = CMessageBox.Show("是否删除已勾选商品？", "调价单", CMessageBoxButton.YesNO);
            if (vs != CMessageBoxResult.Yes)
            {
                return;
            }
            // Walks backwards so that removals do not skip the row after each deleted one.
            for (var i = MPDetailList.Count - 1; i >= 0; i--)
            {
                if (MPDetailList[i].IsSelected)
                {
                    MPDetailList.Remove(MPDetailList[i]);//删除
                }
            }
            // After deletion, selection moves to the first remaining row or to null, and the view
            // returns to page 1.
            if (MPDetailList.Count > 0)
            {
                SelectedItem = MPDetailList[0];
            }
            else
            {
                SelectedItem = null;
            }
            ShowPage(1);
        }

        private bool bPressElecDown = false;

        /// <summary>
        /// 电子秤下传
        /// </summary>
        /// <param name="obj"></param>
        private void ElecDownCommandEvent(object obj)
        {
            // Scale sending is allowed only for an audited header. Every other state falls through
            // to the message at the end.
            if (MPMaster.singflag == 1)
            {
                bPressElecDown = true;
                // Requires permission SP30. If it is refused, nothing is queued.
                var permission = CommViewModel.CheckPermission(EnumPermission.SP30, null, true);

                if (!permission.permission)
                {
                    return;
                }
                //根据选中单据下传
                CurrProdDownList = new ObservableCollection<t_bi_product_Model>();
                CurrProdDownList.Clear();
                // Hands the current scale settings to the main view model before the device dialog
                // opens.
                Program.zmmainVeiwModel.CurrElecDownParam = CommBusiness.sysElecParam;
                // Each row's product is fetched fresh. Only products with pricetype 2 or 3 are
                // kept. The fetched object's sellprice is overwritten with the row's new retail
                // price and the product is marked selected.
                foreach (var item in MPDetailList)
                {
                    var tmp = productBusiness.QueryProduct(item.productid);
                    if (tmp != null)
                    {
                        if (tmp.pricetype != 2 && tmp.pricetype != 3)
                        {
                            continue;
                        }
                        tmp.sellprice = item.newsellprice;
                        tmp.IsSelected = true;
                        CurrProdDownList.Add(tmp);
                    }
                }
                // The scale name is saved here and restored after the dialog closes, so any change
                // made during the dialog is undone.
                string downbefore = CommBusiness.sysElecParam.DigitalScaleName;
                #region 所有条件调价下传
                // If no row qualified, a message is shown and no dialog opens.
                if (CurrProdDownList.ToList().FindAll(c => c.IsSelected).Count <= 0)
                {
                    CMessageBox.ShowOK("调价单中无符合下传条件的商品！", "", 0);
                    return;
                }
                // The queued products are published on the main view model before the device list
                // is loaded.
                Program.zmmainVeiwModel.CurrProdDownList = CurrProdDownList;
                //得到电子秤列表
                var devList = new ObservableCollection<ElecDevItem>();

                // If the device list cannot be loaded, the error is shown and the method goes on
                // with the empty collection. The selection dialog then opens with no devices.
                try
                {
                    devList = BaseHelper.ToObservableCollection(electronicBusiness.GetElecDevList<ElecDevItem>());
                }
                catch (Exception exp)
                {
                    CMessageBox.ShowOK(Constants.GetElecDownListError + ": " + exp.Message, "", 0);
                }

                foreach (ElecDevItem item in devList)
                {
                    // Devices with a blank log path are pointed at output.txt in the application's
                    // base directory.
                    if (string.IsNullOrWhiteSpace(item.logpath))
                    {
                        item.logpath = AppDomain.CurrentDomain.BaseDirectory + @"output.txt";
                    }
                }
                ElecDownSelect elecSelectView = new ElecDownSelect(devList);

                var result = elecSelectView.ShowDialog();
                CommBusiness.sysElecParam.DigitalScaleName = downbefore;
                return;
                #endregion
            }
            CMessageBox.ShowOK("未审核调价单不允许下传到条码秤", "", 0);
        }

        /// <summary>
        /// 单据确认
        /// </summary>
        /// <param name="obj"></param>
        private void confirmCommand(object obj)
        {
            // Auditing requires the online connection and permission SP33, checked in that order
            // before the rows are looked at.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            var permission = CommViewModel.CheckPermission(EnumPermission.SP33, null, true);
            if (!permission.permission)
            {
                return;
            }
            //检查明细行
            if (MPDetailList == null || MPDetailList.Count <= 0)
            {
                // An empty bill may still be audited if the user confirms.
                var vs = CMessageBox.Show("单据无明细，是否继续？", "调价单", CMessageBoxButton.YesNO);
                if (vs != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            //明细检查
            var bNewSellLessInprice = MPDetailList.FirstOrDefault(c => c.inprice >= c.newsellprice);
            // Same cost check as oKCommand: the first row whose new retail price is not above cost
            // blocks the audit when SalePriceLessInpriceFlag is "0".
            if (bNewSellLessInprice != null && Program.systemParam.SalePriceLessInpriceFlag == "0")
            {
                CMessageBox.Show("商品[" + bNewSellLessInprice.productname + "]\r\n现零售价不能小于进价");
                return;

            }

            #region 审核单据
            // An unsaved header is handed to oKCommand, which repeats the online and price checks,
            // offers the audit prompt and saves. This method's own save-then-audit path runs only
            // for headers that already have an id.
            if (MPMaster.id == 0)
            {
                oKCommand(null);
                return;
            }
            var vs2 = CMessageBox.Show("是否审核？", "调价单", CMessageBoxButton.YesNO);
            if (vs2 != CMessageBoxResult.Yes)
            {
                return;
            }

            // The signer is stamped before saving, so the save carries it. singflag is set only
            // after AuditMP succeeds. If the save or the audit fails, the signer fields remain set
            // on the in-memory header.
            MPMaster.signid = Program.systemParam.SysUserModel.userid;
            MPMaster.signname = Program.systemParam.SysUserModel.name;
            MPMaster.signtime = CommBusiness.GetDateTimeNow();

            //调年调价保存明细数据
            var saveResult = shopBillBusiness.SaveMP(MPMaster, MPDetailList.ToList());
            if (!saveResult.Success)
            {
                CMessageBox.Show(saveResult.Message);
                return;
            }

            //调年调价审核单据
            var auditResult = shopBillBusiness.AuditMP(MPMaster.billid);
            if (!auditResult.Success)
            {
                CMessageBox.Show(auditResult.Message);
                return;
            }
            // Marking the header audited here is what later allows scale sending and the print
            // decision below.
            MPMaster.singflag = 1;
            //审核成功后，更改商品价格
            productBusiness.UpdatePriceByMP(MPDetailList.ToList());
            Program.zmmainVeiwModel.Refresh();
            #endregion

            #region 根据参数判断是否打印
            string param = DBBusiness.GetBillMPParam();

            string printparam = string.IsNullOrWhiteSpace(param) ? "1" : param;
            if (printparam == "1" && MPMaster.singflag == 1)
            {
                t_mp_master_Model model = (t_mp_master_Model)saveResult.Data;
                if (model != null)
                {
                    MPMaster.billno = model.billno;
                }
                List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>();

                prnTicketInfoList = shopBillBusiness.GetBillMPPrnInfo(MPMaster, MPDetailList.ToList());

                if (prnTicketInfoList != null && prnTicketInfoList.Count > 0)
                {
                    PrnSendModel prnSendModel = new PrnSendModel()
                    {
                        PrnTicketNums = 1,
                        TicketRePrint = false
                    };
                    PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfoList, Program.sysPrnParam, prnSendModel);
                }
            }
            #endregion
            //add log
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // The sync log entry is written only after a successful audit, using the bill number
            // from the print step when the save returned one.
            ClientSynBusiness.SynSysLog("PC调价单", "审核" + billTypeName + " 单据号:[" + MPMaster.billno + "]");

            //设置电子秤保底则关闭界面
            if (!this.ElecDownBool)
            {
                // Closes the window only when ElecDownBool is false, matching oKCommand.
                BaseOkClose();
            }
        }

        /// <summary>
        /// 新增空行
        /// </summary>
        /// <param name="obj"></param>
        public void addCommand(object obj)
        {
            //添加行
            SelectedItem = new t_mp_detail_Model
            {
                mbillid = MPMaster.billid,
                sid = CommBusiness.GetSID(),
                spid = CommBusiness.GetSPID()
            };
            MPDetailList.Add(SelectedItem);
            gotoCurrentPage();
            //重新设置焦点
            FocusBarcode();
        }



        private void gotoCurrentPage()
        {

            // Ceiling division gives the last page. For example, 17 rows with Num 8 gives 17 / 8 =
            // 2, and since 17 % 8 = 1 this becomes 3. With 0 rows it yields page 0.
            int a = MPDetailList.Count;

            var i = a % (Num) == 0 ? a / (Num) : a / (Num) + 1; ;


            ShowPage(i);
        }
        /// <summary>
        /// 加载上一页
        /// </summary>
        private void PageUpcommand(object obj)
        {

            // Parses the displayed page, so currentPage must be numeric. Page 1 or below leaves
            // the view unchanged.
            var currSize = int.Parse(currentPage); ;
            if (currSize > 1)
            {

                ShowPage(currSize - 1);//展示对应数据
            }
        }

        /// <summary>
        /// 加载下一页
        /// </summary>
        private void PageDowncommand(object obj)
        {

            var currSize = int.Parse(currentPage); ;
            // Moves forward only while the current page is below the total. On the last page it
            // does nothing.
            if (currSize < int.Parse(totalPage))
            {

                ShowPage(currSize + 1);//展示对应数据
            }
        }
        /// <summary>
        /// 设置当前及总页码并且呈现当前页的日志
        /// </summary>
        private void ShowPage(int currentSize)
        {
            // Recomputes the page count with ceiling division on each call, so it reflects rows
            // just added or deleted.
            var Count = MPDetailList.Count;

            var TempCount = 0;
            if (Count % (Num) == 0)
            {
                TempCount = Count / (Num);
            }
            else
            {
                TempCount = Count / (Num) + 1;
            }

            // Take followed by Skip selects one page. For page 2 of 17 rows, Take(16).Skip(8)
            // gives rows 9–16. For page 3, Take(24) yields all 17 rows and Skip(16) leaves row 17.
            // For page 0, Take(0) yields nothing.
            BindMPDetailList = BaseHelper.ToObservableCollection(MPDetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)));

            totalPage = TempCount.ToString();
            currentPage = currentSize.ToString();
        }

        private void PrintClickCommandEvent(object obj)
        {
            // Stores the current PrintPT value as the persisted print setting.
            DBBusiness.RefreshBillMPParam(PrintPT);
        }

        private void PrintClickKeyCommandEvent(object obj)
        {
            // Keyboard toggle between "1" and "0". Any other value becomes "1". The result is
            // stored straight away.
            PrintPT = PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshBillMPParam(PrintPT);
        }

        /// <summary>
        /// 更多按钮操作
        /// </summary>
        /// <param name="ob"></param>
        private void moreCommand(object ob)
        {
            // Flips the popup each press.
            popOpen = !popOpen;
        }

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="obj"></param>
        private void firstPageCommand(object obj)
        {
            // Shows the first page and closes the popup.
            ShowPage(1);
            popOpen = false;
        }
        /// <summary>
        /// 末页
        /// </summary>
        /// <param name="obj"></param>
        private void endPageCommand(object obj)
        {
            // A blank totalPage would make int.Parse throw, so the jump is skipped and the popup
            // stays as it is.
            if (!string.IsNullOrWhiteSpace(totalPage))
            {
                ShowPage(int.Parse(totalPage));
                popOpen = false;
            }
        }

        private void scanCommand(object obj)
        {
            // Opens the scan dialog with scanFinal as its callback. The dialog is modal, so each
            // scanned code is handled while it is open.
            ProductScan productSearchScan = new ProductScan(scanFinal, 2);
            productSearchScan.ShowDialog();
        }

        private void scanFinal(string code, decimal qty)
        {
            // Blank scans are ignored. Codes are trimmed before lookup, and codes with no matching
            // product add nothing.
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            code = code.Trim();

            t_bi_product_Model product = Program.zmmainVeiwModel.SearchProductByALL(code, false);

            if (product == null)
            {
                return;
            }

            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(product);
            // AddProduct appends an empty row when the scanned product is already in the bill. The
            // DeleteEmptyRow call right after removes that row again, so a repeat scan leaves the
            // list as it was.
            AddProduct(productList);
            DeleteEmptyRow();
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="obj"></param>
        private void importCommand(object obj)
        {
            // Single-file picker. Cancelling returns before any rows are touched.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "请选择要导入的文件";
            openFileDialog.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            //值为空的改价明细，给清除
            DeleteEmptyRow();
            string filePath = openFileDialog.FileName;
            FileStream fileStream = null;
            NPOI.SS.UserModel.ISheet sheet = null;
            NPOI.SS.UserModel.IWorkbook workbook = null;
            try
            {

                // The file is opened read-only and parsed as an HSSF workbook. The finally block
                // closes the stream on every path out of the try.
                fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read);
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fileStream);
                if (workbook == null)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                // Only the first sheet is read.
                sheet = workbook.GetSheetAt(0);
                if (sheet == null)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }

                // The total counts every non-null row that is not skipped. The success and failure
                // counts split that total. The invalid-code count is a subset of the failures.
                int iTotalCount = 0;//总数量
                int iSucCount = 0;//成功数量
                int iFailCount = 0; //失败数量
                int iProductIDEmpty = 0; //商品条码无效数量
                // Row 0 is treated as a header. Data is read from row 1 through LastRowNum
                // inclusive.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    var row = sheet.GetRow(i);
                    if (row != null)
                    {
                        // A row is skipped only when its cell 1 exists and is blank. A missing
                        // cell 1 does not skip the row.
                        if (row.GetCell(1) != null && string.IsNullOrWhiteSpace(row.GetCell(1).ToString()))
                        {
                            continue;
                        }
                        t_bi_product_Model product = null;
                        decimal dNewInprice = 0; decimal dNewSellprice = 0; decimal dNewVipprice1 = 0;
                        // Columns are read relative to FirstCellNum: +1 is the product code, +3
                        // the new cost, +4 the new retail price and +5 the new member price. Every
                        // other column is ignored, as are blank cells.
                        for (int j = row.FirstCellNum; j < row.LastCellNum; j++)
                        {
                            if (row.GetCell(j) == null)
                            {
                                continue;
                            }
                            var strCell = row.GetCell(j).ToString().Trim();
                            if (string.IsNullOrWhiteSpace(strCell))
                            {
                                continue;
                            }
                            if (j == row.FirstCellNum + 1)
                            {
                                // The code is looked up as a color code when GetColorSizeFlag is
                                // "1" and as a barcode otherwise. An unknown code counts as
                                // invalid and stops reading that row.
                                if (CommBusiness.GetColorSizeFlag() == "1")
                                {
                                    product = productBusiness.QueryProductByColorCode(strCell);
                                }
                                else
                                {
                                    product = productBusiness.QueryProductByBarCode(strCell);
                                }


                                if (product == null)
                                {
                                    iProductIDEmpty += 1;
                                    break;
                                }
                            }
                            else if (j == row.FirstCellNum + 3)//现调后成本价
                            {
                                decimal dTemp;
                                // A value that fails to parse becomes 0. Only positive values
                                // replace the current price, so blank, zero, negative or
                                // non-numeric cells keep the product's existing price.
                                decimal.TryParse(strCell, out dTemp);
                                if (dTemp > 0)
                                {
                                    dNewInprice = dTemp;
                                }
                            }
                            else if (j == row.FirstCellNum + 4)//现调后零售价
                            {
                                decimal dTemp;
                                decimal.TryParse(strCell, out dTemp);
                                if (dTemp > 0)
                                {
                                    dNewSellprice = dTemp;
                                }
                            }
                            else if (j == row.FirstCellNum + 5)//现调后会员价
                            {
                                decimal dTemp;
                                decimal.TryParse(strCell, out dTemp);
                                if (dTemp > 0)
                                {
                                    dNewVipprice1 = dTemp;
                                }
                            }
                        }
                        //校验不通过则不继续导入
                        if (product != null)
                        {
                            // Unlike AddProduct, import does not look for an existing row for the
                            // same product. New prices fall back to the current ones when no
                            // positive value was read. For example, sell 10 with "12" at +4 gives
                            // newsellprice 12, while "abc" at +3 keeps cost at its current value.
                            MPDetailList.Add(new t_mp_detail_Model
                            {
                                mbillid = MPMaster.billid,
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                productid = product.productid,
                                productcode = product.barcode,
                                productname = product.name,
                                productsize = product.size,
                                productunit = product.unit,
                                //现成本
                                inprice = product.inprice == null ? 0 : product.inprice.Value,
                                //现零售价
                                sellprice = product.sellprice,
                                //现会员价
                                vipprice1 = product.mprice1 == null ? 0 : product.mprice1.Value,
                                //现调成本价
                                newinprice = (dNewInprice > 0) ? dNewInprice : (product.inprice == null ? 0 : product.inprice.Value),
                                //现调零售价
                                newsellprice = (dNewSellprice > 0) ? dNewSellprice : product.sellprice,
                                //现调会员价
                                newvipprice1 = (dNewVipprice1 > 0) ? dNewVipprice1 : (product.mprice1 == null ? 0 : product.mprice1.Value),
                            });
                            iSucCount++;
                        }
                        else
                        {
                            // A row whose code cell was blank or missing also lands here, because
                            // no product was looked up for it.
                            iFailCount++;
                        }
                        iTotalCount += 1;
                    }
                }
                // Selects the last row and jumps to the last page so the newly imported rows are
                // visible.
                SelectedItem = MPDetailList.LastOrDefault();
                gotoCurrentPage();//重新刷新页面
                string strResult = "";
                if (iProductIDEmpty > 0)
                {
                    // The invalid-code line is appended only when at least one code failed to
                    // match.
                    strResult += "\r\n  -【" + iProductIDEmpty + "】条商品条码无效";
                }
                System.Windows.Forms.MessageBox.Show("共处理【" + iTotalCount + "】条数据" + "\r\n" + "【" + iSucCount + "】条导入成功" + "\r\n" + "【" + iFailCount + "】条导入失败" + strResult);

            }
            catch (Exception excep)
            {
                // Any exception while reading is shown and logged. Rows added before the failure
                // stay in MPDetailList, but the page is not refreshed on this path.
                System.Windows.Forms.MessageBox.Show("调价单导入失败：" + excep.ToString());

                Log4NetService.NotesToFile("调价单导入失败：" + excep.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// 下载模版
        /// </summary>
        /// <param name="obj"></param>

        private void downDemoCommand(object obj)
        {
            // The user picks a destination for the template. A blank path, such as after a cancel,
            // copies nothing. Otherwise the bundled changeprice.xls is copied over any existing
            // file, and any exception from File.Copy is not caught here.
            string FilePaths = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("调价单明细导入模板");
            string SourcePath = AppDomain.CurrentDomain.BaseDirectory + @"ImportModel\changeprice.xls";
            if (!string.IsNullOrWhiteSpace(FilePaths))
            {
                File.Copy(SourcePath, FilePaths, true);
            }
        }
    }
}
