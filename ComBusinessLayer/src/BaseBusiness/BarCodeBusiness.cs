/*
 * Sorts scanned codes into payment codes, WeChat member codes, electronic-scale barcodes and plain
 * product codes, and turns scale barcodes into sale-detail lines. Scale parsing reads the prefix,
 * the code type and the weight, amount and count precisions from CommBusiness.sysElecParam. It
 * then takes the five digits after the prefix as the product code, looks that product up, and
 * reads quantity and amount fields whose layout depends on the configured type "0", "1" or "2". A
 * code must begin with the configured prefix before it is treated as a scale barcode. Otherwise
 * the methods return null, or GetCodeType falls back to ProductCode.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;
using System.Data;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// The only instance state is productBusiness, which both scale parsers use to fetch size
    /// prices for item type 7.
    /// </summary>
    public class BarCodeBusiness : ComBusinessLayer.IBaseBusiness.IBarCodeBusiness
    {
        /// <summary>
        /// 判断是否是付款码码
        /// 
        /// 付款码的前缀是«10～15»(微信)«25～29»(支付宝)
        /// 其他码拦截
        /// </summary>
        /// <param name="Value">扫码获取的数据</param>
        /// <returns></returns>
        bool IsPayBarCode(string Value)
        {
            //微信付款码以10-15开头
            if (Regex.IsMatch(Value, @"^[1][0-5]\d{16}$"))
            {
                // WeChat: exactly 18 digits whose first two are 10 to 15.
                return true;
            }
            //支付宝付款码 25 28 以上简化 25~30
            if (Regex.IsMatch(Value, @"^(25|26|27|28|29|30)\d{14,22}$"))
            {
                // Alipay: the prefix 25 to 30 followed by 14 to 22 digits, which makes 16 to 24
                // characters in all.
                return true;
            }
            //银联付款码，开头62
            if (Value.StartsWith("62") && Value.Length >= 18)
            {
                // UnionPay: any string that starts with 62 and has at least 18 characters. No
                // digit check is made here.
                return true;
            }
            // Regex.IsMatch throws on a null Value. GetCodeType calls this method only after its
            // whitespace check.
            return false;
        }

        /// <summary>
        /// 构成条码的13位数字的第13位的奇偶校验位(自定义条码规则)
        /// </summary>
        /// <param name="code">条码字符串12位</param>
        /// <returns>校验位：第13位</returns>
        private string GetBarCodeParityBit(string code)
        {
            string str = code;  //0123456789 10 11
            int iOdd = 0;
            int iEven = 0;
            // Walks indexes 0 to 11 in pairs. Even indexes (the 1st, 3rd and so on up to the 11th
            // digit) go to iOdd, and odd indexes go to iEven. The code therefore needs at least 12
            // digit characters, or Substring or Convert throws.
            for (int i = 0; i < 11; i = i + 2)
            {
                ////奇数位  
                string s1 = mid(str, i, 1);
                string s2 = mid(str, (i + 1), 1);
                iOdd = iOdd + Convert.ToInt32(s1);

                ////偶数位  
                iEven = iEven + Convert.ToInt32(s2);
            }
            // Digits at odd indexes are weighted by 3 and added to the sum of the others.
            iOdd = iOdd + (iEven * 3);
            ////与250的差值，结果再除以10，得到的余数即是检查码
            iOdd = 250 - iOdd;//250是验证数5位之和，门店是2位之和写死的2+3 y

            // Example: a weighted sum of 86 gives 250 - 86 = 164, and 164 % 10 = 4, so the check
            // digit is "4".
            iOdd = iOdd % 10;
            //校验码  
            return Convert.ToString(iOdd);
        }
        /// <summary>
        /// Thin wrapper over Substring, with the same zero-based start.
        /// </summary>
        private string mid(string s, int start, int length)
        {
            return s.Substring(start, length);
        }

        /// <summary>
        /// 判断第1位和第2位前缀码是否合法
        /// 如果不合法返回错误类型
        /// </summary>
        /// <param name="sPreStr">第1位和第2位前缀码</param>
        /// <returns>
        /// 错误类型：
        /// -1：不合法的数字串（可以去掉）
        /// -2：微信付款码数字串
        /// -3: 支付宝付款码数字串
        /// -4：银联付款码数字串
        /// -5：会员二维码数字串
        /// -6：非数字串
        /// -7：微信会员码数字串
        /// 合格：返回0
        /// </returns>
        public int iSaveBarCodeIdFlag(string sPreStr)
        {
            // Non-digit input, including the empty string, is rejected with -6 before the length
            // is looked at.
            if (!System.Text.RegularExpressions.Regex.IsMatch(sPreStr, @"^\d+$"))
            {
                return -6;
            }

            // A prefix longer than two digits gives -1, whatever its digits are.
            if(sPreStr.Length>2){
                return -1;
            }

            // Only two-digit prefixes reach these tests, and the first match wins: 10 to 15 give
            // -2, and 25 to 30 give -3. A single digit such as 1 or 2 matches no rule and returns
            // 0.
            if (System.Text.RegularExpressions.Regex.IsMatch(sPreStr, @"^[1][0-5]\d{0,1}$"))
            {
                return -2;
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(sPreStr, @"^(25|26|27|28|29|30)\d{0,1}$"))
            {
                return -3;
            }
            //银联付款码，开头62
            if (sPreStr.StartsWith("62"))
            {
                return -4;
            }
            //会员码，开头31
            if (sPreStr.StartsWith("31"))
            {
                return -5;
            }
            // 00 is also the start that isWXMemberCode looks for.
            if (sPreStr.StartsWith("00"))
            {
                return -7;
            }
            //其他情况返回0校验通过
            return 0;
        }



  
        /// <summary>
        /// Used only to load the size list for items of type 7 in both scale parsers.
        /// </summary>
        ProductDBBusiness productBusiness = new ProductDBBusiness();

         
        /// <summary>
        /// 输入小数的位数，返回1后面0的个数
        /// </summary>
        private static int RetBitsNum(int iDigitBits)
        {
            // Maps 0 to 4 to the powers of ten 1 to 10000. Any other value gives 1, so a weight or
            // amount precision of 4 or more (callers add 1) gives a divisor of 1.
            int iBitsMum = 1;
            switch (iDigitBits)
            {
                case 0: iBitsMum = 1; break;
                case 1: iBitsMum = 10; break;
                case 2: iBitsMum = 100; break;
                case 3: iBitsMum = 1000; break;
                case 4: iBitsMum = 10000; break;
                default: iBitsMum = 1; break;
            }
            return iBitsMum;
        }

        /// <summary>
        /// 扫描电子秤返回的条码，获取约定的称重商品，返回详细数据
        /// 仅对电子称条码有效
        /// </summary>
        public t_sale_detail_Model JudgeScanBarCode(string code)
        {
            #region "从Json文件读取设置"

            t_sale_detail_Model ModelResult = null;

            string strBarCodeIdStr = CommBusiness.sysElecParam.DigitalScaleBarCodeId;//标签设置中设置的自定义条码标识
            string SelBarertype = CommBusiness.sysElecParam.DigitalScaleBarSelType;   //码的类型，分别是：0，无校验位指示位；1，13位校验位条码；2，18位校验位条码
            // Weight and amount precisions are shifted up by one before the lookup. For example,
            // weight precision 2 gives a divisor of 1000, so the field 01500 reads as 1.5.
            // int.Parse throws if a setting is empty or non-numeric.
            int i重量倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleWeightPrecision) + 1);
            int i金额倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleAmountPrecision) + 1);
            // Count precision is used as it stands: precision 0 gives a divisor of 1, so 00003 is
            // a count of 3.
            int i数量倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleNumsPrecision));

            #endregion

            // The model is created before the prefix test. It is dropped, and null returned, when
            // the prefix setting is empty or the code does not start with it.
            ModelResult = new t_sale_detail_Model();

            // Substring below takes the five characters right after the prefix, so a code shorter
            // than that throws before any length check is reached.
            if (!string.IsNullOrEmpty(strBarCodeIdStr) && code.StartsWith(strBarCodeIdStr))
            {
                #region "组合条码段说明"
                /*
                    * A.不带校验位，码总长度11位
                    *   标志（2位）+条码（5位）+重量（4位）
                    * B.带头尾校验位的电子称条码： 标志（2位）+ 校验位（不记数） + 条码（5位） + 校验位（不记数） + 重量（4位）
                    * C.带重量和金额的长条码： 不带校验位，码总长度16位：标志（2）+条码（5位）+重量（5位）+金额（4位）；
                    */
                #endregion

                //取条码6-10的值5位的码
                string pd_barcode = code.Substring(strBarCodeIdStr.Length, 5);
                //查询当前门店商品库里有这个码的商品信息
                List<t_bi_product_Model> lstp = DBBusiness.ProductBusiness.QueryProductByCode(pd_barcode);
                // This lookup uses QueryProductByCode, while GetCodeType and GetProductModel use
                // QueryProductByBarCode. Here the product only supplies pricetype and itemtype.
                t_bi_product_Model wt_product = null;
                if (lstp != null)
                {
                    if (lstp.Count > 0)
                    {
                        // When several products share the code, the first one is used. A null or
                        // empty list leaves wt_product null, which makes the pricetype and
                        // itemtype tests below false.
                        wt_product = lstp[0];  //可以后续根据条码查到多个商品取第一个
                    }
                }

                string str数重 = "1";
                string str重额 = "0";
                Decimal d重量_零售额 = 0;//存3位小数

                // The name and the price 1.5 are fixed. Case "1" divides by this price, and only
                // case "2" replaces it.
                ModelResult.productname = "称重商品";
                ModelResult.rrprice = 1.5M;

                switch (SelBarertype)
                {
                    case "0":	
                        // Type 0 needs exactly 13 characters. The five digits after the prefix and
                        // the product code are a weight, or a count when pricetype is 3. Any other
                        // length returns null.
                        if( 13 == code.Length ){
                            // productcode is read from the fixed index 2, while the weight field
                            // starts at the prefix length plus 5.
                            ModelResult.productcode = code.Substring(2, 5);
                            str数重 = code.Substring((strBarCodeIdStr.Length + 5), 5);
                            //若是称重归零的商品类型则按数量传参
                            if (wt_product?.pricetype == 3)
                                ModelResult.qty = decimal.Parse(str数重) / i数量倍率;
                            else
                                ModelResult.qty = decimal.Parse(str数重) / i重量倍率;
                        }else{
                            ModelResult = null;
                        }
                        break;
                    case "1":
                        if (13 == code.Length)
                        {
                            ModelResult.productcode = code.Substring(2, 5);
                            // Type 1: the field is an amount, and quantity is that amount divided
                            // by rrprice, to 6 decimals. For example, 00300 with amount precision
                            // 2 gives 300 / 1000 = 0.3, and 0.3 / 1.5 = 0.2.
                            str重额 = code.Substring((strBarCodeIdStr.Length + 5), 5);
                            //计算重量
                            d重量_零售额 = decimal.Parse(str重额) / i金额倍率;
                            ModelResult.qty = Math.Round(d重量_零售额 / ModelResult.rrprice, 6);
                        }
                        else
                        {
                            ModelResult = null;
                        }
                        break;
                    case "2":
                        // Type 2 needs 18 characters: a quantity field followed by an amount
                        // field. A zero quantity field makes the unit-price division throw.
                        if (18 == code.Length)
                        {
                            ModelResult.productcode = code.Substring(2, 5);
                            str数重 = code.Substring((strBarCodeIdStr.Length + 5), 5);
                            str重额 = code.Substring((strBarCodeIdStr.Length + 10), 5);
                            //若是称重归零的商品类型则按数量传参
                            if (wt_product?.pricetype == 3)
                                ModelResult.qty = decimal.Parse(str数重) / i数量倍率;
                            else
                                ModelResult.qty = decimal.Parse(str数重) / i重量倍率;
                            d重量_零售额 = decimal.Parse(str重额) / i金额倍率;
                            // Example with precision 2 for both fields: quantity 01500 reads as
                            // 1.5 and amount 00450 reads as 0.45, so rrprice becomes 0.3.
                            ModelResult.rrprice = Math.Round(d重量_零售额 / ModelResult.qty, 6);
                            //特别处理：单价按尺码单价处理
                            if (wt_product?.itemtype == 7)
                            {
                                List<t_bi_product_size_Model> ListSize = new List<t_bi_product_size_Model>();
                                ListSize = productBusiness.GetProductSizeList(wt_product.productid);
                                foreach (t_bi_product_size_Model item in ListSize)
                                {
                                    // The first size whose sellprice lies within 1.01 of the
                                    // computed unit price is stored as productspecprice. If no
                                    // size is that close, productspecprice is left unchanged.
                                    if (Math.Abs(item.sellprice - ModelResult.rrprice) <= 1.01M)
                                    {
                                        ModelResult.productspecprice = item.sellprice;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ModelResult = null;
                        }
                        break;
                    default:
                        break;
                }

                return ModelResult;
            }

            return null;
        }

        /// <summary>
        /// 扫描电子秤返回的条码，获取约定的称重商品，返回详细数据
        /// 仅对电子称条码有效
        /// </summary>
        public t_sale_detail_Model JudgeElecProduct(DataTable ProductList,string code)
        {
            #region "从Json文件读取设置"
           DetailBusiness detailBusiness = new DetailBusiness();
            t_sale_detail_Model ModelResult = null;

            // Same settings as JudgeScanBarCode, with the same +1 shift on the weight and amount
            // precisions.
            string strBarCodeIdStr = CommBusiness.sysElecParam.DigitalScaleBarCodeId;//标签设置中设置的自定义条码标识
            string SelBarertype = CommBusiness.sysElecParam.DigitalScaleBarSelType;   //码的类型，分别是：0，无校验位指示位；1，13位校验位条码；2，18位校验位条码
            int i重量倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleWeightPrecision) + 1);
            int i金额倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleAmountPrecision) + 1);
            int i数量倍率 = RetBitsNum(int.Parse(CommBusiness.sysElecParam.DigitalScaleNumsPrecision));
            #endregion


            // Codes without the configured prefix, or with an empty prefix setting, return null
            // before anything is logged.
            if (!string.IsNullOrEmpty(strBarCodeIdStr) && code.StartsWith(strBarCodeIdStr))
            {
                #region "组合条码段说明"
                /*
                 * A.不带校验位，码总长度11位
                 *   标志（2位）+条码（5位）+重量（4位）
                 * B.带头尾校验位的电子称条码： 标志（2位）+ 校验位（不记数） + 条码（5位） + 校验位（不记数） + 重量（4位）
                 * C.带重量和金额的长条码： 不带校验位，码总长度16位：标志（2）+条码（5位）+重量（5位）+金额（4位）；
                 */
                #endregion

                SeviceLayer.Log4NetService.NotesToFile("扫电子秤商品条码：" + code);
                //取条码6-10的值5位
                string str5 = code.Substring(strBarCodeIdStr.Length, 5);
                //再声明一个用于查询该商品信息的
                t_bi_product_Model productmodel = GetProductModel(str5);
                // Unlike JudgeScanBarCode, an unknown product code returns null here.
                if (productmodel != null)
                {
                    String sqty="1",s重额 = "0";
                    decimal weightAndAmount = 0;
                    // The line starts from the product record. The switch below only overwrites
                    // qty, and in type 2 also rrprice and productspecprice.
                    ModelResult = detailBusiness.ProductModelChangeDetail(productmodel);
                    switch (SelBarertype)
                    {
                        case "0":
                            if (13 == code.Length)
                            {
                                // Types 0 and 2 read the quantity exactly as JudgeScanBarCode
                                // does.
                                sqty = code.Substring((strBarCodeIdStr.Length + 5), 5);
                                if (productmodel?.pricetype == 3)//称重归零的商品类型则按数量传参
                                    ModelResult.qty = decimal.Parse(sqty) / i数量倍率;
                                else
                                    ModelResult.qty = decimal.Parse(sqty) / i重量倍率;
                            }
                            else
                            {
                                ModelResult = null;
                            }
                            break;
                        case "1":
                            if (13 == code.Length)
                            {
                                s重额 = code.Substring((strBarCodeIdStr.Length + 5), 5);
                                weightAndAmount = decimal.Parse(s重额) / i金额倍率;
                                //若开启了电子称条码促销价,则优先按促销价计算
                                decimal singlePrice = 0.01M;
                                // Type 1 divides the barcode amount by a unit price, and rrprice
                                // itself stays unchanged. When DigitalDownPromotePrice is "1",
                                // promotionprice is positive and the current time falls within
                                // promotionbegintime to promotionendtime inclusive, the promotion
                                // price is the divisor. Example: 01200 at precision 2 gives 1.2,
                                // which is qty 0.15 at rrprice 8, or 0.2 at a current promotion
                                // price of 6.
                                if (ModelResult.rrprice!= 0)
                                {
                                    if (CommBusiness.sysElecParam.DigitalDownPromotePrice == "1")
                                    {
                                        if (productmodel.promotionprice> 0)
                                        {
                                            if (DateTime.Now >= productmodel.promotionbegintime && DateTime.Now <= productmodel.promotionendtime)
                                            { 
                                                singlePrice = (decimal)productmodel.promotionprice; 
                                                ModelResult.qty = Math.Round(weightAndAmount / singlePrice, 6);
                                            }
                                            else
                                            {
                                                ModelResult.qty = Math.Round(weightAndAmount / ModelResult.rrprice, 6);
                                            }
                                        }
                                        else
                                        {
                                            ModelResult.qty = Math.Round(weightAndAmount / ModelResult.rrprice, 6);
                                        }
                                    }
                                    else
                                    {
                                        ModelResult.qty = Math.Round(weightAndAmount / ModelResult.rrprice, 6);
                                    }
                                    
                                }
                                else
                                {
                                    // With a zero unit price there is nothing to divide by, so the
                                    // line counts as one unit.
                                    ModelResult.qty = 1;
                                }
                            }
                            else
                            {
                                ModelResult = null;
                            }
                            break;
                        case "2":
                            if (18 == code.Length)
                            {
                                sqty = code.Substring((strBarCodeIdStr.Length + 5), 5);
                                s重额 = code.Substring((strBarCodeIdStr.Length + 10), 5);
                                if (productmodel?.pricetype == 3)//称重归零的商品类型则按数量传参
                                    ModelResult.qty = decimal.Parse(sqty) / i数量倍率;
                                else
                                    ModelResult.qty = decimal.Parse(sqty) / i重量倍率;
                                weightAndAmount = decimal.Parse(s重额) / i金额倍率;
                                // Overrides the product's own price with the amount divided by the
                                // quantity.
                                ModelResult.rrprice = Math.Round(weightAndAmount / ModelResult.qty, 6);
                                //特别处理：单价按尺码单价处理
                                if (productmodel?.itemtype == 7)
                                {
                                    List<t_bi_product_size_Model> ListSize = new List<t_bi_product_size_Model>();
                                    // The size list is fetched by the line's productid rather than
                                    // from productmodel.
                                    ListSize = productBusiness.GetProductSizeList(ModelResult.productid);
                                    foreach (t_bi_product_size_Model item in ListSize)
                                    {
                                        if (Math.Abs(item.sellprice - ModelResult.rrprice) <= 1.01M)
                                        {
                                            ModelResult.productspecprice = item.sellprice;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ModelResult = null;
                            }
                            break;
                        default:
                            break;
                    }
                    // A length mismatch for types 0 to 2 leaves null. An unrecognised type string
                    // keeps the converted line as ProductModelChangeDetail returned it.
                    if (ModelResult != null)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("扫电子秤商品条码 重量：" + ModelResult.qty.ToString() + "；单价：" + ModelResult.rrprice.ToString() + "；金额：" + ModelResult.rramt.ToString());
                    }
                    return ModelResult;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 识别并区分输入的内容（扫码枪只能扫描条形码，可以使用ASCII码来识别区分）
        /// 
        /// 扫描的条码可以分为
        /// (1)会员卡号(11位)
        /// (2)商品编号(5~8位)
        /// (3)人工编号(5位)
        /// (4)前5位商品编码+后5位单价(称重条码一般以30开头)
        /// (5)微信支付码等(以10-15,25-30，62等开头)
        /// (6)微信会员码(16位，00开头)
        /// (0)无识别码
        /// </summary>
        public EnumBarcode GetCodeType(string Code)
        {
            EnumBarcode Type = EnumBarcode.None;
            // Null, empty or whitespace codes are None.
            if (!string.IsNullOrWhiteSpace(Code))
            {
                string Str = CommBusiness.sysElecParam.DigitalScaleBarCodeId;
                //付款码校验
                if (IsPayBarCode(Code) && (string.IsNullOrEmpty(Str) || !Code.StartsWith(Str)))
                {
                    Type = EnumBarcode.PayCode;
                }
                else if (isWXMemberCode(Code))
                {
                    Type = EnumBarcode.WXMemberCode;
                }
                else
                {
                    //根据Code转商品
                    if (!string.IsNullOrWhiteSpace(Str) && Code.StartsWith(Str))//电子称条码规则
                    {
                        // A code with the prefix is a scale barcode only when it has 13 or 18
                        // characters and the five digits after the prefix find a product.
                        // Otherwise it is treated as a product code.
                        if (Code.Length == 13 || Code.Length == 18)
                        {
                            string pd_barcode = Code.Substring(Str.Length, 5);
                            t_bi_product_Model Pro = DBBusiness.ProductBusiness.QueryProductByBarCode(pd_barcode);
                            if (Pro == null)
                            {
                                Type = EnumBarcode.ProductCode;
                            }
                            else
                            {
                                Type = EnumBarcode.BarCode;
                            }
                        }
                        else
                        {
                            // The prefix matches, but a length other than 13 or 18 is still
                            // treated as a product code.
                            Type = EnumBarcode.ProductCode;
                        }
                    }
                    else
                    {
                        Type = EnumBarcode.ProductCode;
                    }
                }
            }
            else
            {
                Type = EnumBarcode.None;
            }
            return Type;
        }

        /// <summary>
        /// 查询商品信息
        /// </summary>
        /// <param name="Barcode"></param>
        /// <returns></returns>
        public t_bi_product_Model GetProductModel(string Barcode)
        {
            // JudgeElecProduct calls this with the five digits cut from a scale barcode.
            return DBBusiness.ProductBusiness.QueryProductByBarCode(Barcode);
        }

        /// <summary>
        /// 微信会员码
        /// code.length==16,开头为00
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        bool isWXMemberCode(string code)
        {
            // Checks only the length and the prefix. The remaining characters are not required to
            // be digits.
            if (code.Length == 16 && code.StartsWith("00"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 电子称条码解析
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public t_bi_product_Model GetProductModeByElcBarCode(string code)
        {
            t_bi_product_Model ModelResult = null;

            string strBarCodeIdStr = CommBusiness.sysElecParam.DigitalScaleBarCodeId;//标签设置中设置的自定义条码标识
            // Reuses the full JudgeElecProduct parse. The result is null when the prefix does not
            // match, the parse fails, or the line has no ProductInfo.
            if (!string.IsNullOrEmpty(strBarCodeIdStr) && code.StartsWith(strBarCodeIdStr))
            {
                DataTable dt = new DataTable();
                t_sale_detail_Model detail = JudgeElecProduct(dt, code);
                if (detail != null && detail.ProductInfo != null)
                {
                    ModelResult = detail.ProductInfo;
                    // The parsed weight or count is returned in decoption1 of the product model.
                    ModelResult.decoption1 = detail.qty;
                }
            }
            return ModelResult;
        }
    }
}
