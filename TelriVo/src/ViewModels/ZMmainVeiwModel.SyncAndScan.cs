/*
 * Runs the till's background sync and the product-scan flow of the main sales view model. A
 * background-worker poll watches a batch value read by updateDataBusiness to switch between online
 * and offline, then acts on server flags: it reloads parameters, restarts the app after a delete
 * command, refreshes promotions, counts mall orders, prints labels and updates the evaluation
 * screen. A scanned code is sorted by CalulateBarcode into payment, member, scale or product
 * handling, and falls back to LmAproduct's fuzzy search over the cached DTlist table, which
 * GetAllProduct loads asynchronously. The same file also holds the held-bill recall and
 * sales-clerk commands that rewrite detailList and Master.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Media;
using TelriVo.CommControls.CMessageBox;
using System.Security.Cryptography;
using System.Linq;
using System.Collections.ObjectModel;
using TelriVo.ViewModels;
using ElecGetWeight;
using System.ServiceProcess;
using System.Management;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        //后台workder(更新数据)
        void BWUpdateData_DoWork(object sender, DoWorkEventArgs e)
        {
            // The pending-upload count is refreshed on every poll, even when the online state is
            // switched by hand and the rest of the method is skipped.
            NeedUpCount = masterDB.GetNeedUpLoadCount();
            // Value 2 means the online state was set by hand, so none of the detection below and
            // none of the flag handling further down runs on this poll.
            if (IsOnlineByHand == 2) //标识手动切换
            {
                return;
            }
            // The batch value changes when new data has arrived. An unchanged value on consecutive
            // polls is treated as a sign that the link may be down.
            string temp = updateDataBusiness.GetRabbitReceiveDate();
            if (string.IsNullOrWhiteSpace(LastRabbitReceiveDate)) //如果为null，初始化
            {
                LastRabbitReceiveDate = temp;
            }
            //在线  和本地记录批次号一样
            if (LastRabbitReceiveDate == temp)
            {
                // RRDatetime counts polls with no change in the batch value. Trace: the first poll
                // sets LastRabbitReceiveDate, which then compares equal, so the count becomes 1. A
                // second unchanged poll makes it 2, and the HTTP check below runs.
                RRDatetime++;
            }
            else //如果批次号发生变化  表明联网
            {
                // A changed value proves the link is up, so the counter restarts and the new value
                // becomes the reference.
                RRDatetime = 0;
                LastRabbitReceiveDate = temp;
                OnlineDo();
            }
            //判断是否真正离线
            bool flag = true;
            // A failed local connection check forces offline here. It also clears flag, so the
            // HTTP check below cannot set the state back to online on this poll. This overrides an
            // OnlineDo made above on the same poll.
            if (!CommBusiness.LocalConnectionStatus())
            {
                OutlineDo();
                flag = false;
            }
            // If the HTTP probe also fails, the counter is not reset. It keeps growing, so every
            // later unchanged poll probes again until one succeeds.
            if (RRDatetime >= 2)
            {
                //判断是否在线
                if (flag && updateDataBusiness.IsHttpOnline())
                {
                    OnlineDo();
                    RRDatetime = 0;
                }
                else
                {
                    OutlineDo();
                }
            }
            if (CommBusiness.GetAndroidAppLabelPrn() == "1")
            {
                // The supplier list is reloaded only when it exists but is empty. A null list is
                // left as it is.
                if (CommBusiness.CommSupperList != null && CommBusiness.CommSupperList.Count() < 1)
                {
                    CommBusiness.CommSupperList = productBusiness.GetvendorList();
                }
                // Each poll with Android label printing on starts the label worker, whose DoWork
                // prints the pending records.
                RunPrnAppLabelBWorker();
            }

            //如果修改了系统参数
            if (updateDataBusiness.GetRabbitUpdateFlag() == "1")
            {
                //将标识换成0进行标记处理
                updateDataBusiness.ChangeUpdateFlag();
                // The flag is cleared before the reload, so a failure after this point will not
                // cause the reload to repeat on the next poll.
                IParamBusiness _paramBusiness = new ParamBusiness();
                // Rebuilds Program.systemParam from the store and user held in
                // CommBusiness.systemParam. Settings held only in memory, such as
                // IsOpenDeputyScreen, come back at their loaded values, which is why the
                // deputy-screen flag is restored just after.
                Program.systemParam = _paramBusiness.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
                // An empty or non-numeric DeputyScreenDPI counts as 0. A positive value turns the
                // deputy screen on again in both parameter copies after the reload.
                int deputyScreenDpi;
                if (int.TryParse(Program.sysCashBoxScreenParam.DeputyScreenDPI, out deputyScreenDpi) && deputyScreenDpi > 0)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;
                    CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                }
                //刷新商品信息
                RefreshOnlyProduct();
            }
            // Any one of the four delete flags set to "1" is enough to trigger this.
            if (updateDataBusiness.GetRabbitDelDataUpdateFlag() == "1" ||
                updateDataBusiness.GetRabbitDelALLDataUpdateFlag() == "1" ||
                updateDataBusiness.GetRabbitDelSaleDataUpdateFlag() == "1" ||
                updateDataBusiness.GetRabbitDelVIPDataUpdateFlag() == "1")
            {
                // The warning box is shown before the process exits, so the user sees it. The new
                // instance is started from the running assembly's path only after Program.Exit
                // returns.
                CMessageBox.Show(Constants.RabbitDeleteAllDataWarning);
                Log4NetService.NotesToFile(Constants.RabbitDeleteAllDataWarning);
                Program.Exit();//退出当前的应用程序
                Process.Start(Assembly.GetExecutingAssembly().Location);//重启当前应用程序
            }

            // The refresh is skipped while a payment is in progress. Because the flag is reset
            // only after a refresh, it stays "1" and is retried on a later poll.
            if (updateDataBusiness.GetRabbitPromotionFlag() == "1" && isPaying == false)
            {
                Log4NetService.NotesToFile("自动刷新促销");
                RunAutoRefreshPromotion();
                updateDataBusiness.ResetRabbitPromotionFlag();
            }

            //查询商城订单信息
            if (CommBusiness.GetMachGetMallOrderFlag() == "1")
            {
                // Stores the count of mall orders with status 1 as text for display.
                MallNewNums = CommBusiness.mallOrderBusuness.GetStatusNums(1).ToString();

                // UploadMallOrder is cleared only when starting the upload does not throw.
                // Exceptions are swallowed, so the flag stays true and the upload is tried again
                // on the next poll.
                if (CommBusiness.UploadMallOrder)
                {
                    try
                    {
                        RunUpLoadBWorker();
                        CommBusiness.UploadMallOrder = false;
                    }
                    catch
                    {
                    }
                }
            }

            //判断评价器上的 门店信息是否需要更新。
            if (CommBusiness.GetPrintSourceQrcode() == "1" )
            {
                // Only runs when evaluation store info is present. The star value is compared as
                // text with the server flag, and any difference causes an update.
                if(DeputyEvaluateStoreInfo != null)//If has Sale Evaluate
                {
                    string upDateValue = updateDataBusiness.GetRabbitEvaluateFlag();
                    if (!DeputyEvaluateStoreInfo.starvalue.Equals(upDateValue))
                    {
                        // The 5 does not act as a fallback: decimal.TryParse writes 0 when it
                        // fails, so a non-numeric flag stores "0".
                        decimal d = 5;
                        decimal.TryParse(upDateValue, out d);
                        DeputyEvaluateStoreInfo.starvalue = d.ToString();
                        //通知评价器刷新
                        if (Program.DepScreen != null)
                        {
                            // DoWork runs on a thread-pool thread, so the deputy-screen control is
                            // refreshed through the WPF dispatcher, which runs it on the UI
                            // thread.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Program.DepScreen.ucFiveStar.RefreTags();
                            }), null);
                        }
                    }
                }
            
            }
        }

        /// <summary>
        /// Both parameter copies are set so that code reading either one sees the same online
        /// state. IsOnlineImg "1" drives the status icon.
        /// </summary>
        public void OnlineDo()
        {
            Program.systemParam.IsOnline = true;
            CommBusiness.systemParam.IsOnline = true;
            IsOnlineImg = "1";
        }

        /// <summary>
        /// This mirrors OnlineDo. The "0" icon value and IsOnline false are written to both
        /// parameter copies.
        /// </summary>
        public void OutlineDo()
        {
            Program.systemParam.IsOnline = false;
            CommBusiness.systemParam.IsOnline = false;
            IsOnlineImg = "0";
        }


        //上传数据
        void UpLoadBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Nothing is uploaded while offline. The calls run in a fixed order: sale bills first,
            // then half-draw, handover and monitor records.
            if (Program.systemParam.IsOnline)
            {
                payBusiness.UploadSaleBill(true);
                ClientSynBusiness.UpLoadHalfDraw();
                ClientSynBusiness.UploadHandOver();
                ClientSynBusiness.UploadMonitor();
            }
        }

        void PrnAppLabelBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<t_label_print_flow_Model> ls = new List<t_label_print_flow_Model>();
            // Loads every label-print record not yet printed. The list made on the line above is
            // replaced here.
            ls = ComBusinessLayer.BaseBusiness.DBBusiness.ProductBusiness.GetAllLabelNoPrnRec();
            foreach (t_label_print_flow_Model lp in ls)
            {
                Log4NetService.NotesToFile("执行安卓app标签打印；" + "品名：" + lp.productname);
                t_label_Product_Model labProduct = new t_label_Product_Model();
                labProduct.LabelData = lp;
                // A missing product is only logged. The label is still printed with ProductData
                // left null.
                labProduct.ProductData = ComBusinessLayer.BaseBusiness.DBBusiness.ProductBusiness.QueryProduct(lp.productid);
                if (labProduct.ProductData == null)
                {
                    Log4NetService.NotesToFile("商品不存在");
                }
                // Prints one label per unit of qty. A qty of 0 or less prints nothing. Records are
                // not marked as printed in this method.
                for (int i = 1; i <= lp.qty; i++)
                {
                    PrnModelBusiness.DllPrintLabelRep(CommBusiness.sAndroidLabelPrnName, "", labProduct);
                }
            }

        }

        #region 定义命令
        /// <summary>
        /// 锁定屏幕
        /// </summary>
        /// <param name="obj"></param>
        void LockScreencommand(object obj)
        {
            LockScreen _lockScreen = new LockScreen();
            // ShowDialog blocks until the lock screen closes, and only then is input focus put
            // back on the main view.
            _lockScreen.ShowDialog();
            BaseFocus();
        }
        #endregion

        #region ucTopMessage 公用显示控件信息(收银员，收银台，时间等)

        public void GetTopMessage()
        {
            // These header fields come from the current parameter set, so call this again after
            // Program.systemParam is replaced.
            storename = Program.systemParam.StoreInfo.name;
            Operatorname = Program.systemParam.SysUserModel.name;
            machno = CommBusiness.GetMachNo();
        } 
        #endregion

        #region 云收银独有代码
        /// <summary>
        /// 清除按单营业员命令
        /// </summary>
        /// <param name="obj"></param>
        void DelSalesClerkcommand(object obj)
        {
            // With no whole-bill clerk set there is nothing to clear, and no confirmation is
            // shown.
            if (WholeSalesClerk == null)
            {
                return;
            }
            if (CMessageBox.Show("是否清除营业员？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Clears the master cashier fields and the clerk on every detail line, including
            // clerks assigned to single lines.
            this.WholeSalesClerk = null;
            this.Master.cashid = "";
            this.Master.cashname = "";
            this.Master.cashcode = "";
            if (detailList.Count() > 0)
            {
                foreach (var d in detailList)
                {
                    d.salesid = "";
                    d.salesname = "";
                    d.salercode = "";
                }
            }
            Log4NetService.NotesToFile("DelSalesClerkcommand清除营业员成功");
        }

        /// <summary>
        /// 按单营业员选择。
        /// </summary>
        /// <param name="obj"></param>
        void SalesClerkSelectcommand(object obj)
        {
            // The clerk picker is not offered in bill-generation mode.
            if (isGenBillMode())
            {
                return;
            }

            SalesClerkSelect salesClerkSelect = new SalesClerkSelect("营业员");

            this.SalesClerkShow(salesClerkSelect);

            BaseFocus();
            LongShowKeyboard(); //展开键盘
        }

        public void SalesClerkShow(SalesClerkSelect scs)
        {
            // With an empty cart, the dialog made by the caller is closed without being shown, and
            // nothing changes.
            if (detailList.Count == 0)
            {
                CMessageBox.Show(Constants.SelectSaleProduct);
                scs.Close();
                return;
            }
            if (scs.ShowDialog() == true)
            {
                SalesClerkSelectViewModel scsvm = (SalesClerkSelectViewModel)scs.DataContext;

                // A whole-bill choice is written to WholeSalesClerk and to every line. A
                // single-line choice goes only to the first selected line, and nothing is done if
                // no line is selected.
                if (scsvm.IsWholeSalesClerk) //整单操作员
                {
                    WholeSalesClerk = scsvm.selectSalesClerk;
                    if (detailList.Count() > 0)
                    {
                        foreach (var d in detailList)
                        {
                            d.salesid = WholeSalesClerk.userid;
                            d.salesname = WholeSalesClerk.name;
                            d.salercode = WholeSalesClerk.code;
                        }
                    }
                }
                else if (scsvm.IsSingleSalesClerk)
                {
                    var entityModel = detailList.FirstOrDefault(a => a.IsSelected == true);
                    if (entityModel != null)
                    {
                        entityModel.salesid = scsvm.selectSalesClerk.userid;
                        entityModel.salesname = scsvm.selectSalesClerk.name;
                        entityModel.salercode = scsvm.selectSalesClerk.code;
                    }
                }
            }
        }

        /// <summary>
        /// 云收银挂单、取单命令。
        /// </summary>
        /// <param name="obj"></param>
        void TakeBillcommand(object obj)
        {
            // Recalling a held bill is refused in refund mode.
            if (EnumTradeType == tradetype.退货)
            {
                CMessageBox.Show(Constants.RefundModeWarning);
                return;
            }
            string temMemberId = "";
            TakeBill _takeBill = new TakeBill();
            if (_takeBill.ShowDialog() == true)
            {
                TakeBillViewModel _takeBillViewModel = (TakeBillViewModel)_takeBill.DataContext;

                //删除当前单据
                this.masterDB.delMaster(_takeBillViewModel.selectMasterBill.id);
                temMemberId = _takeBillViewModel.selectMasterBill.vipid;

                //数据赋值
                detailList.Clear();
                detailList = _takeBillViewModel.detaillist;
                foreach (t_sale_detail_Model model in detailList)
                {
                    // A product no longer in the local table is replaced by an empty model, so
                    // cookflag, labelflag and color code come out as defaults rather than
                    // throwing.
                    t_bi_product_Model tProdModel = ComBusinessLayer.BaseBusiness.DBBusiness.ProductBusiness.QueryProduct(model.productid);
                    if (tProdModel == null)
                    {
                        tProdModel = new t_bi_product_Model();
                    }
                    model.isMiniVer = CommBusiness.IsMiniVerion;
                    model.cookflag = tProdModel.cookflag;
                    model.labelflag = tProdModel.labelflag;

                    model.SystemStyle = Program.SystemStyle;
                    // The barcode column shows the product code for "条码" or the color code for
                    // "色码". For "自编码" it shows the product's own code, falling back to the product
                    // code when that is blank. Any other setting leaves showbarcolvalue unchanged.
                    if (CommBusiness.systemParam.ShowBarColContent == "条码")
                    {
                        model.showbarcolvalue = model.productcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "色码")
                    {
                        model.showbarcolvalue = tProdModel.colorcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                    {
                        if (string.IsNullOrWhiteSpace(tProdModel.code))
                        {
                            model.showbarcolvalue = model.productcode;
                        }
                        else
                        {
                            model.showbarcolvalue = tProdModel.code;
                        }
                    }
                }
                // Only when the lines are re-registered in the database under the current saleid
                // are the in-memory lines moved as well. Their hand-entered price and discount are
                // reset to the list price and discount.
                if (detailBusiness.DetailTurnRegister(Master.saleid, _takeBillViewModel.selectMasterBill.saleid))
                {
                    foreach (t_sale_detail_Model t_sale_detail in detailList)
                    {
                        t_sale_detail.saleid = Master.saleid;
                        //取单后 储值消费没用到-手工填写的零售价和折扣
                        t_sale_detail.handrrprice = t_sale_detail.rrprice;
                        t_sale_detail.handdiscount = t_sale_detail.discount;
                    }
                }
                Log4NetService.NotesToFile("saleid=" + Master.saleid + ",单号=" + _takeBillViewModel.selectMasterBill.billno + ",金额=" + _takeBillViewModel.selectMasterBill.amt.ToString() + ",明细共" + detailList.Count().ToString() + "条，取单成功");
                SysLog _syslog = new SysLog();
                _syslog.menuname = "挂单取单";
                _syslog.operate += "账单编号=" + _takeBillViewModel.selectMasterBill.billno + ",金额=" + _takeBillViewModel.selectMasterBill.amt.ToString() + ",明细共" + detailList.Count().ToString() + "条，取单成功";

                // The customer-display lines are padded with spaces to fixed widths before
                // SendVDMInfo pushes them out.
                this.MVDMloglist.Add("收银单号:" + _takeBillViewModel.selectMasterBill.billno.SubStringByCharRight(20, " ") + " 挂单取单");
                this.MVDMloglist.Add("账单金额:" + _takeBillViewModel.selectMasterBill.amt.ToString().SubStringByCharRight(20, " "));
                this.MVDMloglist.Add("明细条数:" + detailList.Count().ToString().SubStringByCharRight(6, " ") + "条");

                MSysloglist.Add(_syslog);
                this.SendVDMInfo();

                // List mode "0" refreshes the main cart panel and jumps to its last page. List
                // mode "1" recalculates the layout, the current line and the totals.
                if (Program.systemParam.IsListMode == "0")
                {
                    Program.main.detailLisboxctl.RefreshSCartSvSPanel(false);
                    Program.main.detailLisboxctl.btnLastPage();
                }
                else
                {
                    LMlistboxVoluationActualWidth();
                    CurrentDetail = detailList.LastOrDefault();
                    CalulateMasterTotal();
                }

                //刷新副屏的购物篮信息
                if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                {
                    Program.DepScreen.detailLisboxctl.RefreshSCartSvSPanel(false);
                    Program.DepScreen.detailLisboxctl.btnLastPage();
                }
                else
                {
                    if (Program.DepScreen != null)
                    {
                        Program.systemParam.IsOpenDeputyScreen = 1;
                        CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                    }
                }

                //如果取单后有会员信息，那么刷新会员信息
                if (!string.IsNullOrWhiteSpace(temMemberId))
                {
                    MemberInfoModel eM = null;
                    // Online, the member is fetched from the server and announced on the customer
                    // display. If that fails or the till is offline, the local VIP record is used.
                    // If neither is found, the member state is left as it was.
                    if (Program.systemParam.IsOnline)
                    {
                        BusunessResult result = this.memberBusiness.GetMemberInfo(temMemberId, 0);
                        if (result.Success)
                        {
                            eM = (MemberInfoModel)result.Data;
                            Program.zmmainVeiwModel.MVDMloglist.Add("刷会员卡,卡号:" + eM.vipno + "  姓名:" + eM.vipname);
                            Program.zmmainVeiwModel.SendVDMInfo();
                        }
                    }
                    if (eM == null)
                    {
                        eM = this.memberBusiness.QueryVIP<MemberInfoModel>(temMemberId);
                    }

                    if (eM != null)
                    {
                        //购物篮会员信息置空，然后重新赋值  刷新购物篮会员信息控件
                        MemberInfo = null;
                        SetMemberInfo(eM);
                    }
                }
                else
                {
                    // A held bill with no member clears any member left from the current sale.
                    MemberInfo = null;
                    Master.vipname = "";
                    Master.vipid = "";
                    Master.vipno = "";
                }

                //重置退货按钮标志
                if (detailList != null && detailList.Count > 0)
                {
                    // The bill is switched to the refund type, in memory and in the database, when
                    // no line has a present flag other than the gift value, that is when every
                    // line is a gift.
                    if (detailList.FirstOrDefault(c => c.presentflag != (int)present_Flag.赠品) == null)
                    {
                        Master.billflag = (int)BillType.退货单;
                        ReturnBtColor = "2";
                        //修改退款单
                        EnumTradeType = tradetype.退货;
                        ComBusinessLayer.BaseBusiness.DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, (int)BillType.退货单);
                    }
                }
                if (detailList.Count() > 0)
                {
                    // Selecting the first line and setting operTakeBill only happens when lines
                    // were recalled. ShoppingCartImgChange below runs even if the dialog was
                    // cancelled.
                    SelectCurrentDetail(detailList[0]);
                    this.operTakeBill = true;
                }
            }
            ShoppingCartImgChange();
        }
        #endregion

        public void LMTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Only list mode "1" reacts to Enter in this text box.
            if (Program.systemParam.IsListMode == "1")
            {
                if (e.Key == Key.Return)
                {
                    // The code is trimmed before it is checked. A non-empty code is scanned and
                    // the box cleared. An empty Enter with items in the cart starts checkout
                    // through ZMPay with mode 3.
                    InputProductCode = InputProductCode.Trim();
                    if (!string.IsNullOrWhiteSpace(InputProductCode))
                    {
                        CalulateBarcode(InputProductCode, DTlist);
                        InputProductCode = "";
                        CalulateMasterTotal();
                    }
                    else
                    {
                        if (detailList.Count() > 0)
                        {
                            //代表执行结账
                            ZMPay(3, null);
                        }
                    }
                    LongShowKeyboard();
                }
            }
        }

        /// <summary>
        /// 商品扫码时相关逻辑。
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="List"></param>
        public void CalulateBarcode(string Code, DataTable List)
        {
            // The code is trimmed again here, since CalulateBarcode is also called directly.
            // GetCodeType decides which branch handles it.
            Code = Code.Trim();
            Log4NetService.NotesToFile("检测到条码:" + Code);
            EnumBarcode barType = barCodeBusiness.GetCodeType(Code);
            switch (barType)
            {
                case EnumBarcode.Payment://判断条码是否是微信或支付宝付款码，如果是则调用付款。
                    // In global test mode, payment codes only show a warning. In bill-generation
                    // mode they are ignored without a message. Otherwise the setting
                    // SystemAutoScanPayCode "1" decides whether the payment is charged.
                    if (CommBusiness.GlobalTestGetMoney)
                    {
                        TelriVo.CommControls.CMessageBox.CMessageBox.Show(Constants.GlobalTestGetMoneyWechatPayWarning);
                    }
                    else if (!isGenBillMode())
                    {
                        if (CommBusiness.systemParam.SystemAutoScanPayCode == "1")
                        {
                            //执行微信或支付宝付款
                            PayCodepay(Code);
                        }
                        else
                        {
                            CMessageBox.Show(Constants.NotCanPayCodeInfo);
                        }
                    }
                    break;
                case EnumBarcode.Member:
                    // This return skips LongShowKeyboard at the end, so the keyboard is not
                    // reopened after the offline warning.
                    if (!Program.systemParam.IsOnline)
                    {
                        CMessageBox.Show(Constants.OfflineExecutionWaning);
                        return;
                    }
                    if (CommBusiness.systemParam.WXMemberCodeAutoPay == "1")
                    {
                        WXMemberPay(Code);
                    }
                    else
                    {
                        CMessageBox.Show(Constants.NotCanPayCodeInfo);
                    }
                    break;
                case EnumBarcode.Elesuppermarket:
                    // Parses the scale barcode against the given product table. Null means no
                    // product or weight could be taken from it.
                    t_sale_detail_Model itemSd = barCodeBusiness.JudgeElecProduct(List, Code);
                    if (itemSd != null)
                    {
                        ActProductScanCode(itemSd);
                    }
                    else
                    {
                        CMessageBox.Show(Constants.JudgeBarcodeFail); //判断条码失败
                    }
                    break;
                case EnumBarcode.ProductCode:
                    Log4NetService.NotesToFile("\r\nEnumBarcode.ProductCode 开始");
                    // Lookups run in order until one finds a product: barcode, then own code (used
                    // only when exactly one product matches, so ambiguous codes fall through),
                    // then barcode by code, then color code if enabled, then size code.
                    t_bi_product_Model tmod = barCodeBusiness.GetProductModel(Code);
                    //根据自编码码查找商品
                    if (tmod == null)
                    {
                        List<t_bi_product_Model> tmodList = productBusiness.QueryProductByCode(Code);
                        if (tmodList != null && tmodList.Count() == 1)
                        {
                            tmod = tmodList[0];
                        }
                    }
                    //如果是自编码查询
                    if (tmod == null)
                    {
                        tmod = productBusiness.QueryProductBarCodeByCode(Code);
                    }

                    if (CommBusiness.GetColorSizeFlag() == "1") ////判断是否启用色码  启用进行色码模式判断
                    {
                        
                        if (tmod == null)
                        {
                            //是色码扫描方式的条码,根据色码进行查询
                            tmod = productBusiness.QueryProductByColorCode(Code);
                            if (tmod != null)
                            {
                                //可能有尺码  截取出来
                                string sColorSizeID = "";
                                // The color-code barcode is the product barcode followed by a
                                // color and size suffix. Example: barcode "AB12" scanned as
                                // "AB1203L" gives "03L", which is matched against each stock row's
                                // colorid+sizeid.
                                if (Code.Length > tmod.barcode.Length)
                                {
                                    sColorSizeID = Code.Substring(tmod.barcode.Length);
                                }

                                List<t_kc_batch_total_Model> ls = new List<t_kc_batch_total_Model>();
                                string pids = "'" + tmod.productid + "'";
                                BusunessResult bus = stockBusiness.QueryBatchStockList(pids, "");
                                if (bus.Success)
                                {
                                    ls = (List<t_kc_batch_total_Model>)bus.Data;
                                }
                                t_kc_batch_total_Model colorsizetmod = new t_kc_batch_total_Model();
                                // The list stays empty when the stock query fails, so no row
                                // matches and no stock check is made.
                                colorsizetmod = ls.Where(c => c.colorid + c.sizeid == sColorSizeID).FirstOrDefault();
                                
                                if (colorsizetmod != null)
                                {
                                    //超库存销售控制
                                    if (("3").Equals(CommBusiness.systemParam.OverStockPerSale))
                                    {
                                        // Setting "3" blocks a sale when stock is below zero, and
                                        // returns without adding the item or reopening the
                                        // keyboard. Setting "2" only warns. Zero stock passes
                                        // both.
                                        if (colorsizetmod.qty < 0)
                                        {
                                            CMessageBox.Show("库存不足，不允许销售！");
                                            return;
                                        }
                                    }
                                    else if (("2").Equals(CommBusiness.systemParam.OverStockPerSale))
                                    {
                                        if (colorsizetmod.qty < 0)
                                        {
                                            CMessageBox.Show("库存不足，请及时补货！");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (tmod == null)
                    {
                        //是尺码扫描方式的条码
                        tmod = productBusiness.QueryProductBarCodeBySizeCode(Code);
                    }
                    if (tmod != null)
                    {
                        // The product is added to the cart, and it is also passed to the
                        // electronic-shelf-label handler when that mode is on.
                        Prodctcommand(tmod);
                        if (CommBusiness.bCurrShowElecPrn) //是否使用电子价签打印
                        {
                            ElecPrnProdctCommandEvent(tmod);
                        }
                    }
                    else
                    {
                        // In electronic-label mode an unknown code is just reported. Otherwise it
                        // goes to the fuzzy search, which may offer to create the product.
                        if (CommBusiness.bCurrShowElecPrn) //是否使用电子价签打印
                        {
                            CMessageBox.Show("商品不存在！");
                        }
                        else
                        {
                            LmAproduct(Code, List);
                        }
                    }

                    Log4NetService.NotesToFile("\r\nEnumBarcode.ProductCode 结束");
                    break;
                default:
                    //EnumBarcode.EANCode 也执行这句
                    LmAproduct(Code, List);
                    break;
            }

            LongShowKeyboard(); //键盘弹出
        }

        /// <summary>
        /// 轻巧版扫码
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="List"></param>
        public void LmAproduct(string Code, DataTable List)
        {
            // Empty and one-character codes are ignored, which keeps a single key from matching
            // most of the table.
            if (Code.Length <= 1) return;

            //根据code等几个字段进行模糊查询
            string codeWithEscape = BaseHelper.EscapeLikeValue(Code);
            string filter = string.Empty;
            filter += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' ) or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%') or (helpcode is not null and helpcode like '%{0}%') ) ", codeWithEscape);
            filter = " 1=1 " + filter;
            DataRow[] oRows = List.Select(filter);
            if (oRows.Count() > 0) //如果有相关数据，数量为多个设计界面，数量为1直接添加进购物篮
            {
                DataTable sadf = oRows.CopyToDataTable();
                // A single matching row is added straight to the cart, while several rows go to
                // the picker.
                if (sadf.Rows.Count == 1) //数量为1代表是精确查询到，否则执行模糊查询  弹出界面
                {
                    Prodctcommand(productBusiness.DataRowToModel<t_bi_product_Model>(sadf.Rows[0]));
                    if (CommBusiness.bCurrShowElecPrn)
                    {
                        ElecPrnProdctCommandEvent(productBusiness.DataRowToModel<t_bi_product_Model>(sadf.Rows[0]));
                    }
                }
                else
                {
                    // The picker appears only in list mode or when fuzzy query is off. With fuzzy
                    // query on in the other mode, several matches do nothing here.
                    if (Program.systemParam.IsListMode == "1" || !Program.zmmainVeiwModel.IsFuzzyQuery)
                    {
                        // i counts down from 50 per row added, and the loop breaks when it reaches
                        // 0, so the picker lists at most the first 50 matches.
                        int i = 50;
                        ObservableCollection<t_bi_product_Model> ls = new ObservableCollection<t_bi_product_Model>();
                        foreach (DataRow sa in sadf.Rows)
                        {
                            ls.Add(productBusiness.DataRowToModel<t_bi_product_Model>(sa));
                            i--;
                            if (i == 0)
                            {
                                break;
                            }
                        }

                        LmdetaillistSelect _lmdetaillist = new LmdetaillistSelect(ls, Code);//传入过滤key值

                        if (_lmdetaillist.ShowDialog() == true)
                        {
                            Prodctcommand((((LmdetaillistSelectViewModel)_lmdetaillist.DataContext).selectProduct));
                            if (CommBusiness.bCurrShowElecPrn)
                            {
                                ElecPrnProdctCommandEvent(((LmdetaillistSelectViewModel)_lmdetaillist.DataContext).selectProduct);
                            }
                        }
                    }
                }
            }
            else
            {
                //判断是否开启门店快速建档
                if (!string.IsNullOrWhiteSpace(Program.systemParam.EnableRapidArchiving) && Program.systemParam.EnableRapidArchiving.Trim() == "0")
                {
                    CMessageBox.BeepShow("商品[" + Code + "]不存在");
                    return;
                }

                //查询门店权限判断
                if (Program.systemParam.StoreInfo.id != Program.systemParam.StoreInfo.spid && Program.systemParam.StoreInfo.addproductflag != 1)
                {
                    CMessageBox.BeepShow("商品[" + Code + "]不存在\r\n门店新增商品功能未开放");
                    return;
                }

                AddProduct addprodudt = new AddProduct(Code); //增补商品
                //添加商品进入购物篮
                if (addprodudt.ShowDialog() == true)
                {
                    AddProductViewModel addProdctVM = (AddProductViewModel)addprodudt.DataContext;
                    // A product is used only if the dialog returns one with a productid. It is
                    // then added to the cart and the local data refreshed. The upload worker is
                    // started to send it to the server.
                    if (addProdctVM.Product != null && !string.IsNullOrWhiteSpace(addProdctVM.Product.productid))
                    {
                        Prodctcommand(addProdctVM.Product);
                        if (CommBusiness.bCurrShowElecPrn)
                        {
                            ElecPrnProdctCommandEvent(addProdctVM.Product);
                        }
                        Refresh();
                        RunUpLoadBWorker();//上传新增商品信息
                    }
                }
            }
        }

        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="initPageControl"></param>
        public void GetAllProduct(bool initPageControl = true)
        {
            // The loader replaces DTlist, the table that LmAproduct and CalulateBarcode search.
            // Until it finishes, searches use the previous table.
            DelGetZMProduct GetProduct = delegate
            {
                DTlist = productBusiness.GetProductData(null, null);
            };

            if (initPageControl)
            {
                // The delegate runs on a thread-pool thread, and so does this callback. Page
                // controls are set up only if the wait handle signals within 5000 ms, and only on
                // that path is EndInvoke called.
                GetProduct.BeginInvoke(ar =>
                {
                    if (ar.AsyncWaitHandle.WaitOne(5000, true))
                    {
                        GetProduct.EndInvoke(ar);
                        ActionPagecontrolInit();
                    }
                }, null);
            }
            else
            {
                // Without page setup, the callback just calls EndInvoke to finish the asynchronous
                // call.
                GetProduct.BeginInvoke(ar =>
                    GetProduct.EndInvoke(ar), null);
            }
        }

        /// <summary>
        /// 清空所有商品选择状态 轻巧版本使用。
        /// </summary>
        public void LmSelectAllfalse()
        {
            if (detailList.Count > 0)
            {
                // Only lines currently selected are changed. Setting IsSelected changes no
                // collection membership, so the Where query is not disturbed while it runs.
                foreach (t_sale_detail_Model a in detailList.Where(a => a.IsSelected == true))
                {
                    a.IsSelected = false;
                }
            }
        }
    }
}
