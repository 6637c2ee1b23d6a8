/*
 * Reads weights from electronic scales in two ways. ElecGetWeightDll calls a native driver routine
 * chosen by SYSElecParam.ElecName and parses its text or numbers into the shared DllWeightData.
 * serialPort_DataReceived and SynReceiveData instead take raw serial bytes and hand the decoded
 * text to GetBalWeight. Both paths then double the figure for 斤, or multiply it by 1000 for 克 on
 * 顶尖 scales only, and the serial paths judge stability mainly by seeing the same value twice,
 * keeping last_weight between reads and publishing to ComWeightData, GlobalCurrWeight and
 * GlobalWeightSuccess. SynReceiveData runs on a thread that ReceiveData starts, and GetBalCMD
 * returns a fixed command frame for several scale models.
 */
using ElecGetWeight.IBaseGetWeight;
using Models.DeviceModels;
using SeviceLayer;
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ElecGetWeight.BaseGetWeight
{
    /// <summary>
    /// 获取电子秤的重量基类
    /// </summary>
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        #region -- 获取称重数据

        /// <summary>
        /// 获取电子秤（动态库）的读取数据
        /// </summary>
        /// <returns></returns>
        public WeightData ElecGetWeightDll()
        {
            // sAllWeight holds the raw text of the 顶尖 driver, while sWeight and curr_weight are
            // scratch strings that each branch resets before it uses them.
            string sAllWeight = "";
            string sWeight = "";
            string curr_weight = "";

            decimal decWeight = 0;

            //动态库的电子秤，获取重量的函数返回值
            double a = 0;
            // ret keeps the status of whichever driver call ran, and each branch compares it with
            // its own accepted values, such as 0, 1, 3 or 240.
            Int32 ret = -1;

            // In the ACS-style branches s1 carries the leading status digit, and a reading counts
            // only when that digit is odd.
            Int32 s1 = 0;
            // ALight is filled by the 安仕达 ReadWeight call, and it must come back above zero for
            // that reading to count.
            Int64 ALight = 0;

            // Every call logs the configured scale name first, so each reading in the log can be
            // tied to the branch that produced it.
            SeviceLayer.Log4NetService.NotesToFile3("正在获取电子秤，" +SYSElecParam.ElecName+" 的返回值", SYSElecParam.ElecComLog);

            // Each branch that uses recbuf assigns a fresh byte buffer for the driver to write
            // into, so nothing in it carries across calls.
            byte[] recbuf;
            // Each branch fills the shared DllWeightData in place. A scale name that matches no
            // case leaves it as the previous call left it.
            switch (SYSElecParam.ElecName)
            {
                case "顶尖PS1XD":

                    try
                    {
                        // PtrToStringAnsi copies the ANSI text behind the returned pointer into a
                        // managed string, and a null pointer gives null, which the whitespace
                        // check below treats as no reading.
                        sAllWeight = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.GetAllValue());

                        sWeight = "";
                        curr_weight = "";
                        decWeight = 0;
                        // An empty or whitespace result writes nothing, so DllWeightData keeps
                        // whatever the previous call left.
                        if (!string.IsNullOrWhiteSpace(sAllWeight))
                        {
                            // The text is split on ';' and only the second field is used, so
                            // 'x;1.235 KG;y' yields '1.235 KG'. With fewer than two fields sWeight
                            // stays empty and nothing is written.
                            string []AllWeights = sAllWeight.Split(';');
                            if(AllWeights.Length>=2)
                            {
                               sWeight = AllWeights[1];
                            }

                            SeviceLayer.Log4NetService.NotesToFile2("拆分结果:" + sWeight);
                            // The match is case-sensitive. Only 'KG' is stripped, so '1.235 KG'
                            // becomes '1.235' after the space step, while a lowercase 'kg' stays
                            // in the text and fails the parse.
                            if (sWeight.IndexOf("KG") >= 0)
                            {
                                sWeight = sWeight.Replace("KG", "");
                            }

                            if (sWeight.IndexOf(" ") >= 0)
                            {
                                sWeight = sWeight.Replace(" ", "");
                            }

                            // curr_weight was reset to empty just above, so this test passes for
                            // any non-empty sWeight.
                            if (!string.IsNullOrWhiteSpace(sWeight) && sWeight != curr_weight)
                            {
                                curr_weight = sWeight;
                                // The TryParse result is not checked. Text that does not parse
                                // leaves decWeight at 0, and that 0 is stored with WeightSuccess
                                // true.
                                decimal.TryParse(curr_weight, out decWeight);
                                // Math.Round on a decimal uses banker's rounding by default, so
                                // 1.2345 becomes 1.234 and 1.2355 becomes 1.236.
                                decWeight = Math.Round(decWeight, 3);
                                DllWeightData.ProductsWeight = decWeight;
                                DllWeightData.WeightSuccess = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // In this branch only an exception clears the reading. The no-data paths
                        // above leave the previous value in place.
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;

                case "寺岗RM5800":
                    sWeight = "";
                    decWeight = 0;
                    try
                    {
                        // read_standard writes its text into this 256-character buffer. ret is not
                        // checked in this branch, so only whether the text parses decides the
                        // result.
                        StringBuilder sbWeight = new StringBuilder(256);
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.read_standard(sbWeight);
                        sWeight = sbWeight.ToString();
                        SeviceLayer.Log4NetService.NotesToFile2("返回结果：" + sWeight);
                        // Text that does not parse changes nothing, so the previous weight and
                        // success flag remain.
                        if (decimal.TryParse(sWeight, out decWeight))
                        {
                            DllWeightData.ProductsWeight =Math.Round(decWeight, 3);
                            DllWeightData.WeightSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "中崎ZC-U01":
                    // The twenty '0' characters become a 20-byte buffer that ZQGetWeight fills in
                    // place, and the bytes are then decoded back into sWeight.
                    sWeight = "00000000000000000000";
                    decWeight = 0;
                    try
                    {
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        string strWeight = "";
                        decWeight = 0;
                        int i = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ZQGetWeight(true, recbuf);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);

                        SeviceLayer.Log4NetService.NotesToFile2("返回结果：" + sWeight);
                        // A reading is taken only when the driver returns 0 and the text contains
                        // lowercase 'kg'. Any other result clears the reading.
                        if (i == 0 && sWeight.Contains("kg"))
                        {
                            // The substring ends one character before 'kg', which drops the
                            // separator ahead of the unit. For '0.500 kg', IndexOf gives 6, so
                            // Substring(0, 5) yields '0.500'. If 'kg' starts the text the length
                            // is -1, and Substring throws into the catch.
                            strWeight = sWeight.Substring(0, sWeight.IndexOf("kg") - 1);
                            if (decimal.TryParse(strWeight, out decWeight))
                            {
                                decimal tmpWeight = Math.Round(decWeight, 3);
                                // Negative readings are stored as 0 and still count as a success.
                                if (tmpWeight < 0)
                                {
                                    tmpWeight = 0;
                                }
                                DllWeightData.ProductsWeight = tmpWeight;
                                DllWeightData.WeightSuccess = true;
                            }
                        }
                        else
                        {
                            DllWeightData.ProductsWeight = 0;
                            DllWeightData.WeightSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "智崎":
                    sWeight = "00000000000000000000";
                    decWeight = 0;
                    try
                    {
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        string strWeight = "";
                        decWeight = 0;
                        // Parsing matches the 中崎ZC-U01 branch step for step, with ZhiQiGetWeight
                        // filling the buffer instead.
                        int i = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ZhiQiGetWeight(true, recbuf);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);

                        SeviceLayer.Log4NetService.NotesToFile2("返回结果：" + sWeight);
                        if (i == 0 && sWeight.Contains("kg"))
                        {
                            strWeight = sWeight.Substring(0, sWeight.IndexOf("kg") - 1);
                            if (decimal.TryParse(strWeight, out decWeight))
                            {
                                decimal tmpWeight = Math.Round(decWeight, 3);
                                if (tmpWeight < 0)
                                {
                                    tmpWeight = 0;
                                }
                                DllWeightData.ProductsWeight = tmpWeight;
                                DllWeightData.WeightSuccess = true;
                            }
                        }
                        else
                        {
                            DllWeightData.ProductsWeight = 0;
                            DllWeightData.WeightSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "容大S1/Y系列":
                    // pcbox_GetWeight fills these five integers through ref, but only NetWeight
                    // and IsStable are read afterwards.
                    int NetWeight = 0;
                    int TareWeight = 0;
                    int IsStable = 0;
                    int AtZero = 0;
                    int AtTare = 0;

                    sWeight = "";
                    decWeight = 0;
                    try
                    {
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.pcbox_GetWeight(ref NetWeight,ref TareWeight, ref IsStable, ref AtZero, ref AtTare);
                        sWeight = NetWeight.ToString();
                        SeviceLayer.Log4NetService.NotesToFile3("返回结果：" + sWeight +"，状态："+ret.ToString(), SYSElecParam.ElecComLog);
                        // Unlike most branches, the reading is cleared before any test. Every path
                        // that gets here without an exception therefore ends with either a new
                        // weight or 0 with failure.
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        // Status 1 or 3 is accepted, and the weight also needs IsStable equal to
                        // 1.
                        if ((ret == 3) || (ret == 1))
                        {
                            if (IsStable==1)
                            {
                                if (decimal.TryParse(sWeight, out decWeight))
                                {
                                    // NetWeight is divided by 1000, so 1234 becomes 1.234 and 250
                                    // becomes 0.25.
                                    DllWeightData.ProductsWeight = Math.Round(decWeight / 1000, 3);
                                    DllWeightData.WeightSuccess = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "台衡ACS-S313/363":

                    sWeight = "";
                    decWeight = 0;
                    try
                    {
                        StringBuilder sbWeight = new StringBuilder(256);
                        // This is the same read_standard call as in the 寺岗 branch, but here ret
                        // and the text layout are checked before parsing.
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.read_standard(sbWeight);
                        sWeight = sbWeight.ToString();
                        //；244：十六进制数值为：F4
                        //；240：十六进制数值为：F0
                        SeviceLayer.Log4NetService.NotesToFile2("返回结果：" + sWeight);
                        Int32 sWeightIndex = 0;
                        if (sWeight.Length > 0)
                        {
                            // The first character is read as a digit. int.Parse throws on anything
                            // else, and the catch turns that into a cleared reading.
                            sWeightIndex = int.Parse(sWeight.Substring(0, 1));
                        }
                        // Three conditions must all hold: status 240, an odd leading digit (1
                        // passes, 2 fails), and a 'P' somewhere after the first character.
                        if ((ret == 240) && ((sWeightIndex % 2) == 1) && (sWeight.IndexOf("P") > 0))
                        {
                            // The seven characters after the status digit hold the weight, so
                            // '1001.250P' gives '001.250' and a value of 1.250. Text shorter than
                            // eight characters makes Substring throw. If the tests pass but
                            // parsing fails, the previous reading stays.
                            sWeight = sWeight.Substring(1, 7);
                            if (decimal.TryParse(sWeight, out decWeight))
                            {
                                DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                DllWeightData.WeightSuccess = true;
                            }
                        }
                        else
                        {
                            DllWeightData.ProductsWeight = 0;
                            DllWeightData.WeightSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "安仕达3代":
                    a = 0; s1 = 0; ALight = 0;

                    try
                    {
                        // ReadWeight overwrites a and ALight through ref. s1 is reset here but not
                        // used in this branch.
                        a = 0; s1 = 0; ALight = 0;
                        ret = (Int32)ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ReadWeight(ref a, ref ALight);
                        SeviceLayer.Log4NetService.NotesToFile2("ReadWeight返回值：" + ret.ToString() + ",decWeight=" + a.ToString() + ",alight=" + ALight.ToString());
                        // A status of 0 alone is not enough, because ALight must also be above
                        // zero.
                        if ((ret == 0) && (ALight) > (0))
                        {
                            // Converting a double that is NaN, infinite or beyond decimal's range
                            // throws OverflowException, which the catch reports as a cleared
                            // reading.
                            decWeight = (decimal)a;
                            DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                            DllWeightData.WeightSuccess = true;
                        }
                        else
                        {
                            DllWeightData.ProductsWeight = 0;
                            DllWeightData.WeightSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }

                    break;
                case "中科英泰S系列":
                    sWeight = "000000000000000000";//18位
                    decWeight = 0;
                    try
                    {
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        // ReadACSSWeight writes into the 18-byte buffer made from the '0' string,
                        // and the bytes are decoded back afterwards.
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ReadACSSWeight(recbuf);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);
                        s1 = 0;
                        // The buffer decodes to 18 characters, so this check fails only if the
                        // driver writes nothing but whitespace. In that case DllWeightData keeps
                        // its previous values.
                        if (!string.IsNullOrWhiteSpace(sWeight))
                        {
                            // The first character must be a digit, or int.Parse throws into the
                            // catch. The parity, 240 and 'P' tests that follow match the 台衡
                            // branch.
                            s1 = int.Parse(sWeight.Substring(0, 1));
                            if ((ret == 240) && ((s1 % 2) == 1) && (sWeight.IndexOf("P") > 0))
                            {
                                if (decimal.TryParse(sWeight.Substring(1, 7), out decWeight))
                                {
                                    DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                    DllWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                 DllWeightData.ProductsWeight = 0;
                                 DllWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "托利多iSmart-Evo":
                    sWeight = "000000000000000000";
                    decWeight = 0;
                    try
                    {
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ReadISmartEvoWeight(recbuf);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);
                        SeviceLayer.Log4NetService.NotesToFile3("ReadWeight返回值："+sWeight+"；ret值："+ret.ToString(), SYSElecParam.ElecComLog);
                        s1 = 0;
                        if (!string.IsNullOrWhiteSpace(sWeight))
                        {
                            // Here s1 is fixed at 1 rather than read from the text. Only status
                            // 240 and the 'P' test decide, and the first character need not be a
                            // digit.
                            s1 =1;
                            if ((ret == 240) && ((s1 % 2) == 1) && (sWeight.IndexOf("P") > 0))
                            {
                                if (decimal.TryParse(sWeight.Substring(1, 7), out decWeight))
                                {
                                    DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                    DllWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                 DllWeightData.ProductsWeight = 0;
                                 DllWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "中科英泰ACS-S373":
                    sWeight = "000000000000000000";
                    decWeight = 0;
                    try
                    {
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        // ReadACS373Weight receives the buffer together with its length, 18, which
                        // matches the 18 characters above. Parsing from here follows the 中科英泰S系列
                        // branch exactly.
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.ReadACS373Weight(recbuf, 18);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);
                        SeviceLayer.Log4NetService.NotesToFile2("ReadWeight返回值：" + sWeight);
                        s1 = 0;
                        if (!string.IsNullOrWhiteSpace(sWeight))
                        {
                            s1 = int.Parse(sWeight.Substring(0, 1));
                            if ((ret == 240) && ((s1 % 2) == 1) && (sWeight.IndexOf("P") > 0))
                            {
                                if(decimal.TryParse(sWeight.Substring(1,7),out decWeight))
                                {
                                    DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                    DllWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                DllWeightData.ProductsWeight = 0;
                                DllWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "壹佳一C-P1":
                    sWeight = "";
                    decWeight = 0;
                    try
                    {
                        StringBuilder sb = new StringBuilder(1024);
                        // OPO_GetResult writes a comma-separated record into the 1024-character
                        // buffer. A return of 0 is treated as no result and leaves DllWeightData
                        // unchanged.
                        if (ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.OPO_GetResult(sb) != 0)
                        {
                            sWeight = sb.ToString();
                            string []sWeightParts=sWeight.Split(',');
                            // More than five fields are required, and the fifth one, at index 4,
                            // is the weight, so 'a,b,c,d,1.234,f' gives 1.234. With five or fewer
                            // fields the reading is cleared.
                            if(sWeightParts.Count()>5)
                            {
                                SeviceLayer.Log4NetService.NotesToFile2("返回结果：" + sWeightParts[4]);
                                if (decimal.TryParse(sWeightParts[4], out decWeight))
                                {
                                    DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                    DllWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                DllWeightData.ProductsWeight = 0;
                                DllWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("称重返回异常：" + ex.Message);
                    }
                    break;
                case "龙飞PC秤":
                    sWeight = "";
                    decWeight = 0;
                    try
                    {

                        // The eighteen '0' characters serve both as the buffer LFread_standard
                        // fills and as the marker of an untouched buffer, which is tested below.
                        sWeight = "000000000000000000";
                        decWeight = 0;
                        recbuf = System.Text.Encoding.Default.GetBytes(sWeight);
                        ret = ElecGetWeight.BaseGetWeight.ElecGetWeightUnit.LFread_standard(recbuf);
                        sWeight = System.Text.Encoding.Default.GetString(recbuf);
                        // Characters 2 to 6 hold the weight and character 0 holds the status. A
                        // buffer shorter than seven characters makes Substring throw into the
                        // catch.
                        string strweight = sWeight.Substring(2, 5);
                        string strstatus = sWeight.Substring(0, 1);
                        SeviceLayer.Log4NetService.NotesToFile3("返回结果：" + sWeight, SYSElecParam.ElecComLog);
                        if (strstatus == "1")//1稳定
                        {
                            // Only status '1' counts as a success. A weight that does not parse
                            // here leaves the previous reading in place.
                            if (decimal.TryParse(strweight, out decWeight))
                            {
                                DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                DllWeightData.WeightSuccess = true;
                            }
                        }
                        else if (sWeight != "000000000000000000")
                        {
                            // An unstable but changed buffer stores its weight with WeightSuccess
                            // false, so callers still see the moving value. A buffer still equal
                            // to all zeros leaves DllWeightData as it was.
                            if (decimal.TryParse(strweight, out decWeight))
                            {
                                DllWeightData.ProductsWeight = Math.Round(decWeight, 3);
                                DllWeightData.WeightSuccess = false;
                            }
                            else
                            {
                                DllWeightData.ProductsWeight = 0;
                                DllWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DllWeightData.ProductsWeight = 0;
                        DllWeightData.WeightSuccess = false;
                         SeviceLayer.Log4NetService.NotesToFile3("称重返回异常：" + ex.Message, SYSElecParam.ElecComLog);
                    }
                    break;
                default:
                    sWeight = "";
                    break;
            }

            // Only successful readings are logged here. Failures are logged inside their branch,
            // and only where that branch logs them.
            if (DllWeightData.WeightSuccess)
            {
                SeviceLayer.Log4NetService.NotesToFile2("ElecGetWeightDll返回重量值："+DllWeightData.ProductsWeight.ToString());
            }

            // The driver returns kilograms. Converting to 斤 doubles the value, since one 斤 is half
            // a kilogram, so 1.235 kg becomes 2.470. Only 顶尖 scales are multiplied by 1000 for 克;
            // for any other scale a 克 setting leaves the kilogram figure unchanged. DllWeightData
            // keeps kilograms; the converted reading is a copy.
            WeightData UnitWeightData = new WeightData() { ProductsWeight = DllWeightData.ProductsWeight, ProductsTotal = DllWeightData.ProductsTotal, WeightSuccess = DllWeightData.WeightSuccess };
            if (SYSElecParam.ElecName.Contains("顶尖"))
            {
                if (SYSElecParam.WeightUnit == "斤")
                {
                    UnitWeightData.ProductsWeight = DllWeightData.ProductsWeight * 2;
                }
                else if (SYSElecParam.WeightUnit == "克")
                {
                    UnitWeightData.ProductsWeight = DllWeightData.ProductsWeight * 1000;
                }
            }
            else
            {
                if (SYSElecParam.WeightUnit == "斤")
                {
                    UnitWeightData.ProductsWeight = DllWeightData.ProductsWeight * 2;
                }
            }

            return UnitWeightData;
        }

        #endregion

        #region -- 串口

        /// <summary>
        /// 端口称重数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This runs on each DataReceived event, which SerialPort raises on a worker thread. It
            // writes ComWeightData, GlobalCurrWeight, GlobalWeightSuccess and last_weight, the
            // same fields SynReceiveData writes.
            try
            {
                // BytesToRead is sampled once, so bytes arriving after this line wait for the next
                // event, and a frame split across events reaches GetBalWeight in pieces.
                byte[] bY = new byte[serialPort.BytesToRead];
                serialPort.Read(bY, 0, bY.Length);
                string str = System.Text.Encoding.Default.GetString(bY);
                
                // This check comes after the decode. With no bytes the string is empty, and the
                // method returns before any state changes.
                if (bY.Count() < 1)
                {
                    return;
                }

                if (SYSElecParam.ElecName.Contains("大华ACS-30AB"))
                {
                    // Only the decoded text loses its leading spaces for 大华ACS-30AB, so the hex
                    // dump below still shows every byte.
                    str = str.TrimStart(' ');
                }

                // The hex string is built on every read but written only when ElecComLog is '1'.
                // Each byte gives two uppercase digits, so 0x0D becomes '0D'.
                string hexstr = "";
                foreach (byte b in bY)
                {
                    hexstr += b.ToString("X2");
                }

                if (SYSElecParam.ElecComLog == "1")
                {
                    SeviceLayer.Log4NetService.NotesToFile("电子秤端口返回十六进制字符串：" + hexstr);
                }

                decimal dec = 0;

                // A positive return means GetBalWeight extracted a weight into dec. Any other
                // value leaves all shared state untouched.
                int i =GetBalWeight(str, out dec);
                if (i > 0)
                {
                    // The unit conversion matches ElecGetWeightDll and runs before the stability
                    // test, so last_weight holds the converted figure.
                    if (SYSElecParam.ElecName.Contains("顶尖"))
                    {
                        if (SYSElecParam.WeightUnit == "斤")
                        {
                            dec = dec * 2;
                        }
                        else if (SYSElecParam.WeightUnit == "克")
                        {
                            dec = dec * 1000;
                        }
                    }
                    else
                    {
                        if (SYSElecParam.WeightUnit == "斤")
                        {
                            dec = dec * 2;
                        }
                    }

                    // In automatic mode a weight counts only when two successive parsed readings
                    // are equal and above zero. A run of 1.2 then 1.2 succeeds on the second
                    // reading, while 1.2 then 1.3 stores 1.3 and waits for another 1.3.
                    if (SYSElecParam.WeightAuto.Contains("自动"))
                    {
                        if (dec == last_weight&&dec>0)
                        {
                            ComWeightData.ProductsWeight = dec;
                            ComWeightData.WeightSuccess = true;
                            GlobalCurrWeight = dec;
                            GlobalWeightSuccess = true;
                        }
                        else
                        {
                            // Any change clears ComWeightData but still publishes the moving value
                            // through GlobalCurrWeight.
                            last_weight = dec;
                            ComWeightData.WeightSuccess = false;
                            ComWeightData.ProductsWeight = 0;
                            GlobalCurrWeight = dec;
                            GlobalWeightSuccess = false;
                        }
                    }
                    else
                    {
                        // In manual mode ProductsWeight always takes the latest reading, and no
                        // path here changes GlobalWeightSuccess.
                        ComWeightData.ProductsWeight = dec;
                        if (SYSElecParam.ElecName.Contains("耐克斯"))
                        {
                            // 耐克斯 scales succeed on every parsed reading, without the repeat test.
                            ComWeightData.WeightSuccess = true;
                            GlobalCurrWeight = dec;
                        }
                        else if (dec == last_weight)
                        {
                            // There is no above-zero test here as in automatic mode, so two equal
                            // zero readings also count as stable.
                            GlobalCurrWeight = dec;
                            ComWeightData.WeightSuccess = true;
                            SeviceLayer.Log4NetService.NotesToFile2("获取到稳定的重量：" + dec.ToString());
                        }
                        else
                        {
                            last_weight = dec;
                            GlobalCurrWeight = dec;
                            ComWeightData.WeightSuccess = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // After a read or parse error both buffers are emptied, so the next event
                    // starts from fresh data.
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                }

                SeviceLayer.Log4NetService.NotesToFile2("分解端口数据异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        void ReceiveData()
        {
            //开启一个线程来循环读取返回的数据
            Thread thread = new Thread(SynReceiveData);
            // The thread is created with default settings, which makes it a foreground thread that
            // keeps the process alive while the loop runs. Start() passes null for the parameter,
            // which SynReceiveData does not use.
            thread.Start();
        }

        /// <summary>
        /// 同步接收数据
        /// </summary>
        /// <param name="serialPortobj"></param>
        void SynReceiveData(object serialPortobj)
        {
            // If the port is closed when the thread starts, it waits 500 ms, empties the buffers
            // if the port opened meanwhile, and exits without polling. Reading only resumes when
            // ReceiveData starts a new thread.
            if (!serialPort.IsOpen)
            {
                Thread.Sleep(500);
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                }
                return;
            }

            // The loop polls roughly every 100 ms for as long as the port stays open, and closing
            // the port ends the thread after the current pass.
            while (serialPort.IsOpen)
            {
                try
                {
                    byte[] bY = new byte[serialPort.BytesToRead];
                    serialPort.Read(bY, 0, bY.Length);
                    string str = System.Text.Encoding.Default.GetString(bY);
                    
                    // An empty read waits the same 100 ms before polling again.
                    if (bY.Count()<1) {
                        Thread.Sleep(100);
                        continue;
                    }

                    if (SYSElecParam.ElecName.Contains("大华ACS-30AB"))
                    {
                        str = str.TrimStart(' ');
                    }

                    string hexstr="";
                    foreach (byte b in bY)
                    {
                        hexstr += b.ToString("X2");
                    }

                    if (SYSElecParam.ElecComLog=="1")
                    { 
                        SeviceLayer.Log4NetService.NotesToFile("电子秤端口返回数据:" + str + "十六进制字符串："+hexstr);
                    }
                    decimal dec = 0;
                    
                    // Parsing and unit conversion match serialPort_DataReceived. This loop,
                    // however, always applies the automatic rule of two equal readings above zero,
                    // whatever WeightAuto holds and for 耐克斯 scales too.
                    int i = GetBalWeight(str, out dec);
                    if (i > 0)
                    {
                        if (SYSElecParam.ElecName.Contains("顶尖"))
                        {
                            if (SYSElecParam.WeightUnit == "斤")
                            {
                                dec = dec * 2;
                            }
                            else if (SYSElecParam.WeightUnit == "克")
                            {
                                dec = dec * 1000;
                            }
                        }
                        else
                        {
                            if (SYSElecParam.WeightUnit == "斤")
                            {
                                dec = dec * 2;
                            }
                        }

                        if (dec == last_weight&&dec>0)
                        {
                            ComWeightData.ProductsWeight = dec;
                            ComWeightData.WeightSuccess = true;
                            GlobalCurrWeight = dec;
                            GlobalWeightSuccess = true;
                        }
                        else
                        {
                            last_weight = dec;
                            ComWeightData.WeightSuccess =false;
                            ComWeightData.ProductsWeight = 0;
                            GlobalCurrWeight = dec;
                            GlobalWeightSuccess = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (serialPort != null && serialPort.IsOpen)
                    {
                        serialPort.DiscardInBuffer();
                        serialPort.DiscardOutBuffer();
                    }
                    SeviceLayer.Log4NetService.NotesToFile2("分解端口数据异常:" + ex.Message);
                    // continue skips the 100 ms sleep, so after an error the next read is tried at
                    // once.
                    continue;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// 根据电子秤名称获取发送给电子秤的指令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public string GetBalCMD(string cmd)
        {
            // Names not listed in the switch get cmd back unchanged, while listed names ignore cmd
            // and get a fixed frame.
            string reCmd = cmd;
            const Char EOT = (Char)0x04;
            const Char STX = (Char)0x02;
            const Char MODLE = (Char)0x31;
            const Char CHANNEL = (Char)0x30;
            const Char ETX = (Char)0x03;
            const Char LF = (Char)0x0A;
            const Char CR = (Char)0x0D;
            // The switch reads DIGSCAL_NAME, not the SYSElecParam.ElecName that the reading
            // methods above use.
            switch (DIGSCAL_NAME)
            {
                case "托利多DIVA":
                case "托利多VIVA":
                case "托利多8位DIVA":
                    // EOT.ToString() makes the expression a string from the start, because without
                    // it EOT + STX would add the two char codes as integers. The frame is EOT,
                    // STX, '1', '0', ETX, five characters in all.
                    reCmd = EOT.ToString() + STX + MODLE + CHANNEL + ETX; break;
                case "太航ACS-L-POS":
                    // This is the 托利多 frame without the leading EOT and ended by CR LF, six
                    // characters in all.
                    reCmd = STX.ToString() + MODLE + CHANNEL + ETX + CR + LF; break;
                case "迪宝G系列":
                    // 迪宝 and 耐克斯 scales take a single-character command.
                    reCmd = '$'.ToString(); break;
                case "耐克斯ADS-P":
                    reCmd = 'P'.ToString(); break;
            }
            return reCmd;
        }

        #endregion
    }
}
