/*
 * Handles the cashier screen's window, exit and side-bar commands, the choice of a member and its
 * repricing, and the adding of a product line to the current sale. AddDetailModel is the main
 * path: it turns a product into a sale line, checks it against the trade type, asks for price,
 * color/size, batch and memo, numbers the line, prices it through ReloadPrice, then either merges
 * it into a matching line or appends it, and updates totals, the display lists and the customer
 * display. MemberSale and SetMemberInfo change MemberInfo and Master, then reprice every line in
 * detailList through ReloadPrice. These methods share detailList, Master, MemberInfo and
 * CurrentDetail with the rest of the view model.
 */
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
using TelriVo.UI;
using Models.DBModels;
using Models.MainModels;
using Newtonsoft.Json;
using ElecGetWeight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Data;
using AForge.Video;
using AForge.Video.DirectShow;
using Microsoft.Win32;
using System.Data.SqlClient;
using log4net.Repository.Hierarchy;
using log4net;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 快捷模式主界面ViewModel
    /// </summary>
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="obj"></param>
        private void Minimizedcommand(object obj)
        {
            // When the system parameter ForbitMinForm is "1" the command does nothing and the
            // window keeps its current state.
            if (Program.systemParam.ForbitMinForm == "1")
                return;
            Windowstate = WindowState.Minimized;
        }

        /// <summary>
        /// 程序退出时停止计时并关闭IC菜牌设备
        /// </summary>
        public void Exit()
        {
            // Any exception from stopping the timer or closing the device is swallowed, so
            // shutdown goes on regardless.
            try
            {
                CountDownTimmer.Stop();
                // The IC dish device is closed only when its port setting, compared without case,
                // is not "NONE".
                if (Program.sysCashBoxScreenParam.ICDishPort.ToUpper() != "NONE")
                    CloseICDishDev();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="obj"></param>
        private void Exitcommand(object obj)
        {
            // While the barcode scale screen is shown, this only opens the exit dialog; its
            // 参数设置 (OK result) opens the settings.
            if (CommBusiness.bCurrShowElecPrn)//如果当前条码电子秤界面已显示
            {
                var ep = new UI.ProgramExit(EnumProgramExitType.General);
                if (ep.ShowDialog() == true)
                    Setcommand(null);
                return;
            }
            // With the POS panel not shown, exit only returns to the business area: the member
            // search popup is closed first if the fourth NG bar button is selected, then the first
            // button is clicked.
            if (!ShowPosPanel)
            {
                if (NGBarbtList[3].IsSelected)  //关机界面选中状态
                    Program.main.UCMemberSearch.mv.popOpen = false;

                NGBarbtClickcommand(NGBarbtList[0]);   //点击营业区按钮
            }
            else
            {
                // An empty bill goes straight to the exit dialog, where an OK result opens the
                // settings, and focus returns to the cashier screen either way.
                if (detailList.Count() == 0)
                {
                    var ep = new UI.ProgramExit(EnumProgramExitType.General);
                    if (ep.ShowDialog() == true)
                        Setcommand(null);
                    BaseFocus();
                }
                else
                {
                    // A bill with lines needs a Yes answer and then a permission check. The
                    // ExitRetailWhenTakeBill permission is used only when operTakeBill is set and
                    // GetSPID returns 13356; every other case uses ExitDirectly.
                    if (CMessageBox.Show(Constants.ExitProgramBillWarning, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        PermissionResult pr = null;
                        if (operTakeBill && CommBusiness.GetSPID() == 13356)
                            pr = CommViewModel.CheckPermission(EnumPermission.ExitRetailWhenTakeBill, null, true);
                        else
                            pr = CommViewModel.CheckPermission(EnumPermission.ExitDirectly, null, true);
                        // A denied permission leaves the bill and its lines untouched.
                        if (pr.permission == false) return;
                        // The cancelled bill is recorded from the current Master and lines before
                        // ResetSaleInfo runs, so the record still holds the lines being dropped.
                        payBusiness.SaveMonitor(EnumMonitroType.CancleBill, Master, detailList.ToList());

                        ResetSaleInfo();
                    }
                }
            }
        }

        /// <summary>
        /// 点击非营业区按钮
        /// </summary>
        /// <param name="obj"></param>
        private void NGBarcommand(object obj)
        {
            // NGBar switches between 0 and 68. In list mode the same 68 is added to each line's
            // width when NGBar is 0, so with LMActualWidth 500 a line is 568 wide at NGBar 0 and
            // 500 at NGBar 68.
            NGBar = NGBar == 0 ? 68 : 0;

            DBBusiness.RefreshNGBarParameter(NGBar, Program.systemParam.IsListMode);
            // List mode updates every existing line's width and its color/size and batch column
            // flags. Card mode instead recomputes the page control's child sizes and reloads its
            // current page.
            if (Program.systemParam.IsListMode == "1")
            {
                if (detailList.Count() > 0)
                {
                    foreach (var m in detailList)
                    {
                        m.LMWidth = NGBar == 0 ? LMActualWidth + 68m : LMActualWidth;
                        m.LMShowColorSize = CommBusiness.GetColorSizeFlag() == "1" ? true : false;
                        m.LMShowBatch = CommBusiness.GetBatchFlag() == "1" ? true : false;
                    }
                }
            }
            else
            {
                Program.main.Pagecontrol.RefreshChildheightAndChildwidth(NGBar);
                Program.main.Pagecontrol.InitProduct(Program.main.Pagecontrol.CurrentPage);
            }
        }

        /// <summary>
        /// 电子秤呼出退出
        /// </summary>
        /// <param name="obj"></param>
        private void ElecLogoSetCommandEvent(object obj)
        {
            // Works only when ServerWeightPrnSet is true. The user must pass the scale permission
            // check and then confirm the exit dialog. The weight print window is closed before the
            // settings open.
            if (CommBusiness.ServerWeightPrnSet)
            {
                var ua = new UserAuth(EnumUserAuthType.ElecPermission, 0);
                if (ua.ShowDialog() == true)
                {
                    var ep = new UI.ElecProgramExit(EnumProgramExitType.General);
                    if (ep.ShowDialog() == true)
                    {
                        TmpElecWeightPrn.Close();
                        Setcommand(null);
                    }
                }
            }
        }

        /// <summary>
        /// 会员按钮事件
        /// </summary>
        public void memberClickCommand(object obj)
        {
            // Does nothing while isGenBillMode returns true.
            if (isGenBillMode())
                return;
            // With MemberFace set to 1 the member comes from face detection, and a null result
            // cancels with no further action. Otherwise the member comes from the card read
            // dialog.
            if (Program.systemParam.MemberFace == 1)
            {
                var model = FaceService.MemberFaceDetect();
                if (model == null)
                    return;
                // An existing member is cleared before the new one is applied through MemberSale.
                if (MemberInfo != null)
                    memberClearClickCommandFinal();

                MemberSale(model);
            }
            else
            {
                var mReadm = new MemberRead(EnumMemberReadType.Related);
                if (mReadm.ShowDialog() == true)
                {
                    var memberModel = (MemberReadViewModel)mReadm.DataContext;
                    if (memberModel.Member == null)
                    {
                        return;
                    }
                    // Only a card status of 1 is accepted. Any other status shows a message, and
                    // the current member stays as it was.
                    if (memberModel.Member.cardstatus != 1)
                    {
                        CMessageBox.Show(Constants.MemberStatusInvalid);
                        return;
                    }

                    if (MemberInfo != null)
                        memberClearClickCommandFinal();

                    MemberSale(memberModel.Member);
                }
            }
            // The early returns above skip this refocus. A cancelled card dialog still reaches it.
            BaseFocus();
        }

        /// <summary>
        /// 商品列表加入参数模型的商品列表
        /// </summary>
        /// <param name="detailMode"></param>
        /// <param name="slModel"></param>
        public void AddDetailModel(t_sale_detail_Model detailMode, t_bi_product_Model slModel = null)
        {
            #region 数据预处理
            // With only a product given, it is turned into a line with quantity 1. An item of type
            // 7 without a specid opens the size selector, and the dialog result is not checked, so
            // adding goes on after a cancel.
            if (detailMode == null && slModel != null)
            {
                detailMode = detailBusiness.ProductModelChangeDetail(slModel);
                detailMode.qty = 1;
                if (detailMode.itemtype == 7 && string.IsNullOrWhiteSpace(detailMode.specid))//弹出规格界面
                {
                    var w = new SelectProductSize(detailMode);
                    w.ShowDialog();
                }
            }

            // Nothing is added when neither a line nor a product is supplied.
            if (detailMode == null)
                return;

            // A deep copy of the product is attached only for price types 4 and 6, or 2 and 3 when
            // ElecGetWeightCom is "1", so later edits to ProductInfo do not touch slModel. In
            // other cases ProductInfo may still be null here; ReloadPrice loads it later, so the
            // ProductInfo-based store checks below are skipped for such lines.
            if (slModel != null && (slModel.pricetype == 4 || slModel.pricetype == 6
                || (Program.sysElecParam.ElecGetWeightCom == "1" && (slModel.pricetype == 2 || slModel.pricetype == 3))))
            {
                detailMode.ProductInfo = new t_bi_product_Model();
                detailMode.ProductInfo = slModel.DeepClone<t_bi_product_Model>();
            }
            #endregion

            // A return line always gets a negative quantity, so 2 and -2 both become -2, and it is
            // marked with monitorflag 3. When another user authorized the return, that user is
            // recorded as the line's operator.
            if (EnumTradeType == tradetype.退货)//退货逻辑
            {
                detailMode.qty = 0 - Math.Abs(detailMode.qty);
                detailMode.monitorflag = 3;
                if (ReturnPermission != null && ReturnPermission.IsUserAuth && ReturnPermission.AuthUser != null)
                {
                    detailMode.operid = ReturnPermission.AuthUser.userid;
                    detailMode.opername = ReturnPermission.AuthUser.name;
                }                
            }
            else if (EnumTradeType == tradetype.调价入库 || EnumTradeType == tradetype.门店报损
                || EnumTradeType == tradetype.门店要货)//门店入库逻辑
            {
                // The label names the store operation in the refusal messages below.
                var txt = "";
                switch (EnumTradeType)
                {
                    case tradetype.调价入库:
                        txt = "入库";
                        break;
                    case tradetype.门店报损:
                        txt = "报损";
                        break;
                    case tradetype.门店要货:
                        txt = "要货";
                        break;
                    default:
                        break;
                }

                // Each refusal shows a message and returns before the line is numbered or added.
                // Type 5 items, auto-split products and products with stockflag other than 1 are
                // refused for all three store operations. Items with status 1 are also refused for
                // 要货 and 调价入库, and 调价入库 further refuses status 2 and type 3 items.
                if (detailMode.itemtype == 5)
                {
                    CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "为自动组合商品，不允许" + txt);
                    return;
                }
                if (detailMode.ProductInfo != null && productBusiness.IsAutoSplitDetailProduct(detailMode.ProductInfo))
                {
                    CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "为自动拆分明细商品，不允许" + txt);
                    return;
                }
                if (detailMode.ProductInfo != null && detailMode.ProductInfo.stockflag != 1)
                {
                    CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "未管理库存，不允许" + txt);
                    return;
                }

                if (EnumTradeType == tradetype.门店要货 && detailMode.ProductInfo != null && detailMode.ProductInfo.itemstatus == 1)
                {
                    CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "已停购，不允许" + txt);
                    return;
                }

                if (EnumTradeType == tradetype.调价入库)
                {
                    if (detailMode.ProductInfo != null && detailMode.ProductInfo.itemstatus == 1)
                    {
                        CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "已停购，不允许" + txt);
                        return;
                    }
                    if (detailMode.ProductInfo != null && detailMode.ProductInfo.itemstatus == 2)
                    {
                        CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "已停售，不允许" + txt);
                        return;
                    }
                    if (detailMode.ProductInfo != null && detailMode.itemtype == 3)
                    {
                        CMessageBox.Show("商品[" + detailMode.productname + "]\r\n" + "为组合商品，不允许" + txt);
                        return;
                    }
                }
            }

            // Price type 5 asks the cashier for the price and sets both rrprice and sellprice to
            // it. A cancelled dialog keeps the existing prices, and text that is not a number
            // makes Convert.ToDecimal throw.
            if (detailMode.pricetype == 5)//时价
            {
                var innum = new InputDataValue(2, null, detailMode.productname);
                if (innum.ShowDialog() == true)
                {
                    var vm = (InputDataValueViewModel)innum.DataContext;
                    detailMode.rrprice = Convert.ToDecimal(vm.CurrShowValue.Trim());
                    detailMode.sellprice = detailMode.rrprice;
                }
            }

            // The flag on the line is used first and the product's flag only when the line's flag
            // is 0. The selector is needed when a required color id or size id is blank.
            if (CommBusiness.GetColorSizeFlag() == "1")//启用了颜色尺码 并且是规格商品,则弹出颜色尺码规格选择界面
            {
                if ((detailMode.colorsizeflag != 0 || (detailMode.ProductInfo != null && detailMode.ProductInfo.colorsizeflag != 0)))
                {
                    bool showsize = false;

                    var showForm = detailMode.colorsizeflag.GetValueOrDefault();
                    if (showForm == 0 && detailMode.ProductInfo != null)
                    {
                        showForm = detailMode.ProductInfo.colorsizeflag.GetValueOrDefault();
                    }

                    if (showForm == (int)ColorSizeFlagEnum.COLOR || showForm == (int)ColorSizeFlagEnum.COLORSIZE)
                    {
                        if (string.IsNullOrWhiteSpace(detailMode.colorid))
                        {
                            showsize = true;
                        }
                    }
                    if (showForm == (int)ColorSizeFlagEnum.SIZE || showForm == (int)ColorSizeFlagEnum.COLORSIZE)
                    {
                        if (string.IsNullOrWhiteSpace(detailMode.sizeid))
                        {
                            showsize = true;
                        }
                    }
                    // With ColorSizeScreen set to "1" and exactly one color/size variant, the
                    // dialog is skipped and that variant's non-blank codes are copied. For
                    // example, a variant with a color code but an empty size code fills only the
                    // color.
                    if (showsize && Program.systemParam.ColorSizeScreen == "1")
                    {
                        var groupProductList = productBusiness.GetProductColorSizeList(detailMode.productid);
                        if (groupProductList != null && groupProductList.Count() == 1)
                        {
                            showsize = false;
                            if (!string.IsNullOrWhiteSpace(groupProductList[0].colorcode))
                            {
                                detailMode.colorid = groupProductList[0].colorcode;
                                detailMode.colorname = groupProductList[0].colorname;
                            }
                            if (!string.IsNullOrWhiteSpace(groupProductList[0].sizecode))
                            {
                                detailMode.sizeid = groupProductList[0].sizecode;
                                detailMode.sizename = groupProductList[0].sizename;
                            }
                        }
                    }
                    // Cancelling the color/size dialog stops the add entirely.
                    if (showsize)
                    {
                        var w = new SelectProductColorSize(detailMode, false);
                        if (w.ShowDialog() != true)
                            return;
                    }
                }
            }

            #region 批次选择
            // Runs after the color/size choice and before numbering, so the batch is fixed before
            // the line is priced or merged.
            ChooseBatchNo(detailMode);
            #endregion

            // The memo dialog appears only for a product passed in with memoflag 1, and its result
            // is not checked.
            if (CommBusiness.GetMemoFlag() == "1" && slModel != null && slModel.memoflag == 1)
            {
                MemoSelect sem = new MemoSelect(detailMode);
                sem.ShowDialog();
            }

            // saleno follows the highest existing value while index follows the count. Lines with
            // saleno 1, 2 and 5 give a new line saleno 6 and index 4.
            if (detailList != null && detailList.Count() > 0)
            {
                detailMode.saleno = detailList.Max(c => c.saleno) + 1;
                detailMode.index = detailList.Count() + 1;
            }
            else
            {
                detailMode.saleno = 1;
                detailMode.index = 1;
            }
            // The line takes the bill id from Master and the store ids from the system parameters.
            // The salesclerk fields are set only when WholeSalesClerk is set.
            detailMode.saleid = Master.saleid;
            detailMode.sid = Program.systemParam.sid;
            detailMode.spid = Program.systemParam.spid;
            if (WholeSalesClerk != null)
            {
                detailMode.salesid = WholeSalesClerk.userid;
                detailMode.salesname = WholeSalesClerk.name;
                detailMode.salercode = WholeSalesClerk.code;
            }

            // The new line is priced before the merge test. When it is merged, only its quantity
            // is used and the existing line keeps its own price.
            ReloadPrice(detailMode);//重新检索价格

            // A merge target must match product, spec, color and size, and have no special price
            // and presentflag 0. Return lines get presentflag 2 below, so later lines never merge
            // into them.
            var curDetail = detailList.FirstOrDefault(c => c.productid == detailMode.productid && c.specid == detailMode.specid
                                && c.specpriceflag == 0 && c.colorid == detailMode.colorid && c.sizeid == detailMode.sizeid && c.presentflag == 0);
            bool newDetail = false;
            // Merging needs SystemAutoAccumCount "1", an existing line of price type 1 or 4, and
            // no special price on the new line. For example, an existing quantity 2 plus a new
            // quantity 1 gives 3, and the new line object is dropped.
            if (Program.systemParam.SystemAutoAccumCount == "1"
                && curDetail != null && (curDetail.pricetype == 1 || curDetail.pricetype == 4)
                && detailMode.specpriceflag == 0)//列表中存在相同商品 并且没有用规格价
            {
                curDetail.qty += detailMode.qty;//数量叠加

                curDetail = detailBusiness.DetailCalc(curDetail);
                // VDM log lines are padded to fixed widths (3 and 36, then 20, 6, 6 and 8) before
                // SendVDMInfo sends them.
                MVDMloglist.Add("商品累加");
                MVDMloglist.Add(StringExtensions.SubStringByCharRight(curDetail.index.ToString(), 3, " ")
                    + StringExtensions.SubStringByCharRight(curDetail.productname, 36, " "));
                MVDMloglist.Add(StringExtensions.SubStringByCharRight(curDetail.productcode, 20, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.qty.ToString(), 6, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.rrprice.ToString(), 6, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.rramt.ToString(), 8, " "));
                SendVDMInfo();
            }
            else
            {
                newDetail = true;
                curDetail = detailMode;
                #region VFD输出
                if (EnumTradeType == tradetype.退货)
                    curDetail.presentflag = 2;
                var str = "保存商品明细　品名=" + curDetail.productname + ",金额=" + curDetail.rramt.ToString();
                Log4NetService.NotesToFile(str);//入日志
                SysLog log = new SysLog();
                log.menuname = "商品点单";
                log.operate += str;

                // The bill number header is logged only for the first line of a bill.
                var isNewBill = false;//VFD是否是新单
                if (detailList.Count() == 0)
                    isNewBill = true;
                if (isNewBill)
                {
                    MVDMloglist.Add("收银单号:" + StringExtensions.SubStringByCharRight(Master.billno, 20, " ") + " 商品点单");
                }
                MVDMloglist.Add(StringExtensions.SubStringByCharRight(curDetail.index.ToString(), 3, " ")
                    + StringExtensions.SubStringByCharRight(curDetail.productname, 36, " "));
                MVDMloglist.Add(StringExtensions.SubStringByCharRight(curDetail.productcode, 20, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.qty.ToString(), 6, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.rrprice.ToString(), 6, " ")
                    + StringExtensions.SubStringByCharLeft(curDetail.rramt.ToString(), 8, " "));
                SendVDMInfo();
                Log4NetService.NotesToFile("保存商品明细 结束");
                #endregion

                // Uses the same list-mode width and column-flag rules as NGBarcommand.
                if (Program.systemParam.IsListMode == "1")
                {
                    curDetail.LMWidth = NGBar == 0 ? LMActualWidth + 68m : LMActualWidth;
                    curDetail.LMShowColorSize = CommBusiness.GetColorSizeFlag() == "1" ? true : false;
                    curDetail.LMShowBatch = CommBusiness.GetBatchFlag() == "1" ? true : false;
                }
                curDetail = detailBusiness.DetailCalc(curDetail);

                // A product that is not found is replaced by an empty model, so the 色码 and 自编码
                // choices below read its unset fields. 条码 shows the product code, 色码 the product's
                // color code, and 自编码 the product's own code, falling back to the product code
                // when that is blank.
                t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(curDetail.productid);
                if (product == null)
                    product = new t_bi_product_Model();
                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                {
                    curDetail.showbarcolvalue = curDetail.productcode;
                }
                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                {
                    curDetail.showbarcolvalue = product.colorcode;
                }
                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                {
                    if (string.IsNullOrWhiteSpace(product.code))
                        curDetail.showbarcolvalue = curDetail.productcode;
                    else
                        curDetail.showbarcolvalue = product.code;
                }
                detailList.Add(curDetail);
            }
            #region 计算明细行实际商品金额 数量,非相对模式的数量使用绝对值相加
            // Totals are recalculated for both the merge and the append path.
            CalulateMasterTotal();
            #endregion
            CurrProdImgUrl = curDetail.ProductInfo != null ? curDetail.ProductInfo.imageurl : "";//当前商品图样

            #region 上屏
            Log4NetService.NotesToFile("AddDetailMode 上屏准备");
            // In card mode only new lines are added to the panel and paged to the end. A merged
            // line changes no panel content here.
            if (Program.systemParam.IsListMode == "0")
            {
                if (newDetail)//之前的产品数量叠加，不用上屏，修改最后一行不用上屏
                {
                    Program.main.detailLisboxctl.AddSCartSvSPanelChild(curDetail);
                    Program.main.detailLisboxctl.btnLastPage();
                }
            }
            // A new line is shown on the deputy screen only when IsOpenDeputyScreen is 1. When the
            // screen exists but the flag is not 1, or the line was merged, the flag is set to 1 in
            // both parameter objects instead of adding the line there.
            if (Program.systemParam.IsOpenDeputyScreen == 1 && newDetail != false && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.AddSCartSvSPanelChild(curDetail);
                Program.DepScreen.detailLisboxctl.btnLastPage();
            }
            else if (Program.DepScreen != null)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
                CommBusiness.systemParam.IsOpenDeputyScreen = 1;
            }
            Log4NetService.NotesToFile("AddDetailMode 上屏结束");
            #endregion
            // Both modes select the line. List mode also scrolls it into view.
            if (Program.systemParam.IsListMode == "0")//选中当前加入模型
            {
                SelectCurrentDetail(curDetail);
            }
            else//列表模式 不做上屏操作 直接选中最后一行
            {
                SelectCurrentDetail(curDetail);
                Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
            }
            // DisplayProdShow "0" shows the line's unit price, "2" shows the bill's Showamt, and
            // any other value shows the line amount.
            if (CommBusiness.sysCashBoxScreenParam.DisplayProdShow == "0")//是否在客显显示当前收银的商品价格
            {
                displayBusiness.DisplayHandle(curDetail.rrprice.ToString(), DisplayInfoType.CurrProd);
            }
            else if (CommBusiness.sysCashBoxScreenParam.DisplayProdShow == "2")
            {
                displayBusiness.DisplayHandle(Master.Showamt.ToString(), DisplayInfoType.TotalAmt);
            }
            else
            {
                displayBusiness.DisplayHandle(curDetail.rramt.ToString(), DisplayInfoType.TotalAmt);//客显显示总金额
            }
            BaseFocus();//焦点跳回收银界面
            Log4NetService.NotesToFile("AddDetailMode 结束");
        }

        /// <summary>
        /// 选择批次
        /// </summary>
        /// <param name="detailMode"></param>
        private void ChooseBatchNo(t_sale_detail_Model detailMode)
        {
            // When offline no batch is chosen, and the line keeps whatever batch it had.
            if (Program.systemParam.IsOnline == false)//脱机部分获取不到库存批次信息
                return;
            // A batch is chosen only when BatchSalesManagement is "2" and the product has a shelf
            // life above zero days. A failed query, data that is not a batch list, or an empty
            // list leaves the line without a batch.
            if (Program.systemParam.BatchSalesManagement == "2" && detailMode.ProductInfo != null
                && detailMode.ProductInfo.validday != null && detailMode.ProductInfo.validday > 0)//启用了批次库存并且商品启用了保质期 需要选择批次
            {
                var ret = stockBusiness.QueryProductBatchStockList(detailMode.productid, "");
                if (ret.Success == false) return;
                if (ret.Data is List<t_kc_batch_total_Model>)
                {
                    var batchList = ret.Data as List<t_kc_batch_total_Model>;
                    if (batchList == null || batchList.Count <= 0)
                        return;//没有库存信息
                    var w = new TelriVo.UI.BatchNoSelect(detailMode.productid, batchList);
                    // A cancelled dialog or no selection leaves the batch fields unchanged. Birth
                    // and valid dates are copied only when the chosen batch has them.
                    if (w.ShowDialog() == true)
                    {
                        var wvm = w.DataContext as BatchNoSelectViewModel;
                        if (wvm.CurrentBatchTotalModel != null)
                        {
                            detailMode.batchno = wvm.CurrentBatchTotalModel.batchno;
                            if (wvm.CurrentBatchTotalModel.birthdate != null)
                                detailMode.birthdate = wvm.CurrentBatchTotalModel.birthdate.Value;
                            if (wvm.CurrentBatchTotalModel.validdate != null)
                                detailMode.vialddate = wvm.CurrentBatchTotalModel.validdate.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存打印
        /// </summary>
        /// <param name="obj"></param>
        private void btSavePrnSetEvent(object obj)//保存打印设置
        {
        }

        /// <summary>
        /// 选中收银行
        /// </summary>
        /// <param name="detail"></param>
        public void SelectCurrentDetail(t_sale_detail_Model detail)
        {
            // The first selected line is cleared before the new one is set, so when the same line
            // is passed it ends up selected again.
            var curDetail = detailList.FirstOrDefault(c => c.IsSelected);//当前选中商品
            if (curDetail != null)
            {
                curDetail.IsSelected = false;
            }
            detail.IsSelected = true;
            CurrentDetail = detail;
        }

        /// <summary>
        /// 重新取价格
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="recalulate">数量变化、会员变化重新取价格，需要重置促销标识，倒序后传入先重置明细，再正序循环加载价格</param>
        public void ReloadPrice(t_sale_detail_Model detail, bool recalulate = false)
        {
            if (detail == null)
                return;
            // A line without ProductInfo gets it from productBusiness here, which is the point
            // where AddDetailModel's lines without an attached product receive one.
            if (detail.ProductInfo == null)
                detail.ProductInfo = productBusiness.QueryProduct(detail.productid);
            var product = detail.ProductInfo;
            // Repricing resets every line that is not a gift. Lines with monitorflag 1 or 4 go
            // back to their hand-set price and discount; all others return to sellprice with
            // discount 100. specpriceflag is cleared unless it is 7.
            if (recalulate && detail.presentflag != (int)present_Flag.赠品)
            {
                if (detail.monitorflag == 1 || detail.monitorflag == 4)
                {
                    detail.rrprice = detail.handrrprice;
                    detail.discount = detail.handdiscount;
                }
                else
                {
                    detail.rrprice = detail.sellprice;
                    detail.discount = 100;
                }
                if (detail.specpriceflag != 7)
                {
                    detail.specpriceflag = 0;
                }
            }
            decimal discount = detail.discount;
            decimal rrprice = detail.rrprice;
            // GetMemberPrice returns the price and then the discount. A member discount below the
            // line's current one clears monitorflag; for example, a line at 100 getting a member
            // discount of 90 has monitorflag set to 0.
            if (MemberInfo != null)
            {
                if (product == null)
                    product = productBusiness.QueryProduct(detail.productid);
                object[] rt = memberBusiness.GetMemberPrice(MemberInfo, product, detail);
                if (rt != null)
                {
                    rrprice = (decimal)rt[0];
                    discount = (decimal)rt[1];
                    if (discount < detail.discount)
                    {
                        detail.monitorflag = 0;
                    }
                }
            }
            detail.discount = discount;
            detail.rrprice = rrprice;
            
            // Promotions run last and get the line by ref along with the whole list, and
            // detailList is replaced by the list they return.
            detailList = PromotionService.GetPrice(ref detail, MemberInfo, detailList, recalulate);
            detail = detailBusiness.DetailCalc(detail);
        }

        /// <summary>
        /// 会员销售
        /// </summary>
        /// <param name="model"></param>
        public void MemberSale(MemberInfoModel model)
        {
            #region 会员信息检查
            // Expiry is checked only when validflag is 1 and a valid date is set. An expired
            // member shows a warning and changes nothing.
            if (model.validflag == 1 && model.validdate != default(DateTime))
            {
                if (CommBusiness.GetDateTimeNow() > model.validdate)
                {
                    CMessageBox.Show(Constants.MemberValidWarning);
                    return;
                }
            }
            #endregion
            // A null current member counts as a change. The same id counts as no change, so no
            // lines are repriced.
            bool isChangeMember = MemberInfo == null || MemberInfo.id != model.id ? true : false;//是否和当前会员不一致
            SetMemberInfo(model);

            // Lines priced by a time-limited special (flag 5) are first set back to the plain
            // price, so a member who no longer qualifies for it does not keep it.
            if (isChangeMember == true)//使用不同会员时重新取价格
            {
                //如果是曾经参加限时特价，但是后来会员发生变化，没有关联上限时特价，则需重置特殊价标识
                if (detailList.Where(c => c.specpriceflag == 5).Count() > 0)
                {
                    ResetSpecPriceFlag5();
                }
                // Every line is repriced with recalulate set, from the last index down to 0, and
                // the bill totals are recalculated once after the loop.
                for (int i = detailList.Count() - 1; i >= 0; i--)
                {
                    ReloadPrice(detailList[i],true);
                }
                CalulateMasterTotal();
            }
        }

        /// <summary>
        /// 重置特殊价
        /// </summary>
        private void ResetSpecPriceFlag5()
        {
            // The matching lines are copied into a snapshot first. Each is set back to sellprice
            // with discount 100 and flag 0.
            var detList = detailList.Where(c => c.specpriceflag == 5).ToList();
            foreach (var m in detList)
            {
                m.rrprice = m.sellprice;
                m.discount = 100;
                m.specpriceflag = 0;
            }
        }

        /// <summary>
        /// 设置显示会员信息
        /// </summary>
        /// <param name="model"></param>
        public void SetMemberInfo(MemberInfoModel model)
        {
            // A member with the same id returns early and leaves Master unchanged. Otherwise a
            // deep copy becomes MemberInfo, so later edits do not reach the caller's model.
            if (MemberInfo == null)
            {
                MemberInfo = new MemberInfoModel();
            }
            else
            {
                if (MemberInfo.id == model.id)
                    return;
            }
            MemberInfo = model.DeepClone<MemberInfoModel>();
            // Master's member fields are updated from the new member.
            Master.vipid = MemberInfo.vipid;
            Master.vipno = MemberInfo.vipno;
            Master.vipname = MemberInfo.vipname;
        }

        /// <summary>
        /// 清除会员按钮事件
        /// </summary>
        public void memberClearClickCommand(object obj)
        {
            // Nothing happens without a member on the bill. Clearing needs a Yes answer.
            if (string.IsNullOrWhiteSpace(Master.vipid))
                return;
            if (CMessageBox.Show("是否清除会员？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return;
            memberClearClickCommandFinal();
        }

    }
}
