/*
 * Runs checkout for the current sale on the main screen. It first checks permission and, in two
 * table-number modes, gets a table number. It then refuses barred payment types and checks the
 * sales clerk, builds a working list of sale lines with rounding prices and promotional gifts
 * applied, and recomputes the bill totals. When configured, a background stock check can cancel
 * the payment. The PayType switch then opens the matching payment dialog or service; on success it
 * saves, shows received amount, change or card balance, logs, prints and refreshes. The view
 * model's Master, detailList, SalePaywaylist and MemberInfo are read and replaced along the way.
 */
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models;
using Models.DBModels;
using Models.ReportCTModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using TelriVo.UI;
using TelriVo.CommControls;
using System.Xaml;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Timers;
using System.ComponentModel;
using Lierda.WPFHelper;

namespace TelriVo.ViewModels
{
    /// <summary>
    ///  主界面
    /// </summary>
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// 付款
        /// </summary>
        /// <param name="PayType">1：微信　２：支付宝 3：现金</param>
        public void ZMPay(int PayType, string PayCode = null)
        {
            #region 权限认证
            // With no PAYMENT permission the method returns here before anything is changed, and
            // it shows no message of its own.
            PermissionResult pr = CommViewModel.CheckPermission(EnumPermission.PAYMENT);
            if (!pr.permission)
            {
                return;
            }
            #endregion 权限认证

            // A table number is collected only when MakeTableNoMode is exactly one of these two
            // values; any other setting skips the table step and its checks entirely.
            if (CommBusiness.systemParam.MakeTableNoMode == "手动输入" || CommBusiness.systemParam.MakeTableNoMode == "自动生成")
            {
                if (CommBusiness.systemParam.MakeTableNoMode == "自动生成")
                {
                    // In automatic mode the number comes from GetMaxTableNo for the store sid and
                    // the current date, stored as text, so it still passes through the blank and
                    // length checks below.
                    int maxTableNo = ComBusinessLayer.BaseBusiness.MasterDBBusiness.GetMaxTableNo(Program.systemParam.sid, DateTime.Now);
                    Master.tableno = maxTableNo.ToString();
                }
                else
                {
                    string tableno = "";
                    // In manual mode the InputDataValue dialog (mode 7) is opened; if it is not
                    // confirmed, Master.tableno keeps its earlier value, which may already be
                    // non-blank and let checkout continue.
                    InputDataValue input = new InputDataValue(7);
                    bool? rtn = input.ShowDialog();
                    if (rtn.GetValueOrDefault() == true)
                    {
                        InputDataValueViewModel datacontext = (InputDataValueViewModel)input.DataContext;
                        tableno = datacontext.CurrShowValue.ToString();
                        Master.tableno = tableno;
                    }
                }

                // The table number must be non-blank and at most 6 characters: "123456" passes,
                // while "1234567" shows the length message and ends the payment.
                if (string.IsNullOrWhiteSpace(Master.tableno))
                {
                    CommControls.CMessageBox.CMessageBox.Show("您还未输入桌台号！");
                    return;
                }
                else
                {
                    if (Master.tableno.Length > 6)
                    {
                        CommControls.CMessageBox.CMessageBox.Show("桌台号不能超过6位！");
                        return;
                    }
                }
            }

            //隐藏小键盘界面
            lmShowKbPopup = false;
            // The on-screen keypad popup is hidden before any payment dialog opens.
            ShowKbPopup = false;

            // This is a reference to the on-screen detailList, not a copy; only the rounding step
            // below swaps it for a deep clone, so the rrprice edits there never reach the
            // displayed lines.
            ObservableCollection<t_sale_detail_Model> payDetailList = this.detailList;

            Log4NetService.NotesToFile("进入ZMmainViewModel.ZMPay");

            // RefreshBillNo runs before the channel, clerk and stock checks, so the bill number is
            // refreshed even when one of them then stops the payment.
            RefreshBillNo();

            // With IsOnlinePayway set to "1", PayType 1 is refused here and the cashier is told to
            // choose Alipay or switch to scan mode.
            if (Program.systemParam.IsOnlinePayway == "1" && PayType == 1)
            {
                CommControls.CMessageBox.CMessageBox.Show("微信已关闭二维码支付通道,请选择“支付宝支付”，或者设置为“扫码支付”");
                return;
            }

            //退货不能使用微信和支付宝付款
            if (PayType != 3)
            {
                // Because && binds tighter than ||, any PayType other than 3 is refused either
                // when the trade is an exchange with a negative amount, or whenever PayButtonStyle
                // is "2", whatever the trade type.
                if (this.EnumTradeType == tradetype.换货 && Master.amt < 0 || this.PayButtonStyle == "2")
                {
                    CommControls.CMessageBox.CMessageBox.Show(Constants.RefundModelWechatWarning);
                    return;
                }
            }

            //检查当前销售员
            if (!CheckSalesClerk())
            {
                // Checkout stops when CheckSalesClerk returns false.
                return;
            }

            //凑数处理
            if (CommBusiness.systemParam.AmountHandleType == "1") //凑数处理
            {
                // With AmountHandleType "1", the list is cloned only if at least one line has a
                // non-zero roundamt; otherwise the shared list is used unchanged.
                if (payDetailList.Where(c => c.roundamt != 0).Count() > 0)
                {
                    //克隆一份
                    payDetailList = payDetailList.DeepClone();
                    foreach (t_sale_detail_Model detail in payDetailList)
                    {
                        if (detail.roundamt != 0)
                        {
                            // For rounded lines the unit price is rebuilt from the line amount, to
                            // 6 decimals; for example rramt 10.00 and qty 3 give rrprice 3.333333.
                            detail.rrprice = Math.Round(detail.rramt / detail.qty, 6);
                        }
                    }
                }
            }

            // The list returned by GetPresent replaces the working list; from here on it is what
            // gets totalled, stock-checked, saved and printed.
            payDetailList = PromotionService.GetPresent(this.MemberInfo, payDetailList);

            this.AccuWeight = 0;
            //更新Master
            t_sale_master_Model master = masterDB.RefreshMasterAmount(Master, payDetailList.ToList());
            // RefreshMasterAmount totals the bill from the working lines into the local master,
            // and RefreshHandleAmount then applies the payway entries already in SalePaywaylist;
            // this local master is what the payment dialogs receive.
            masterDB.RefreshHandleAmount(master, SalePaywaylist);

            // The log line records bill number, pay type, bill amount, line count and the sum of
            // rramt, so a gap between master.amt and the line total can be traced afterwards.
            Log4NetService.NotesToFile(
                master.billno
                + "进入结账" + PayType
                + ",账单金额=" + master.amt
                + ",明细商品记录" + payDetailList.Count()
                + "条,明细总金额" + payDetailList.Sum(c => c.rramt)
                );

            //库存检查
            if (CommBusiness.systemParam.OverStockPerSale != "1" && CommBusiness.systemParam.IsOnline && Master.billflag != (int)BillType.退货单)
            {
                // The check runs only when OverStockPerSale is not "1", the system is online and
                // the bill is not a return bill. The result is reset first because the wait loop
                // below treats null as "not finished", and a result left from an earlier checkout
                // would end the wait at once.
                overStockBusunessResult = null;
                LoadingWait waitingOver = new LoadingWait("库存检测中，请耐心等待......", false, true, ZMLoadingWaitAnimationShow.show);
                // The DoWork handler runs on the LoadingWait worker with a List built from the
                // working lines; this method learns that the check has finished only when
                // overStockBusunessResult turns non-null.
                waitingOver.BWAsyn.DoWork += new DoWorkEventHandler(overStockLoading_BWAsyn_DoWork);
                waitingOver.RunBWAsyn(payDetailList.ToList());

                //检查超时
                TimeOutService serviceOut = new TimeOutService(1);
                // The thread spins until the TimeOutService(1) period ends or a result appears; a
                // result that arrives within that time means the waiting dialog is never shown.
                while (!serviceOut.isTimeOut())
                {
                    if (overStockBusunessResult != null)
                    {
                        break;
                    }
                }


                if (overStockBusunessResult == null)
                {
                    // Only if no result has arrived is the waiting dialog shown modally; an
                    // explicit false ends the payment, while true or null carries on.
                    bool? rcOver = waitingOver.ShowDialog();
                    if (rcOver == false)
                    {
                        return;
                    }
                }

                // When the result is still null after the dialog, the stock evaluation is skipped
                // and payment continues.
                if (overStockBusunessResult != null)
                {
                    //CBR CanSaleProduct 判断商品是否可销售
                    BusunessResult br = DBBusiness.StockBusiness.CanSaleProduct(overStockBusunessResult);

                    List<NegativeStockModel> negativeStockModelList = new List<NegativeStockModel>();
                    negativeStockModelList = br.Data as List<NegativeStockModel>;
                    // On success with flagged lines, the dialog opens in mode 2 and payment
                    // continues only if it returns true; on failure it opens in mode 1 and payment
                    // always stops.
                    if (br.Success)
                    {
                        if (negativeStockModelList.Count() > 0)
                        {
                            NegativeStockShow ns = new NegativeStockShow(negativeStockModelList.ToObservableCollection(), 2);
                            bool? rcNs = ns.ShowDialog();
                            if (rcNs.GetValueOrDefault() == false)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        NegativeStockShow ns = new NegativeStockShow(negativeStockModelList.ToObservableCollection(), 1);
                        ns.ShowDialog();
                        return;
                    }
                }

            }

            // PayType 1, 2 and 3 follow the parameter doc; 4, 5 and 9 are also handled, and any
            // other value skips straight to the screen reset after the switch.
            switch (PayType)
            {
                case 1: //微信支付
                    #region 微信支付
                    // While GlobalTestGetMoney is set, this branch, the Alipay branch and case 9
                    // refuse to take money; the cash, 4 and 5 branches have no such check.
                    if (CommBusiness.GlobalTestGetMoney)
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.GlobalTestGetMoneyWarning);
                        return;
                    }
                    // Emptiness is judged on the on-screen detailList, not on the working list
                    // that GetPresent returned.
                    if (detailList.Count() > 0)
                    {
                        // "0" opens the OnlinePay dialog and "1" opens EWMOnlinePay; any other
                        // IsOnlinePayway value does nothing in this branch.
                        if (Program.systemParam.IsOnlinePayway == "0")//支付方式0扫描1直接支付
                        {
                            OnlinePay onlinepay = new OnlinePay(master, payDetailList, SalePaywaylist, "微信支付");
                            bool? rtn = onlinepay.ShowDialog();
                            if (rtn.GetValueOrDefault() == true)
                            {
                                // On confirmation, the dialog's master and payway list replace the
                                // local ones before ClearRemoveZeroPay and SavePayInfo, so what is
                                // saved includes the payment the dialog added.
                                OnlinePayViewModels dataContext = (OnlinePayViewModels)onlinepay.DataContext;
                                master = dataContext.Master;
                                SalePaywaylist = dataContext.salePaywaylist;
                                ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                                payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                                // Received amount and change are read from this.Master, not from
                                // the master the dialog returned.
                                ReceivablesAmt = this.Master.amt;
                                GiveChangeAmt = this.Master.change;
                                OverPayInfoVisibility = Visibility.Visible;
                                ZLvisible = Visibility.Visible;
                                if (this.MemberInfo != null)
                                {
                                    // The card balance is shown only for a member with a payway
                                    // entry of code "02"; with non-zero change the change panel
                                    // wins, e.g. change 0 hides change and shows balance.
                                    if (dataContext.salePaywaylist.Where(a => a.paycode == "02").FirstOrDefault() != null)
                                    {
                                        VipCardBalance = this.MemberInfo.nowmoney;
                                        if (GiveChangeAmt != 0)
                                        {
                                            ZLvisible = Visibility.Visible;
                                            visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            ZLvisible = Visibility.Collapsed;
                                            visibleVipCardBalance = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }
                                // Logging, printing and SettlementRefresh come after the save;
                                // printing uses the dialog's master, lines and payways.
                                Sendlog();
                                Print(dataContext.Master, dataContext.DetailList, dataContext.salePaywaylist);
                                SettlementRefresh();
                            }
                        }
                        else if (Program.systemParam.IsOnlinePayway == "1")
                        {
                            // The EWMOnlinePay path repeats the OnlinePay flow, reading its
                            // results from EWMOnlinePayVeiwModel instead.
                            EWMOnlinePay onlinepay = new EWMOnlinePay(master, payDetailList, SalePaywaylist, "微信支付");
                            bool? rtn = onlinepay.ShowDialog();
                            if (rtn.GetValueOrDefault() == true)
                            {
                                EWMOnlinePayVeiwModel dataContext = (EWMOnlinePayVeiwModel)onlinepay.DataContext;
                                master = dataContext.Master;
                                SalePaywaylist = dataContext.salePaywaylist;
                                ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                                payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                                ReceivablesAmt = this.Master.amt;
                                GiveChangeAmt = this.Master.change;
                                OverPayInfoVisibility = Visibility.Visible;
                                ZLvisible = Visibility.Visible;
                                if (this.MemberInfo != null)
                                {
                                    if (dataContext.salePaywaylist.Where(a => a.paycode == "02").FirstOrDefault() != null)
                                    {
                                        VipCardBalance = this.MemberInfo.nowmoney;
                                        if (GiveChangeAmt != 0)
                                        {
                                            ZLvisible = Visibility.Visible;
                                            visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            ZLvisible = Visibility.Collapsed;
                                            visibleVipCardBalance = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }
                                Sendlog();
                                Print(dataContext.Master, dataContext.DetailList, dataContext.salePaywaylist);
                                SettlementRefresh();
                            }
                        }
                    }
                    else
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.SelectProductFirst);
                    }
                    #endregion 微信支付
                    break;
                case 2: //支付宝支付
                    #region 支付宝支付
                    if (CommBusiness.GlobalTestGetMoney)
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.GlobalTestGetMoneyWarning);
                        return;
                    }
                    if (detailList.Count() > 0)
                    {
                        if (Program.systemParam.IsOnlinePayway == "0")//支付方式0扫描1直接支付
                        {
                            // Alipay uses the same dialogs and result handling as the WeChat
                            // branch, labelled "支付宝支付".
                            OnlinePay onlinepay = new OnlinePay(master, payDetailList, SalePaywaylist, "支付宝支付");
                            bool? rtn = onlinepay.ShowDialog();
                            if (rtn.GetValueOrDefault() == true)
                            {
                                OnlinePayViewModels dataContext = (OnlinePayViewModels)onlinepay.DataContext;
                                master = dataContext.Master;
                                SalePaywaylist = dataContext.salePaywaylist;
                                ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                                payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                                ReceivablesAmt = this.Master.amt;
                                GiveChangeAmt = this.Master.change;
                                OverPayInfoVisibility = Visibility.Visible;
                                ZLvisible = Visibility.Visible;
                                if (this.MemberInfo != null)
                                {
                                    if (dataContext.salePaywaylist.Where(a => a.paycode == "02").FirstOrDefault() != null)
                                    {
                                        VipCardBalance = this.MemberInfo.nowmoney;
                                        if (GiveChangeAmt != 0)
                                        {
                                            ZLvisible = Visibility.Visible;
                                            visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            ZLvisible = Visibility.Collapsed;
                                            visibleVipCardBalance = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }
                                Sendlog();
                                Print(dataContext.Master, dataContext.DetailList, dataContext.salePaywaylist);
                                SettlementRefresh();
                            }
                        }
                        else if (Program.systemParam.IsOnlinePayway == "1")
                        {
                            // Same direct-payment flow as the WeChat EWMOnlinePay path, with the
                            // Alipay label.
                            EWMOnlinePay onlinepay = new EWMOnlinePay(master, payDetailList, SalePaywaylist, "支付宝支付");
                            bool? rtn = onlinepay.ShowDialog();
                            if (rtn.GetValueOrDefault() == true)
                            {
                                EWMOnlinePayVeiwModel dataContext = (EWMOnlinePayVeiwModel)onlinepay.DataContext;
                                master = dataContext.Master;
                                SalePaywaylist = dataContext.salePaywaylist;
                                ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                                payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                                ReceivablesAmt = this.Master.amt;
                                GiveChangeAmt = this.Master.change;
                                OverPayInfoVisibility = Visibility.Visible;
                                ZLvisible = Visibility.Visible;
                                if (this.MemberInfo != null)
                                {
                                    if (dataContext.salePaywaylist.Where(a => a.paycode == "02").FirstOrDefault() != null)
                                    {
                                        VipCardBalance = this.MemberInfo.nowmoney;
                                        if (GiveChangeAmt != 0)
                                        {
                                            ZLvisible = Visibility.Visible;
                                            visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            ZLvisible = Visibility.Collapsed;
                                            visibleVipCardBalance = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }

                                Sendlog();
                                Print(dataContext.Master, dataContext.DetailList, dataContext.salePaywaylist);
                                SettlementRefresh();
                            }
                        }
                    }
                    else
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.SelectProductFirst);
                    }
                    #endregion 支付宝支付
                    break;
                case 3: //现金支付
                    if (detailList.Count() > 0)
                    {
                        // isShowPayForm is "1" only while the cash dialog is open and is set back
                        // to "0" after it closes, whatever the outcome.
                        isShowPayForm = "1";
                        // The Pay dialog gets a deep clone of the lines, so edits made inside it
                        // do not touch the working list; it also gets PayButtonStyle, the payways
                        // and the member.
                        Pay pay = new Pay(master, payDetailList.DeepClone(), this.PayButtonStyle, SalePaywaylist, this.MemberInfo);
                        PayVeiwModel payContext = (PayVeiwModel)pay.DataContext;
                        payContext.TestGetMoneyVisible = TestGetMoneyVisible;
                        bool? rtn = pay.ShowDialog();
                        // Payment counts as done if the dialog returns true or if its view model
                        // set winDialogResult, so a finished payment still settles when the dialog
                        // closes another way.
                        if (rtn.GetValueOrDefault() == true || payContext.winDialogResult == true)
                        {
                            // After a refund-mode checkout, button styles, billflag and trade type
                            // are returned to normal sale, so the next bill starts as a sale.
                            if (this.ReturnBtColor == "2" || this.PayButtonStyle == "2")
                            {
                                ReturnBtColor = "0";
                                PayButtonStyle = "1";
                                if (Master != null)
                                {
                                    Master.billflag = 0;  //退货状态关闭 
                                }
                                EnumTradeType = tradetype.消费;
                            }

                            // Cash shows the total paid (payment), unlike the online branches,
                            // which show the bill amount.
                            ReceivablesAmt = payContext.Master.payment;
                            GiveChangeAmt = payContext.Master.change;

                            // A member picked inside the Pay dialog is adopted only if none was
                            // selected before it opened.
                            if (this.MemberInfo == null) { this.MemberInfo = payContext.Member; }
                            // 储卡信息 
                            OverPayInfoVisibility = Visibility.Visible;
                            ZLvisible = Visibility.Visible;
                            t_sale_payway_Model cardPay = payContext.SalePaywaylist.Where(a => a.paycode == "02").FirstOrDefault();
                            if (this.MemberInfo != null && cardPay != null)
                            {
                                // The balance comes from the "02" payway entry's vipnowmoney
                                // instead of MemberInfo.nowmoney.
                                VipCardBalance = cardPay.vipnowmoney;
                                if (GiveChangeAmt != 0)
                                {
                                    ZLvisible = Visibility.Visible;
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }
                                else
                                {
                                    ZLvisible = Visibility.Collapsed;
                                    visibleVipCardBalance = System.Windows.Visibility.Visible;
                                }
                            }
                            else
                            {
                                visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                            }

                            Sendlog();
                            // Printing uses the dialog's master, lines and payways, not the local
                            // copies passed in.
                            Print(payContext.Master, payContext.detailList, payContext.SalePaywaylist);
                            Log4NetService.NotesToFile(payContext.Master.billno + "结算完成，刷新界面");
                            SettlementRefresh();
                        }
                        isShowPayForm = "0";
                    }
                    else
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.SelectProductFirst);
                    }
                    break;
                case 9:
                    #region 即扫支付
                    if (CommBusiness.GlobalTestGetMoney)
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.GlobalTestGetMoneyWarning);
                        return;
                    }
                    string tradeno = "";
                    string payinfo = "";
                    if (detailList.Count() > 0)
                    {
                        // The face payment builds a fresh payway list and later assigns it to
                        // SalePaywaylist, so payway entries held before this branch are replaced,
                        // not kept.
                        ObservableCollection<t_sale_payway_Model> facePaywaylist = new ObservableCollection<t_sale_payway_Model>();
                        string machineNo = CommBusiness.GetMachNo();
                        SeviceLayer.InterfaceService.FSResult wxpayResult = new SeviceLayer.InterfaceService.FSResult();
                        bool openscreen = false;
                        if (Program.systemParam.StoreInfo.spid == 59)//阿里云 
                        { openscreen = false; }
                        else { openscreen = false; }

                        // The screen is put in mode 1 for the FaceSwipPay call and set to mode 2
                        // once the call returns, whether the payment succeeded or not.
                        NewScreenHelper.SetScreenMode(1);

                        // The amount goes in hundredths as text: Dueinamt 12.34 becomes "1234".
                        // The bill number, store details and machine number from GetMachNo go with
                        // it.
                        wxpayResult = FaceSwipService.FaceSwipPay(openscreen, Program.systemParam.StoreInfo.wxfacespappid,
                        Program.systemParam.StoreInfo.wxfacespno,
                        Program.systemParam.StoreInfo.wxfaceappid,
                        Program.systemParam.StoreInfo.wxfaceaccount,
                        Program.systemParam.StoreInfo.wxfacespappkey,
                        Program.systemParam.StoreInfo.code,
                        Program.systemParam.StoreInfo.name,
                        machineNo,
                        Master.billno,
                        Convert.ToInt32(Master.Dueinamt * 100).ToString());

                        NewScreenHelper.SetScreenMode(2);

                        // A null result ends the branch with no message.
                        if (wxpayResult != null)
                        {
                            tradeno = wxpayResult.orderno;
                            payinfo = wxpayResult.ErrorMsg;
                            if (wxpayResult.IsSUCCESS)
                            {
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.Success);
                                new WxFacePaySuccess(Master.Dueinamt.ToString("0.00")).ShowDialog();
                                // On success, payway "03" is filled with the full Dueinamt and the
                                // trade number, appended to the new list, and added to
                                // Master.payment before saving.
                                PaywayinfoModel payform = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03");
                                payform.payamt = Master.Dueinamt;
                                payform.wxtrade = tradeno;
                                payform.wxclientid = "";
                                facePaywaylist = payBusiness.InsertSalePaywayList(facePaywaylist, payform, Master.saleid, 0, 0);
                                Master.payment = Master.payment + Master.Dueinamt;
                                SalePaywaylist = facePaywaylist;
                                // The save and print use the local master and working lines, while
                                // the amounts above were written to this.Master.
                                payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                                Sendlog();
                                Print(master, payDetailList, SalePaywaylist);
                                SettlementRefresh();
                            }
                            else
                            {
                                // On failure the service's ErrorMsg is shown and nothing is saved.
                                CommControls.CMessageBox.CMessageBox.Show(payinfo);
                            }
                        }
                    }
                    else
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.SelectProductFirst);
                    }
                    #endregion 闪扫支付
                    break;
                case 4: //挂帐
                    #region 欠款
                    // Only runs when an amount is still due; with Dueinamt 0 or less the branch
                    // does nothing.
                    if (Master.Dueinamt > 0)
                    {
                        // OnlinePay opens with the "在线支付" label and the PayCode argument, which
                        // only this branch passes on.
                        OnlinePay onlinepay = new OnlinePay(master, payDetailList, SalePaywaylist, "在线支付", PayCode);
                        bool? rtn = onlinepay.ShowDialog();
                        if (rtn.GetValueOrDefault() == true)
                        {
                            OnlinePayViewModels dataContext = (OnlinePayViewModels)onlinepay.DataContext;
                            master = dataContext.Master;
                            SalePaywaylist = dataContext.salePaywaylist;
                            ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                            payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                            // Unlike the WeChat and Alipay branches, received amount and change
                            // come from the dialog's master here.
                            ReceivablesAmt = dataContext.Master.payment;
                            GiveChangeAmt = dataContext.Master.change;
                            OverPayInfoVisibility = Visibility.Visible;
                            ZLvisible = Visibility.Visible;
                            if (this.MemberInfo != null)
                            {
                                // The "02" check reads SalePaywaylist, which the line above has
                                // already replaced with the dialog's list.
                                if (this.SalePaywaylist.Where(a => a.paycode == "02").FirstOrDefault() != null)
                                {
                                    VipCardBalance = this.MemberInfo.nowmoney;
                                    if (GiveChangeAmt != 0)
                                    {
                                        ZLvisible = Visibility.Visible;
                                        visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        ZLvisible = Visibility.Collapsed;
                                        visibleVipCardBalance = System.Windows.Visibility.Visible;
                                    }
                                }
                                else
                                {
                                    visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else
                            {
                                visibleVipCardBalance = System.Windows.Visibility.Collapsed;
                            }
                            Sendlog();
                            Print(dataContext.Master, dataContext.DetailList, dataContext.salePaywaylist);
                            SettlementRefresh();
                        }
                    }
                    #endregion 欠款
                    break;
                case 5:
                    // The amount to charge to the card starts as the due amount GetDueinamt
                    // reports for the member-card payway. In a return trade every check below is
                    // skipped and the deduction runs straight away.
                    decimal totDueinamt = payBusiness.GetDueinamt(master, Constants.PAY_MEMBERCARD);
                    decimal overPay = totDueinamt;
                    if (EnumTradeType != tradetype.退货)
                    {
                        //第一步 判断储卡余额
                        if (MemberInfo.isvipmoney == 1 && MemberInfo.nowmoney <= 0)
                        {
                            CommControls.CMessageBox.CMessageBox.Show(Constants.MemberNowMoneyNotEnoughWarning);
                            return;
                        }
                        if (MemberInfo.nowmoney <= 0)
                        {
                            return;
                        }
                        //第二步 储卡是否有限制最低消费
                        decimal salelimitamount = memberBusiness.GetVIPSaleLimitAmount(MemberInfo, totDueinamt);
                        if (salelimitamount > 0)
                        {
                            if (overPay != salelimitamount)
                            {
                                CommControls.CMessageBox.CMessageBox.Show("储卡限制消费" + salelimitamount + "，不等于支付金额" + overPay + "，不能快速结算");
                                return;
                            }
                        }
                        else if (salelimitamount == -99999)
                        {
                            CommControls.CMessageBox.CMessageBox.Show("已限制最低消费[" + MemberInfo.salelimitamt + "]元才能使用储值卡付款！", 3, "请收取【现金】！");
                            return;
                        }
                        //第三步 支付金额是否可以最大极限小于储卡余额
                        if (overPay > totDueinamt)
                        {
                            overPay = totDueinamt;
                        }
                        //第四步 储卡与其他付款方式累加支付金额是否小于限制最低消费
                        if (CheckMemberSaleLimit(overPay) < 0)
                        {
                            return;
                        }
                        // The balance must cover the amount: balance 30 against 48 due shows the
                        // shortfall message and stops.
                        if (MemberInfo.nowmoney - overPay < 0)
                        {
                            CommControls.CMessageBox.CMessageBox.Show("储卡余额：" + MemberInfo.nowmoney + ",不足本次消费");
                            return;
                        }
                        //会员储值密码是否需要确认
                        if (Program.systemParam.VipPassword == "1" && MemberInfo.isvipmoney == 1 && !(string.IsNullOrWhiteSpace(MemberInfo.password)))
                        {
                            MemberInputPWD formPwsInput = new MemberInputPWD(MemberInfo.password);
                            bool? rst = formPwsInput.ShowDialog();
                            if (rst == false) { return; }
                        }
                    }

                    #region 储值会员模式
                    Log4NetService.NotesToFile("进入微会员扫码支付");
                    // Payway "02" must exist locally; if it is missing the payment stops before
                    // the balance is touched.
                    PaywayinfoModel vipCard = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("02");
                    if (vipCard == null)
                    {
                        CommControls.CMessageBox.CMessageBox.Show("储值卡币种丢失，请交换数据");
                        Log4NetService.NotesToFile("储值卡币种丢失，请交换数据");
                        return;
                    }
                    // The balance is lowered locally before MemberPay so the new balance can be
                    // sent with it; on failure the amount is added back so MemberInfo matches
                    // again.
                    MemberInfo.nowmoney = MemberInfo.nowmoney - overPay;
                    vipCard.vipid = MemberInfo.vipid;
                    vipCard.vipno = MemberInfo.vipno;
                    vipCard.vipname = MemberInfo.vipname;
                    vipCard.vipnowmoney = MemberInfo.nowmoney;
                    vipCard.viptypeid = MemberInfo.typeid;
                    // MemberPay receives the member, payway, amount, new balance and bill number.
                    BusunessResult br = memberBusiness.MemberPay(vipCard.vipid, vipCard.vipno, vipCard.payid, vipCard.name, overPay, MemberInfo.nowmoney, master.billno, 1);
                    if (br.Success == false)
                    {
                        MemberInfo.nowmoney = MemberInfo.nowmoney + overPay;
                        CommControls.CMessageBox.CMessageBox.Show(br.Message);
                        return;
                    }
                    // Only after MemberPay succeeds is a card payment entry of overPay added,
                    // master.payment raised and the bill saved.
                    SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, vipCard, Master.saleid, 0, overPay);
                    master.payment = master.payment + overPay;
                    ClearRemoveZeroPay(master, Constants.PAY_WECHAT);
                    payBusiness.SavePayInfo(master, payDetailList, SalePaywaylist);
                    // Card payment never gives change, so the change panel is hidden and the new
                    // balance is shown.
                    ReceivablesAmt = overPay;
                    GiveChangeAmt = 0;
                    OverPayInfoVisibility = Visibility.Visible;
                    ZLvisible = Visibility.Collapsed;
                    VipCardBalance = MemberInfo.nowmoney;
                    visibleVipCardBalance = System.Windows.Visibility.Visible;
                    Sendlog();
                    Print(master, payDetailList, SalePaywaylist);
                    SettlementRefresh();
                    #endregion 储值会员模式
                    break;
            }
            // These resets run after every case, including cancelled dialogs, but not after the
            // earlier returns in the method.
            ReturnBtVisisber = Visibility.Collapsed;
            CurrProdImgUrl = "";
            BaseFocus();
            LongShowKeyboard();
            if (visibleVipCardBalance == Visibility.Visible)
            {
                // When the card balance is on show, DoWorkSleep is called with VipYeSleepAction
                // and 3000.
                DoWorkSleep(VipYeSleepAction, 3000);
            }
        }




    }
}
