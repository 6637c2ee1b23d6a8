/*
 * Part of the main cashier view model that runs the shopping cart on the sales screen. It polls
 * the electronic scale, moves and edits the selected cart line, deletes lines, and maps keyboard
 * shortcut names to the matching commands. Cart lines live in detailList with a 1-based index that
 * keyboard navigation depends on, so a deletion renumbers every line after the removed one. A
 * change to the main cart control is repeated on the deputy screen's control when
 * IsOpenDeputyScreen is 1 and that screen exists. A timer-driven BackgroundWorker refreshes DTlist
 * in the background.
 */
using ComBusinessLayer.BaseBusiness;
using ElecGetWeight;
using Models.DBModels;
using Models.MainModels;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SeviceLayer;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Xml.Serialization;
using MessageBox = TelriVo.CommControls.CMessageBox.CMessageBox;
using System.Speech.Synthesis;
using Button = System.Windows.Controls.Button;
using Point = System.Windows.Point;
using Application = System.Windows.Forms.Application;
using AForge.Video.DirectShow;
using AForge.Video;
using BYSoftFace;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// Timer handler that refreshes the shared scale readings in CommBusiness and the weight
        /// shown on screen. It does nothing when no scale parameters are set or the scale name is
        /// "NONE".
        /// </summary>
        private void CountDownTimmer_Tick(object sender, EventArgs e)
        {
            if (Program.sysElecParam !=null && Program.sysElecParam.ElecName != "NONE")
            {
                // When ElecInitDLL is "1", weight and success are read through the DLL call. Any
                // other value uses the electronicBusiness getters.
                if (Program.sysElecParam.ElecInitDLL == "1")
                {
                    CommBusiness.GlobalCurrWeight = electronicBusiness.ElecGetWeightDll().ProductsWeight;
                    CommBusiness.GlobalWeightSuccess =electronicBusiness.ElecGetWeightDll().WeightSuccess;
                }
                else
                {
                    CommBusiness.GlobalCurrWeight = electronicBusiness.getGlobalCurrWeight();
                    CommBusiness.GlobalWeightSuccess = electronicBusiness.getGlobalWeightSuccess();
                }

                // The shown weight is the scale reading minus AccuWeight, which deldetail lowers
                // when a line of price type 4 or 6 is removed. For example, a reading of 1.5 with
                // AccuWeight 0.5 shows a weight of 1.0.
                CurrElecWeight = (CommBusiness.GlobalCurrWeight - AccuWeight).ToString();
                // The amount is recalculated only when the price display flag is on, the weight
                // string is neither blank nor "0", and a price is set. For example, a weight of
                // 0.5 at a price of 12 gives 6.
                if (CommBusiness.bCurrShowElecPrn && !string.IsNullOrWhiteSpace(CurrElecWeight) && CurrElecWeight != "0" && CurrElecSellPrice != 0)
                {
                    CurrElecSellAmt = Convert.ToDecimal(CurrElecWeight) * CurrElecSellPrice;
                }
                // The two image flags are always set as opposites, so exactly one of the success
                // and failure images is shown.
                if (CommBusiness.GlobalWeightSuccess)
                {
                    WeightSuccessImg = true;
                    WeightFailImg = false;
                }
                else
                {
                    WeightSuccessImg = false;
                    WeightFailImg = true;
                }
            }
        }

        /// <summary>
        /// Builds the cart collection from a list and numbers each line's saleno and index from 1
        /// in list order. Three lines get 1, 2 and 3, and an empty list gives an empty collection.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> detaillistToObservableCollection(List<t_sale_detail_Model> list)
        {
            ObservableCollection<t_sale_detail_Model> zmoc = new ObservableCollection<t_sale_detail_Model>();
            int i = 1;
            foreach (t_sale_detail_Model item in list)
            {
                item.saleno = i;
                item.index = i;
                i++;
                zmoc.Add(item);
            }

            return zmoc;
        }

        #region 营业界面
        /// <summary>
        /// Passes the tare command to the scale through electronicBusiness. The next timer tick
        /// picks up the new reading.
        /// </summary>
        private void ActDecTareCommand(object obj)
        {
            electronicBusiness.ElecDecTare();
        }
        /// <summary>
        /// Zeroes the scale through electronicBusiness.
        /// </summary>
        private void ActZeroCommand(object obj)
        {
            electronicBusiness.ElecZero();
        }
        /// <summary>
        /// Moves the selection to the line whose index is one lower. It relies on the contiguous
        /// 1-based index kept by detaillistToObservableCollection and deldetail, and does nothing
        /// on the first line or when nothing is selected.
        /// </summary>
        private void KeyUpcommand(object obj)
        {
            if (this.detailList != null && this.detailList.Count() > 0 && CurrentDetail != null && CurrentDetail.index != 1)
            {
                CurrentDetail = this.detailList.Where(a => a.index == CurrentDetail.index - 1).FirstOrDefault();

                if (CurrentDetail != null)
                {
                    SelectCurrentDetail(CurrentDetail);
                    // IsListMode "0" scrolls the custom cart control; any other value scrolls the
                    // plain LMlistbox.
                    if (Program.systemParam.IsListMode == "0")
                    {
                        Program.main.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                    }
                    else
                    {
                        Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
                    }

                    // When a deputy screen exists but mirroring is off, this call only sets the
                    // flag back to 1 in both parameter copies. Mirroring then resumes from the
                    // next action, not this one.
                    if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                    {
                        Program.DepScreen.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                    }
                    else if (Program.DepScreen != null)
                    {
                        Program.systemParam.IsOpenDeputyScreen = 1;
                        CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the selection to the line whose index is one higher and stops at the last line.
        /// With nothing selected, it selects the first line instead.
        /// </summary>
        private void KeyDowncommand(object obj)
        {
            if (this.detailList != null && this.detailList.Count() > 0)
            {
                // The last line's index serves as the upper bound, which holds because indexes run
                // from 1 to Count in list order.
                int iCuridx = this.detailList.LastOrDefault().index;
                if (CurrentDetail != null)
                {
                    if (CurrentDetail.index !=iCuridx)
                    {
                        CurrentDetail = this.detailList.Where(a => a.index == CurrentDetail.index + 1).FirstOrDefault();

                        if (CurrentDetail != null)
                        {
                            SelectCurrentDetail(CurrentDetail);

                            if (Program.systemParam.IsListMode == "0")
                            {
                                Program.main.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                            }
                            else
                            {
                                Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
                            }

                            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                            {
                                Program.DepScreen.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                            }
                            else if (Program.DepScreen != null)
                            {
                                Program.systemParam.IsOpenDeputyScreen = 1;
                                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                            }
                        }
                    }
                }
                else
                {
                    // With no current selection, the down key starts at the top of the cart. The
                    // same scrolling and deputy-screen handling as above then follows.
                    CurrentDetail = this.detailList.FirstOrDefault();
                    if (CurrentDetail != null)
                    {
                        SelectCurrentDetail(CurrentDetail);

                        if (Program.systemParam.IsListMode == "0")
                        {
                            Program.main.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                        }
                        else
                        {
                            Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
                        }

                        if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                        {
                            Program.DepScreen.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
                        }
                        else if (Program.DepScreen != null)
                        {
                            Program.systemParam.IsOpenDeputyScreen = 1;
                            CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 设置列表显示项的宽度
        /// </summary>
        public void LMlistboxVoluationActualWidth()
        {
            // Each line gets 68 extra width when NGBar is 0. The colour-size and batch flags are
            // read again for every line and are shown only when their setting is "1".
            foreach (t_sale_detail_Model t in detailList)
            {
                t.LMWidth = NGBar == 0? LMActualWidth + 68:LMActualWidth;

                t.LMShowColorSize= CommBusiness.GetColorSizeFlag() == "1" ? true : false;
                t.LMShowBatch = CommBusiness.GetBatchFlag() == "1" ? true : false;
            }
        }
        //模糊查询
        private void FuzzyQuerycommand(object obj)
        {
            // Asks for confirmation before switching between automatic and manual search.
            // Cancelling either prompt leaves the mode unchanged.
            string TiShiString;
            if (IsFuzzyQuery)
            {
                TiShiString = "当前为【自动检索】模式,确定\r\n切换成【手动检索】模式吗？";
                if (TelriVo.CommControls.CMessageBox.CMessageBox.Show(TiShiString, "当前模式-自动搜索", TelriVo.CommControls.CMessageBox.CMessageBoxButton.OKCancel) != TelriVo.CommControls.CMessageBox.CMessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                TiShiString = "当前为【手动检索】模式,确定\r\n切换成【自动检索】模式吗？";
                if (TelriVo.CommControls.CMessageBox.CMessageBox.Show(TiShiString, "当前模式-手动搜索", TelriVo.CommControls.CMessageBox.CMessageBoxButton.OKCancel) != TelriVo.CommControls.CMessageBox.CMessageBoxResult.OK)
                {
                    return;
                }
            }


            {
                // The new mode is stored through DBBusiness together with the current list mode,
                // and then focus and the on-screen keyboard are restored.
                IsFuzzyQuery = !IsFuzzyQuery;
                DBBusiness.RefreshFuzzyQueryParameter(IsFuzzyQuery, Program.systemParam.IsListMode);
                BaseFocus();
                Program.zmmainVeiwModel.LongShowKeyboard();
            }
        }

        /// <summary>
        /// Toggles the popup and keyboardIsCliked together so the two stay in step.
        /// </summary>
        private void BtShowKbPopupcommand(object obj)
        {
            ShowKbPopup = !ShowKbPopup;
            keyboardIsCliked = !keyboardIsCliked;
        }

        /// <summary>
        /// Toggles the list-mode popup and keyboardIsCliked together, in the same way as the
        /// command above.
        /// </summary>
        private void BtlmShowKbPopupcommand(object obj)
        {
            lmShowKbPopup = !lmShowKbPopup;
            keyboardIsCliked = !keyboardIsCliked;
        }

        /// <summary>
        /// Returns false when a salesperson is required but one still has to be chosen; callers
        /// should stop the sale in that case. It returns true when the setting is off or every line
        /// already has one.
        /// </summary>
        public bool CheckSalesClerk()
        {
            if (Program.systemParam.MustInputSalerName == "1")
            {
                // Collects the lines with a blank salesid. When WholeSalesClerk is set, those
                // lines are given Master.saleid. Otherwise the clerk selection opens and the check
                // fails while the lines stay unfilled.
                var bNoSales = detailList.ToList().FindAll(c => string.IsNullOrWhiteSpace(c.salesid));
                if (bNoSales != null && bNoSales.Count() > 0)
                {
                    if (WholeSalesClerk != null)
                    {
                        foreach (var c in bNoSales)
                        {
                            c.salesid = Master.saleid;
                        }
                    }
                    else
                    {
                        SalesClerkSelectcommand(null);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reloads products with GetAllProduct(true) and returns focus to the input.
        /// RefreshOnlyProduct passes false and leaves focus alone.
        /// </summary>
        public void Refresh()
        {
            GetAllProduct(true);
            BaseFocus();
        }

        public void RefreshOnlyProduct()
        {
            GetAllProduct(false);
        }

        /// <summary>
        /// Toggles the extra shortcut panel, but only in list mode "1". ListModeShowMore does the
        /// same for callers outside the command binding.
        /// </summary>
        private void ShortCutKeyButtoncommand(object obj)
        {
            if (Program.systemParam.IsListMode == "1")
            {
                ISSKeyBtMoreSelect = !ISSKeyBtMoreSelect;
            }
        }

        public void ListModeShowMore()
        {
            if (Program.systemParam.IsListMode == "1")
            {
                ISSKeyBtMoreSelect = !ISSKeyBtMoreSelect;
            }
        }

        /// <summary>
        /// Dispatches a shortcut key, by its name string, to the matching command. It acts only
        /// while the first navigation button is selected; a null key or any other page is logged
        /// and ignored.
        /// </summary>
        public void keyBindingCommand(object obj)
        {
            if (obj == null)
            {
                SeviceLayer.Log4NetService.NotesToFile("进入keyBindingCommand,obj=null 返回");
                return;
            }
            if (!NGBarbtList.First().IsSelected)
            {
                SeviceLayer.Log4NetService.NotesToFile("进入keyBindingCommand,但选择的不是收银界面，返回");
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("进入keyBindingCommand " + obj.ToString());
            // Names that match no case fall through to default and do nothing.
            switch (obj.ToString())
            {
                case "KeyNum":
                    ShopCartChangeCount();
                    break;
                case "KeyDelete":
                    ShopCartDelDetail();
                    break;
                case "KeyPriceChange":
                    ShopCartPriceChange();
                    break;
                case "KeyDiscount":
                    billDiscountCommand(null);
                    break;
                // One key covers both directions: it calls Registercommand when the cart has lines
                // and TakeBillcommand when the cart is empty.
                case "KeyHang":
                    if (detailList.Count() > 0) Registercommand(null);
                    else TakeBillcommand(null);
                    break;
                case "KeyPresent":
                    ShopCartGive();
                    break;
                case "KeyEmployee":
                    SalesClerkSelect salesSelect = new SalesClerkSelect("营业员");
                    SalesClerkShow(salesSelect);
                    break;
                // ReturnBtColor "2" makes the same key call cancelRefund; any other value starts a
                // product return.
                case "KeyRefund":
                    if (ReturnBtColor == "2")
                        cancelRefund();
                    else
                        ProductReturncommand(null);
                    break;
                case "KeyMemberSale":
                    memberClickCommand(null);
                    break;
                case "KeyRePrint":
                    rePrintCommand(null);
                    break;
                case "KeyChgPassword":
                    changePWDCommand(null);
                    break;
                // NGBarbtList is addressed by fixed positions 1 to 4 in these cases. The
                // navigation list must therefore keep that order and hold at least five buttons.
                case "KeyMemberSearch":
                    NGBarbtClickcommand(NGBarbtList[3]);
                    break;
                case "KeyProdSearch":
                    NGBarbtClickcommand(NGBarbtList[2]);
                    break;
                case "KeyGetMoney":
                    midRefundCommand(null);
                    break;
                case "KeyPointTo":
                    memberPointToCommand(null);
                    break;
                case "KeyOpenDrawer":
                    OpenDrawerEvent(null);
                    break;
                case "KeyLockScreen":
                    LockScreencommand(null);
                    break;
                case "KeyMinScreen":
                    Minimizedcommand(null);
                    break;
                case "KeyDataExChange":
                    dataExchangeCommand(null);
                    break;
                // This key and the stock-in and stock-adjust keys are ignored when IsMiniVerion is
                // "1".
                case "KeyMemberSetProd":
                    if (CommBusiness.IsMiniVerion != "1")
                        memberLeaveAdd(null);
                    break;
                case "KeyMemberGetProd":
                    if (CommBusiness.IsMiniVerion != "1")
                        memberLeaveDec(null);
                    break;
                case "KeyWeightPrint":
                    WeightPrintCommandEvent(null);
                    break;
                case "KeyMoreFunc":
                    BillReturncommand(null);
                    break;
                case "KeyHandOver":
                    NGBarbtClickcommand(NGBarbtList[4]);
                    break;
                case "KeyBillQuerys":
                    NGBarbtClickcommand(NGBarbtList[1]);
                    break;
                case "KeyAliPay":
                    ZFBcommand(null);
                    break;
                case "KeyWeChat":
                    WXcommand(null);
                    break;
                // Exits when the cart is empty and otherwise deletes all lines.
                case "KeyResetSale":
                    if (detailList.Count() == 0)
                        Exitcommand(null);
                    else
                        Deldetailallcommand(null);
                    break;
                case "KeyChangeProduct":
                    ChangeSaleProductcommand(null);
                    break;
                case "KeyGenStockIn":
                    if (CommBusiness.IsMiniVerion != "1")
                        GenStockIncommand(null);
                    break;
                case "KeyGenKCModify":
                    if (CommBusiness.IsMiniVerion != "1")
                        GenKCModifycommand(null);
                    break;
                case "KeyPrePrint":
                    prePrintCommand(null);
                    break;
                case "KeyClearMember":
                    memberClearClickCommand(null);
                    break;
                case "KeyClearSales":
                    DelSalesClerkcommand(null);
                    break;
                case "KeyCardNumPay":
                    cardNumPayCommand(null);
                    break;
                default:
                    break;
            }
            // The extra shortcut panel is closed after every key that passes the two guards,
            // whether or not the name matched a case.
            ISSKeyBtMoreSelect = false;
        }

        /// <summary>
        /// Marks the selected line as a gift through the cart control and its deputy copy. It is
        /// refused while genBillType is set or when no line is selected.
        /// </summary>
        public void ShopCartGive()
        {
            if (!string.IsNullOrWhiteSpace(genBillType))
            {
                CMessageBox.Show(Constants.GenBillOperWarning);
                return;
            }
            if (!CheckShoppingCartSelect())
            {
                return;
            }

            Program.main.detailLisboxctl.Give();
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.Give();
            }
            else if (Program.DepScreen != null)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
            }
        }
        /// <summary>
        /// Changes the price or discount of the selected line through the Discounts dialog. The
        /// checks run in this order: DISCOUNT permission, no bill generation in progress, a line
        /// selected, the line not a gift, and the product allowing price changes.
        /// </summary>
        public void ShopCartPriceChange()
        {
            PermissionResult pr = CommViewModel.CheckPermission(EnumPermission.DISCOUNT);
            if (!pr.permission)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(genBillType))
            {
                CMessageBox.Show(Constants.GenBillOperWarning);
                return;
            }
            if (!CheckShoppingCartSelect())
            {
                return;
            }
            if (Program.zmmainVeiwModel.CurrentDetail.presentflag == (int)present_Flag.赠品)
            {
                CMessageBox.Show(Constants.PresentProductDiscountWarning);
                return;
            }
            t_sale_detail_Model model = new t_sale_detail_Model();
            model = CurrentDetail;
            // A product must have changepriceflag 1 to be repriced. A line without ProductInfo
            // passes this check.
            if (model.ProductInfo != null && (model.ProductInfo.changepriceflag == null || model.ProductInfo.changepriceflag != 1))
            {
                CMessageBox.Show(Constants.PresentProductChangepricWarning);
                return;
            }
            Discounts dis = new Discounts(model);

            if (dis.ShowDialog() == true)
            {
                DiscountsVeiwModel vm = (DiscountsVeiwModel)dis.DataContext;
                // Both dialog texts are converted with Convert.ToDecimal, so a non-numeric value
                // throws an exception here.
                Decimal djDiscount = Convert.ToDecimal(vm.djTagTextBoxText);
                Decimal zkDiscount = Convert.ToDecimal(vm.zlTagTextBoxText);
                var discountAuthUser = vm.minDiscountAuthUser != null ? vm.minDiscountAuthUser : null;
                // The new values are applied by saleno only if the price or the discount differs.
                // For example, a line at 10 and 100 that comes back as 10 and 100 is left
                // unchanged, though totals are still recalculated below.
                if (model.rrprice != djDiscount || model.discount != zkDiscount)
                {
                    Program.main.detailLisboxctl.Discountsdetail(model.saleno, djDiscount, zkDiscount);
                    if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                    {
                        Program.DepScreen.detailLisboxctl.Discountsdetail(model.saleno, djDiscount, zkDiscount);
                    }
                    else if (Program.DepScreen != null)
                    {
                        Program.systemParam.IsOpenDeputyScreen = 1;
                        CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                    }
                    // Setting the discount back to 100 or the price back to the plain sell price
                    // clears the special-price and monitor flags, so the line no longer counts as
                    // special-priced.
                    if (zkDiscount == 100 || djDiscount == model.sellprice)//弃用特价价格，把是否特价价格 去掉
                    {
                        if (model.specpriceflag != 0)
                        {
                            model.specpriceflag = 0;
                            model.monitorflag = 0;
                            Log4NetService.NotesToFile("商品" + model.productname + " 改回原价，清空specpriceflag特价标识");
                        }
                    }
                    // The operator recorded on the line is the discount authoriser from the dialog
                    // if there is one, otherwise the user who authorised the permission check.
                    if (discountAuthUser != null)
                    {
                        model.operid = discountAuthUser.userid;
                        model.opername = discountAuthUser.name;
                    }
                    else if (pr.IsUserAuth && pr.AuthUser != null)
                    {
                        model.operid = pr.AuthUser.userid;
                        model.opername = pr.AuthUser.name;
                    }
                }
                // Products are reloaded only when the dialog changed the sell price. Master totals
                // are recalculated whenever the dialog is confirmed.
                if (dis.dvm.IsChangesellprice) Refresh();
                CalulateMasterTotal();
            }
        }
        /// <summary>
        /// Passes the selected line to the cart control's count change, then returns focus to the
        /// input.
        /// </summary>
        public void ShopCartChangeCount()
        {
            Program.main.detailLisboxctl.ChangeCountcommand(CurrentDetail);
            BaseFocus();
        }
        /// <summary>
        /// Deletes the selected line after a permission check. When operTakeBill is set and GetSPID
        /// returns 13356, the DELETERETURNPRO permission is checked instead of DELETEPRODUCT.
        /// </summary>
        public void ShopCartDelDetail()
        {
            PermissionResult pr = null;
            if (operTakeBill && CommBusiness.GetSPID() == 13356)
            {
                pr = CommViewModel.CheckPermission(EnumPermission.DELETERETURNPRO);
            }
            else
            {
                pr = CommViewModel.CheckPermission(EnumPermission.DELETEPRODUCT);
            }
            if (!pr.permission)
            {
                return;
            }
            if (!CheckShoppingCartSelect())
            {
                return;
            }

            deldetail(CurrentDetail);

            // Setting the image height to "0" hides the product picture after the delete.
            CurrProdImgHeight = "0";
            BaseFocus();
            LongShowKeyboard();
        }
        /// <summary>
        /// Removes one line from the database, the screens and detailList, then updates special
        /// prices, AccuWeight, the logs, the customer display and the totals. A null model is
        /// ignored. If the database delete fails, only the preparation log line is written.
        /// </summary>
        public void deldetail(t_sale_detail_Model model)
        {
            if (model == null)
            {
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile(Master.billno + "删除明细商品id=" + model.id + "品名=" + model.productname + ",金额=" + model.rramt.ToString() + " 准备");
            //记录删除日志
            SysLog sysLog = new SysLog();
            sysLog.menuname = "删除商品";
            sysLog.operate += Master.billno + "删除明细商品id=" + model.id + "品名=" + model.productname + ",金额=" + model.rramt.ToString() + " 准备";
            if (detailBusiness.delt_sale_detail(model))
            {
                // The position is taken before removal because the on-screen child and the
                // detailList entry are both removed at that same position.
                int curIndex = detailList.IndexOf(model);
                if (Program.systemParam.IsListMode == "0")
                {
                    Program.main.detailLisboxctl.RemoveSCartSvSPanelChild(curIndex);
                    Program.main.detailLisboxctl.btnLastPage();
                }

                if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                {
                    Program.DepScreen.detailLisboxctl.RemoveSCartSvSPanelChild(curIndex);
                    Program.DepScreen.detailLisboxctl.btnLastPage();
                }
                else if (Program.DepScreen != null)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;
                    CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                }

                detailList.RemoveAt(curIndex);
                // Only the lines after the removed one are renumbered. Removing index 2 of 4 gives
                // curIndex 1, and the old indexes 3 and 4 become 2 and 3.
                foreach (t_sale_detail_Model c in detailList.Skip(curIndex))
                {
                    c.index = detailList.IndexOf(c) + 1;
                }

                // The quantity is set to 0 while special prices are recalculated, so the removed
                // line counts as gone. It is then restored so the monitor record, AccuWeight and
                // the logs below see the real quantity.
                decimal bef_qty = model.qty;
                model.qty = 0;
                Program.zmmainVeiwModel.ChangeNumsBySpecPrice3(model);
                model.qty = bef_qty;

                payBusiness.SaveMonitor(EnumMonitroType.删除明细, Master, model);

                // The last remaining line becomes selected. An empty cart clears both the
                // selection and operTakeBill.
                if (detailList.Count > 0)
                {
                    SelectCurrentDetail(detailList.LastOrDefault());
                }
                else
                {
                    CurrentDetail = null;
                    operTakeBill = false;
                }
                // Lines of price type 4 or 6 give their quantity back from AccuWeight, floored at
                // 0. For example, AccuWeight 1.2 minus a quantity of 1.5 becomes 0.
                if (model.pricetype == 4 || model.pricetype == 6)
                {
                    AccuWeight -= Math.Abs(model.qty);
                    if (AccuWeight <= 0)
                        AccuWeight = 0;
                }
                SysLog sysLog2 = new SysLog();
                sysLog2.menuname = "PC单品删除";
                sysLog2.operate = "收银单号:" + Master.billno + " 货号:" + model.productcode + " 序号:" + model.batchno + " " + model.productname + " 金额: " + model.rramt + "单品删除";
                MSysloglist.Add(sysLog2);

                // Builds three text lines for the customer display with SubStringByCharRight at
                // widths 20, 3, 16, 19 and 30, then sends them with SendVDMInfo.
                MVDMloglist.Add("收银单号:" + Master.billno.SubStringByCharRight(20, " ") + " 删除商品");
                MVDMloglist.Add(model.index.ToString().SubStringByCharRight(3, " ") + model.productname.SubStringByCharRight(16, " ") + "  " + model.productcode.SubStringByCharRight(19, " "));
                MVDMloglist.Add("商品金额:" + model.rramt.ToString().SubStringByCharRight(30, " "));
                SendVDMInfo();
                // The remaining lines are stored with ReplaceDetail before the totals are
                // recalculated.
                detailBusiness.ReplaceDetail(detailList);
                CalulateMasterTotal();
                // A taken-back bill that becomes empty is reset to billflag 0 both in memory and
                // in the database, and the trade type returns to Normal.
                if (EnumTradeType == tradetype.TakeBill && detailList.Count == 0)
                {
                    Master.billflag = 0;
                    EnumTradeType = tradetype.Normal;
                    DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, 0);
                }
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + "删除明细商品id=" + model.id + " 结束");
            }
        }
        /// <summary>
        /// Shows a prompt and returns false when no cart line is selected. The cart commands above
        /// stop on false.
        /// </summary>
        public bool CheckShoppingCartSelect()
        {
            if (CurrentDetail == null)
            {
                CMessageBox.Show("请在购物车选择商品", "", CMessageBoxButton.OK);
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Starts the background update only when the worker is idle, so any tick that arrives
        /// during a run is skipped.
        /// </summary>
        private void BWUpdatedispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (!BWUpdateData.IsBusy)
            {
                BWUpdateData.RunWorkerAsync();
            }
        }

        /// <summary>
        /// DTlist is replaced only when the worker finished without an error and returned a result;
        /// otherwise the previous table stays in place.
        /// </summary>
        private void BWUpdateData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                DTlist = (DataTable)e.Result;
            }
            ((BackgroundWorker)sender).CancelAsync();
        }
    }
}
