/*
 * View model for a self-checkout sale screen. It builds a cart from scanned or selected products,
 * prices each line through member and promotion rules, and sends the bill to a face, barcode or
 * member payment flow before printing and closing. On construction it restores an open bill with
 * its saved lines, or requests a new one. Every cart change goes through AddDetailModel, the
 * quantity editors or DetailDelete, and these end by calling CalulateMasterTotal to refresh Master
 * and the bound totals. The hosting view must assign the PanelAddDetal, PanelRemoveDetail and
 * PanelClear delegates, because these methods call them without null checks. Both the clear and
 * pay paths stop the advert timer before closing the window.
 */
using AForge.Controls;
using AForge.Video.DirectShow;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using NordeTro.CommControls.CMessageBox;
using Models.Commands;
using NordeTro.UI;

namespace NordeTro.ViewModels
{
    /// <summary>
    /// Holds the current bill head (Master), its lines (detailList) and its payment lines
    /// (SalePaywaylist). Sets selection and totals for binding, and opens dialogs through the UI
    /// classes.
    /// </summary>
    public class PosMainViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Bound text for typed input. None of the methods below read it; barcode entry goes
        /// through the InputOperCode dialog instead.
        /// </summary>
        private string m_InputCode = "";

        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        /// <summary>
        /// Sum of line quantities, written only by CalulateMasterTotal.
        /// </summary>
        private decimal m_TotalQty;
        public decimal TotalQty
        {
            get { return m_TotalQty; }
            set
            {
                m_TotalQty = value;
                RaisePropertyChanged("TotalQty");
            }
        }

        /// <summary>
        /// Displayed bill total. CalulateMasterTotal copies it from Master.Showamt after the master
        /// has been recalculated.
        /// </summary>
        private decimal m_TotalAmt;
        public decimal TotalAmt
        {
            get { return m_TotalAmt; }
            set
            {
                m_TotalAmt = value;
                RaisePropertyChanged("TotalAmt");
            }
        }

        /// <summary>
        /// Current member, or null for a non-member sale. ReloadPrice and ChangeNumsBySpecPrice3
        /// pass it to member pricing and promotion lookup, so changing it affects prices calculated
        /// afterwards. ResetSaleInfo sets it to null.
        /// </summary>
        private MemberInfoModel m_MemberInfo;
        public MemberInfoModel MemberInfo
        {
            get { return m_MemberInfo; }
            set
            {
                m_MemberInfo = value;
                RaisePropertyChanged("MemberInfo");
            }
        }

        /// <summary>
        /// Current bill head. It can be replaced by masterDB in the constructor, by
        /// payBusiness.MasterCalc in CalulateMasterTotal, and by the payment dialogs' view models.
        /// Code that holds an old reference may therefore be pointing at a stale object.
        /// </summary>
        private t_sale_master_Model m_Master = new t_sale_master_Model();
        public t_sale_master_Model Master
        {
            get { return m_Master; }
            set
            {
                m_Master = value;
                RaisePropertyChanged("Master");
            }
        }

        /// <summary>
        /// Cart lines shown on screen. ReloadPrice and the payment dialogs may swap in a new
        /// collection; the setter raises the change so bindings follow it.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> m_detailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_detail_Model> detailList
        {
            get { return m_detailList; }
            set
            {
                m_detailList = value;
                RaisePropertyChanged("detailList");
            }
        }

        /// <summary>
        /// Payment lines for the bill. This is a plain field, so replacing it raises no change
        /// notification. CalulateMasterTotal, ZMPay and the payment dialogs reassign it.
        /// </summary>
        public ObservableCollection<t_sale_payway_Model> SalePaywaylist = new ObservableCollection<t_sale_payway_Model>();

        /// <summary>
        /// The highlighted cart line. The methods here keep IsSelected true only on this line: they
        /// clear the flag on the old value before assigning a new one and set it on the new one.
        /// </summary>
        private t_sale_detail_Model m_CurrentDetail;
        public t_sale_detail_Model CurrentDetail
        {
            get { return m_CurrentDetail; }
            set
            {
                m_CurrentDetail = value;
                RaisePropertyChanged("CurrentDetail");
            }
        }

        /// <summary>
        /// The advert image currently shown. StartImageLoop and the timer tick change it, and it
        /// falls back to defaultMainTopImg.
        /// </summary>
        private BitmapImage m_bindPosMainTopImg;
        /// <summary>
        /// 上部广告图
        /// </summary>
        public virtual BitmapImage bindPosMainTopImg
        {
            get { return m_bindPosMainTopImg; }
            set
            {
                m_bindPosMainTopImg = value;
                RaisePropertyChanged("bindPosMainTopImg");
            }
        }

        /// <summary>
        /// Advert images built from up to four configured URIs; StartImageLoop clears and rebuilds
        /// it.
        /// </summary>
        private List<BitmapImage> m_posMainTopImgList;
        /// <summary>
        /// 上部广告图
        /// </summary>
        public virtual List<BitmapImage> posMainTopImgList
        {
            get { return m_posMainTopImgList; }
            set
            {
                m_posMainTopImgList = value;
                RaisePropertyChanged("posMainTopImgList");
            }
        }

        /// <summary>
        /// 是否开启商品资料自动新增
        /// </summary>
        private string m_UseProductAutoModel = "0";
        /// <summary>
        /// 是否开启商品资料自动新增
        /// </summary>
        public string UseProductAutoModel
        {
            get { return m_UseProductAutoModel; }
            set
            {
                m_UseProductAutoModel = value;
                RaisePropertyChanged("UseProductAutoModel");
            }
        }

        /// <summary>
        /// Upper line of the indicator text; ShowTips sets it together with RedTips.
        /// </summary>
        private string m_Tips = "";
        /// <summary>
        /// 灯光提示
        /// </summary>
        public string Tips
        {
            get { return m_Tips; }
            set
            {
                m_Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// Second, red-styled indicator text. ShowTips resets it to empty when no red text is
        /// given.
        /// </summary>
        private string m_RedTips = "";
        /// <summary>
        /// 灯光提示
        /// </summary>
        public string RedTips
        {
            get { return m_RedTips; }
            set
            {
                m_RedTips = value;
                RaisePropertyChanged("RedTips");
            }
        }

        #endregion

        #region 委托命令
        /// <summary>
        /// 清空购物
        /// </summary>
        public DelegateCommand ClearSalesCommand { get; set; }

        /// <summary>
        /// 确认
        /// </summary>
        public DelegateCommand InputBarcodeCommand { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        public DelegateCommand PayCommand { get; set; }

        /// <summary>
        /// 购物袋
        /// </summary>
        public DelegateCommand SelectBagCommand { get; set; }

        #endregion

        /// <summary>
        /// closeAction and OkcloseAction are stored for the base class to use when closing. member
        /// may be null, which leaves the sale without a member.
        /// </summary>
        public PosMainViewModel(Action closeAction, Action OkcloseAction, MemberInfoModel member)
        {
            ClearSalesCommand = new DelegateCommand(clearSalesCommand);
            InputBarcodeCommand = new DelegateCommand(inputBarcodeCommand);
            PayCommand = new DelegateCommand(payCommand);
            SelectBagCommand = new DelegateCommand(selectBagCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            // The built-in resource image is loaded first, so the advert area shows something even
            // if no configured images load.
            defaultMainTopImg = new BitmapImage(new Uri("pack://application:,,,/Resource/Img/posMainImg.png", UriKind.Absolute));
            bindPosMainTopImg = defaultMainTopImg;
            StartImageLoop();

            // CheckMaster returns a bill that is still open, or null when there is none to resume.
            Master = masterDB.CheckMaster();
            if (Master == null)
            {
                // No bill to resume, so a new one is requested; Master may still be null
                // afterwards if that fails.
                Refreshmaster();
            }
            else
            {
                // Saved lines of the resumed bill are reloaded and renumbered from 1 in their
                // stored order.
                detailList = detaillistToObservableCollection(detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(Master.saleid));
                foreach (var item in detailList)
                {
                    item.ProductInfo = ProductBusiness.QueryProduct(item.productid);
                    if (item.ProductInfo == null)
                    {
                        // A line whose product is no longer found gets an empty product object, so
                        // later code that reads ProductInfo does not hit null.
                        item.ProductInfo = new t_bi_product_Model();
                    }
                }
            }
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;
            }
            if (detailList != null && detailList.Count() > 0)
            {
                // The first line is selected on a resumed bill. The IsSelected flag is not set
                // here, unlike in the other selection changes.
                CurrentDetail = detailList[0];
            }

            if (member != null)
            {
                MemberInfo = member;
                if (Master != null)
                {
                    // The member is copied onto the bill head only when a bill exists.
                    Master.vipid = MemberInfo.vipid;
                    Master.vipno = MemberInfo.vipno;
                    Master.vipname = MemberInfo.vipname;
                }
            }
            // Totals are computed once all lines and the member are in place; this also lets
            // MasterCalc refresh Master and the payment lines.
            CalulateMasterTotal();

            // The auto product setting is read once here; values other than "1" leave the default
            // "0".
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetSelfProductAutoModel() == "1")
            {
                UseProductAutoModel = "1";
            }
        }

        /// <summary>
        /// Renumbers lines in list order, giving saleno and index the same 1-based value. Example:
        /// three loaded lines get 1, 2 and 3. It overwrites whatever saleno values were stored.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> detaillistToObservableCollection(List<t_sale_detail_Model> list)
        {
            ObservableCollection<t_sale_detail_Model> _list = new ObservableCollection<t_sale_detail_Model>();
            int index = 1;
            foreach (var item in list)
            {
                item.saleno = index;
                item.index = index;
                index++;
                _list.Add(item);
            }
            return _list;
        }

        /// <summary>
        /// 刷新账单数据
        /// </summary>
        public void Refreshmaster()
        {
            // The master is replaced by the result of RefreshMaster, so the new empty model
            // assigned first is discarded.
            Master = new t_sale_master_Model();
            Master = masterDB.RefreshMaster("");
            // A missing bill or a blank bill number leaves the screen unusable for payment. The
            // user is told to log in again and the message is also logged.
            if (Master == null || string.IsNullOrWhiteSpace(Master.billno))
            {
                string alterMessage = "销售单号异常，请退出软件重新登录\r\n若问题再现，请联系软件销售公司";
                CMessageBox.Show(alterMessage);
                Log4NetService.NotesToFile(alterMessage);
            }
        }

        /// <summary>
        /// 清空购物
        /// </summary>
        /// <param name="obj"></param>
        private void clearSalesCommand(object obj)
        {
            // An empty cart skips both the confirmation and the operator check, and goes straight
            // to reset and close.
            if (detailList.Count() > 0)
            {
                if (CMessageBox.Show("请确认是否取消购物？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
                else
                {
                    //输入操作员密码
                    var inputOperCode = new NordeTro.UI.InputOperCode(EnumInputType.AuthorCode);
                    // Clearing a non-empty cart needs an operator authorization code. Cancelling
                    // the dialog or failing authorization keeps the cart.
                    var r = inputOperCode.ShowDialog();
                    if (r == false || !inputOperCode.winDialogResult)
                    {
                        return;
                    }
                }
            }

            #region 取消购物
            //1.清楚购物车，会员资料，master中的账单金额，日志记录“取消购物”
            ResetSaleInfo();

            #endregion

            // The advert timer is stopped before the window closes so it no longer ticks against
            // this view model.
            if (imageLoopTimer != null)
            {
                imageLoopTimer.Stop();
            }
            BaseClose();
        }

        /// <summary>
        /// 重置单头，明细支付清单
        /// </summary>
        private void ResetSaleInfo()
        {
            // Clears the cart in a fixed order: saved lines are deleted by saleid, then the
            // in-memory list and the view panel are cleared, then totals are recalculated on the
            // empty list. The bill head (saleid, bill number) is kept and only its cashier and
            // member fields are blanked.
            Log4NetService.NotesToFile("取消购物");

            detailBusiness.deltdetails(Master.saleid);
            detailList.Clear();
            PanelClear();

            MemberInfo = null;

            // Recalculating after the list is empty sets TotalQty to 0 and sets Master.amt and
            // retailamt to 0 before the identity fields are cleared.
            CalulateMasterTotal();
            Master.cashid = "";
            Master.cashname = "";
            Master.cashcode = "";
            Master.vipno = "";
            Master.vipid = "";
            Master.vipname = "";
            Master.RemoveZero = 0;
        }

        /// <summary>
        /// 扫描条码
        /// </summary>
        /// <param name="obj"></param>
        private void inputBarcodeCommand(object obj)
        {
            // Any product code entry goes through this dialog. Closing it without a confirmed
            // result does nothing.
            var inputOperCode = new NordeTro.UI.InputOperCode(EnumInputType.ProductCode);
            var r = inputOperCode.ShowDialog();
            if ((r == true || r == true) || inputOperCode.winDialogResult)
            {
                var viewModel = (InputOperCodeViewModel)inputOperCode.DataContext;
                // When the dialog produces no result object, the operator menu for the current
                // sale opens instead of a barcode lookup.
                if (viewModel.retObject == null)
                {
                    OperMenu operMenu = new OperMenu(Master.saleid);
                    operMenu.ShowDialog();
                }
                else
                {
                    // Otherwise the typed or scanned code is classified and added to the cart by
                    // CalulateBarcode.
                    CalulateBarcode(viewModel.InputCode);
                }
                return;
            }
        }

        /// <summary>
        /// Chooses the bill number in order: the current number from CommBusiness wins when it is
        /// not blank; the existing Master.billno is kept otherwise; a new number is generated only
        /// when both are blank.
        /// </summary>
        private void RefreshBillNo()
        {
            string maxBillNo = ComBusinessLayer.BaseBusiness.CommBusiness.GetCurrentBillNo();
            if (!string.IsNullOrWhiteSpace(maxBillNo))
            {
                Master.billno = maxBillNo;
            }
            if (string.IsNullOrWhiteSpace(Master.billno))
            {
                Master.billno = ComBusinessLayer.BaseBusiness.CommBusiness.GetBillNo();
            }
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="obj"></param>
        private void payCommand(object obj)
        {
            // Payment needs at least one line and an online connection; either failure shows a
            // message and stops.
            if (detailList.Count <= 0)
            {
                CMessageBox.Show(Constants.ProductAddSelectNot);
                return;
            }

            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            //订阅支付方式选择窗口
            var selectPayWay = new SelectPayway(MemberInfo, Master.Dueinamt, TotalQty);
            var r = selectPayWay.ShowDialog();
            if (r == false)
            {
                return;
            }
            var _modal = (SelectPaywayViewModel)selectPayWay.DataContext;
            ZMPay(_modal.paywayType, _modal.paywayModel);
        }

        /// <summary>
        ///  进入支付，后端控制上传账单信息，正常支付与正常退出
        ///  将账单/支付清单保存到后台数据库，上传
        /// </summary>
        /// <param name="payType"></param>
        /// <param name="payModel"></param>
        public void ZMPay(int payType, PaywayinfoModel payModel)
        {
            // The online check is repeated because ZMPay is public and can be entered without
            // payCommand.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // tmpDetail starts as the same collection as the cart. It is replaced by a deep clone
            // only when it is about to be altered, so the on-screen lines keep their prices.
            var tmpDetail = detailList;

            RefreshBillNo();

            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.AmountHandleType == "1")
            {
                // With AmountHandleType "1" and any line carrying a rounding amount, unit prices
                // are rebuilt from the line totals on a copy.
                if (tmpDetail.Where(c => c.roundamt != 0).Count() > 0)
                {
                    //清分
                    tmpDetail = tmpDetail.DeepClone();
                    foreach (var detail in tmpDetail)
                    {
                        if (detail.roundamt != 0)
                        {
                            // Example: rramt 10 and qty 3 give rrprice 3.333333. Lines with
                            // roundamt 0 keep their price.
                            detail.rrprice = Math.Round(detail.rramt / detail.qty, 6);
                        }
                    }
                }
            }

            //满赠
            tmpDetail = PromotionService.GetPresent(MemberInfo, tmpDetail);

            // tmpMaster carries the amounts used by every payment branch. The face-pay branch
            // sends its Dueinamt, and the dialogs receive it with tmpDetail.
            var tmpMaster = masterDB.RefreshMasterAmount(Master, tmpDetail.ToList());
            masterDB.RefreshHandleAmount(tmpMaster, SalePaywaylist);

            // Logs the bill number, amount, line count and line total before the payment branch
            // runs; an unknown payType ends after this log.
            Log4NetService.NotesToFile(tmpMaster.billno + "进入结账,账单金额=" + tmpMaster.amt.ToString() + ",明细商品记录" + tmpDetail.Count() + "条,明细总金额" + tmpDetail.Sum(c => c.rramt));

            switch (payType)
            {
                //微信刷脸支付
                case 1:
                    #region 微信刷脸支付
                    // Face payment needs four store settings to be present; any blank one stops
                    // payment with a message.
                    if (string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespappid)
                            || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespno)
                            || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfaceaccount)
                            || string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.wxfacespappkey)
                            )
                    {
                        CMessageBox.Show(Constants.WXFacePayFlatError ?? "");
                        return;
                    }
                    // detailList is the cart itself, not tmpDetail, so an empty cart reaches the
                    // else branch even if gifts were added.
                    if (detailList.Count > 0)
                    {
                        var salePaywaylist = new ObservableCollection<t_sale_payway_Model>();
                        string retorderno = "";
                        string retorderinfo = "";
                        string machNo = ComBusinessLayer.BaseBusiness.CommBusiness.GetMachNo();
                        var r = new FSResult();
                        var ischeckfsFace = false;//暂时先不启用核验

                        // The amount is sent in cents as text. Example: Dueinamt 12.34 becomes
                        // "1234". Convert.ToInt32 rounds a half cent to the even value, so 12.345
                        // becomes "1234".
                        r = FaceSwipService.FaceSwipPay(ischeckfsFace, Program.systemParam.StoreInfo.wxfacespappid, Program.systemParam.StoreInfo.wxfacespno,
                            Program.systemParam.StoreInfo.wxfaceappid, Program.systemParam.StoreInfo.wxfaceaccount,
                            Program.systemParam.StoreInfo.wxfacespappkey, Program.systemParam.StoreInfo.code, Program.systemParam.StoreInfo.name, machNo, tmpMaster.billno, Convert.ToInt32(tmpMaster.Dueinamt * 100).ToString());

                        // A null result skips both branches and falls through to the break, with
                        // no message.
                        if (r != null)
                        {
                            retorderno = r.orderno;
                            retorderinfo = r.ErrorMsg;
                            if (r.IsSUCCESS)
                            {

                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayOK);

                                // The pay way with code "03" is loaded, filled with the due amount
                                // and the returned order number, and added as the only payment
                                // line.
                                var salepayment = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03");
                                salepayment.payamt = tmpMaster.Dueinamt;
                                salepayment.wxtrade = retorderno;
                                salepayment.wxclientid = "";
                                salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, salepayment, tmpMaster.saleid, 0, 0);
                                // payment is increased by the amount due, not set to it, so any
                                // payment already on tmpMaster is kept.
                                tmpMaster.payment += tmpMaster.Dueinamt;
                                SalePaywaylist = salePaywaylist;

                                // The bill, the lines including any gifts, and the payments are
                                // saved before PayOK prints and closes.
                                payBusiness.SavePayInfo(tmpMaster, tmpDetail, SalePaywaylist);
                                PayOK();
                                return;
                            }
                            else
                            {
                                // On failure the error text from the service is shown and the sale
                                // stays open for another attempt.
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show(retorderinfo);
                            }
                            return;
                        }

                    }
                    else
                    {
                        CMessageBox.Show("请选择商品");
                        return;
                    }
                    #endregion
                    break;
                //付款码支付
                case 2:
                    #region 支付密码支付

                    // The barcode pay dialog works on tmpMaster and tmpDetail. On success its view
                    // model's master, lines and payments replace this view model's, so PayOK
                    // prints what was actually paid.
                    var barcodePay = new BarcodePay(tmpMaster, tmpDetail, SalePaywaylist, MemberInfo, payModel);
                    var r1 = barcodePay.ShowDialog();
                    if ((r1 == true || r1 == true) || barcodePay.winDialogResult)
                    {
                        var viewModel = (PayViewModel)barcodePay.DataContext;
                        Master = viewModel.Master;
                        detailList = viewModel.detailList;
                        SalePaywaylist = viewModel.SalePaywaylist;
                        PayOK();
                        return;
                    }
                    break;
                #endregion
                //会员支付
                case 3:
                    #region 会员支付
                    // Member payment follows the same adopt-then-finish pattern as barcode
                    // payment. A declined dialog leaves the cart untouched.
                    var memberPay = new MemberPay(tmpMaster, tmpDetail, SalePaywaylist, MemberInfo, payModel);
                    var r2 = memberPay.ShowDialog();
                    if ((r2 == true || r2 == true) || memberPay.winDialogResult)
                    {
                        var viewModel = (PayViewModel)memberPay.DataContext;
                        Master = viewModel.Master;
                        detailList = viewModel.detailList;
                        SalePaywaylist = viewModel.SalePaywaylist;
                        PayOK();
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// 支付成功
        /// </summary>
        private void PayOK()
        {
            // Prints from the view model's Master, detailList and SalePaywaylist. Print catches
            // its own exceptions, so a printer failure does not stop the close and upload steps
            // below.
            Print(Master, detailList, SalePaywaylist);//设置为后台打印，不影响收款机防止网络中断无法上传小票打印

            Log4NetService.NotesToFile(Master.billno + "结算完成，刷新界面");
            if (imageLoopTimer != null)
            {
                imageLoopTimer.Stop();
            }
            // The order is close, then start the background upload, then show the payment-done
            // dialog with Master.payment.
            BaseClose();
            Program.MainWindowViewModel.RunUpLoadBWorker();
            var payok = new NordeTro.UI.PayOK(Master.payment);
            payok.ShowDialog();
        }

        public void Print(t_sale_master_Model Master, ObservableCollection<t_sale_detail_Model> DetailList, ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            try
            {
                // Prints one copy with member info. The printer name, USB flag and width settings
                // are written into the shared Program.sysPrnParam before the ticket is sent.
                PrnSendModel model = new PrnSendModel();
                model.PrnTicketNums = 1;
                model.TicketPrnVipInfo = true;

                string IsEnable = "1";
                string PaperWidth = "80";
                string PrnPageWidthType = "1";
                string PrnWordWidth = "42";
                if (IsEnable == "1")
                {
                    Program.sysPrnParam.PrnName = ComBusinessLayer.BaseBusiness.CommBusiness.GetPrinterName();
                    PaperWidth = ComBusinessLayer.BaseBusiness.CommBusiness.GetPaperWidth();
                    // Paper width maps to characters per line: "58" gives 32 and page type "0",
                    // "76" gives 40 and page type "0", and anything else (for example "80") gives
                    // 42 and page type "1". Contains is checked in that order.
                    if (PaperWidth.Contains("58"))
                    {
                        PrnWordWidth = "32";
                        PrnPageWidthType = "0";
                    }
                    else if (PaperWidth.Contains("76"))
                    {
                        PrnWordWidth = "40";
                        PrnPageWidthType = "0";
                    }
                    else
                    {
                        PrnWordWidth = "42";
                        PrnPageWidthType = "1";
                    }

                    Program.sysPrnParam.PrnWordWidth = PrnWordWidth;
                    Program.sysPrnParam.PrnPageWidthType = PrnPageWidthType;
                    Program.sysPrnParam.PrnDrvByUSB = ComBusinessLayer.BaseBusiness.CommBusiness.GetPrnByUSB();
                    Program.sysPrnParam.PrnPortType = "驱动打印";
                    Program.sysPrnParam.JustPrintSaleReport = "0";
                    PrnModelBusiness.PrnTickInfo(Master, DetailList.ToList(), salePaywaylist.ToList(), MemberInfo, Program.sysPrnParam, model);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the exception does not reach the caller.
                Log4NetService.NotesToFile("PosMainVeiwModel.Print接口异常:\r\n" + e.Message);
            }
        }

        public void CalulateBarcode(string Code)
        {
            #region 条码识别
            // The code is classified first. Each value handled below gets its own message or
            // lookup, and other values do nothing.
            EnumBarcode barCodeType = barCodeBusiness.GetCodeType(Code);
            switch (barCodeType)
            {
                case EnumBarcode.PayCode://支付条码判断支付类型，其他条码不再判断非付款
                    // A payment code scanned here only produces a prompt, because payment codes
                    // are read inside the payment dialogs.
                    CMessageBox.Show("请先选择支付，再扫码");
                    break;
                case EnumBarcode.SelectPay:
                    // An electronic-label code is turned straight into a detail line, which skips
                    // the product status checks in Prodctcommand.
                    t_sale_detail_Model elecModel = barCodeBusiness.JudgeElecProduct(null, Code);
                    if (elecModel != null)
                    {
                        AddDetailModel(detailMode: elecModel);
                    }
                    else
                    {
                        CMessageBox.Show(Constants.JudgeBarcodeFail);
                    }
                    break;
                case EnumBarcode.Code:
                    // Lookups run in order: barcode model, then product code (used only when
                    // exactly one product matches), then the barcode table. The first hit stops
                    // the chain.
                    var products = barCodeBusiness.GetProductModel(Code);
                    if (products == null)
                    {
                        //商品编码比较
                        var Codeproducts = productBusiness.QueryProductByCode(Code);
                        if (Codeproducts != null && Codeproducts.Count() == 1)
                        {
                            products = Codeproducts[0];
                        }
                    }
                    if (products == null)
                    {
                        products = productBusiness.QueryProductBarCodeByCode(Code);
                    }

                    if (products != null)
                    {
                        Prodctcommand(products);
                    }
                    else
                    {
                        // Nothing matched so far, so the barcode lookup that can return several
                        // products is tried, with a selection dialog.
                        LmAproduct(Code);
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// ChromePoup点击商品添加采购车
        /// </summary>
        /// <param name="obj"></param>
        public void Prodctcommand(object obj)
        {
            // obj must be a t_bi_product_Model or null; any other type fails the cast.
            t_bi_product_Model model = (t_bi_product_Model)obj;
            if (model == null) return;
            // Products with sellflag other than 1, or with itemstatus 2, cannot be sold and are
            // rejected with a warning.
            if (model.sellflag != 1 || model.itemstatus == 2)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductStopWarning);
                return;
            }
            AddDetailModel(slModel: model, detailMode: null);
        }

        /// <summary>
        /// //电子标签判断
        /// </summary>
        /// <param name="Code"></param>
        public void LmAproduct(string Code)
        {
            //根据条码查询商品型号信息，可能对应多款商品型号【弹出窗口选择商品】
            var product = productBusiness.QueryProductByBarcode2(Code);
            // No match shows an invalid-barcode message. One match is added directly. Several
            // matches open a picker, and cancelling it or choosing nothing adds nothing.
            if (product != null && product.Count() > 0)
            {
                if (product.Count() == 1)
                {
                    Prodctcommand(product[0]);
                }
                else
                {
                    ProductSelect productSelectPanel = new ProductSelect(product);
                    var r = productSelectPanel.ShowDialog();
                    if (r == true || productSelectPanel.winDialogResult)
                    {
                        var viewModel = (ProductSelectViewModel)productSelectPanel.DataContext;
                        if (viewModel.selectProduct != null)
                        {
                            Prodctcommand(viewModel.selectProduct);
                        }
                    }
                }
            }
            else
            {
                CMessageBox.Show("条码[" + Code + "]无效，请重新扫码");
            }
        }

        /// <summary>
        /// 增加商品明细
        /// </summary>
        /// <param name="detailMode"></param>
        /// <param name="slModel"></param>
        public void AddDetailModel(t_sale_detail_Model detailMode, t_bi_product_Model slModel = null)
        {
            // A product is converted to a line with quantity 1. A converted line with itemtype 7
            // is dropped without a message.
            if (detailMode == null && slModel != null)
            {
                detailMode = detailBusiness.ProductModelChangeDetail(slModel);//商品信息转换为结算商品
                detailMode.qty = 1;
                if (detailMode.itemtype == 7)
                {
                    return;
                }
            }
            // Reached with both arguments null; there is nothing to add.
            if (detailMode == null)
            {
                return;
            }

            //优惠价格的确认
            ReloadPrice(detailMode);

            #region 扫描商品加入结算清单以后的处理逻辑

            if (detailList != null && detailList.Count() > 0)
            {
                // saleno continues after the highest existing value, while index is the position
                // in the list. Example: existing saleno 1, 2 and 5 in three lines gives saleno 6
                // and index 4.
                detailMode.saleno = detailList.Max(c => c.saleno) + 1;
                detailMode.index = detailList.Count() + 1;
            }
            else
            {
                detailMode.saleno = 1;
                detailMode.index = 1;
            }
            detailMode.saleid = Master.saleid;
            detailMode.sid = Master.sid;
            detailMode.spid = Master.spid;
            #region 进入详情
            // A line is a merge candidate only when product, spec, colour and size match and that
            // line has no special price (specpriceflag 0).
            var exist_detail = detailList.FirstOrDefault(c => c.productid == detailMode.productid
            && c.specid == detailMode.specid && c.specpriceflag == 0 && c.colorid == detailMode.colorid && c.sizeid == detailMode.sizeid);

            bool mergeDetail = false;
            if (exist_detail != null)
            {
                // Lines with a bag type always merge. Other lines merge only when the accumulate
                // setting is "1", the existing line has pricetype 1 or 4, and the new line has no
                // special price.
                if (string.IsNullOrWhiteSpace(exist_detail.bagtype))
                {
                    //系统配置开启商品相同规则合并
                    if (Program.systemParam.SystemAutoAccumCount == "1") //可以进行合并
                    {
                        if (exist_detail.pricetype == 1 || exist_detail.pricetype == 4)
                        {
                            //NPRICE不合并，自己就是活动价格
                            if (detailMode.specpriceflag == 0)
                            {
                                mergeDetail = true;
                            }
                        }
                    }
                }
                else
                {
                    mergeDetail = true;
                }
            }

            if (mergeDetail)
            {
                // Merging adds the new quantity to the existing line and recalculates it. No new
                // line is inserted and the panel is not notified.
                exist_detail.qty += detailMode.qty;
                exist_detail = detailBusiness.DetailCalc(exist_detail);
            }
            else
            {
                // A separate line is saved before it is recalculated and added to the list and the
                // panel, so the stored record exists for the displayed line.
                exist_detail = detailMode;
                Log4NetService.NotesToFile("保存商品明细\u3000品名=" + exist_detail.productname + ",金额=" + exist_detail.rramt.ToString());
                detailBusiness.InsertDetail(exist_detail);
                Log4NetService.NotesToFile("保存商品明细 结束");
                exist_detail = detailBusiness.DetailCalc(exist_detail);
                detailList.Add(exist_detail);
                PanelAddDetal(exist_detail);
            }
            #endregion
            #endregion

            #region 刷新账单
            CalulateMasterTotal();
            #endregion

            Log4NetService.NotesToFile("AddDetailMode 上屏准备");
            // Selection moves to the merged or inserted line so the user sees which line changed.
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;//切换商品
            }
            CurrentDetail = exist_detail;
            CurrentDetail.IsSelected = true;
            Log4NetService.NotesToFile("AddDetailMode 上屏结束");
        }

        /// <summary>
        /// 刷新账单中的总金额
        /// </summary>
        public void CalulateMasterTotal()
        {
            // Sums over the lines. Example: lines (qty 2, sellamt 100, rramt 80) and (qty 1,
            // sellamt 50, rramt 50) give TotalQty 3, retailamt 150 and amt 130.
            decimal totalQty = 0;
            decimal retailamt = 0;//总吊牌价
            decimal amt = 0;//总折后价
            #region 计算账单总金额
            foreach (var item in detailList)
            {
                totalQty += item.qty;
                retailamt += item.sellamt;
                amt += item.rramt;
            }
            TotalQty = totalQty;
            #endregion
            if (Master != null)
            {
                Master.retailamt = retailamt;
                Master.amt = amt;

                // MasterCalc returns the new master in ArrayData[0] and the payment lines in
                // ArrayData[1]. Both are adopted only on success; otherwise the amounts set above
                // stay.
                var calcResult = payBusiness.MasterCalc(Master, SalePaywaylist);
                if (calcResult.Success)
                {
                    Master = (t_sale_master_Model)calcResult.ArrayData[0];
                    SalePaywaylist = (ObservableCollection<t_sale_payway_Model>)calcResult.ArrayData[1];
                }

                // When amount handling is not "0", the bill's rounding amount is the sum of the
                // line rounding amounts, stored in both fields.
                if (Program.systemParam.AmountHandleType != "0")
                {
                    Master.roundamt = detailList.Sum(c => c.roundamt);
                    Master.roundamtbydetail = Master.roundamt;
                }

                // The bill total is shown only when a bill exists.
                TotalAmt = Master.Showamt;
            }
        }

        /// <summary>
        /// 重新刷新价格：调取会员/促銷/特价/滿件活動/满减/满赠商品
        /// </summary>
        /// <param name="detail"></param>
        public void ReloadPrice(t_sale_detail_Model detail)
        {
            // The product is loaded once and cached on the line when it is missing.
            if (detail == null) return;
            if (detail.ProductInfo == null)
            {
                detail.ProductInfo = productBusiness.QueryProduct(detail.productid);
            }
            var ProductInfo = detail.ProductInfo;
            decimal discount = detail.discount;
            decimal rrprice = detail.rrprice;

            // Without a member the line keeps its current discount and price. With a member,
            // GetMemberPrice may return the price in slot 0 and the discount in slot 1; a null
            // result leaves them unchanged.
            if (MemberInfo != null)
            {
                if (ProductInfo == null)
                {
                    ProductInfo = productBusiness.QueryProduct(detail.productid);
                }
                //会员价格，会员折扣
                object[] objret = memberBusiness.GetMemberPrice(MemberInfo, ProductInfo, detail);
                if (objret != null)
                {
                    rrprice = (decimal)objret[0];
                    discount = (decimal)objret[1];
                }
            }
            detail.discount = discount;
            detail.rrprice = rrprice;
            // Promotions receive the line by reference together with the whole cart. They can
            // change other lines and add lines through the PanelAddDetal callback, and the
            // returned collection replaces detailList.
            detailList = PromotionService.GetPrice(ref detail, MemberInfo, detailList, false, PanelAddDetal);

            // This recalculation updates the line that detail now refers to, after promotions may
            // have reassigned it.
            detail = detailBusiness.DetailCalc(detail);
        }

        /// <summary>
        /// 判断是否是拆分套装
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int CheckChangeCount(t_sale_detail_Model model)
        {
            //① 特价，即时满减的商品，一旦数量更改以后价格即失效

            //② 第N件￥N价格的如果数量改变了，对应商品也要一起更改

            if (model.specpriceflag != 0)
            {
                // Returns -1 after showing a message when the line is locked by special price flag
                // 2 or 5. Every other flag, including 0, returns 1, and callers continue only on a
                // non-negative result.
                if (model.specpriceflag == 2)
                {
                    CMessageBox.Show(Constants.PromLimitPriceCannotChangeNums);
                    return -1;
                }
                else if (model.specpriceflag == 5)
                {
                    CMessageBox.Show(Constants.PromNPriceCannotChangeNums);
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 更改购物数量按钮
        /// </summary>
        public void DetailQtyEdit()
        {
            // A line must be selected and its promotion must allow quantity changes before the
            // quantity dialog opens.
            if (CurrentDetail == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            if (CheckChangeCount(CurrentDetail) < 0)
            {
                return;
            }

            var inputOperCode = new NordeTro.UI.InputOperCode(EnumInputType.ChangeQty);
            var r = inputOperCode.ShowDialog();
            if (r == false)
            {
                return;
            }
            var viewModel = (InputOperCodeViewModel)inputOperCode.DataContext;
            var Code = viewModel.InputCode;

            decimal num = 0;
            // Text that does not parse leaves num at 0, which is handled the same as entering 0:
            // nothing changes.
            decimal.TryParse(Code, out num);
            if (num != 0)
            {
                // The new quantity is recalculated on the line, then promotions linked to it are
                // re-evaluated, then totals are refreshed.
                CurrentDetail.qty = num;
                CurrentDetail = detailBusiness.DetailCalc(CurrentDetail);
                ChangeNumsBySpecPrice3(CurrentDetail);
                CalulateMasterTotal();
            }
        }

        /// <summary>
        /// 点击DEL更改购物数量
        ///  删除的清空在马上的支付记录
        /// </summary>
        /// <param name="detail"></param>
        public void DetailDelete(t_sale_detail_Model detail)
        {
            if (detail == null) return;
            #region

            #region 设置选中行
            // The line being deleted becomes the selection first, so the UI highlights it during
            // the authorization prompt.
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;//切换商品
            }
            CurrentDetail = detail;
            CurrentDetail.IsSelected = true;
            #endregion

            #region 删除商品明细
            // When the delete-authorization setting is "1", an operator code must be confirmed;
            // cancelling keeps the line.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetSelfDelProductAuthorFlag() == "1")
            {
                //输入操作员密码
                var inputOperCode = new NordeTro.UI.InputOperCode(EnumInputType.AuthorCode);
                var r = inputOperCode.ShowDialog();
                if (r == false || !inputOperCode.winDialogResult)
                {
                    return;
                }
            }
            #endregion

            var delmodel = CurrentDetail;

            Log4NetService.NotesToFile(Master.billno + "删除明细商品id=" + delmodel.id + "品名=" + delmodel.productname + ",金额=" + delmodel.rramt.ToString() + " 准备");
            //删除临时存放的记录
            if (detailBusiness.delt_sale_detail(delmodel))
            {
                // The position is read before removal so the lines after it can be renumbered.
                // Example: removing the second of four lines makes the remaining lines at
                // positions 1 and 2 get index 2 and 3.
                int index = detailList.IndexOf(delmodel);
                PanelRemoveDetail(delmodel);
                detailList.RemoveAt(index);
                foreach (var item in detailList.Skip(index))
                {
                    item.index = detailList.IndexOf(item) + 1;
                }

                var qty = delmodel.qty;

                // The removed line is treated as quantity 0 while promotions linked to it are
                // re-evaluated against the remaining lines. Its quantity is then restored for the
                // log entry.
                delmodel.qty = 0;
                ChangeNumsBySpecPrice3(delmodel);
                delmodel.qty = qty;
                if (CurrentDetail != null)
                {
                    CurrentDetail.IsSelected = false;
                }
                // Selection moves to the last remaining line, or to none when the cart is now
                // empty.
                CurrentDetail = detailList.LastOrDefault();
                if (CurrentDetail != null)
                {
                    CurrentDetail.IsSelected = true;
                }
                // The remaining lines are written back so their saved state matches the renumbered
                // list.
                detailBusiness.ReplaceDetail(detailList);
                CalulateMasterTotal();

                Log4NetService.NotesToFile(Master.billno + "删除明细商品id=" + delmodel.id + " 结束");
            }
            #endregion
        }


        /// <summary>
        /// 数量加1
        /// </summary>
        /// <param name="detail"></param>
        public void DetailQtyAdd(t_sale_detail_Model detail)
        {
            if (detail == null) return;
            #region
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;//切换商品
            }
            CurrentDetail = detail;
            CurrentDetail.IsSelected = true;

            // A locked special price blocks the increment; the line is still selected.
            if (CheckChangeCount(CurrentDetail) < 0)
            {
                return;
            }
            CurrentDetail.qty++;
            CurrentDetail = detailBusiness.DetailCalc(CurrentDetail);
            ChangeNumsBySpecPrice3(CurrentDetail);
            CalulateMasterTotal();
            #endregion
        }

        /// <summary>
        /// 数量减一
        /// </summary>
        /// <param name="detail"></param>
        public void DetailQtySub(t_sale_detail_Model detail)
        {
            if (detail == null) return;
            #region
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;//切换商品
            }
            CurrentDetail = detail;
            CurrentDetail.IsSelected = true;

            if (CheckChangeCount(CurrentDetail) < 0)
            {
                return;
            }
            #region DEl 商品明细
            // Going below 1 deletes the line, so a line never reaches quantity 0. The delete may
            // ask for authorization and can be cancelled.
            if (CurrentDetail.qty == 1)
            {
                DetailDelete(CurrentDetail);
                return;
            }
            #endregion

            CurrentDetail.qty--;
            CurrentDetail = detailBusiness.DetailCalc(CurrentDetail);
            ChangeNumsBySpecPrice3(CurrentDetail);
            CalulateMasterTotal();
            #endregion
        }

        public void ChangeNumsBySpecPrice3(t_sale_detail_Model model)
        {
            decimal rrprice = model.rrprice;
            // discount_part is read here but not used later in this method.
            decimal discount = model.discount, discount_part = model.discount;

            int promflag = 0, exectype = 0;
            string promProductCode = "";
            var specmodel = new PromSpecPrice(MemberInfo, detailList.ToList());

            // The result array holds the promotion flag in slot 0, the price in slot 1, the
            // discount in slot 2, the scope type in slot 3 and the scope code in slot 4.
            var r = specmodel.GetResult(model,3,false,null);
            promflag = (int)r[0];

            // Acts when a flag-3 promotion now applies, or when a line that had flag 3 no longer
            // qualifies. In the second case the line goes back to its sell price at discount 100.
            if (promflag == 3 || (model.specpriceflag == 3 && promflag == 0))
            {
                rrprice = (decimal)r[1];
                discount = (decimal)r[2];
                exectype = (int)r[3];
                promProductCode = r[4]==null?"": r[4].ToString();
                if (promflag == 0) { rrprice = model.sellprice; discount = 100; }
                model.specpriceflag = promflag;
                model.rrprice = rrprice;
                model.discount = discount;
                //修改同款商品的价格和结算数量

                var list = new List<t_sale_detail_Model>();
                var Djlist = detailList.ToList();
                // The scope type selects the affected lines: 0 is the same product, 1 is a product
                // type whose code starts with the promotion code, 2 is the same brand, and 3 is
                // every line. Types 0 to 2 take only lines with flag 0 or 3.
                switch (exectype)
                {
                    case 0://商品款号
                        {
                            string updateProductID = model.productid;
                            list = detailList.ToList().FindAll(c => c.productid == updateProductID && (c.specpriceflag == 0 || c.specpriceflag == 3));
                        }
                        break;
                    case 1://类型编码
                        {
                            var typeList = ProductBusiness.GetData<t_bi_type_Model>("t_bi_type");
                            var query = Djlist
                            .SelectMany(d => typeList, (d, t) => new { d, t })
                            .Where(a => a.d.typeid == a.t.typeid && a.t.code.StartsWith(promProductCode) && (a.d.specpriceflag == 0 || a.d.specpriceflag == 3))
                            .Select(a => a.d); ;
                            list.AddRange(query.ToList());
                        }
                        break;
                    case 2://按照品牌
                        {
                            string brandname = model.brand;
                            list = detailList.ToList().FindAll(c => c.brand == brandname && (c.specpriceflag == 0 || c.specpriceflag == 3));
                        }
                        break;
                    case 3://按照金额
                        {
                            list = detailList.ToList();
                        }
                        break;
                }
                if (exectype == 0)
                {
                    // For a same-product scope, each matched line gets exactly the model's price
                    // and discount.
                    foreach (var item in list)
                    {
                        item.specpriceflag = promflag;
                        item.rrprice = rrprice;
                        item.discount = discount;
                    }
                }
                else
                {
                    foreach (var item in list)
                    {
                        // Other scopes price each line from its own sell price. Example: sellprice
                        // 199 and discount 85 give 169.15, rounded to three decimals.
                        var tmpprice = Math.Round(item.sellprice * discount / 100, 3);
                        item.specpriceflag = promflag;
                        item.rrprice = tmpprice;
                        item.discount = discount;
                    }
                }

                CalulateMasterTotal();
            }
        }

        /// <summary>
        /// 选购物袋
        /// </summary>
        /// <param name="obj"></param>
        private void selectBagCommand(object obj)
        {
            // At least one of the small, medium and large bag settings must be set before the
            // picker opens.
            if (string.IsNullOrWhiteSpace(Program.systemParam.Smallbag) && string.IsNullOrWhiteSpace(Program.systemParam.Mediumbag) && string.IsNullOrWhiteSpace(Program.systemParam.Largebag))
            {
                CMessageBox.Show("未配置购物袋");
                return;
            }
            var selectBag = new NordeTro.UI.SelectBag();
            var r = selectBag.ShowDialog();
            if (r != null && r == true)
            {
                var _modal = selectBag.CurrentBag;
                if (selectBag.CurrentBag != null)
                {
                    // The bag model's selection flag is cleared before it becomes a cart line. The
                    // line is passed in as a detail, so it skips product conversion and status
                    // checks.
                    selectBag.CurrentBag.IsSelected = false;
                }
                AddDetailModel(detailMode: _modal);
            }
        }

        #region 广告轮巡
        private DispatcherTimer imageLoopTimer;
        /// <summary>
        /// 启动广告轮巡
        /// </summary>
        public void StartImageLoop()
        {
            // Can be called again: the timer is stopped and the list is rebuilt from the four
            // settings, skipping blank ones.
            if (imageLoopTimer != null)
            {
                imageLoopTimer.Stop();
            }
            if (posMainTopImgList == null)
            {
                posMainTopImgList = new List<BitmapImage>();
            }
            else
            {
                posMainTopImgList.Clear();
            }

            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfPosMainImg1))
            {
                posMainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfPosMainImg1, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfPosMainImg2))
            {
                posMainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfPosMainImg2, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfPosMainImg3))
            {
                posMainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfPosMainImg3, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfPosMainImg4))
            {
                posMainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfPosMainImg4, UriKind.RelativeOrAbsolute)));
            }
            try
            {
                // No images shows the default image. One image is shown without a timer. Two or
                // more start a 3-second rotation from index 0.
                if (posMainTopImgList.Count() > 0)
                {
                    bindPosMainTopImg = posMainTopImgList[0];
                    if (posMainTopImgList.Count() > 1)
                    {
                        if (imageLoopTimer == null)
                        {
                            imageLoopTimer = new DispatcherTimer();
                            imageLoopTimer.Tick += new EventHandler(imageLoopTimer_Tick);
                            imageLoopTimer.Interval = TimeSpan.FromSeconds(3);
                        }
                        imageIndex = 0;
                        imageLoopTimer.Start();
                    }
                }
                else
                {
                    bindPosMainTopImg = defaultMainTopImg;
                }
            }
            catch
            {
                bindPosMainTopImg = defaultMainTopImg;
            }
        }

        /// <summary>
        /// Built-in fallback image, set in the constructor before StartImageLoop first runs.
        /// </summary>
        private BitmapImage defaultMainTopImg;
        /// <summary>
        /// Index of the next image to show. It is reset to 0 when rotation starts and wraps past
        /// the end.
        /// </summary>
        private int imageIndex;
        /// <summary>
        /// 轮巡计时器方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageLoopTimer_Tick(object sender, EventArgs e)
        {
            // Example with three images: successive ticks show images 0, 1, 2, 0 and so on. Any
            // failure shows the default image instead.
            int maxIndex = posMainTopImgList.Count() - 1;
            try
            {
                if (imageIndex > maxIndex)
                {
                    imageIndex = 0;
                }
                bindPosMainTopImg = posMainTopImgList[imageIndex];
                imageIndex++;
            }
            catch
            {
                bindPosMainTopImg = defaultMainTopImg;
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// Callbacks the view assigns to mirror cart changes on its panel. AddDetailModel,
        /// DetailDelete and ResetSaleInfo call them directly, so they must be set before those
        /// methods run.
        /// </summary>
        public delegate void PanelAddDetailHandler(t_sale_detail_Model model);
        public PanelAddDetailHandler PanelAddDetal;
        public PanelAddDetailHandler PanelRemoveDetail;
        public delegate void VoidHandler();
        public VoidHandler PanelClear;
        #endregion

        #region  灯光提示
        /// <summary>
        /// 设置灯光提示文字
        /// </summary>
        /// <param name="text"></param>
        /// <param name="redtext"></param>
        public void ShowTips(string text, string redtext = "")
        {
            // Leaving redtext out clears any previous red tip.
            Tips = text;
            RedTips = redtext;
        }
        #endregion
    }
}
