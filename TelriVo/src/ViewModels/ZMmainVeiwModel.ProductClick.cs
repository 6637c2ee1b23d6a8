/*
 * Handles a product picked on the sales screen, either adding it to the cart or printing a weight
 * label for it. Prodctcommand routes products by pricetype. Scale-priced ones get a sale detail,
 * an optional amount or size dialog, and then a quantity that is either typed in (ElecName "NONE")
 * or read by ComModeTwoStartGetWeigth or StartGetWeigth, before AddDetailModel.
 * ElecPrnProdctCommandEvent runs the same weighing steps for pricetype 2 or 3 but ends in
 * ElecPrnLabelProd, which builds the label barcode and amount and prints them. Both share the
 * weighting flag, which refuses a second weighing while one runs.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Lierda.WPFHelper;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models;
using System.Reflection.Emit;
using System.Net.Sockets;
using AForge.Video.DirectShow;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Media.Animation;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {

        /// <summary>
        /// 打印标签 处理电子秤商品
        /// </summary>
        /// <param name="tmpitem"></param>
        /// <param name="tmpdetail"></param>
        /// <param name="tmpprice"></param>
        private void ElecPrnLabelProd(t_bi_product_Model tmpitem,t_sale_detail_Model tmpdetail, decimal tmpprice)
        {
            // Every failure inside is caught by the handler at the end and only logged, so the
            // caller cannot tell whether a label was printed. This includes a non-numeric
            // precision setting or an overflow in Convert.ToInt64.
            try
            {

                // The detail's qty is the weight used for the barcode field, the amount and the
                // print flow record.
                decimal allweight = tmpdetail.qty;

                // Stays empty when BarSelType is none of "0", "1" or "2", and the label then goes
                // out with an empty product code.
                string strBarCode = "";
                // The label model carries the print flow record and the product, and the weight
                // label model carries weight, amount, price and spec. Both are filled below and
                // handed to the printer together.
                t_label_Product_Model labelmodel = new t_label_Product_Model();
                t_label_print_flow_Model flow = new t_label_print_flow_Model();
                Weight_Label_Model weightlabelData = new Weight_Label_Model();
                flow.qty = allweight;

                // This prefix starts every barcode built in the switch below.
                string BarCodeBegin = CommBusiness.sysElecParam.DigitalScaleBarCodeId;
                
                // Picks which values the barcode carries: "0" the scaled weight, "1" the scaled
                // amount, "2" weight followed by amount.
                string BarSelType = CommBusiness.sysElecParam.DigitalScaleBarSelType;

                //称重重量计算位数
                int weightint = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleWeightPrecision) + 1);
                //价格计算位数
                int amountint = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleAmountPrecision) + 1);
                // The amount is scaled by allamountint, which RetBitsNum gives for
                // DigitalScaleAmountPrecision plus one, just as the weight multiplier uses the
                // weight precision plus one. int.Parse throws on a non-numeric setting, and the
                // label is then skipped through the catch.
                int allamountint = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleAmountPrecision) + 1);
                int numberint = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleNumsPrecision));


                // The label amount is weight times price rounded to 4 decimals. With
                // AmountHandleType "1" it is then reduced by what AmountHandle returns. Otherwise
                // it is left after Math.Round, whose default rounding sends ties to the even
                // digit.
                decimal allmoney = 0;
                if (CommBusiness.systemParam.AmountHandleType == "1")
                {
                    //直接抹零
                    decimal money;
                    decimal moneyfh;
                    money = Math.Round(allweight * tmpprice, 4);

                    // AmountHandle gets the rounded amount and its result is subtracted from it.
                    // For example, weight 1.25 at price 12.50 gives 15.6250. If AmountHandle
                    // returns 0.6250, allmoney becomes 15.0000; if it returns 0, the amount is
                    // kept as is.
                    moneyfh = AmountHandleBusiness.AmountHandle(money);

                    allmoney = money;

                    if (moneyfh != 0)
                    {

                        allmoney = money - moneyfh;
                    }
                }
                else
                {
                    //小数点截5入6
                    allmoney = Math.Round(allweight * tmpprice, 4);
                }
                // Each case joins the prefix, the product barcode and the scaled values, each
                // passed through SubStringByCharLeft(5, "0"), and ends with "1". Convert.ToInt64
                // rounds to the nearest whole number with ties to even. If weightint were 1000, a
                // weight of 1.2345 becomes 1234.5 and then 1234.
                switch (BarSelType)
                {
                    case "0":
                        strBarCode = BarCodeBegin + tmpitem.barcode.SubStringByCharLeft(5, "0") + Convert.ToInt64((allweight * weightint)).ToString().SubStringByCharLeft(5, "0") + "1";
                        break;
                    case "1":
                        strBarCode = BarCodeBegin + tmpitem.barcode.SubStringByCharLeft(5, "0") + Convert.ToInt64(allmoney * allamountint).ToString().SubStringByCharLeft(5, "0") + "1";
                        break;
                    case "2":
                        // In the combined form the weight field comes before the amount field.
                        strBarCode = BarCodeBegin + tmpitem.barcode.SubStringByCharLeft(5, "0") + Convert.ToInt64((allweight * weightint)).ToString().SubStringByCharLeft(5, "0") + Convert.ToInt64(allmoney * allamountint).ToString().SubStringByCharLeft(5, "0") + "1";
                        break;

                    default:
                        break;
                }
                // The flow record gets the built barcode as its product code, plus the name and
                // the weight already set in flow.qty.
                flow.productcode = strBarCode;
                flow.productname = tmpitem.name;
                labelmodel.LabelData = flow;
                labelmodel.ProductData = tmpitem;

                // Only a log entry is written here; control carries on to the printing step.
                if (labelmodel.ProductData == null)
                {
                    Log4NetService.NotesToFile("称重商品不存在");
                }


                // Weight, final amount, unit price and spec text travel to the printer in their
                // own model beside the label model.
                weightlabelData.productweight = allweight;
                weightlabelData.productamt = allmoney;
                weightlabelData.specprice = tmpprice;
                weightlabelData.weightspec = tmpdetail.ProductSpecInfo;

                // Prints on the printer named in sysElecPrnParam, passing the product id, the
                // label model and the weight data.
                PrnModelBusiness.DllPrintElecLabelRep(CommBusiness.sysElecPrnParam.PrnName, labelmodel.ProductData.productid, labelmodel, weightlabelData);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged here, while the weighing handlers log the full
                // exception text.
                Log4NetService.NotesToFile("打印称重标签出错：" + ex.Message);
            }



        }
        /// <summary>
        /// Weighs a scale product and prints its label without adding it to the cart. Only
        /// pricetype 2 and 3 are accepted, and nothing runs if the label template file is missing.
        /// </summary>
        public void ElecPrnProdctCommandEvent(object obj)
        {
            // The template is looked up by PrnLabelRepName under LabelPrint\LabelSign in the
            // current working directory, before the product is even read.
            if (!File.Exists(System.Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\" + CommBusiness.sysElecPrnParam.PrnLabelRepName))
            {


                CMessageBox.Show("当前设置的标签格式不存在，请重新设置！", CMessageBoxButton.OK);

                return;
            }
            // Starts at 0 and is set from the detail's price, or the promotion price, before each
            // print.
            decimal sellprice = 0;
            // A null argument gives a null item and an early return; an object of another type
            // throws InvalidCastException at the cast.
            var item = (t_bi_product_Model)obj;
            if (item == null)
            {
                return;
            }

            // The typed product code is cleared before any check can refuse the product, so it is
            // emptied even when printing is refused.
            this.InputProductCode = "";

            //处理方体商品
            if (item.sellflag != 1 || item.itemstatus == 2)
            {
                // Products whose sellflag is not 1, or whose itemstatus is 2, are refused with the
                // stop-sale warning.
                CMessageBox.Show(Constants.ProductStopWarning, CMessageBoxButton.OK);
                return;
            }
            Log4NetService.NotesToFile("商品[" + item.name + "]进入Prodctcommand称重打印流程");
            // Only pricetype 2 or 3 goes on to weighing and printing; every other type gets the
            // message at the end.
            if ((item.pricetype == 2) || (item.pricetype == 3))
            {
                // This detail's sellprice is the base price, and its qty is filled in by typing or
                // weighing below.
                t_sale_detail_Model tmpTem = detailBusiness.ProductModelChangeDetail(item);
                if (tmpTem == null)
                {
                    CMessageBox.Show("生成购物车明细记录失败！", CMessageBoxButton.OK);
                    return;
                }
                //处理服装
                if (tmpTem.itemtype == 7)
                {
                    // Products with itemtype 7 get a modal size picker on the detail; its result
                    // is not read, so closing it still goes on to weighing.
                    SelectProductSize showword = new SelectProductSize(tmpTem);
                    showword.ShowDialog();
                }
                // Stores the detail's price in the shared CurrElecSellPrice before any dialog or
                // weighing runs.
                CurrElecSellPrice = tmpTem.sellprice;
                //处理电子秤商品
                if (Program.sysElecParam.ElecName == "NONE")
                {
                    //商品录入数量
                    InputDataValue input = new InputDataValue(1, checkInputNum, item.name);
                    var result = input.ShowDialog();
                    // GetValueOrDefault() is already false for a null result, so only a dialog
                    // that returns true goes on.
                    if (result.GetValueOrDefault() && result.HasValue)
                    {
                        InputDataValueViewModel viewModel = input.DataContext as InputDataValueViewModel;
                        // The dialog text was checked by checkInputNum; blank text becomes 0 here,
                        // and text Convert.ToDecimal cannot read throws FormatException.
                        tmpTem.qty = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);
                        sellprice = tmpTem.sellprice;
                        // With DigitalDownPromotePrice "1", the promotion price replaces the sale
                        // price when it is above zero and now lies between begin and end, both
                        // inclusive. Lifted comparisons on the nullable fields are false for null,
                        // so a missing price or time keeps the normal price. The same test repeats
                        // before every print below.
                        if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                        {
                            if (item.promotionprice > 0 && item.promotionprice != null)
                            {
                                if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null  && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                {

                                    sellprice = (decimal)item.promotionprice;
                                }
                            }
                        }
                     

                        // Prints with the typed quantity; no AddDetailModel call is made in this
                        // command.
                        ElecPrnLabelProd(item, tmpTem, sellprice);
                    }
                }
                else
                {
                    //电子秤取重模式  0-落盘模式  1-开启线程获取重量
                    if (Program.sysElecParam.GetComWeightMode == "1")
                    {

                        // Set true when the cart is empty and passed to the weighing call.
                        bool bisFirstProd = false;
                        //处理电子秤商品
                        //判断购物车是否为空
                        if (detailList.Count() == 0)
                        {
                            bisFirstProd = true;
                        }
                        // A call arriving while weighting is set only logs and returns, leaving
                        // the running weighing in control.
                        if (weighting)
                        {
                            Log4NetService.NotesToFile("this.weighting称重中，返回");
                            return;
                        }
                        // Set before the try and cleared only at the end of this branch, after the
                        // label step.
                        weighting = true;
                        Log4NetService.NotesToFile("启动主界面称重流程");
                        t_sale_detail_Model tmpdetail = null;
                        // bGetStableWeight is set false here and again at the end; only this mode
                        // "1" branch touches it in this command.
                        bGetStableWeight = false;


                        #region 开始取重
                        try
                        {
                            t_sale_detail_Model noWeightTmpDetail = null;
                            if (tmpTem != null)
                            {
                                // The weighing call gets a deep copy repriced by ReloadPrice(…,
                                // false), so tmpTem keeps its own price and qty until the weighed
                                // qty is copied into it.
                                noWeightTmpDetail = tmpTem.DeepClone();
                                ReloadPrice(noWeightTmpDetail, false);
                            }
                            // This price is worked out again after weighing, and that later value
                            // is the one printed.
                            sellprice = tmpTem.sellprice;
                            if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                            {
                                if (item.promotionprice > 0 && item.promotionprice != null)
                                {
                                    if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                    {
                                       
                                            sellprice = (decimal)item.promotionprice;
                                       
                                    }
                                }
                            }

                            // Only the qty of the returned detail is read afterwards.
                            tmpdetail = ComModeTwoStartGetWeigth(item, bisFirstProd, noWeightTmpDetail);
                            Log4NetService.NotesToFile(" 启动主界面称重取重结束");
                        }
                        catch (Exception ex)
                        {
                            // A weighing exception is logged in full and leaves tmpdetail null,
                            // which lands in the null branch below.
                            Log4NetService.NotesToFile("Productcommand调用StartGetWeigth异常:" + ex.ToString());
                        }

                        #endregion

                        if (tmpdetail != null)
                        {
                            // A nonzero weighed qty is copied into tmpTem and printed; a zero qty
                            // falls back to typing the quantity in.
                            if (tmpdetail.qty != 0)
                            {
                                Log4NetService.NotesToFile(" 称重打印后添加购物车,当前购物车商品条数= " + this.detailList.Count + "， 开始");

                                tmpTem.qty = tmpdetail.qty;

                                sellprice = tmpTem.sellprice;
                                if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                                {
                                    if (item.promotionprice > 0 && item.promotionprice != null)
                                    {
                                        if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                        {

                                            sellprice = (decimal)item.promotionprice;

                                        }
                                    }
                                }


                                // Prints using the weighed qty; only the label is produced in this
                                // path.
                                ElecPrnLabelProd(item, tmpTem, sellprice);

                                Log4NetService.NotesToFile(" 称重打印后添加购物车 当前购物车商品条数= " + this.detailList.Count + "， 结束");
                            }
                            else
                            {
                                //商品录入数量
                                InputDataValue input = new InputDataValue(1, checkInputNum, item.name);
                                // A zero weight from the scale opens the same quantity dialog and
                                // check as the no-scale case.
                                var result = input.ShowDialog();
                                if (result.GetValueOrDefault() && result.HasValue)
                                {
                                    InputDataValueViewModel viewModel = input.DataContext as InputDataValueViewModel;
                                    tmpTem.qty = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);

                                    sellprice = tmpTem.sellprice;
                                    if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                                    {
                                        if (item.promotionprice > 0 && item.promotionprice != null)
                                        {
                                            if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                            {

                                                sellprice = (decimal)item.promotionprice;

                                            }
                                        }
                                    }


                                    ElecPrnLabelProd(item, tmpTem, sellprice);
                                }

                            }


                        }
                        else
                        {
                            // A null result, including one after a weighing exception, is only
                            // logged and no label is printed.
                            Log4NetService.NotesToFile("称重返回TmpDetail为null");
                        }

                        Log4NetService.NotesToFile("启动主界面称重流程结束");
                        // Both flags are cleared so the next product can be weighed.
                        bGetStableWeight = false;
                        weighting = false;
                    }
                    else
                    {
                        // Any mode other than "1" runs the same sequence through StartGetWeigth
                        // and leaves bGetStableWeight alone.
                        bool bisFirstProd = false;
                        //处理电子秤商品
                        //判断购物车是否为空
                        if (detailList.Count() == 0)
                        {
                            bisFirstProd = true;
                        }
                        if (weighting)
                        {
                            Log4NetService.NotesToFile("this.weighting称重中，返回");
                            return;
                        }
                        weighting = true;
                        Log4NetService.NotesToFile("启动称重流程");
                        t_sale_detail_Model tmpdetail = null;
                        #region 开始取重
                        try
                        {
                            t_sale_detail_Model noWeightTmpDetail = null;
                            if (tmpTem != null)
                            {
                                noWeightTmpDetail = tmpTem.DeepClone();
                                ReloadPrice(noWeightTmpDetail, false);
                            }

                            sellprice = tmpTem.sellprice;
                            if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                            {
                                if (item.promotionprice > 0 && item.promotionprice != null)
                                {
                                    if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                    {

                                        sellprice = (decimal)item.promotionprice;

                                    }
                                }
                            }
                            // StartGetWeigth gets the same inputs as the mode "1" call: the
                            // product, the empty-cart flag and the repriced copy.
                            tmpdetail = StartGetWeigth(item, bisFirstProd, noWeightTmpDetail);
                            Log4NetService.NotesToFile(" 称重取重结束");
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("Productcommand调用StartGetWeigth异常:" + ex.ToString());
                        }

                        #endregion

                        if (tmpdetail != null)
                        {
                            if (tmpdetail.qty != 0)
                            {
                                Log4NetService.NotesToFile(" 称重打印后添加购物车,当前购物车商品条数= " + this.detailList.Count + "， 开始");

                                tmpTem.qty = tmpdetail.qty;

                                sellprice = tmpTem.sellprice;
                                if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                                {
                                    if (item.promotionprice > 0 && item.promotionprice != null)
                                    {
                                        if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                        {

                                            sellprice = (decimal)item.promotionprice;

                                        }
                                    }
                                }

                                ElecPrnLabelProd(item, tmpTem, sellprice);

                                Log4NetService.NotesToFile(" 称重打印后添加购物车 当前购物车商品条数= " + this.detailList.Count + "， 结束");
                            }
                            else
                            {
                                //商品录入数量
                                InputDataValue input = new InputDataValue(1, checkInputNum, item.name);
                                var result = input.ShowDialog();
                                if (result.GetValueOrDefault() && result.HasValue)
                                {
                                    InputDataValueViewModel viewModel = input.DataContext as InputDataValueViewModel;
                                    tmpTem.qty = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);
                                    sellprice = tmpTem.sellprice;
                                    if (Program.sysElecParam.DigitalDownPromotePrice == "1")
                                    {
                                        if (item.promotionprice > 0 && item.promotionprice != null)
                                        {
                                            if (DateTime.Now >= item.promotionbegintime && item.promotionbegintime != null && (DateTime.Now <= item.promotionendtime && item.promotionendtime != null))
                                            {

                                                sellprice = (decimal)item.promotionprice;

                                            }
                                        }
                                    }


                                    ElecPrnLabelProd(item, tmpTem, sellprice);
                                }

                            }


                        }
                        else
                        {
                            Log4NetService.NotesToFile("称重返回TmpDetail为null");
                        }

                        Log4NetService.NotesToFile("称重流程结束");
                        // Clears the guard so a later call can weigh again.
                        weighting = false;
                    }


                }

            }
            else
            {
                // Products of any other pricetype cannot be printed through this command.
                CMessageBox.Show("只有电子秤商品才可以称重打印！", CMessageBoxButton.OK);
            }
        }

      

        /// <summary>
        /// Adds the chosen product to the cart. Depending on pricetype, it first asks for a price,
        /// a quantity or a points amount, or reads a weight.
        /// </summary>
        public void Prodctcommand(object obj)
        {
            // A null argument returns early; an object of another type throws InvalidCastException
            // at the cast.
            var item = (t_bi_product_Model)obj;
            if (item == null)
            {
                return;
            }

            this.InputProductCode = "";


            //处理方体商品
            if (item.sellflag != 1 || item.itemstatus == 2)
            {
                CMessageBox.Show(Constants.ProductStopWarning, CMessageBoxButton.OK);
                return;
            }

            // The type check runs only when neither ShowProductAllType nor
            // ShowProductAllTypeOnlyShow is "1". CheckIsShowType is then asked about the product's
            // typeid, and a false answer refuses the product.
            if (CommBusiness.systemParam.ShowProductAllType != "1" && CommBusiness.systemParam.ShowProductAllTypeOnlyShow != "1" && !productBusiness.CheckIsShowType(item.typeid))
            {
                CMessageBox.Show(Constants.ProductNotExistShowTypeWarning, CMessageBoxButton.OK);

                Log4NetService.NotesToFile("商品[" + item.name + "]的类别[" + item.typeid + "] 未加入类别显示控制");
                return;
            }
            Log4NetService.NotesToFile("商品[" + item.name + "]进入Prodctcommand");
            // Pricetype 4 and 6 take the detail-and-weigh path, and pricetype 2 does too when
            // ElecGetWeightCom is "1". Pricetype 7 has its own branch, and every other type goes
            // straight to AddDetailModel.
            if (item.pricetype == 4 || item.pricetype == 6 || (Program.sysElecParam.ElecGetWeightCom == "1" && item.pricetype == 2))
            {
                // The dialogs and the weighing below fill in this detail before it goes to
                // AddDetailModel.
                t_sale_detail_Model tmpTem = detailBusiness.ProductModelChangeDetail(item);
                //修改金额计价流程
                if (item.pricetype == 6)
                {
                    // For pricetype 6 the typed amount becomes both rrprice and sellprice. The
                    // dialog is opened with a null check delegate, and text Convert.ToDecimal
                    // cannot read throws.
                    InputDataValue inputAmount = new InputDataValue(2, null, item.name);
                    var amountResult = inputAmount.ShowDialog();
                    if (amountResult.GetValueOrDefault() && amountResult.HasValue)
                    {
                        InputDataValueViewModel name = inputAmount.DataContext as InputDataValueViewModel;
                        decimal tmpRRPrice = Convert.ToDecimal(name.CurrShowValue.Trim());

                        tmpTem.rrprice = tmpRRPrice;
                        tmpTem.sellprice = tmpRRPrice;
                      
                    }
                }
                
                //处理服装
                if (item.pricetype ==4  && tmpTem.itemtype == 7)
                {
                    // The size picker runs only for pricetype 4 with itemtype 7, so pricetype 6
                    // never reaches it.
                    SelectProductSize showword = new SelectProductSize(tmpTem);
                    showword.ShowDialog();
                }
                //处理电子秤商品
                if (Program.sysElecParam.ElecName == "NONE")
                {
                    //商品录入数量
                    InputDataValue input = new InputDataValue(1, checkInputNum, item.name);
                    var result = input.ShowDialog();
                    if (result.GetValueOrDefault() && result.HasValue)
                    {
                        InputDataValueViewModel viewModel = input.DataContext as InputDataValueViewModel;
                        tmpTem.qty = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);
                        // After typing, the detail is added with null as the second argument;
                        // after weighing, the product item is passed as well.
                        AddDetailModel(tmpTem, null);
                    }
                }
                else
                {
                    //电子秤取重模式  0-落盘模式  1-开启线程获取重量
                    if(Program.sysElecParam.GetComWeightMode == "1")
                    {

                        // The weighing steps match ElecPrnProdctCommandEvent, but the result goes
                        // into the cart rather than onto a label.
                        bool bisFirstProd = false;
                        //处理电子秤商品
                        //判断购物车是否为空
                        if (detailList.Count() == 0)
                        {
                            bisFirstProd = true;
                        }
                        if (weighting)
                        {
                            Log4NetService.NotesToFile("this.weighting称重中，返回");
                            return;
                        }
                        weighting = true;
                        Log4NetService.NotesToFile("启动主界面称重流程");
                        t_sale_detail_Model tmpdetail = null;
                        bGetStableWeight = false;


                        #region 开始取重
                        try
                        {
                            t_sale_detail_Model noWeightTmpDetail = null;
                            if (tmpTem != null)
                            {
                                noWeightTmpDetail = tmpTem.DeepClone();
                                ReloadPrice(noWeightTmpDetail, false);
                            }
                            tmpdetail = ComModeTwoStartGetWeigth(item, bisFirstProd, noWeightTmpDetail);
                            Log4NetService.NotesToFile(" 启动主界面称重取重结束");
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("Productcommand调用StartGetWeigth异常:" + ex.ToString());
                        }

                        #endregion

                        if (tmpdetail != null)
                        {
                            // Only a nonzero weight adds anything. A zero qty from the scale adds
                            // nothing and, unlike the print command, opens no quantity dialog.
                            if (tmpdetail.qty != 0)
                            {
                                Log4NetService.NotesToFile(" 称重后添加购物车,当前购物车商品条数= " + this.detailList.Count + "， 开始");

                                tmpTem.qty = tmpdetail.qty;
                                AddDetailModel(tmpTem, item);

                                Log4NetService.NotesToFile(" 称重后添加购物车 当前购物车商品条数= " + this.detailList.Count + "， 结束");
                            }


                        }
                        else
                        {
                            Log4NetService.NotesToFile("称重返回TmpDetail为null");
                        }

                        Log4NetService.NotesToFile("启动主界面称重流程结束");
                        bGetStableWeight = false;
                        // Both flags are cleared so the next product can be weighed.
                        weighting = false;
                    }
                    else
                    {
                        // Same sequence through StartGetWeigth, leaving bGetStableWeight alone.
                        bool bisFirstProd = false;
                        //处理电子秤商品
                        //判断购物车是否为空
                        if (detailList.Count() == 0)
                        {
                            bisFirstProd = true;
                        }
                        if (weighting)
                        {
                            Log4NetService.NotesToFile("this.weighting称重中，返回");
                            return;
                        }
                        weighting = true;
                        Log4NetService.NotesToFile("启动称重流程");
                        t_sale_detail_Model tmpdetail = null;
                        #region 开始取重
                        try
                        {
                            t_sale_detail_Model noWeightTmpDetail = null;
                            if (tmpTem != null)
                            {
                                noWeightTmpDetail = tmpTem.DeepClone();
                                ReloadPrice(noWeightTmpDetail, false);
                            }
                            tmpdetail = StartGetWeigth(item, bisFirstProd, noWeightTmpDetail);
                            Log4NetService.NotesToFile(" 称重取重结束");
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("Productcommand调用StartGetWeigth异常:" + ex.ToString());
                        }

                        #endregion

                        if (tmpdetail != null)
                        {
                            if (tmpdetail.qty != 0)
                            {
                                Log4NetService.NotesToFile(" 称重后添加购物车,当前购物车商品条数= " + this.detailList.Count + "， 开始");

                                tmpTem.qty = tmpdetail.qty;
                                AddDetailModel(tmpTem, item);

                                Log4NetService.NotesToFile(" 称重后添加购物车 当前购物车商品条数= " + this.detailList.Count + "， 结束");
                            }

                        }
                        else
                        {
                            Log4NetService.NotesToFile("称重返回TmpDetail为null");
                        }

                        Log4NetService.NotesToFile("称重流程结束");
                        weighting = false;
                    }


                }
            }
            else if (item.pricetype == 7)
            {
                //积分付款类商品的处理
                InputDataValue inputProductPoints = new InputDataValue(6, checkInputAmount, item.name);
                // Pricetype 7 asks for a value through dialog mode 6, with checkInputAmount as its
                // check.
                var resultPoints = inputProductPoints.ShowDialog();
                if (resultPoints.GetValueOrDefault() && resultPoints.HasValue)
                {
                    InputDataValueViewModel viewModel = inputProductPoints.DataContext as InputDataValueViewModel;
                    t_sale_detail_Model item2 = new t_sale_detail_Model();
                    item2 = detailBusiness.ProductModelChangeDetail(item);
                    // The typed value is stored in rramt on the detail built from the product;
                    // blank text gives 0.
                    item2.rramt = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);
                    AddDetailModel(item2, null);
                }
            }
            else
            {
                // Any other pricetype hands the product itself to AddDetailModel, with no detail
                // built here.
                AddDetailModel(null, item);
            }
        }

       
        /// <summary>
        /// Check for the quantity dialogs: it shows a warning and returns -1, or returns 1 when the
        /// text is a number above zero.
        /// </summary>
        private int checkInputNum(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show(Constants.InputNumsWarning, CMessageBoxButton.OK);
                return -1;
            }
            decimal num = 0;
            // The TryParse result is ignored, so unreadable text leaves num at 0 and gets the
            // above-zero warning. For example, "abc", "0" and "-2" give -1, while "0.5" gives 1.
            decimal.TryParse(data, out num);
            if (num <= 0)
            {
                CMessageBox.Show(Constants.NumsMustBeLargeThanZero, CMessageBoxButton.OK);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Rejects blank text, text TryParse cannot read, negative values and values above
        /// 999999999.
        /// </summary>
        private int checkInputAmount(string data)
        {
            // Same -1 or 1 return as checkInputNum, but unreadable text gets the general
            // input-error warning and zero is allowed.
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show(Constants.InputNumsWarning, CMessageBoxButton.OK);
                return -1;
            }
            decimal num = 0;
            // For example, "0" and "999999999" pass, while "1000000000", "-1" and "abc" return -1.
            if (!decimal.TryParse(data, out num) || num < 0 || num > 999999999)
            {
                CMessageBox.Show(Constants.InputErrorNumWarning, CMessageBoxButton.OK);
                return -1;
            }
            return 1;
        }
    }
}
