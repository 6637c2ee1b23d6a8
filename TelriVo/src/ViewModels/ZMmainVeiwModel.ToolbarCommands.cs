/*
 * Handles the main cashier screen's toolbar and navigation commands: the clock timer tick, bill
 * and single-item returns, holding the current bill, settings, the web console link, the nav-bar
 * panel switch and the payment entry points. The sale mode lives in ReturnBtColor, EnumTradeType,
 * PayButtonStyle and ReturnPermission. ProductReturncommand sets these, and cancelRefund or
 * SettlementRefresh resets them. Every payment entry shares the isPaying flag, so only one ZMPay
 * call runs at a time. NGBarbtList must first be filled by AddNGBarbt, because SetRefreshZMmain,
 * ShowSaleMain and the permission fallbacks all index NGBarbtList[0].
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.MainModels;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using Newtonsoft.Json;
using SeviceLayer.InterfaceService;
using System;
using System.Configuration;
using System.Windows;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Security.Cryptography;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel :BaseViewModel
    {
        #region 方法
        /// <summary>
        /// Each tick adds one to BWUpdateDataCount, refreshes the time, date and weekday texts,
        /// raises the cross-day flags at midnight and, in one configuration, refreshes the deputy
        /// screen.
        /// </summary>
        private void DateTimedispatcherTimer_Tick(object sender, EventArgs e)
        {
            BWUpdateDataCount++;
            // Sync work starts on every third tick: ticks one and two only count up, and the third
            // tick reaches 3, resets the count to 0 and starts the worker.
            if (BWUpdateDataCount >= 3)
            {
                BWUpdateDataCount = 0;//次数归0
                //继续更新同步数据
                if (!BWUpdateData.IsBusy)
                {
                    // BackgroundWorker.RunWorkerAsync throws while the worker is still busy, so a
                    // sync that is still running just skips this round rather than failing.
                    BWUpdateData.RunWorkerAsync();
                }
            }

            DateTimeShorttimeText = System.DateTime.Now.ToShortTimeString();
            // Only a tick whose clock reads 00:00:01 raises the two cross-day flags; ticks at any
            // other second leave them as they are.
            if (System.DateTime.Now.ToString("HH:mm:ss").Contains("00:00:01"))//跨天了
            {
                CommBusiness.bHasAcrossDay = true;//跨天标记
                CommBusiness.bLabelHasAcrossDay = true;//跨天标记
            }

            DateTimeShortDateText = System.DateTime.Now.ToString("MM-dd");
            string WeekText = System.DateTime.Now.DayOfWeek.ToString();
            // DayOfWeek.ToString() gives the English enum name whatever the culture, so these
            // string cases match. All seven days are covered, and each is replaced by its Chinese
            // label.
            switch (WeekText)
            {
                case "Monday":
                    WeekText = "星期一";
                    break;
                case "Tuesday":
                    WeekText = "星期二";
                    break;
                case "Wednesday":
                    WeekText = "星期三";
                    break;
                case "Thursday":
                    WeekText = "星期四";
                    break;
                case "Friday":
                    WeekText = "星期五";
                    break;
                case "Saturday":
                    WeekText = "星期六";
                    break;
                case "Sunday":
                    WeekText = "星期日";
                    break;
                default:
                    break;
            }
            DateTimeWeekText = WeekText;
            // The deputy screen is refreshed on each tick only when all of these hold: the
            // face-pay service is initialized, StartWXFacePay is "1", the deputy screen is
            // enabled, it exists, and its Left is under 50.
            if (Program.InitWeiXinFaceService)//微信刷脸支付服务
            {
                if (Program.systemParam.StartWXFacePay == "1")
                {
                    if (Program.systemParam.IsOpenDeputyScreen == 1)
                    {
                        if (Program.DepScreen != null && Program.DepScreen.Left < 50)
                        {
                            Program.DepScreen.RefreshScreen();
                        }
                    }
                 }
            }
        }
        /// <summary>
        /// Whole-bill return is refused offline and in test-money mode. It also needs permission
        /// _105 and an empty cart. It then opens the BillReturn dialog on the current Master,
        /// passing the permission result. A log is sent only when the dialog returns true.
        /// </summary>
        private void BillReturncommand(object obj)
        {
            #region 检测断网脱机执行
            //检测断网脱机执行
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (CommBusiness.GlobalTestGetMoney)
            {
                CMessageBox.Show(Constants.GlobalTestGetMoneyALLWarning);
                return;
            }
            #endregion
            //校验账单退货权限
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._105);
            // A denied permission ends the command here without changing any state.
            if (!Result.permission) return;

            //存在明细时不处理
            if (detailList.Count() > 0)
            {
                CMessageBox.Show(Constants.ProductRefundBillWarning);
                return;
            }

            // The return-options popup is closed before the modal dialog opens, so it is not left
            // showing after the dialog closes.
            ReturnBtVisisber = Visibility.Collapsed;
            BillReturn win = new BillReturn(Master, Result);
            bool? dr = win.ShowDialog();
            if (dr == true)
            {
                Sendlog();
            }
            BaseFocus();
        }
        /// <summary>
        /// Puts the register into single-item return mode instead of opening a dialog. It stores
        /// the permission result in ReturnPermission, logs the step and pushes a line to the VDM
        /// display. It then sets ReturnBtColor to "2" and EnumTradeType to Return. ReturnBtcommand
        /// reads that "2" to turn the mode off again through cancelRefund.
        /// </summary>
        private void ProductReturncommand(object obj)
        {
            //校验单品退货权限
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._106);
            if (!Result.permission) return;
            ReturnPermission = Result;

            Log4NetService.NotesToFile("进入退货操作ProductReturncommand");
            SysLog log = new SysLog();
            log.menuname = "退货";

            log.operate += "进入退货操作";

            MVDMloglist.Add(StringExtensions.SubStringByCharRight("进入退货状态", 30, " "));

            SendVDMInfo();

            // The pay button style switches to "2" only while the cart is empty. With lines
            // already in the cart, the style stays as it was.
            if (detailList.Count <= 0)
            {
                PayButtonStyle = "2";
            }
            ReturnBtColor = "2";
            EnumTradeType = tradetype.Return;
            ReturnBtVisisber = Visibility.Collapsed;
            BaseFocus();
        }

        private void ReturnBtLostFocuscommand(object obj)
        {
            ReturnBtVisisber = Visibility.Collapsed;
        }
        /// <summary>
        /// Blocked in gen-bill mode. While return mode is active (ReturnBtColor "2"), a click
        /// cancels it. Otherwise the click toggles the return-options popup between Visible and
        /// Collapsed.
        /// </summary>
        private void ReturnBtcommand(object obj)
        {
            #region 检测代卖单
            if (isGenBillMode()) return;
            #endregion

            if (ReturnBtColor == "2")
            {
                cancelRefund();
                return;
            }
            ReturnBtVisisber = ReturnBtVisisber == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Undoes ProductReturncommand: ReturnBtColor goes back to "0", the trade type to Sale, and
        /// ReturnPermission to null. As on entry, the pay button style is reset to "1" only when
        /// the cart is empty.
        /// </summary>
        private void cancelRefund()
        {
            ReturnBtColor = "0";
            EnumTradeType = tradetype.Sale;
            if (detailList.Count <= 0)
            {
                PayButtonStyle = "1";
            }
            ReturnPermission = null;
            Log4NetService.NotesToFile("取消退货");
        }

        /// <summary>
        /// Holds the current bill. It needs permission _90 and a held-bill count below the CashBill
        /// limit; for example, with CashBill 5 and five bills already held, it is refused. Anything
        /// further happens only when the cart has lines, so with an empty cart the command just
        /// closes the popup and refocuses.
        /// </summary>
        private void Registercommand(object obj)
        {
            #region 检测代卖单
            if (isGenBillMode()) return;
            #endregion
            //校验挂单权限
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._90);
            if (!Result.permission) return;
            //挂单数量
            GDCount = masterDB.GetGDCount();
            if ((decimal)GDCount >= Convert.ToDecimal(CommBusiness.systemParam.CashBill))
            {
                CMessageBox.Show("最大可挂单数量为[" + CommBusiness.systemParam.CashBill + "]\r\n挂单总数已满，不允许再挂单");
                return;
            }
            if (detailList.Count() > 0)
            {

                // When RegisterBillRemark is "1", the cashier is asked for a remark first,
                // prefilled with the current memo. Cancelling the dialog aborts the hold.
                if (Program.systemParam.RegisterBillRemark == "1")//挂单
                {
                    InputRemark input = new TelriVo.UI.InputRemark(EnumInputRemarkType.Register, Master.memo);
                    bool? inputResult = input.ShowDialog();
                    if (inputResult == false)
                    {
                        return;
                    }
                    // The remark is read back from the closed dialog's DataContext.
                    InputRemarkViewModel inputRemarkViewModel = (InputRemarkViewModel)input.DataContext;

                   
                    Master.memo = inputRemarkViewModel.inputRemark;
                }
               Log4NetService.NotesToFile("挂单操作");
                //挂单操作

                t_sale_master_Model model = masterDB.RegisterMaster(Master.DeepClone());
                if (model != null)
                {
                    bool earPhone = false;
                    //将临时保存的数据 转成新主单的数据
                    if (detailBusiness.DetailTurnRegister(model.saleid, Master.saleid))
                    {
                        //插入明细
                        foreach (t_sale_detail_Model item in detailList)
                        {
                            // Each cart line is re-pointed to the held bill's saleid before the
                            // lines are inserted.
                            item.saleid = model.saleid;
                        }

                        // earPhone carries the InsertDetail success flag. Logging, monitoring and
                        // the reset to a new sale happen only when it is true.
                        earPhone = false;
                        earPhone = detailBusiness.InsertDetail(detailList,model);
                        if (earPhone)
                        {
                            Log4NetService.NotesToFile("账单编号=" + model.billno + ",金额=" + model.amt + ",明细共" + detailList.Count() + "条，挂单成功");
                            SysLog log = new SysLog();
                            log.menuname = "挂单操作";
                            log.operate += "账单编号=" + model.billno + ",金额=" + model.amt + ",明细共" + detailList.Count() + "条，挂单成功";

                            MVDMloglist.Add("收银单号:" + StringExtensions.SubStringByCharRight(model.billno, 20, " ") + " 挂单操作");
                            MVDMloglist.Add("账单金额:" + StringExtensions.SubStringByCharRight(model.amt.ToString(), 20, " "));
                            MVDMloglist.Add("明细条数:" + StringExtensions.SubStringByCharRight(detailList.Count().ToString(), 6, " ") + "条");
                            MSysloglist.Add(log);
                            Sendlog();
                            SendVDMInfo();

                            payBusiness.SaveMonitor(EnumMonitroType.Register, model, detailList.ToList());
                            // Passing the held bill number to SettlementRefresh makes it skip its
                            // sale-mode reset block.
                            SettlementRefresh(Master.billno);
                        }
                    }
                }
                // The memo is cleared even when holding failed, so the next remark prompt starts
                // empty.
                Master.memo = "";//清空主单备注
            }

            ReturnBtVisisber = Visibility.Collapsed;
            BaseFocus();
        }
        /// <summary>
        /// Needs permission _110 and closes both soft-keyboard popups before the modal settings
        /// window opens. IsListMode is saved first so that a change made in the dialog can be
        /// detected afterwards.
        /// </summary>
        private void Setcommand(object obj)
        {
            //校验设置权限
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._110);
            if (!Result.permission) return;

            lmShowKbPopup = false;
            ShowKbPopup = false;

            Log4NetService.NotesToFile("进入设置版面");
            string IsListModeOld = Program.systemParam.IsListMode;
            // winSet holds the settings window only while it is open and is set back to null
            // afterwards.
            winSet = new Set();
            winSet.ShowDialog();
            winSet = null;
            LmSelectAllfalse();
            CurrentDetail = null;
            // SetRefreshZMmain reapplies the layout for whatever list mode the settings window
            // left behind.
            SetRefreshZMmain();

            #region  商品列表模式->掌柜模式，切换购物车重新加载
            // Only a switch from list mode "1" to mode "0" reloads the cart list box, by calling
            // its Loaded handler directly with null arguments.
            if (IsListModeOld == "1" && Program.systemParam.IsListMode == "0")
            {
                Program.main.detailLisboxctl.detaillistbox_Loaded(null, null);
            }
            #endregion

            ReturnBtVisisber = Visibility.Collapsed;

            // The fuzzy-query setting depends on the list mode, so it is read again for the mode
            // now in force.
            IsFuzzyQuery = DBBusiness.GetFuzzyQueryParameter(Program.systemParam.IsListMode);//设置模糊查询
        }
        /// <summary>
        /// 后台管理（资料维护、报表、单据）
        /// </summary>
        private void Businesscommand(object obj)
        {
            new UI.Business().ShowDialog();
            BaseFocus();
        }
        /// <summary>
        /// Opens the web back office in the system browser, and silently does nothing when offline.
        /// The base URL is Constants.PosZMURI. A TEST_SERVER_URL app setting overrides it, and an
        /// OEM prefix overrides both; the session token is then added as a query string.
        /// </summary>
        private void ServerLoginCommandEvent(object obj)
        {
            #region 检测断网脱机执行
            //检测断网脱机执行
            if (!Program.systemParam.IsOnline) return;
            #endregion

            string url = Constants.PosZMURI;

            string test_url = ConfigurationManager.AppSettings["TEST_SERVER_URL"];
            if (!string.IsNullOrWhiteSpace(test_url))
            {
                int startIndex = test_url.IndexOf("YzmSvr");
                url = test_url.Substring(0, startIndex) + "index";
            }


            if (OEMService.OemModel != null && !string.IsNullOrWhiteSpace(OEMService.OemModel.prefix))
            {
                url = "http://" + OEMService.OemModel.prefix;
            }
            url = url + "?token=" + CommBusiness.stoken;
            Process.Start(url);
        }

        /// <summary>
        /// Shows the selection grid when IsListMode is "0" and the list grid for any other value.
        /// It then records the list box width and, in mode "1", recomputes the list widths. Finally
        /// it jumps to the first nav button, whose click handler sets the grid visibilities again.
        /// </summary>
        public void SetRefreshZMmain()
        {
            //界面切换
            if (Program.systemParam.IsListMode == "0")
            {
                SelectGridVisibility = Visibility.Visible;//可视
                LMGridVisibility = Visibility.Hidden;//不会占用UI
            }
            else
            {
                SelectGridVisibility = Visibility.Hidden;
                LMGridVisibility = Visibility.Visible;
            }
            //获取宽度
            LMActualWidth = Convert.ToDecimal(Program.main.LMlistbox.ActualWidth);

            //列表模式改变方式
            if (Program.systemParam.IsListMode == "1")
            {
                LMlistboxVoluationActualWidth();
            }
            //切换版面
            NGBarbtClickcommand(NGBarbtList[0]);

            // IsAfterSetRefreshUI is a one-shot request: Refresh runs once and the flag is then
            // cleared.
            if (IsAfterSetRefreshUI)
            {
                Refresh();
                IsAfterSetRefreshUI = false;
            }
        }

        /// <summary>
        /// Creates eight nav buttons with codes 1 to 8, all bound to NGBarbtClickcommand, and marks
        /// only the first (code 1, the sale screen) as selected.
        /// </summary>
        public void AddNGBarbt()//公用按钮创建
        {
            bool first = true;
            for (int i = 1; i < 9; i++)
            {
                NGBarbtModels N = new NGBarbtModels(NGBarbtClickcommand);
                if (first)
                {
                    N.IsSelected = true;
                    first = false;
                }
                N.code = i;
                NGBarbtList.Add(N);
            }
        }

        /// <summary>
        /// Makes the clicked button the only selected one and hides every panel. It also stops the
        /// main dispatcherTimer and closes the soft keyboards, then shows the panel for the
        /// button's code.
        /// </summary>
        public void NGBarbtClickcommand(object obj)
        {
            foreach (NGBarbtModels item in NGBarbtList.Where(a => a.IsSelected))
            {
                item.IsSelected = false;
            }
            ((NGBarbtModels)obj).IsSelected = true;
            ReturnBtVisisber = Visibility.Collapsed; //交班页面隐藏
            BillQuerysvisibility = Visibility.Collapsed;//账单查询页面隐藏
            SelectGridVisibility = Visibility.Hidden;
            LMGridVisibility = Visibility.Hidden;
            ProductSearchvisibility = Visibility.Collapsed;
            MemberSearchvisibility = Visibility.Collapsed;
            HandOvervisibility = Visibility.Collapsed;
            // Only case 1 starts the timer again, so the timer runs only while the sale screen is
            // shown.
            Program.main.dispatcherTimer.Stop();
            ShowPosPanel = false;
            NGBarMallSelected = false;
            #region 软键盘与商品搜索互斥代码
            lmShowKbPopup = false;
            ShowKbPopup = false;
            #endregion

            int Code = ((NGBarbtModels)obj).code;
            // Panel resources are released only when the target code differs from the last one, so
            // clicking the same button again keeps the current panels.
            if (Code != OldNGBarCode)
            {
                UIUserControlDispose();
                OldNGBarCode = Code;
            }
            
            HotSalevisibility = Visibility.Collapsed;
            MallOrdervisibility = Visibility.Collapsed;
            Elecvisibility = Visibility.Collapsed;

            switch (Code)
            {
                // Code 1 is the sale screen: the selection grid is shown in mode "0", and the list
                // grid otherwise.
                case 1:
                    ShowPosPanel = true;
                    Program.main.dispatcherTimer.Start();
                    if (Program.systemParam.IsListMode == "0")
                    {
                        SelectGridVisibility = Visibility.Visible;//可视
                    }
                    else
                    {
                        LMGridVisibility = Visibility.Visible;
                    }
                    BaseFocus();
                    break;
                case 2:
                    // Only the bill-query branch is wrapped in try; an exception there is shown to
                    // the user as a message.
                    try
                    {
                        PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._103);
                        if (!Result.permission)
                        {
                            // Without permission _103 the handler falls back to the sale screen.
                            // That recursive call takes case 1, so it does not recurse again.
                            NGBarbtClickcommand(NGBarbtList[0]);
                            return;
                        }
                        BillQuerysvisibility = Visibility.Visible;//账单查询页面显示
                        Program.main.UCBillQuerys.Init();
                    }
                    catch (Exception e)
                    {
                        CMessageBox.Show(e.Message);
                    }
                    break;
                case 3:
                    NavProductSearch();
                    break;
                case 4:
                    NavMemberSearch();
                    break;
                case 5:
                    NavHandOver();
                    break;
                case 6:
                    // Code 6 keeps the sale grid visible, runs ActionDo and toggles the "more"
                    // popup instead of switching to a panel of its own.
                    if (Program.systemParam.IsListMode == "0")
                    {
                        SelectGridVisibility = Visibility.Visible;//可视
                    }
                    else
                    {
                        LMGridVisibility = Visibility.Visible;
                    }
                    ActionDo();
                    NGBarMorePopOpen = !NGBarMorePopOpen;
                    break;
                case 7:
                    NavMallOrder();
                    break;
                case 8:
                    NavElec();
                    break;
                default:
                    break;
            }
        }

        //UCUserControl具有托管资源清理工作
        /// <summary>
        /// UCUserControl具有托管资源清理工作
        /// </summary>
        public void UIUserControlDispose()
        {
            // Calls Disposed on the bill-query, product-search and member-search view models and
            // on the hot-sale and mall-order controls, skipping any that are null. It then forces
            // a garbage collection.
            if (Program.main.UCBillQuerys.bv != null )
            {
                Program.main.UCBillQuerys.bv.Disposed();
            }

            if (Program.main.UCProductSearch.mv != null)
            {
                Program.main.UCProductSearch.mv.Disposed();
            }
            if (Program.main.UCMemberSearch.mv != null)
            {
                Program.main.UCMemberSearch.mv.Disposed();
            }
            if (Program.main.UCHotSale != null)
            {
                Program.main.UCHotSale.Disposed();
            }
            if (Program.main.UCMallOrder != null)
            {
                Program.main.UCMallOrder.Disposed();
            }
            GC.Collect();
        }

        /// <summary>
        /// Only moves the selection mark to the first button. Unlike ShowSaleMain, it runs no click
        /// logic, so panels and the timer stay as they are.
        /// </summary>
        public void NGbarSelectFirst()
        {
            foreach (NGBarbtModels item in NGBarbtList.Where(a => a.IsSelected))
            {
                item.IsSelected = false;
            }
            NGBarbtList.FirstOrDefault().IsSelected = true;
        }

        /// <summary>
        /// Runs the full click logic for button code 1, which shows the sale screen and restarts
        /// the timer.
        /// </summary>
        public void ShowSaleMain()
        {
            NGBarbtModels N = NGBarbtList[0];
            NGBarbtClickcommand(N);
        }

        /// <summary>
        /// Unlike product search and handover, member search is opened without a permission check.
        /// </summary>
        private void NavMemberSearch()
        {
            MemberSearchvisibility = Visibility.Visible;
            Program.main.UCMemberSearch.Init();
        }

        /// <summary>
        /// Needs permission _202; without it the user is sent back to the sale screen.
        /// </summary>
        private void NavProductSearch()
        {
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._202);
            if (!Result.permission)
            {
                NGBarbtClickcommand(NGBarbtList[0]);
                return;
            }
            ProductSearchvisibility = Visibility.Visible;
            Program.main.UCProductSearch.Init();
        }

        /// <summary>
        /// Needs permission _203. It records the current user's handover on the VDM display before
        /// showing and initializing the handover panel.
        /// </summary>
        private void NavHandOver()
        {
            PermissionResult Result = CommViewModel.CheckPermission(EnumPermission._203);
            if (!Result.permission)
            {
                NGBarbtClickcommand(NGBarbtList[0]);
                return;
            }

            SysLog log = new SysLog();
            log.menuname = "交班";
            log.operate = log.operate + "交班，操作人: " + Program.systemParam.SysUserModel.name;

            MVDMloglist.Add("收银员交班，交班人:" + Program.systemParam.SysUserModel.name);

            SendVDMInfo();

            HandOvervisibility = Visibility.Visible;
            Program.main.UCHandOver.Init();
        }

        /// <summary>
        /// 清空购物车，刷新主界面，生成新的主单
        /// </summary>
        public void SettlementRefresh(string Registerbillno = null)
        {
            // Starts a new sale. It runs the upload worker and builds a fresh temporary master. It
            // then empties the counters and the cart list, clears the cart panels on the main
            // screen and, when enabled, on the deputy screen. Finally it clears the pay methods
            // and the member, and reloads the on-duty sales clerk.
            RunUpLoadBWorker();

            Log4NetService.NotesToFile("准备新单开始");
            Refreshmaster(Registerbillno);
            Log4NetService.NotesToFile("已生成新的临时主单数据");

            IsWholeSalesClerk = false;
            IsSalesClerk = false;

            TotalDetailCount = 0;
            TotalItemCount = 0;
            detailList.Clear();
            Log4NetService.NotesToFile("初始化清空购物车 开始");
            Program.main.detailLisboxctl.SCartSvSPanel.Children.Clear();
            Log4NetService.NotesToFile("初始化清空购物车 结束");
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                //副显示界面初始化
                Program.DepScreen.detailLisboxctl.SCartSvSPanel.Children.Clear();
                Log4NetService.NotesToFile("初始化清空副屏购物车");
            }
            else
            {
                // When the deputy-screen setting is off but a deputy screen exists, both copies of
                // the setting are switched on. From then on this method takes the branch that
                // clears that screen's cart.
                if (Program.DepScreen != null)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;
                    CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                }
            }

            SalePaywaylist.Clear();
            MemberInfo = null;

            InitSalesClerk();

            ShoppingCartImgChange();
            Log4NetService.NotesToFile("初始化清空购物车图片");

            // The sale-mode reset runs only when no held bill number is given. After a hold,
            // ReturnBtColor, billflag, PayButtonStyle and the trade type are left unchanged.
            if (string.IsNullOrWhiteSpace(Registerbillno))
            {
                ReturnBtColor = "0";
                Master.billflag = 0;
                PayButtonStyle = "1";
                EnumTradeType = tradetype.Sale;
            }
            operTakeBill = false;
            ReturnPermission = null;
            Log4NetService.NotesToFile("准备新单结束");
        }

        /// <summary>
        /// Makes the on-duty sales user, as a deep clone, the whole-bill clerk when that user has a
        /// non-blank userid, and clears the clerk otherwise.
        /// </summary>
        private void InitSalesClerk()
        {
            sys_user_Model user = HandOverBusiness.GetDutySalesUser();
            if (user != null && !string.IsNullOrWhiteSpace(user.userid))
            {
                WholeSalesClerk = user.DeepClone();
            }
            else
            {
                WholeSalesClerk = null;
            }
        }

        /// <summary>
        /// Routes a WeChat payment. With the face-pay service initialized and StartWXFacePay "1",
        /// it needs all four store face-pay fields and calls ZMPay(9). Otherwise it needs a payment
        /// platform and calls ZMPay(1).
        /// </summary>
        private void WXcommand(object obj)
        {
            if (Program.InitWeiXinFaceService && Program.systemParam.StartWXFacePay == "1")
            {
                if (string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespappid)
                    || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespno)
                    || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfaceaccount)
                    || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespappkey))
                {
                    CMessageBox.Show(Constants.WXFacePayFlatError);
                    return;

                }
                // isPaying blocks a second payment while ZMPay runs. The catch only logs, so
                // execution always reaches the reset that clears the flag.
                if (isPaying)
                {
                    return;
                }
                isPaying = true;
                try
                {
                    //微信刷脸
                    ZMPay(9);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("WXcommand 9异常：" + ex.ToString());
                }
                isPaying = false;
            }
            else
            {
                if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
                {
                    CMessageBox.Show(Constants.PayFlatError);
                    return;
                }
                if (isPaying)
                {
                    return;
                }
                isPaying = true;
                try
                {
                    //微信支付
                    ZMPay(1);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("WXcommand 1异常：" + ex.ToString());
                }
                isPaying = false;
            }
        }

        /// <summary>
        /// Alipay payment: it needs a payment platform, then calls ZMPay(2) under the isPaying
        /// guard.
        /// </summary>
        private void ZFBcommand(object obj)
        {
            //非聚合
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
            {
                CMessageBox.Show(Constants.PayFlatError);
                return;
            }

            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                //支付宝支付
                ZMPay(2);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ZFBcommand异常：" + ex.ToString());
            }

            isPaying = false;
        }

        /// <summary>
        /// The general pay button calls ZMPay(3). It is blocked in gen-bill mode and, unlike the
        /// other entries, has no payment-platform check.
        /// </summary>
        public void Paycommand(object obj)
        {
            #region 检测代卖单
            if (isGenBillMode()) return;
            #endregion

            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                ZMPay(3);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("Paycommand异常：" + ex.ToString());
            }
            isPaying = false;
        }
        /// <summary>
        /// A payment with a scanned code calls ZMPay(4) with that code. It needs a payment platform
        /// and is guarded by isPaying.
        /// </summary>
        public void PayCodepay(string PayCode)
        {
            //非聚合
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
            {
                CMessageBox.Show(Constants.PayFlatError);
                return;
            }
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                ZMPay(4, PayCode);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("PayCodepay异常：" + ex.ToString());
            }
            isPaying = false;
        }

        /// <summary>
        /// Wraps WXMemberPayStart in the shared isPaying guard and logs any exception it throws.
        /// </summary>
        public void WXMemberPay(string PayCode)
        {
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                WXMemberPayStart(PayCode);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("WXMemberPay异常：" + ex.ToString());
            }
            isPaying = false;
        }
        /// <summary>
        /// Member-balance payment. It is refused in test-money mode, with an empty cart, when
        /// GetMachVipMoney is not "1", or when offline. It then looks up the member by the scanned
        /// code. A member with a non-zero id is applied to the sale before ZMPay(5) is called;
        /// otherwise a warning is shown.
        /// </summary>
        public void WXMemberPayStart(string PayCode)
        {
            if (CommBusiness.GlobalTestGetMoney)
            {
                CMessageBox.Show(Constants.GlobalTestGetMoneyWarning);
                return;
            }
            if (detailList.Count() <= 0)
            {
                CMessageBox.Show(Constants.SelectProductFirst);
                return;
            }
            if (CommBusiness.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(Constants.MachVipMoneyCloseWarning);
                return;
            }
            #region 检测断网脱机执行
            //检测断网脱机执行
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            #endregion
            MemberSearchViewModel MV = new MemberSearchViewModel();
            MV.GetMember(PayCode, false, true);
            if (MV.Member != null && MV.Member.id != 0)
            {
                MemberSale(MV.Member);
                ZMPay(5, PayCode);
            }
            else
            {
                CMessageBox.Show(Constants.MemberEmptyWarning);
            }
            MV = null;
           
        }

        /// <summary>
        /// Sends sSendStr through ZMPrnSaleDLL only when a process named "ChangeScreen" is running.
        /// It sends at most once and sends nothing when no such process exists.
        /// </summary>
        public void DllSendMsg(string sSendStr)
        {
            string msg = sSendStr;

            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (process.ProcessName.Equals("ChangeScreen"))
                {
                    ZMPrnSaleDLL.DLLSendMessage("TFChangeScreen", "切换主副屏", msg);
                    return;
                }
            }
            return;
        }
        /// <summary>
        /// Runs action on the calling thread's dispatcher after a delay of millisecond (300 by
        /// default). The dispatcher is captured before the work moves to a pool thread through the
        /// delegate's BeginInvoke, so the call should be made from the UI thread.
        /// </summary>
        public static void DoWorkSleep(Action action, int millisecond = 300)
        {
            new Action<Dispatcher, Action, int>(DoWorkAsyncSleep)
                .BeginInvoke(Dispatcher.CurrentDispatcher, action, millisecond, null, null);
        }

        /// <summary>
        /// Hides the VIP card balance; it takes no arguments, so it fits the Action parameter of
        /// DoWorkSleep.
        /// </summary>
        private void VipYeSleepAction()
        {
            visibleVipCardBalance = Visibility.Collapsed;
        }


        /// <summary>
        /// The sleep blocks the pool thread, not the UI. dispatcher.BeginInvoke then queues the
        /// action without waiting for it to run.
        /// </summary>
        private static void DoWorkAsyncSleep(Dispatcher dispatcher, Action action, int millisecond)
        {
            System.Threading.Thread.Sleep(millisecond);
            dispatcher.BeginInvoke(action);
        }

        #endregion
    }
}
