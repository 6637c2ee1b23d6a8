/*
 * Keeps a point-of-sale cart's totals, payment rows and display state in step with its detail
 * lines, and adds scale weights to those lines. CalulateMasterTotal is the central step. It sums
 * the detail lines into Master, lets payBusiness recompute Master and SalePaywaylist, and
 * refreshes the cart buttons; ResetSaleInfo and the screen handlers end by calling it or depend on
 * it. Weighed products go through StartGetWeigth or ComModeTwoStartGetWeigth. Both share
 * AccuWeight with CommBusiness.CommAccuWeight so that, when weights accumulate, each new line gets
 * only the added weight. Background jobs are started through BackgroundWorker fields that are
 * guarded by IsBusy checks, and Print feeds both the VDM log and the ticket printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System.ComponentModel;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Threading;
using System.Drawing.Printing;
using System.Net.NetworkInformation;
using System.ComponentModel.Design;


namespace TelriVo.ViewModels
{
    /// <summary>
    /// 主窗体VM
    /// </summary>
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        #region ///公共方法
        /// <summary>
        /// 清空VDM
        /// </summary>
        private void ClearVDM()
        {
            // Delegates the whole VDM clearing to CommBusiness; this view model keeps no VDM state
            // of its own here.
            CommBusiness.VDMUtilClear();
        }
        #endregion

        #region ///后台任务
        /// <summary>
        /// 库存检查
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void overStockLoading_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so e.Argument must be exactly a List of detail models or
            // the cast throws.
            var productList = (List<t_sale_detail_Model>)e.Argument;
            // The result is stored in the overStockBusunessResult field rather than in e.Result,
            // so readers must wait until the work has finished.
            overStockBusunessResult = DBBusiness.StockBusiness.CheckProductStock(productList, CommBusiness.GetSID());
        }
        #endregion

        #region///算法

        /// <summary>
        /// Drops the rounding-off adjustment when a non-cash payment is chosen. This applies only
        /// when amounts are not otherwise handled (AmountHandleType "0"), online payments are
        /// configured not to remove change (OnlinePayNotRemoveZero "1"), and the bill actually has
        /// a RemoveZero amount.
        /// </summary>
        private void ClearRemoveZeroPay(t_sale_master_Model Master, string payid)
        {
            // AmountHandleType is read from CommBusiness.systemParam while OnlinePayNotRemoveZero
            // comes from Program.systemParam, so both objects must be kept loaded.
            if (CommBusiness.systemParam.AmountHandleType == "0" && Program.systemParam.OnlinePayNotRemoveZero == "1"
                && Master.RemoveZero != 0)
            {
                // Only member card, WeChat, Alipay and bank card payments trigger the reset; any
                // other pay id leaves the rounding in place.
                if (payid == Constants.PAY_MEMBERCARD || payid == Constants.PAY_WECHAT || payid == Constants.PAY_ALIPAY || payid == Constants.PAY_BANKCARD)
                {
                    // If no rounding payment row exists, the row removal is skipped but Master's
                    // RemoveZero and roundamt are still zeroed.
                    var removeZeroObj = SalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_REMOVEZERO);
                    if (removeZeroObj != null)
                    {
                        SalePaywaylist.Remove(removeZeroObj);
                    }
                    Master.RemoveZero = 0;
                    Master.roundamt = 0;
                }
            }
        }
        /// <summary>
        /// 检查会员消费额度限制
        /// </summary>
        /// <param name="payamt"></param>
        /// <returns>小于0退出操作</returns>
        private int CheckMemberSaleLimit(decimal payamt)
        {

            // A return value of 1 means the payment may go on and -1 means the caller should stop.
            // With no member attached there is no limit to check.
            if (MemberInfo == null)
            {
                return 1;
            }
            // A salelimittype of 0 turns the limit off, and a computed limit of 0 below is also
            // treated as no limit.
            if (MemberInfo.salelimittype == 0)
            {
                return 1;
            }
            var limitamt = memberBusiness.GetVIPSaleLimitAmount(MemberInfo, Master.Showamt);
            if (limitamt == 0)
            {
                return 1;
            }
            // Adds up rramt over the payment rows already booked against this member's card type.
            // Example: limit 500, booked 300, new payamt 250 gives 550 > 500, so the box is shown
            // and -1 is returned; with payamt 200 the total is exactly 500, which is allowed.
            var currextpayamt = SalePaywaylist.ToList().FindAll((c => c.viptypeid == MemberInfo.typeid)).Sum(c => c.rramt);
            if (currextpayamt + payamt > limitamt)
            {
                CMessageBox.Show("储卡限制最高消费金额[" + limitamt.ToString("#0.00") + "]元\r\n超出金额将不使用会员结算", CMessageBoxButton.OK);
                return -1;
            }
            return 1;
        }

        #endregion
        #region ///打印
        public void Print(t_sale_master_Model Master, ObservableCollection<t_sale_detail_Model> DetailList, ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            try
            {
                // A single ticket copy is requested, and the same model is passed to both the VDM
                // builder and the printer.
                PrnSendModel PrnTicketModel = new PrnSendModel();
                PrnTicketModel.PrnTicketNums = 1;
                var PrnTicket = DBBusiness.GetmemoryParameter();
                // A blank memory parameter counts as "1", so tickets print unless a non-blank
                // value other than "1" is stored.
                var Prnstatus = string.IsNullOrWhiteSpace(PrnTicket) ? "1" : PrnTicket;
                #region VDM
                // The device type is compared case-insensitively against "none". A null VDMDevType
                // would throw here and go to the catch, which also skips the ticket printing
                // below.
                if (Program.sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
                {
                    List<PrnTicketInfo> TickInfoList = new List<PrnTicketInfo>();
                    TickInfoList = PrnModelBusiness.MakeVDMTickInfo(Master, DetailList.ToList(), salePaywaylist.ToList(), MemberInfo, Program.sysPrnParam, PrnTicketModel);
                    // The VDM log gets a header with the bill number, then each formatted ticket
                    // line, then a footer with the cashier's name and code, all padded to fixed
                    // widths.
                    MVDMloglist.Add("收银单号:" + Master.billno.SubStringByCharRight(20, " ") + "      结算");
                    foreach (var item in TickInfoList)
                    {

                        MVDMloglist.Add(item.sPrnLineStr);
                    }
                    MVDMloglist.Add("结算人: " + Program.systemParam.SysUserModel.name.SubStringByCharRight(20, " ") + Program.systemParam.SysUserModel.code.SubStringByCharRight(10, " "));
                    // Starts the VDM worker only if it is idle; if it is busy, the lines stay in
                    // MVDMloglist for a later run.
                    SendVDMInfo();
                }
                #endregion
                #region 小票打印任务
                if (Prnstatus == "1")
                {
                    PrnModelBusiness.PrnTickInfo(Master, DetailList.ToList(), salePaywaylist.ToList(), MemberInfo, Program.sysPrnParam, PrnTicketModel);
                    Log4NetService.NotesToFile("单据[" + Master.billno + "] 已打印收银小票");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is only logged with its message and never rethrown, so a failed
                // print does not stop the checkout that called it.
                Log4NetService.NotesToFile("ZMmainVeiwModel.Print接口异常:\r\n" + ex.Message);
            }
        }
        #endregion

        #region ///日志任务方法
        /// <summary>
        /// 日志线程
        /// </summary>
        public void Sendlog()
        {
            // Nothing is started while the system log list is empty. A request that arrives while
            // the worker is busy is dropped instead of queued, because RunWorkerAsync throws on a
            // busy BackgroundWorker.
            if (MSysloglist != null && MSysloglist.Count() > 0)
            {
                if (UpLogWorker.IsBusy)
                    return;
                UpLogWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// VDM通知线程
        /// </summary>
        public void SendVDMInfo()
        {
            // Needs a real VDM device type and at least one pending VDM line; the same busy guard
            // keeps RunWorkerAsync from throwing.
            if (Program.sysCashBoxScreenParam.VDMDevType.ToLower() != "none" && MVDMloglist != null && MVDMloglist.Count() > 0)
            {
                if (VDMWorker.IsBusy)
                    return;
                VDMWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 电子标签后台服务
        /// </summary>
        public void RunUpLoadBWorker()
        {
            // Same busy guard: a call made while the upload worker runs is ignored.
            if (UpLoadBWorker.IsBusy)
                return;
            UpLoadBWorker.RunWorkerAsync();
        }
        /// <summary>
        /// 标签打印后台服务
        /// </summary>
        public void RunPrnAppLabelBWorker()
        {
            // Ignored while a label print run is still in progress.
            if (PrnAppLabelBWorker.IsBusy)
                return;
            PrnAppLabelBWorker.RunWorkerAsync();
        }
        /// <summary>
        /// 动态商品更新后台服务
        /// </summary>
        public void RunAutoRefreshPromotion()
        {
            // Ignored while a promotion refresh is still running.
            if (BWAutoRefreshPromotion.IsBusy)
                return;
            BWAutoRefreshPromotion.RunWorkerAsync();
        }
        #endregion

        #region///按钮方法

        /// <summary>
        /// 称重右侧Button事件
        /// </summary>
        /// <param name="obj"></param>
        private void WeighMorecommand(object obj)
        {
            // Toggles the weighing panel height between collapsed (0) and 56.
            WeighHeigh = WeighHeigh == 0 ? 56 : 0;
        }


        /// <summary>
        /// 清空单据 整单删除分解单据、明细
        /// </summary>
        /// <param name="obj"></param>
        private void Deldetailallcommand(object obj)
        {
            PermissionResult pr = null;
            // With a taken bill open and SPID 13356, the current-bill authorisation is checked
            // instead of the ordinary clear-cart permission.
            if (operTakeBill && CommBusiness.GetSPID() == 13356)
            {
                pr = CommViewModel.CheckPermission(EnumPermission.当前单授权, null, true);
            }
            else
            {
                pr = CommViewModel.CheckPermission(EnumPermission.ClearCart, null, true);
            }
            // The method returns with no change if the permission check returns null or denies the
            // action.
            if (pr == null || !pr.permission)
            {
                return;
            }
            if (detailList.Count == 0)
            {
                return;
            }
            if (CMessageBox.Show("是否清空购物车", CMessageBoxButton.YesNO) == CMessageBoxResult.No)
            {
                return;
            }
            // The clear is logged before ResetSaleInfo runs, because ResetSaleInfo empties
            // detailList. The VDM gets a header and a name/quantity column heading.
            MVDMloglist.Add("收银单号:" + Master.billno.SubStringByCharRight(20, " ") + " 清空操作");
            MVDMloglist.Add("商品名称".SubStringByCharRight(30, " ") + "商品数量".SubStringByCharLeft(10, " "));

            foreach (var item in detailList)
            {
                SysLog sysLog = new SysLog();
                sysLog.menuname = "PC清空购物车";
                string log = "收银单号：【" + Master.billno + "】，";
                // The barcode falls back to productno when productcode is blank.
                log += "条码：【" + (String.IsNullOrWhiteSpace(item.productcode) ? item.productno : item.productcode.Trim()) + "】，";
                log += "品名：【" + item.productname + "】，";
                log += "整单清空，清空数量：【" + item.qty.ToString() + "】" + item.unit;

                sysLog.operate = log;
                SeviceLayer.Log4NetService.NotesToFile(log);
                MSysloglist.Add(sysLog);
                MVDMloglist.Add(item.index.ToString().SubStringByCharRight(3, " ") + item.productname.SubStringByCharRight(24, " ") + "  " + item.qty.ToString().SubStringByCharLeft(10, " "));
            }
            // The monitor record is saved from a copy of the lines taken before they are deleted.
            payBusiness.SaveMonitor(EnumMonitroType.清空购物车, Master, detailList.ToList());

            SendVDMInfo();
            // Runs last so that the logs and the monitor record above still see the cart contents.
            ResetSaleInfo();
        }

        /// <summary>
        /// Returns the screen and Master to an empty sale. Stored details for Master.saleid are
        /// deleted, and the in-memory list and cart panels are cleared, before totals are
        /// recomputed.
        /// </summary>
        private void ResetSaleInfo()
        {
            Log4NetService.NotesToFile("清空购物车");
            ReturnBtVisisber = Visibility.Collapsed;
            detailBusiness.deltdetails(Master.saleid);
            detailList.Clear();
            Program.main.detailLisboxctl.SCartSvSPanel.Children.Clear();
            // When a deputy screen exists but its flag is off, the flag is switched on in both
            // parameter objects instead of clearing that screen on this call.
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.SCartSvSPanel.Children.Clear();
            }
            else if (Program.DepScreen != null)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
            }
            CurrProdImgUrl = "";
            WholeSalesClerk = null;
            MemberInfo = null;
            WholeSalesClerk = null;
            // Called after the list is cleared and the member removed, so totals come back as zero
            // and payment rows are recalculated for an empty bill.
            CalulateMasterTotal();
            Master.cashid = "";
            Master.cashname = "";
            Master.cashcode = "";

            Master.vipno = "";
            Master.vipid = "";
            Master.vipname = "";
            Master.RemoveZero = 0;

            AccuWeight = 0;
            PFSellMaster = null;
            ShopAllotMaster = null;
            BaseFocus();
            // A wholesale bill is turned back into a retail bill, and the database row is updated
            // to billflag 0 to match.
            if (EnumTradeType == tradetype.批发单)
            {
                Master.billflag = 0;
                EnumTradeType = tradetype.零售单;
                DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, 0);
            }

            operTakeBill = false;
        }
        public void SaleDetailIsSelectNo()
        {
            // Clears the selection flag on every selected line so that no line stays highlighted.
            foreach (var item in detailList.Where(a => a.IsSelected == true))
            {
                item.IsSelected = false;
            }
        }
        /// <summary>
        /// 下一页点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void DownPagecommand(object obj)
        {
            ReturnBtVisisber = Visibility.Collapsed;
            // Pages the main cart list, then mirrors the move on the deputy screen when it is
            // shown.
            Program.main.detailLisboxctl.DownPage();
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.DownPage();
            }
            else if (Program.DepScreen != null)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
            }
            BaseFocus();
        }
        /// <summary>
        /// 上一页点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void UpPagecommand(object obj)
        {
            ReturnBtVisisber = Visibility.Collapsed;
            // Mirror of the next-page handler, moving one page back on both screens.
            Program.main.detailLisboxctl.UpPage();
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.UpPage();
            }
            else if (Program.DepScreen != null)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
            }
            BaseFocus();
        }

        /// <summary>
        /// Chooses the cart image and which of hold-bill (GD) or recall-bill (QD) is offered.
        /// </summary>
        private void ShoppingCartImgChange()
        {
            // A non-empty cart always offers hold-bill; image "3" is used only for SystemStyle
            // "5".
            if (detailList.Count() > 0)
            {
                if (Program.SystemStyle == "5")
                {
                    ShoppingCartImg = "3";
                }
                else
                {
                    ShoppingCartImg = "2";
                }
                GDbtVisibility = Visibility.Visible;
                QDbtVisibility = Visibility.Collapsed;
                OverPayInfoVisibility = Visibility.Collapsed;
            }
            else
            {
                ShoppingCartImg = "1";
                // An empty cart queries the held-bill count, and recall is offered only when at
                // least one held bill exists.
                GDCount = masterDB.GetGDCount();
                if (GDCount > 0)//如果存在挂单，则"取单"有效
                {
                    GDbtVisibility = Visibility.Collapsed;
                    QDbtVisibility = Visibility.Visible;
                }
                else//如果不存在挂单，则"挂单"有效
                {
                    GDbtVisibility = Visibility.Visible;
                    QDbtVisibility = Visibility.Collapsed;
                }
            }
            // Gift and return transactions hide both buttons, whatever the cart content.
            if (EnumTradeType == tradetype.礼品交易 || EnumTradeType == tradetype.退单)
            {//礼品和退单，不可挂单和取单。2021-12-30
                GDbtVisibility = Visibility.Collapsed;
                QDbtVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示收银机显示屏--销售明细
        /// </summary>
        /// <param name="Model">显示的明细</param>
        public void DisplaySaleDetail(t_sale_detail_Model Model)
        {
            // DisplayProdShow "0" shows the line's unit price and "2" shows the bill's amount due;
            // any other value shows the line amount.
            if (CommBusiness.sysCashBoxScreenParam.DisplayProdShow == "0")
            {
                displayBusiness.DisplayHandle(Model.rrprice.ToString(), DisplayInfoType.小票单价);
            }
            else if (CommBusiness.sysCashBoxScreenParam.DisplayProdShow == "2")
            {
                displayBusiness.DisplayHandle(Master.Showamt.ToString(), DisplayInfoType.应收金额);
            }
            else
            {
                displayBusiness.DisplayHandle(Model.rramt.ToString(), DisplayInfoType.小票金额);
            }
        }
        /// <summary>
        /// 计算收银主表
        /// </summary>
        public void CalulateMasterTotal()
        {
            // Button state is refreshed first from the current line count; it does not depend on
            // the totals computed below.
            ShoppingCartImgChange();
            decimal Todetailcount = 0;
            decimal TotalRetailprice = 0;
            decimal tocalsc = 0;
            decimal TotalQty = 0;
            foreach (var item in detailList)
            {
                // TotalDetailCount sums raw quantities. TotalItemCount counts a line priced by
                // goods price, member price 1 or 2, or combination price as 1, and adds the
                // quantity for any other price type. Example: a goods-priced line with qty 3 plus
                // another line with qty 0.5 gives 3.5 and 1.5.
                Todetailcount += item.qty;
                TotalRetailprice += item.sellamt;
                tocalsc += item.rramt;
                if (item.pricetype != (int)TrdPriceType.商品价格 &&
                    item.pricetype != (int)TrdPriceType.会员价1 &&
                    item.pricetype != (int)TrdPriceType.会员价2 &&
                    item.pricetype != (int)TrdPriceType.组合价格)
                {
                    TotalQty += item.qty;
                }
                else
                {
                    TotalQty++;
                }
            }
            TotalDetailCount = Todetailcount;
            TotalItemCount = TotalQty;
            if (Master != null)
            {
                Master.retailamt = TotalRetailprice;
                Master.amt = tocalsc;
                // If MasterCalc succeeds, Master and SalePaywaylist are replaced by the objects in
                // ArrayData[0] and [1]; if it fails, both keep their previous values.
                BusunessResult MasterFinanceHandle = payBusiness.MasterCalc(Master, SalePaywaylist);
                if (MasterFinanceHandle.Success)
                {
                    Master = (t_sale_master_Model)MasterFinanceHandle.ArrayData[0];
                    SalePaywaylist = (ObservableCollection<t_sale_payway_Model>)MasterFinanceHandle.ArrayData[1];
                }
                // For any amount handling mode other than "0", rounding is taken as the sum of the
                // per-line roundamt values and is also recorded as detail-based rounding.
                if (Program.systemParam.AmountHandleType != "0")
                {
                    Master.roundamt = detailList.Sum(c => c.roundamt);
                    Master.roundamtbydetail = Master.roundamt;
                }

            }
            // A negative amount due switches the pay button to style "2".
            if (Master.Showamt < 0)
            {
                PayButtonStyle = "2";
            }
            else
            {
                PayButtonStyle = "1";
            }
            if (detailList != null)
            {
                // If no line has a presentflag other than 2, the bill is flagged as a return bill;
                // an empty list also matches this test.
                if (detailList.FirstOrDefault(c => c.presentflag != 2) == null)
                {
                    Master.billflag = (int)BillType.退货单;
                }
                else
                {
                    Master.billflag = 0;
                }
            }
        }

        /// <summary>
        /// 条码框回车事件
        /// </summary>
        /// <param name="parameter"></param>
        private void NGBarChangecommand(object parameter)
        {
            // Only asks the page control to refresh; the barcode itself is not read here.
            Program.main.Pagecontrol.RefreshControl();
        }

        /// <summary>
        /// 刷新收银主单
        /// </summary>
        /// <param name="Registerbillno">为空时重新生成单据，否则重置当前单据</param>
        public void Refreshmaster(string Registerbillno = null)
        {
            // Only whether the argument is blank matters. Blank creates a new bill from masterDB;
            // anything else resets the current Master in place.
            if (string.IsNullOrWhiteSpace(Registerbillno))
            {
                Master = new t_sale_master_Model();
                Master = masterDB.RefreshMaster("");
                // If no bill number can be obtained, the user is told to log in again and Master
                // is left as returned.
                if (Master == null || string.IsNullOrWhiteSpace(Master.billno))
                {
                    string msg = "销售单号异常，请退出软件重新登录\r\n若问题再现，请联系软件销售公司";
                    CMessageBox.Show(msg, CMessageBoxButton.OK);
                    Log4NetService.NotesToFile(msg);
                    return;
                }
            }
            else
            {
                // Resets status, upload flags, money fields and bill type, then re-stamps cashier
                // and machine number from the current user and clears member data.
                Master.status = 0;
                Master.upflag = 0;
                Master.makedataflag = 0;
                Master.saletype = 1;
                Master.change = 0;
                Master.payment = 0;
                Master.amt = 0;
                Master.discountamt = 0;
                Master.retailamt = 0;
                Master.roundamt = 0;
                Master.billflag = 0;
                // A null userid leaves both cashid and cashcode empty instead of reading the
                // user's code.
                Master.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
                Master.cashcode = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.code.ToString();
                Master.cashname = CommBusiness.systemParam.SysUserModel.name;
                Master.machno = CommBusiness.GetMachNo();
                Master.vipid = "";
                Master.vipno = "";
                Master.vipname = "";
            }
        }
        #endregion

        #region///商品动作处理

        /// <summary>
        /// 扫码器扫描商品条码
        /// </summary>
        /// <param name="obj"></param>
        public void ActProductScanCode(object obj)
        {
            // A direct cast, so a non-detail argument throws; a null argument simply returns.
            t_sale_detail_Model m = (t_sale_detail_Model)obj;
            if (m == null)
            {
                return;
            }
            AddDetailModel(m);
        }

        #endregion

        #region///称重逻辑

        /// <summary>
        /// Weighing path used in the second communication mode. It reuses a given detail line or
        /// builds one from the product, then fills qty from the scale. It returns null when the
        /// user cancels a dialog.
        /// </summary>
        private t_sale_detail_Model ComModeTwoStartGetWeigth(t_bi_product_Model tProduct, bool isFirstProduct, t_sale_detail_Model TmpSelDetailMode)
        {
            t_sale_detail_Model productDetailModel = null;
            if (TmpSelDetailMode != null)
            {
                productDetailModel = TmpSelDetailMode;
            }
            else
            {
                productDetailModel = detailBusiness.ProductModelChangeDetail(tProduct);
            }
            // Manual mode initialises the device without checking the result and always opens the
            // weight dialog.
            if (Program.sysElecParam.WeightAuto == "手动")
            {
                electronicBusiness.DllInitElecDev();
                if (isFirstProduct)
                {
                    // On the first product of a sale the accumulated weight is reset in both
                    // copies.
                    AccuWeight = 0;
                    CommBusiness.CommAccuWeight = 0;
                }

                GetProdWeight GetProdWindow = new GetProdWeight(tProduct, CurrWeightData, Master.Showamt, productDetailModel);
                bool? result = GetProdWindow.ShowDialog();
                if (result == true)
                {

                    GetProdWeightViewModel gVm = (GetProdWeightViewModel)GetProdWindow.DataContext;
                    //计算差值
                    productDetailModel.qty = gVm.CurrWeightData.ProductsStableWeight - AccuWeight;
                    return productDetailModel;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (isFirstProduct)
                {
                    AccuWeight = 0;
                    CommBusiness.CommAccuWeight = 0;
                }
                bool IsSucScale = true;
                int RefValue = 1;
                // StartLastWeight is set to 10000 first, so the loop succeeds only after it
                // changes to a value below 9999 while bGetStableWeight is true. The loop checks up
                // to 10 times, 60 ms apart (about 600 ms).
                StartLastWeight = 10000;
                //取稳定重量
                for (int i = 0; i < 10; i++)
                {
                    if (bGetStableWeight && StartLastWeight < 9999)
                    {
                        IsSucScale = false;
                        RefValue = 0;
                        Log4NetService.NotesToFile("第" + (i + 1).ToString() + "次获取到上屏重量：" + StartLastWeight.ToString() + "；状态：" + RefValue.ToString());
                        break;
                    }
                    Thread.Sleep(60);
                }
                // A stable weight is used directly only if it is above the accumulated weight;
                // otherwise the countdown window decides.
                if (IsSucScale == false && (StartLastWeight - AccuWeight > 0))
                {
                    productDetailModel.qty = StartLastWeight;
                    // In accumulate mode qty is the increase and AccuWeight moves up. Example:
                    // AccuWeight 0.5 and stable 1.2 give qty 0.7, and AccuWeight becomes 1.2;
                    // without accumulation qty is 1.2 and AccuWeight stays 0.5.
                    if (Program.sysElecParam.WeightAdd == "1")
                    {
                        productDetailModel.qty = StartLastWeight - AccuWeight;
                        AccuWeight = StartLastWeight;
                        CommBusiness.CommAccuWeight = AccuWeight;
                    }
                    return productDetailModel;
                }
                else
                {
                    WeightCountDown weightWindow = new WeightCountDown(tProduct, CurrWeightData);
                    bool? result1 = weightWindow.ShowDialog();
                    if (result1 == true)
                    {
                        WeightCountDownViewModel wVm = (WeightCountDownViewModel)weightWindow.DataContext;
                        // After the countdown the weight is read from
                        // CommBusiness.GlobalCurrWeight, not from the window's view model.
                        productDetailModel.qty = CommBusiness.GlobalCurrWeight;

                        if (Program.sysElecParam.WeightAdd == "1")
                        {
                            productDetailModel.qty = CommBusiness.GlobalCurrWeight - AccuWeight;
                            AccuWeight = CommBusiness.GlobalCurrWeight;
                            CommBusiness.CommAccuWeight = AccuWeight;
                        }
                        return productDetailModel;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Main weighing path. If InitElecDev fails it returns null at once; otherwise it works
        /// like the mode-two path but reads the scale itself.
        /// </summary>
        private Models.DBModels.t_sale_detail_Model StartGetWeigth(t_bi_product_Model tProduct, bool isFirstProduct, t_sale_detail_Model TmpSelDetailMode)
        {
            if (electronicBusiness.InitElecDev())
            {
                if (isFirstProduct)
                {
                    AccuWeight = 0;
                    CommBusiness.CommAccuWeight = 0;
                }
                Models.DBModels.t_sale_detail_Model productDetailModel = null;
                if (TmpSelDetailMode != null)
                {
                    productDetailModel = TmpSelDetailMode;
                }
                else
                {
                    productDetailModel = detailBusiness.ProductModelChangeDetail(tProduct);
                }
                if (Program.sysElecParam.WeightAuto == "手动")
                {
                    // Manual mode: qty is the dialog's stable weight minus AccuWeight, and
                    // AccuWeight is left unchanged.
                    GetProdWeight GetProdWindow = new GetProdWeight(tProduct, CurrWeightData, Master.Showamt, productDetailModel);
                    bool? result = GetProdWindow.ShowDialog();
                    if (result == true)
                    {

                        GetProdWeightViewModel gVm = (GetProdWeightViewModel)GetProdWindow.DataContext;
                        //计算差值
                        productDetailModel.qty = gVm.CurrWeightData.ProductsStableWeight - AccuWeight;
                        return productDetailModel;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    if (isFirstProduct)
                    {
                        AccuWeight = 0;
                        CommBusiness.CommAccuWeight = 0;
                    }
                    bool IsSucScale = true;
                    int RefSleep = 1;
                    // Seeding 10000 means the first reading matches only if it equals 10000, so
                    // stability normally needs two equal consecutive readings. Example: readings
                    // 0.80, 0.82, 0.82 stop on the third, at 0.82.
                    StartLastWeight = 10000;
                    StartWeightVal = 0;
                    //取稳定重量
                    for (int i = 0; i < 3; i++)
                    {
                        // ElecInitDLL "1" reads through the DLL; any other value reads the
                        // IO-collected global weight.
                        if (Program.sysElecParam.ElecInitDLL == "1")
                        {
                            StartWeightVal = electronicBusiness.ElecGetWeightDll().ProductsWeight;
                        }
                        else
                        {//IO
                            StartWeightVal = electronicBusiness.getGlobalCurrWeight();
                        }
                        if (StartWeightVal == StartLastWeight)
                        {
                            IsSucScale = false;
                            RefSleep = 0;
                            Log4NetService.NotesToFile("第" + (i + 1).ToString() + "次获取到上屏重量：" + StartWeightVal.ToString() + "；状态：" + RefSleep.ToString());
                            break;
                        }
                        else
                        {
                            StartLastWeight = StartWeightVal;
                            Log4NetService.NotesToFile("第" + (i + 1).ToString() + "次打开称重窗体前判断，重量：" + StartWeightVal.ToString() + "；状态：" + RefSleep.ToString());
                            // Waits 140 ms between readings, so with three readings the check
                            // gives up after about 280 ms of waiting.
                            Thread.Sleep(140);
                        }
                    }
                    // Requires a stable reading that exceeds the accumulated weight; a zero or
                    // unchanged total falls through to the countdown window.
                    if (IsSucScale == false && (StartWeightVal - AccuWeight > 0))
                    {
                        //收银主屏取到稳定重量
                        productDetailModel.qty = StartWeightVal;
                        // In accumulate mode only the added weight is booked and AccuWeight
                        // advances to the new total, as in the mode-two path.
                        if (Program.sysElecParam.WeightAdd == "1")
                        {
                            productDetailModel.qty = StartWeightVal - AccuWeight;
                            AccuWeight = StartWeightVal;
                            CommBusiness.CommAccuWeight = AccuWeight;
                        }
                        return productDetailModel;
                    }
                    else
                    {
                        Log4NetService.NotesToFile("准备打开倒计时窗体");
                        WeightCountDown weightWindow = new WeightCountDown(tProduct, CurrWeightData);
                        bool? result1 = weightWindow.ShowDialog();
                        if (result1 == true)
                        {
                            WeightCountDownViewModel wVm = (WeightCountDownViewModel)weightWindow.DataContext;
                            // The countdown result is taken from CommBusiness.GlobalCurrWeight and
                            // adjusted by AccuWeight in accumulate mode.
                            productDetailModel.qty = CommBusiness.GlobalCurrWeight;

                            if (Program.sysElecParam.WeightAdd == "1")
                            {
                                productDetailModel.qty = CommBusiness.GlobalCurrWeight - AccuWeight;
                                AccuWeight = CommBusiness.GlobalCurrWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            Log4NetService.NotesToFile("已取到倒计时窗体重量：" + productDetailModel.qty.ToString());
                            return productDetailModel;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Maps a digit count to its power of ten: 0 gives 1, 2 gives 100, 4 gives 10000. Any other
        /// value, including negatives or 5 and above, gives 1.
        /// </summary>
        private int RetBitsNum(int iDigitBits)
        {
            int i = 1;
            switch (iDigitBits)
            {
                case 0:
                    i = 1;
                    break;
                case 1:
                    i = 10;
                    break;
                case 2:
                    i = 100;
                    break;
                case 3:
                    i = 1000;
                    break;
                case 4:
                    i = 10000;
                    break;
                default:
                    i = 1;
                    break;
            }
            return i;
        }

        #endregion
    }
}
