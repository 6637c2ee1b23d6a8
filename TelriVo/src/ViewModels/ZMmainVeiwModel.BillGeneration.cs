/*
 * Part of the cashier screen's view model. It switches between online and offline selling, spreads
 * a discount or special-price promotion across cart lines, finds products by text or barcode, and
 * undoes member pricing. It also records the shift's opening amount, handles product exchange, and
 * runs a "generate bill" mode that reuses the cart for stock-in, scrap, wholesale sorting and
 * shop-allot sorting. In that mode a Gen*command checks permission, GenBillMode sets EnumTradeType
 * and the button layout, GenBillcommand opens the bill window for that type, and backSaleFinal
 * restores normal sale mode. The shared state is detailList, Master, EnumTradeType, PFSellMaster
 * and ShopAllotMaster, and most choices come from modal dialogs whose DataContext is read after
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Models;
using Models.DBModels;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using Models.MainModels;
using System.Windows.Threading;
using TelriVo.UI;
using Newtonsoft.Json.Linq;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 收银界面视图模型
    /// </summary>
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// 切换销售状态：手动切换联机、断网销售
        /// </summary>
        private void ChangeOnLinecommand(object obj)
        {

            // IsOnlineImg "1" means online selling. Going offline only needs confirmation and sets
            // IsOnlineByHand to 2. Going online sets IsOnlineByHand to 1, but only if the HTTP
            // check succeeds; otherwise the mode stays offline and the user is told so.
            if (IsOnlineImg == "1")//联网
            {
                CMessageBoxResult result = CMessageBox.Show("当前为连网收银中" + "\r\n" + "如需断网收银，请点击【确定】", "当前状态-连网收银", CMessageBoxButton.OKCancel);
                if (result == CMessageBoxResult.OK)
                {
                    IsOnlineByHand = 2;
                    OutlineDo();
                }
            }
            else
            {
                CMessageBoxResult result = CMessageBox.Show("当前为断网收银中" + "\r\n" + "如需连网收银，请点击【确定】", "当前状态-断网收银", CMessageBoxButton.OKCancel);
                if (result == CMessageBoxResult.OK)
                {
                    // The connectivity check runs after the user confirms, so a failed check
                    // leaves both IsOnlineByHand and the current mode unchanged.
                    if (updateDataBusiness.IsHttpOnline())
                    {
                        IsOnlineByHand = 1;
                        OnlineDo();
                    }
                    else
                    {
                        CMessageBox.Show("检测到本机网络中断" + "\r\n" + "系统将持续断网收银");
                    }
                }
            }
        }

        /// <summary>
        /// 打折|特价
        /// </summary>
        /// <param name="model"></param>
        public void ChangeNumsBySpecPrice3(t_sale_detail_Model model)
        {
            // Start from the line's current price and discount; both are kept as they are unless
            // the promotion branch below runs.
            decimal rrprice = model.rrprice; //金额
            decimal disnum = model.discount;
            int specpriceflag = 0;
            int discountType = 0;
            string promProductCode = "";
            // The special-price promotion is evaluated against the current member and a snapshot
            // of the cart. Below, result[0] is read as the flag, [1] as the price, [2] as the
            // discount percent, [3] as the scope type and [4] as the product code prefix.
            PromSuper prom = new PromSpecPrice(MemberInfo, detailList.ToList());
            dynamic[] result = prom.GetResult(model, 3);
            specpriceflag = result[0];

            // Runs when the promotion gives flag 3, or when the line already had flag 3 and now
            // gets 0. In that second case the promotion is removed: price goes back to sellprice
            // and discount to 100, while the scope still comes from result[3].
            if (specpriceflag == 3 || (model.specpriceflag == 3 && specpriceflag == 0))
            {
                rrprice = result[1];
                disnum = result[2];
                discountType = result[3];
                promProductCode = result[4] == null ? "" : result[4].ToString();
                if (specpriceflag == 0)
                {
                    rrprice = model.sellprice;
                    disnum = 100;
                }
                model.specpriceflag = specpriceflag;
                model.rrprice = rrprice;
                model.discount = disnum;
                // Collect every cart line covered by the promotion's scope, so the whole group is
                // repriced together.
                List<t_sale_detail_Model> modelList = new List<t_sale_detail_Model>();
                var sourceArray = detailList.ToList();
                switch (discountType)
                {
                    // Scope 0 covers lines with the same product id that are unpromoted (flag 0)
                    // or already under this promotion (flag 3).
                    case 0:
                        string updateProductID = model.productid;
                        modelList = detailList.ToList().FindAll(c => ((c.productid == updateProductID) && (c.specpriceflag == 0 || c.specpriceflag == 3)));
                        break;
                    case 1:
                        // Scope 1 pairs each cart line with every row of the product type table.
                        // It keeps lines whose type's code starts with the promotion's code, which
                        // selects a type and its sub-types by code prefix.
                        var typeList = DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type");
                        var typelist = sourceArray.SelectMany(d => typeList, (d, t) => new { d = d, t });
                        var temp = from c in typelist where (c.d.typeid == c.t.typeid && c.t.code.StartsWith(promProductCode) && ((c.d.specpriceflag == 0) || c.d.specpriceflag == 3)) select c.d;
                        modelList.AddRange(temp.ToList());
                        break;
                    case 2:
                        // Scope 2 covers lines of the same brand with flag 0 or 3.
                        var updateBrandName = model.brand;
                        modelList = detailList.ToList().FindAll(c => c.brand == updateBrandName && (c.specpriceflag == 0 || c.specpriceflag == 3));
                        break;
                    case 3:
                        // Scope 3 takes the whole cart, with no check on the lines' existing
                        // promotion flags.
                        modelList = detailList.ToList();
                        break;
                    default:
                        break;
                }
                // For product scope every line shares one product, so the computed price is copied
                // as is. Other scopes mix products, so each line's price is rebuilt from its own
                // sellprice, e.g. 12.345 × 88 / 100 = 10.8636, rounded to 10.864.
                if (discountType == 0)
                {
                    foreach (t_sale_detail_Model d in modelList)
                    {
                        d.specpriceflag = specpriceflag;
                        d.rrprice = rrprice;
                        d.discount = disnum;
                    }
                }
                else
                {
                    foreach (t_sale_detail_Model d in modelList)
                    {
                        decimal rrprice1 = Math.Round(d.sellprice * disnum / 100, 3);
                        d.specpriceflag = specpriceflag;
                        d.rrprice = rrprice1;
                        d.discount = disnum;
                    }
                }
                // Master totals depend on every line's rrprice, so they are recalculated after the
                // group update.
                CalulateMasterTotal();
            }
        }

        /// <summary>
        /// 通过所有关系查找商品信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public t_bi_product_Model SearchProductByALL(string code, bool byDigitalBarCode = false)
        {
            t_bi_product_Model selectProduct = null;
            // When colour/size is enabled, a hit on the colour code returns at once, skipping the
            // text search, the chooser dialog and the scale-barcode fallback.
            if (CommBusiness.GetColorSizeFlag() == "1")//颜色尺码启用
            {
                //颜色尺码查询
                var selectProduct2 = productBusiness.QueryProductByColorCode(code);
                if (selectProduct2 != null)//颜色尺码查询，存在商品
                {
                    return selectProduct2;
                }
            }

            //查询商品条码、名称（新增、修改商品时，同步更新到缓存前端中）
            string code2 = BaseHelper.EscapeLikeValue(code);
            // Builds a DataTable.Select filter over the cached product table DTlist. It matches
            // the escaped input as a substring of code, name, shortname, barcode or helpcode; the
            // "1=1" prefix lets the clause that starts with "and" stand on its own.
            string whereStr = string.Empty;
            //去掉prop_a prop_b linkcode 这三个查询不需要兼容
            whereStr += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' )  or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%')  or (helpcode is not null and helpcode like '%{0}%') ) ", code2);
            whereStr = " 1=1 " + whereStr;
            DataRow[] rows = DTlist.Select(whereStr);
            if (rows.Count() > 0)
            {
                // One match is returned directly. Several matches open a chooser dialog;
                // cancelling it returns null without the invalid-product warning.
                DataTable dt = rows.CopyToDataTable();
                //如果一个商品，直接返回
                if (dt.Rows.Count == 1)
                {
                    selectProduct = productBusiness.DataRowToModel<t_bi_product_Model>(dt.Rows[0]);
                }
                else
                {
                    ObservableCollection<t_bi_product_Model> list = new ObservableCollection<t_bi_product_Model>();
                    foreach (DataRow row in dt.Rows)
                    {
                        list.Add(productBusiness.DataRowToModel<t_bi_product_Model>(row));
                    }
                    LmdetaillistSelect win = new LmdetaillistSelect(list, code);
                    if (win.ShowDialog() == true)
                    {
                        selectProduct = ((LmdetaillistSelectViewModel)win.DataContext).selectProduct;
                    }
                }
            }
            else
            {
                // With no text match, a code classed as a digital (scale) barcode is decoded only
                // when the caller passed byDigitalBarCode. The warning appears only if that also
                // yields nothing.
                if (byDigitalBarCode && barCodeBusiness.GetCodeType(code) == EnumBarcode.Digital)
                {
                    //电子称码查商品
                    selectProduct = barCodeBusiness.GetProductModeByElcBarCode(code);
                }
                if (selectProduct == null)
                {
                    CMessageBox.Show(Constants.InvalidProductWarning);
                }
            }
            return selectProduct;
        }

        /// <summary>
        /// 加减商品是否被修改过数量
        /// </summary>
        /// <returns></returns>
        public int CheckChangeCount(t_sale_detail_Model model)
        {
            // Returns 1 when the quantity may change and -1 after a warning for limit-price or
            // N-price promotion lines; every other flag, including 0, gives 1.
            int resultInt = 1;
            if (model.specpriceflag != 0)
            {
                if (model.specpriceflag == (int)PromotionType.PromLimitPrice)//限价促销，不能修改数量
                {
                    CMessageBox.Show(Constants.PromLimitPriceCannotChangeNums);
                    return -1;
                }
                if (model.specpriceflag == (int)PromotionType.PromNPrice)//N元促销，不能修改数量
                {
                    CMessageBox.Show(Constants.PromNPriceCannotChangeNums);
                    return -1;
                }
            }
            return resultInt;
        }


        /// <summary>
        /// 取消会员销售
        /// </summary>
        public void CancelMemberSales()
        {
            //如果会员还在就
            if (MemberInfo != null)
                return;
            // Runs only once the member is gone. Each non-gift line gets discount 100 and rrprice
            // equal to sellprice, and DetailCalc recomputes a line only if one of these actually
            // changed.
            for (int i = 0; i < detailList.Count; i++)
            {
                t_sale_detail_Model model = detailList[i];
                if (model.presentflag != (int)present_Flag.赠品)// 不是赠品
                {
                    bool isChanged = false;
                    if (model.discount != 100)
                    {
                        model.discount = 100;
                        isChanged = true;
                    }
                    if (model.rrprice != model.sellprice)
                    {
                        model.rrprice = model.sellprice;
                        isChanged = true;
                    }
                    if (isChanged)
                        model = detailBusiness.DetailCalc(model);
                }
            }

            // N-price promotion lines are reset as a group through ResetSpecPriceFlag5 before
            // prices are reloaded.
            if (detailList.Where(c => c.specpriceflag == (int)PromotionType.PromNPrice).Count() > 0)
            {
                ResetSpecPriceFlag5();
            }

            // Each line's price is reloaded with the second argument true, walking from the last
            // line to the first, and the totals are rebuilt afterwards.
            for (int i = detailList.Count() - 1; i >= 0; i--)
            {
                ReloadPrice(detailList[i], true);
            }

            CalulateMasterTotal();
        }


        /// <summary>
        /// 输入当班金额
        /// </summary>
        public void InputDutyAmount()
        {

            // Does nothing unless the input-duty-amount setting is exactly 1.
            if (CommBusiness.GetInputDutyAmountFlag() != 1)
            {
                return;
            }
            // dutyAmount starts at 0 and userid at empty. If the dialog is cancelled, the check
            // below still passes and an amount of 0 is saved with no sales clerk.
            decimal dutyAmount = 0;
            string userid = "";
            string name = "";
            SysLog slog = new SysLog() { menuname = "当班" };
            slog.operate += "开始当班，工号:" + CommBusiness.systemParam.SysUserModel.code + "                       姓名:" + CommBusiness.systemParam.SysUserModel.name;
            // Lines added to MVDMloglist are padded to fixed widths with SubStringByCharRight,
            // then sent out together by SendVDMInfo at the end.
            MVDMloglist.Add("开始当班".SubStringByCharRight(30, " "));
            MVDMloglist.Add("工号:" + CommBusiness.systemParam.SysUserModel.code.SubStringByCharRight(10, " ") + "姓名:" + CommBusiness.systemParam.SysUserModel.name);
            Duty duty = new Duty();

            if (duty.ShowDialog() == true)
            {
                // The cash box call and the amount read from the dialog happen only when the duty
                // dialog is confirmed.
                cashBoxBusiness.PushCashBoxHandle();
                DutyViewModel vm = (DutyViewModel)duty.DataContext;
                dutyAmount = vm.Nums;
                // The clerk is stored only when the dialog returns a user with a non-blank userid.
                // WholeSalesClerk gets a deep clone only when it is still empty, so an existing
                // whole-sale clerk is kept.
                if (vm.SalesUser != null && !string.IsNullOrWhiteSpace(vm.SalesUser.userid))
                {
                    HandOverBusiness.SetDutyUserInfo(vm.SalesUser);
                    if (WholeSalesClerk == null)
                        WholeSalesClerk = vm.SalesUser.DeepClone();
                    userid = vm.SalesUser.userid;
                    name = vm.SalesUser.name;
                }
            }

            // Any non-negative amount, including the default 0, is saved and logged; a negative
            // value from the dialog skips the update but still reaches SendVDMInfo.
            if (dutyAmount >= 0)
            {
                loginBusiness.UpdateDutyAmount(dutyAmount, userid);
                Log4NetService.NotesToFile("用户" + CommBusiness.systemParam.SysUserModel.code + "，更新当班金额为" + dutyAmount.ToString() + "元，营业员：" + name);
                slog = new SysLog() { menuname = "当班" };
                slog.operate += "用户" + CommBusiness.systemParam.SysUserModel.code + ",更新当班金额为" + dutyAmount.ToString() + "元";
                MVDMloglist.Add("更新当班信息".SubStringByCharRight(30, " "));
                MVDMloglist.Add("工号:" + CommBusiness.systemParam.SysUserModel.code.SubStringByCharRight(30, " "));
                MVDMloglist.Add("更新当班金额为:" + dutyAmount.ToString() + "元");
            }
            SendVDMInfo();
        }


        /// <summary>
        /// 换货
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeSaleProductcommand(object obj)
        {
            // An exchange is refused in refund mode, in any generate-bill mode (isGenBillMode
            // shows its own warning), or when the cart already has lines; it must start from an
            // empty cart.
            if (EnumTradeType == tradetype.Refund)
            {
                CMessageBox.Show(Constants.RefundModeWarning);
                return;
            }

            // 其它模式--不能换货
            if (isGenBillMode())
            {
                return;
            }

            if (detailList.Count() > 0)
            {
                CMessageBox.Show(Constants.ProductChangeBillWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            ChangeSaleProduct changeSaleProductWin = new ChangeSaleProduct();
            if (changeSaleProductWin.ShowDialog() == true)
            {
                SeviceLayer.Log4NetService.NotesToFile("进入换货操作ChangeSaleProductcommand");
                // The trade type becomes SaleExchange both in memory and in the stored master
                // record before any lines are added.
                Master.billflag = (int)tradetype.SaleExchange;
                EnumTradeType = tradetype.SaleExchange;
                DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, Master.billflag);
                ChangeSaleProductViewModel vm = (ChangeSaleProductViewModel)changeSaleProductWin.DataContext;
                var oldProduct = vm.OldProduct;
                // The returned product becomes a line with negated quantity (1 becomes -1),
                // presentflag 2 and monitorflag 3. The new product is then added as a normal line,
                // so the two net against each other in the totals.
                var detailModel1 = detailBusiness.ProductModelChangeDetail(oldProduct);
                detailModel1.qty = detailModel1.qty * -1;
                detailModel1.presentflag = 2;
                detailModel1.monitorflag = 3;
                AddDetailModel(detailModel1, oldProduct);

                var newProduct = vm.NewProduct;
                var detailModel2 = detailBusiness.ProductModelChangeDetail(newProduct);
                AddDetailModel(detailModel2, newProduct);
            }
        }

        /// <summary>
        /// 获取门店有单
        /// </summary>
        /// <param name="obj"></param>
        private void GetMallOrdercommand(object obj)
        {
            // Behaves exactly like clicking nav bar button 6, so the nav bar's own state handling
            // applies.
            NGBarbtClickcommand(NGBarbtList[6]);
        }

        /// <summary>
        /// 打开门店有单
        /// </summary>
        private void NavMallOrder()
        {
            // Marks the mall-order nav item selected, shows its panel and initialises the
            // mall-order control.
            NGBarMallSelected = true;
            MallOrdervisibility = Visibility.Visible;
            Program.main.UCMallOrder.Init();
        }

        /// <summary>
        /// 创建新单时，刷新该op单号
        /// </summary>
        private void RefreshBillNo()
        {
            // A current bill number from CommBusiness always wins. Otherwise the existing
            // Master.billno is kept, and a new one is generated only when it is blank.
            string billno = CommBusiness.GetCurrentBillNo();
            if (!string.IsNullOrWhiteSpace(billno))
            {
                Master.billno = billno;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Master.billno))
                    Master.billno = CommBusiness.GetBillNo();
            }
        }

        /// <summary>
        /// 智能试穿，接收标签盘条码
        /// </summary>
        /// <param name="obj"></param>
        private void ZNCPCommandEvent(object obj)
        {
            // The list is cleared before the read command so only tags from this read are
            // processed. The calling thread then blocks for 3 seconds, and whatever sListZhiPanNo
            // holds afterwards is fed through CalulateBarcode one code at a time, as if typed.
            sListZhiPanNo.Clear();
            //发送命令标签盘读单
            SendDishDevCMD(4, "");
            //等待设备读完衣服
            System.Threading.Thread.Sleep(3000);

            foreach (var item in sListZhiPanNo)
            {
                InputProductCode = item;
                CalulateBarcode(item, DTlist);
            }
            // The input box is cleared and the product display refreshed once, after all tag codes
            // are processed.
            InputProductCode = "";
            Program.main.Pagecontrol.RefreshProductShow(true);
            Log4NetService.NotesToFile("读到的标签数：" + sListZhiPanNo.Count.ToString());
        }

        /// <summary>
        /// 快捷键命令事件
        /// </summary>
        /// <param name="obj"></param>

        public void ProgramTestClickCommandEvent(object obj)
        {
            // Sends the same tag-reader command 4 as ZNCPCommandEvent, without waiting for or
            // processing any codes.
            SendDishDevCMD(4, "");
        }

        /// <summary>
        /// Acts only when the always-show-keyboard setting is 1 and the current nav code is at or
        /// below GetSaleFlow. After a click it opens the popup for the active layout (ShowKbPopup
        /// for IsListMode "0", lmShowKbPopup otherwise) if it is closed; without a click it closes
        /// both.
        /// </summary>
        public void LongShowKeyboard()
        {
            if (Program.systemParam.LongShowKeyboard == 1 && this.OldNGBarCode <= (int)NGBarbtStatus.GetSaleFlow)
            {
                if (this.keyboardIsCliked)
                {
                    if (Program.systemParam.IsListMode == "0")
                    {
                        if (!ShowKbPopup)
                        {
                            ShowKbPopup = true;
                            return;
                        }
                    }
                    else
                    {
                        if (!lmShowKbPopup)
                        {
                            lmShowKbPopup = true;
                            return;
                        }
                    }
                }
                else
                {
                    ShowKbPopup = false;
                    lmShowKbPopup = false;
                }
            }
        }

        /// <summary>
        /// 入库生成单据
        /// </summary>
        /// <param name="obj"></param>
        public void GenStockIncommand(object obj)
        {
            // Each generate-bill entry command checks its own permission first and silently
            // returns if it is denied.
            var result = CommViewModel.CheckPermission(EnumPermission.QuickStock);
            if (!result.permission)
            {
                return;
            }
            GenBillMode((int)popGenBillType.StockIn);
        }

        /// <summary>
        /// 报损生成单据
        /// </summary>
        /// <param name="obj"></param>
        public void GenKCModifycommand(object obj)
        {
            var result = CommViewModel.CheckPermission(EnumPermission.QuickScrap);
            if (!result.permission)
            {
                return;
            }
            GenBillMode((int)popGenBillType.KCModify);
        }

        /// <summary>
        /// 批发分拣
        /// </summary>
        /// <param name="obj"></param>
        public void GenPFSellcommand(object obj)
        {
            var result = CommViewModel.CheckPermission(EnumPermission.WtSorting);
            if (!result.permission)
            {
                return;
            }
            GenBillMode((int)popGenBillType.PFSell);
        }

        /// <summary>
        /// 要货分拣
        /// </summary>
        /// <param name="obj"></param>
        public void GenShopApplycommand(object obj)
        {
            var result = CommViewModel.CheckPermission(EnumPermission.WfSorting);
            if (!result.permission)
            {
                return;
            }
            GenBillMode((int)popGenBillType.ShopAllot);
        }

        /// <summary>
        /// 生成单据模式
        /// </summary>
        /// <param name="type">1.入库生成单据 2.报损生成单据</param>
        private void GenBillMode(int type)
        {
            // Entering a generate-bill mode needs an empty cart and an online connection, because
            // the cart is reused as that bill's item list.
            if (detailList.Count() > 0)
            {
                CMessageBox.Show(Constants.MainHasSaleDetailWarning);
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Stock-in and scrap keep the return and GD buttons and hide get-bill. The two sorting
            // modes reverse this and prompt at once for a source order.
            ReturnbtVisibility = Visibility.Visible;
            GDbtVisibility = Visibility.Visible;
            GetBillbtVisibility = Visibility.Collapsed;
            switch ((popGenBillType)type)
            {
                case popGenBillType.StockIn:
                    SeviceLayer.Log4NetService.NotesToFile("进入快速入库");
                    EnumTradeType = tradetype.FastStockIn;
                    break;
                case popGenBillType.KCModify:
                    SeviceLayer.Log4NetService.NotesToFile("进入快速报损");
                    EnumTradeType = tradetype.FastKCModify;
                    break;
                case popGenBillType.PFSell:
                    SeviceLayer.Log4NetService.NotesToFile("进入批发分拣");
                    EnumTradeType = tradetype.PFSell;
                    ReturnbtVisibility = Visibility.Collapsed;
                    GDbtVisibility = Visibility.Collapsed;
                    GetBillbtVisibility = Visibility.Visible;
                    GetPfSellOrder();
                    break;
                case popGenBillType.ShopAllot:
                    SeviceLayer.Log4NetService.NotesToFile("进入要货分拣");
                    EnumTradeType = tradetype.ShopAllot;
                    ReturnbtVisibility = Visibility.Collapsed;
                    GDbtVisibility = Visibility.Collapsed;
                    GetBillbtVisibility = Visibility.Visible;
                    GetShopApplyOrder();
                    break;
                default:
                    break;
            }

            // 收银部分相关设置
            NGBarMorePopOpen = false;
            // The pay button is hidden and the numeric type is kept as a string in genBillType,
            // which backSaleFinal clears.
            payButtonVisibility = Visibility.Collapsed;
            genBillType = type.ToString();
            genBillVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="obj"></param>
        public void BackSalecommand(object obj)
        {
            //此时点击或把上次销售数据清除掉
            if (detailList.Count() > 0 && CMessageBox.Show(Constants.MainBackSaleWarning, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                // Confirmation is asked only when the cart has lines; an empty cart resets
                // straight to sale mode.
                return;
            }
            backSaleFinal();
        }

        private void backSaleFinal()
        {

            // Restores normal sale mode: clears the sale, sets billflag 0 in memory and in the
            // stored record, drops both source masters and restores the default button layout.
            // Each Gen* method calls it after its bill window succeeds.
            ResetSaleInfo();
            EnumTradeType = tradetype.Sale;
            Master.billflag = 0;
            DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, Master.billflag);
            ReturnBtColor = "0";
            PayButtonStyle = "1";
            // 收银部分相关设置
            genBillType = "";
            PFSellMaster = null;
            ShopAllotMaster = null;
            payButtonVisibility = Visibility.Visible;
            ReturnbtVisibility = Visibility.Visible;
            GDbtVisibility = Visibility.Visible;
            GetBillbtVisibility = Visibility.Collapsed;
            genBillVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 生成单据
        /// </summary>
        /// <param name="obj"></param>
        public void GenBillcommand(object obj)
        {
            // Does nothing with an empty cart; otherwise dispatches on the current trade type, and
            // plain sale or exchange modes are ignored.
            if (detailList.Count() <= 0)
            {
                return;
            }
            switch (EnumTradeType)
            {
                case tradetype.FastStockIn:
                    GenStockIn();
                    break;
                case tradetype.FastKCModify:
                    GenKCModify();
                    break;
                case tradetype.PFSell:
                    GenPFSell();
                    break;
                case tradetype.ShopAllot:
                    GenShopAllot();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 生成入库单
        /// </summary>
        private void GenStockIn()
        {
            // Online status is checked again because the connection may have been switched off
            // after the mode was entered.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Stock-in and scrap windows get no master, only the cart lines; the window's dialog
            // result decides whether sale mode is restored.
            BillStockInMain win = new BillStockInMain(null, detailList.ToList());
            if (win.ShowDialog() == true)
            {
                backSaleFinal();
            }
        }

        /// <summary>
        /// 生成报损单
        /// </summary>
        private void GenKCModify()
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            BillKCModifyMain win = new BillKCModifyMain(null, detailList.ToList());
            if (win.ShowDialog() == true)
            {
                backSaleFinal();
            }
        }

        /// <summary>
        /// 生成批发分拣单
        /// </summary>
        private void GenPFSell()
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Passes the master built from the selected wholesale order, which is null if no order
            // was chosen.
            BillPFSellMain win = new BillPFSellMain(PFSellMaster, detailList.ToList());
            if (win.ShowDialog() == true)
            {
                backSaleFinal();
            }
        }

        /// <summary>
        /// 生成调拨分拣单
        /// </summary>
        private void GenShopAllot()
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Passes the master built from the selected shop apply order, which is null if none
            // was chosen.
            BillShopAllotMain win = new BillShopAllotMain(ShopAllotMaster, detailList.ToList());
            if (win.ShowDialog() == true)
            {
                backSaleFinal();
            }
        }




        /// <summary>
        /// 是否其它模式,不允许操作
        /// </summary>
        /// <returns></returns>
        private bool isGenBillMode()
        {
            // Returns true after showing a mode-specific warning for each of the four
            // generate-bill modes, and false for any other trade type.
            if (EnumTradeType == tradetype.FastStockIn)
            {
                CMessageBox.Show(Constants.MainStockInWarning);
                return true;
            }
            else if (EnumTradeType == tradetype.FastKCModify)
            {
                CMessageBox.Show(Constants.MainKCModifyWarning);
                return true;
            }
            else if (EnumTradeType == tradetype.ShopAllot)
            {
                CMessageBox.Show(Constants.MainAppyAllotWarning);
                return true;
            }
            else if (EnumTradeType == tradetype.PFSell)
            {
                CMessageBox.Show(Constants.MainPFSellWarning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按单据生成
        /// </summary>
        /// <param name="obj"></param>
        private void GenByBillcommand(object obj)
        {
            // Lets the user pick a different source order in the two sorting modes; other modes
            // are ignored.
            switch (EnumTradeType)
            {
                case tradetype.PFSell:
                    GetPfSellOrder();
                    break;
                case tradetype.ShopAllot:
                    GetShopApplyOrder();
                    break;
            }
        }

        /// <summary>
        /// 批发分拣：选择批发订单作为来源单据
        /// </summary>
        private void GetPfSellOrder()
        {
            BillPFOrderSelect dialog = new BillPFOrderSelect();
            if (dialog.ShowDialog() == true)
            {
                var order = ((BillPFOrderSelectViewModel)dialog.DataContext).SelectedPFOrderMaster;
                if (order != null)
                {
                    // A confirmed, non-null selection replaces PFSellMaster with the order's
                    // customer, salesman and reference bill. Cancelling keeps the previous master.
                    PFSellMaster = new t_pf_sell_master_Model
                    {
                        custid = order.custid,
                        custname = order.custname,
                        custlinkman = order.custlinkman,
                        custtel = order.custtel,
                        custadr = order.custadr,
                        saleid = order.saleid,
                        salename = order.salename,
                        refbillid = order.billid,
                        refbillno = order.billno
                    };
                }
            }
        }

        /// <summary>
        /// 要货分拣：选择门店要货单作为来源单据
        /// </summary>
        private void GetShopApplyOrder()
        {
            BillShopApplySelect dialog = new BillShopApplySelect();
            if (dialog.ShowDialog() == true)
            {
                var apply = ((BillShopApplySelectViewModel)dialog.DataContext).SelectedShopApplyMaster;
                if (apply != null)
                {
                    // The apply order's requesting store becomes the incoming side and its sending
                    // store the outgoing side. Cancelling keeps the previous ShopAllotMaster.
                    ShopAllotMaster = new t_shop_allot_master_Model
                    {
                        refbillid = apply.billid,
                        refbillno = apply.billno,
                        insid = apply.applysid,
                        inname = apply.applyname,
                        outsid = apply.sendsid,
                        outname = apply.sendname
                    };
                }
            }
        }

        /// <summary>
        /// 购物车明细选择口味备注
        /// </summary>
        public void MemoSelect()
        {
            if (CurrentDetail == null)
            {
                return;
            }
            // The dialog edits CurrentDetail; on confirmation ReplaceDetail is run over detailList
            // to refresh the cart.
            MemoSelect sem = new MemoSelect(CurrentDetail);
            if (sem.ShowDialog() == true)
            {
                detailBusiness.ReplaceDetail(detailList);
            }
        }

        /// <summary>
        /// 条码秤界面关闭后回到收银界面
        /// </summary>
        public void BarCodeBackShowMain()
        {
            // Returns to the cashier screen by acting as a click on nav bar button 0.
            NGBarbtClickcommand(NGBarbtList[0]);
        }

        /// <summary>
        /// 显示条码秤界面
        /// </summary>
        private void NavElec()
        {
            Elecvisibility = Visibility.Visible;
        }

        /// <summary>
        /// 条码秤
        /// </summary>
        private void BarcodeElcommand(object obj)
        {
            // Opens the barcode scale screen by acting as a click on nav bar button 7.
            NGBarbtClickcommand(NGBarbtList[7]);
        }

        /// <summary>
        /// 输入桌台号
        /// </summary>
        private void InputTableNoCommandEvent(object obj)
        {
            // The input dialog is opened with type 7, and its CurrShowValue is stored as the
            // bill's table number only on confirmation.
            InputDataValue input = new InputDataValue(7);
            if (input.ShowDialog() == true)
            {
                Master.tableno = ((InputDataValueViewModel)input.DataContext).CurrShowValue.ToString();
            }
        }

        /// <summary>
        /// 启动标签打印工具
        /// </summary>
        private void LabelPrintcommand(object obj)
        {
            // Delegates to CommViewModel.StartOrEndLabel, which starts or ends the label printing
            // tool.
            CommViewModel.StartOrEndLabel();
        }
    }
}
