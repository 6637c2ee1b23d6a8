/*
 * Turns raw text received from a connected electronic scale into a weight, and closes the scale
 * connection. GetBalWeight picks a parser by the configured model name in DIGSCAL_NAME. Most
 * models rebuild frames across several calls in the shared oldvalues field, while others read only
 * the chunk passed in. Each parser cuts a fixed field at a marker or a fixed index, parses it as a
 * decimal, often divides by 1000, and returns 1 only for an accepted reading. closeElecDev reads
 * SYSElecParam, runs the model's close routine only for COM ports set to use a DLL, updates the
 * ib_OpenPort and ib_ClosePort flags and returns ib_ClosePort.
 */
using ElecGetWeight.IBaseGetWeight;
using Models.DeviceModels;
using SeviceLayer;
using System;
using System.Linq;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Windows;
namespace ElecGetWeight.BaseGetWeight
{
    /// <summary>
    /// 电子秤顶尖PS1
    /// 电子秤顶尖PS1 必须要用到此dll [DllImport("PS1DLL.dll")]
    /// </summary>
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        /// <summary>
        /// Parses one chunk of scale output for the model named by DIGSCAL_NAME. It returns 1 when
        /// a weight was accepted and 0 otherwise, and weight stays 0 unless a case sets it. The
        /// oldvalues buffer carries partial frames from one call to the next, so chunks must be
        /// passed in the order they were received for a frame to be rebuilt. Some cases ignore the
        /// buffer and read balanceinput alone. An unknown model name falls to default, returns 0
        /// and leaves the buffer untouched.
        /// </summary>
        private int GetBalWeight(string balanceinput, out decimal weight)
        {
            string s = "";
            decimal dr;
            bool bStable = false;
            int count = 0;
            int len = 0;//临时数据长度
            weight = 0;
            switch (DIGSCAL_NAME)
            {
                #region 顶尖
                case "顶尖":
                case "顶尖PBX":
                case "顶尖OS2X":
                    // When the buffer holds 50 or more characters it is emptied and this chunk is
                    // dropped, which keeps the buffer bounded when no frame ever completes.
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // The frame is tested in the buffer as it stood before this call. A chunk that
                    // completes a frame is only appended, and the frame is read on the next call.
                    // That later call's own chunk is then lost when the buffer is cleared. Both
                    // marker pairs (chars 1+2 and chars 3+4) must be present, but only the
                    // position of the first pair is used.
                    len = oldvalues.IndexOf(((char)1).ToString() + ((char)2).ToString());
                    int lcheck = oldvalues.IndexOf(((char)3).ToString() + ((char)4).ToString());
                    if (len >= 0 && lcheck >= 0)
                    {
                        // The weight is the 7 characters starting one past the end of the 1,2 pair
                        // (index len+3). For example, a pair at index 0 gives indexes 3–9. A
                        // shorter tail keeps buffering.
                        if ((oldvalues.Length - len - 3) >= 7)
                        {
                            s = oldvalues.Substring(len + 3, 7);

                            // With GetWeightStabilizeMode "1" every frame counts as stable. With
                            // any other value the buffer must contain an "S" somewhere, and an
                            // unstable frame is discarded along with the buffer.
                            if (SYSElecParam.GetWeightStabilizeMode == "1")//是否判断稳
                            {
                                bStable = true;
                            }
                            else
                            {
                                if (oldvalues.IndexOf("S") >= 0)
                                {
                                    bStable = true;
                                }
                                else
                                    bStable = false;
                            }
                            SeviceLayer.Log4NetService.NotesToFile3("分解数据为:" + s, SYSElecParam.ElecComLog);
                            if (decimal.TryParse(s, out dr))
                            {
                                if (bStable)
                                {
                                    // Only when the whole buffer holds a "g" and no "k" is the
                                    // value divided by 1000 and rounded to three places. For
                                    // example, "0001250" parses as 1250 and becomes 1.250.
                                    // Otherwise the parsed number is used as is.
                                    if (oldvalues.IndexOf("g") >= 0 && oldvalues.IndexOf("k") < 0)
                                    {
                                        dr = Math.Round(dr / 1000, 3);
                                    }
                                    weight = dr;
                                    count = 1;
                                    oldvalues = "";
                                    break;
                                }
                                else
                                {
                                    oldvalues = "";
                                    break;
                                }
                            }
                            else
                            {
                                oldvalues = "";
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion

                #region 安衡
                case "安衡":
                    // Needs a CR LF pair anywhere in the buffer and at least 16 characters, both
                    // checked before this chunk is added. Until then each chunk is appended and
                    // the growing buffer is logged.
                    len = oldvalues.IndexOf(((char)13).ToString() + ((char)10).ToString());
                    if (len < 0 || oldvalues.Length < 16)
                    {
                        oldvalues += balanceinput;
                        SeviceLayer.Log4NetService.NotesToFile3("安衡PC秤获取数据：" + oldvalues.ToString(), SYSElecParam.ElecComLog);
                    }
                    else
                    {
                        if (SYSElecParam.GetWeightStabilizeMode == "1")//是否判断稳
                        {
                            bStable = true;
                        }
                        else
                        {
                            // Both branches set bStable true, so the stability setting has no
                            // effect for this model.
                            bStable = true;
                        }
                        if (bStable)
                        {
                            string thisstr = "+";
                            // The frame is read from the start of the buffer: characters 6–13 hold
                            // a sign followed by seven value characters. If those characters are
                            // "+0001.25", the sign is "+" and "0001.25" gives 1.25 with count 1.
                            s = oldvalues.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                s = s.Substring(6, 8);
                                thisstr = s.Substring(0, 1);
                                s = s.Substring(1, 7);
                                if (s.Length == 7 && thisstr == "+" && decimal.TryParse(s, out dr))
                                {
                                    weight = dr;
                                    count = 1;
                                }
                                else
                                {
                                    // A sign other than "+", or a value that fails to parse,
                                    // stores minus the parsed value in weight but returns 0, so
                                    // the caller gets no accepted reading. A failed parse makes dr
                                    // 0, so weight ends at 0.
                                    decimal.TryParse(s, out dr);
                                    weight = 0 - dr;
                                    count = 0;
                                }
                            }
                        }
                        // The buffer is emptied whether or not a value was read, and the chunk
                        // from this call is not kept.
                        oldvalues = "";
                    }
                    break;
                #endregion

                #region 衡顶PC秤
                case "衡顶PC秤":
                    // Same 50-character reset as the 顶尖 cases: the buffer is emptied and this
                    // chunk is dropped.
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // The 5 weight characters are taken right after the first carriage return in
                    // the buffer, so those characters must already be buffered before anything is
                    // read. "01250" becomes 1.25 by dividing by 1000, with no rounding. As
                    // elsewhere, the test runs on the buffer before this chunk is appended.
                    len = oldvalues.IndexOf("\r");
                    if (len >= 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3("衡顶PC秤获取到的oldvalues:" + oldvalues, SYSElecParam.ElecComLog);
                        // Fewer than 5 characters after the CR keep buffering. A field that does
                        // not parse empties the buffer and gives no reading.
                        if ((oldvalues.Length - len - 1) >= 5)
                        {
                            s = oldvalues.Substring(len + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile2("衡顶PC秤返回数据分解后:" + s);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = dr / 1000;
                                count = 1;
                                oldvalues = "";
                                break;
                            }
                            else
                            {
                                oldvalues = "";
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 大华ACS-30AB2019
                case "大华ACS-30AB2019":
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // Same rule as the 衡顶PC秤 case: 5 characters after the first CR, divided by
                    // 1000, so "01250" gives 1.25. The test runs on the buffer before this chunk
                    // is appended.
                    len = oldvalues.IndexOf("\r");
                    if (len >= 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3("大华ACS-30AB2019获取到的oldvalues:" + oldvalues, SYSElecParam.ElecComLog);
                        if ((oldvalues.Length - len - 1) >= 5)
                        {
                            s = oldvalues.Substring(len + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile2("大华ACS-30AB2019分解后:" + s);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = dr / 1000;
                                count = 1;
                                oldvalues = "";
                                break;
                            }
                            else
                            {
                                oldvalues = "";
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion

                #region 大华ACS
                case "大华ACS":
                    // Inserts a decimal point before the last three characters, so "01250" becomes
                    // "01.250" = 1.25. A chunk shorter than 3 characters gives no reading, and no
                    // chunk is ever buffered.
                    if (balanceinput.Length < 3)
                    {
                        break;
                    }
                    s = balanceinput.Substring(0, balanceinput.Length - 3) + "." + balanceinput.Substring(balanceinput.Length - 3);
                    SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                    if (!decimal.TryParse(s, out dr))
                    {
                        break;
                    }
                    weight = dr;
                    count = 1;
                    break;
                #endregion

                #region 大华ACS-30AB
                case "大华ACS-30AB":
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // Same layout again: 5 characters after the first CR, divided by 1000 with no
                    // rounding. A failed parse empties the buffer.
                    len = oldvalues.IndexOf("\r");
                    if (len >= 0)
                    {
                        if ((oldvalues.Length - len - 1) >= 5)
                        {
                            s = oldvalues.Substring(len + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile3("大华ACS-30AB分解后:" + s, SYSElecParam.ElecComLog);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = dr / 1000;
                                count = 1;
                                oldvalues = "";
                                break;
                            }
                            else
                            {
                                oldvalues = "";
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 大华ACS-15AB
                case "大华ACS-15AB":
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // Here the weight field is 6 characters after the first CR, so "001250" / 1000
                    // gives 1.25. Fewer than 6 characters after the CR keep buffering.
                    len = oldvalues.IndexOf("\r");
                    if (len >= 0)
                    {
                        if ((oldvalues.Length - len - 1) >= 6)
                        {
                            s = oldvalues.Substring(len + 1, 6);
                            SeviceLayer.Log4NetService.NotesToFile3("大华ACS-15AB分解后:" + s, SYSElecParam.ElecComLog);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = dr / 1000;
                                count = 1;
                                oldvalues = "";
                                break;
                            }
                            else
                            {
                                oldvalues = "";
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 大华ACS-30AB5位秤
                case "大华ACS-30AB5位秤":
                    // Unlike the other capped cases, this reset does not return, so the current
                    // chunk is added and looked at at once.
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                    }
                    oldvalues += balanceinput;
                    // A line feed anywhere in the buffer means a line is complete. The text up to
                    // the first space is parsed and divided by 1000, so "1250 ..." gives 1.25.
                    // With no space, the buffer is kept and grows until the 50-character reset.
                    if (oldvalues.IndexOf("\n") >= 0)
                    {
                        len = oldvalues.IndexOf(" ");
                        if (len < 0)
                        {
                            break;
                        }
                        //有换行的
                        s = oldvalues.Substring(0, len);
                        SeviceLayer.Log4NetService.NotesToFile3("大华ACS-30AB5位秤分解后:" + s, SYSElecParam.ElecComLog);
                        if (decimal.TryParse(s, out dr))
                        {
                            weight = dr / 1000;
                            count = 1;
                            oldvalues = "";
                            break;
                        }
                        else
                        {//没有小数点
                            // When the text before the first space does not parse, the first 7
                            // characters of the buffer are tried instead, also divided by 1000. A
                            // buffer shorter than 7 is kept for later calls, and a second failed
                            // parse empties it.
                            if (oldvalues.Length >= 7)
                            {
                                s = oldvalues.Substring(0, 7);
                                SeviceLayer.Log4NetService.NotesToFile3("大华ACS-15AB格式分解后:" + s, SYSElecParam.ElecComLog);
                                if (decimal.TryParse(s, out dr))
                                {
                                    weight = dr / 1000;
                                    count = 1;
                                    oldvalues = "";
                                    break;
                                }
                                else
                                {
                                    oldvalues = "";
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                #endregion

                #region 迪宝G系列
                case "迪宝G系列":
                    // Reads only this chunk; the buffer is neither read nor changed. The value is
                    // rebuilt from the text before the first point plus the 3 characters after it,
                    // so any further characters are dropped.
                    len = balanceinput.IndexOf(".");
                    if (len < 0)
                    {
                        break;
                    }
                    balanceinput = balanceinput.Substring(0, len) + "." + balanceinput.Substring(len + 1, 3);
                    SeviceLayer.Log4NetService.NotesToFile2("组装后:" + balanceinput);
                    // Leading zeros are stripped while the character after them is not the point.
                    // So "0012.500" becomes "12.500" and "00.500" stops at "0.500", which parse as
                    // 12.5 and 0.5.
                    while (balanceinput.Substring(0, 1) == "0" && balanceinput.Substring(1, 1) != ".")
                    {
                        balanceinput = balanceinput.Substring(1);
                    }
                    s = balanceinput;
                    SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                    if (!decimal.TryParse(s, out dr))
                    {
                        break;
                    }
                    weight = dr;
                    count = 1;
                    break;

                #endregion

                #region ===================友声===================
                case "友声ACS15A":
                    len = balanceinput.IndexOf("=");
                    if (len < 0 || balanceinput.Length - len < 8)
                    {
                        break;
                    }
                    // The 7 weight characters after "=" arrive reversed. The 7th of them is put in
                    // front after reversal. For example, "=05.2100" reverses to "0012.50", gets
                    // "0" in front and parses as 12.5. Fewer than 8 characters from "=" give no
                    // reading.
                    char[] weightchars = balanceinput.Substring(len + 1, 7).Trim().ToCharArray();
                    Array.Reverse(weightchars);
                    s = new string(weightchars);
                    string trg = balanceinput.Substring(len + 7, 1);
                    s = trg + s;
                    SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                    if (!decimal.TryParse(s, out dr))
                    {
                        break;
                    }
                    weight = dr;
                    count = 1;
                    break;
                #endregion ===============================

                #region ===================建宇===================
                case "建宇XK3190":
                    len = balanceinput.IndexOf("=");
                    // The 8 characters after "=" arrive reversed. After reversing, the first
                    // character is the sign and the remaining 7 are the value. For "05.2100-"
                    // after "=", the reverse is "-0012.50", which gives -12.5 with count 1. The
                    // first character is removed whatever it is, and fewer than 8 characters after
                    // "=" give no reading.
                    if (len >= 0 && balanceinput.Length - len >= 9)
                    {
                        s = balanceinput.Substring(len + 1, 8);
                        char[] weightchars1 = s.ToCharArray();
                        Array.Reverse(weightchars1);
                        s = new string(weightchars1);
                        SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                        decimal dSign = 1;
                        if (s.Substring(0, 1) == "-")
                        {
                            dSign = -1;
                        }
                        s = s.Substring(1);
                        if (decimal.TryParse(s, out dr))
                        {
                            weight = dr * dSign;
                            count = 1;
                        }
                    }
                    // The buffer is replaced by this chunk whether or not a reading came out, and
                    // this case never reads it back.
                    oldvalues = balanceinput;
                    break;

                #endregion ===============================
                #region 凯士CAS
                case "凯士CAS":
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // Here the marker is LF followed by CR (10 then 13), and the last such pair in
                    // the buffer is used. At least 8 characters from the marker, that is 6 after
                    // it, are needed, so "001250" / 1000 rounds to 1.25. A parse failure empties
                    // the buffer and is logged.
                    len = oldvalues.LastIndexOf(((char)10).ToString() + ((char)13).ToString());
                    if (len >= 0)
                    {
                        if ((oldvalues.Length - len) >= 8)
                        {
                            s = oldvalues.Substring(len + 2, 6);
                            SeviceLayer.Log4NetService.NotesToFile3("凯士CAS分解后:" + s, SYSElecParam.ElecComLog);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = Math.Round(dr / 1000, 3);
                                count = 1;
                                oldvalues = "";
                                break;
                            }
                            else
                            {
                                oldvalues = "";
                                SeviceLayer.Log4NetService.NotesToFile("转换称重失败------" + s);
                                break;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 凯士CAS8
                case "凯士CAS8":
                    if (oldvalues.Length >= 50)
                    {
                        oldvalues = "";
                        break;
                    }
                    // Completion is detected in the current chunk, but the weight is read after
                    // the first marker in the whole buffer. With fewer than 8 characters after
                    // that marker, the buffer is kept and read again when a later chunk has one.
                    len = balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString());
                    if (len >= 0)
                    {
                        oldvalues += balanceinput;
                        len = oldvalues.IndexOf(((char)10).ToString() + ((char)13).ToString());
                        if (oldvalues.Length - len - 2 < 8)
                        {
                            break;
                        }
                        s = oldvalues.Substring(len + 2, 8);
                        SeviceLayer.Log4NetService.NotesToFile3("分解后:" + s, SYSElecParam.ElecComLog);
                        if (decimal.TryParse(s, out dr))
                        {
                            // Only a unit setting of "KG" or "千克" divides by 1000 and rounds to
                            // three places, so "00001250" gives 1.25. Any other unit setting
                            // passes the raw number through.
                            if (SYSElecParam.WeightUnit == "KG" || SYSElecParam.WeightUnit == "千克")
                            {
                                dr = Math.Round((dr / 1000), 3);
                            }

                            weight = dr;
                            count = 1;
                            oldvalues = "";
                            break;
                        }
                        // A failed parse leaves the buffer as it is, so the same frame is tried
                        // again on later calls whose chunk holds a marker, until the 50-character
                        // reset empties it.
                        break;
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 凯士PR
                //PR-H系列/PSX系列
                case "凯士PR":
                    // A frame ends when this chunk itself contains LF CR. The chunk is then
                    // appended and the weight is the first 4 characters of the buffer, so the
                    // frame must start at the beginning of the buffer. With unit "KG", "1250"
                    // gives 1.25. A failed parse keeps the buffer, so the next frame is appended
                    // behind the old text.
                    if (balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString()) >= 0)
                    {
                        oldvalues += balanceinput;
                        s = oldvalues.Substring(0, 4);
                        SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                        if (decimal.TryParse(s, out dr))
                        {
                            if (SYSElecParam.WeightUnit == "KG" || SYSElecParam.WeightUnit == "千克")
                            {
                                dr = Math.Round((dr / 1000), 3);
                            }

                            weight = dr;
                            count = 1;
                            oldvalues = "";
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 凯士PR-PLUS
                //PR-H系列/PSX系列
                case "凯士PRPLUS":
                    // Same as the 凯士PR case but with a 5-character field at the buffer start. With
                    // unit "KG", "01250" gives 1.25, and any other unit keeps 1250.
                    if (balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString()) >= 0)
                    {
                        oldvalues += balanceinput;
                        s = oldvalues.Substring(0, 5);
                        SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                        if (decimal.TryParse(s, out dr))
                        {
                            if (SYSElecParam.WeightUnit == "KG" || SYSElecParam.WeightUnit == "千克")
                            {
                                dr = Math.Round((dr / 1000), 3);
                            }

                            weight = dr;
                            count = 1;
                            oldvalues = "";
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion

                #region 湘平ES-H
                case "湘平ES-H":
                    //静止不要oldvalues数据
                    len = balanceinput.IndexOf(".");
                    if (len <= 0)
                    {
                        break;
                    }
                    // Index 0 for the point is rejected as well as a missing point, since the
                    // first character is always skipped. The value joins the digits between index
                    // 1 and the point with the 3 digits after it, with no point and no division.
                    // For example, "+01.250" gives "01250", that is 1250.
                    s = balanceinput.Substring(1, len - 1);
                    s += balanceinput.Substring(len + 1, 3);

                    SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                    if (!decimal.TryParse(s, out dr))
                    {
                        break;
                    }
                    weight = dr;
                    count = 1;
                    break;
                #endregion
                #region AMPT安普特
                case "AMPT安普特":
                    // A reading is taken only at an "ST" marker. An "US" marker is accepted as
                    // well only when the WeightAuto setting contains "手动". At least 14 characters
                    // must follow from the marker on. Characters 6–13 of that tail form the
                    // 8-character value, used as is, so "0001.250" gives 1.25. Anything shorter or
                    // non-numeric is dropped.
                    len = balanceinput.IndexOf("ST");
                    if (len < 0 && SYSElecParam.WeightAuto.Contains("手动"))
                    {//模拟可换行的
                        len = balanceinput.IndexOf("US");
                    }
                    if (len < 0)
                    {//非稳定值
                        break;
                    }
                    s = balanceinput.Substring(len);
                    if (string.IsNullOrWhiteSpace(s))
                    {
                        break;
                    }
                    s = s.Length >= 14 ? s.Substring(6, 8) : "";
                    SeviceLayer.Log4NetService.NotesToFile2("2分解后:" + s);
                    if (s.Length != 8 || !decimal.TryParse(s, out dr))
                    {//不规范
                        break;
                    }
                    weight = dr;
                    count = 1;
                    break;
                #endregion AMPT安普特
                #region 建宇TCS-15
                case "建宇TCS-15":
                    // The entry test already requires "ST", so both branches below always find it
                    // and bStable is always true here.
                    if (oldvalues.IndexOf("ST") >= 0 && oldvalues.Length >= 11)
                    {
                        if (SYSElecParam.GetWeightStabilizeMode == "1")//是否判断稳
                        {
                            len = oldvalues.IndexOf("ST");
                            if (len < 0)
                            {
                                len = oldvalues.IndexOf("US");
                            }
                            if (len >= 0)
                            {
                                bStable = true;
                            }
                            else
                            {
                                bStable = false;
                            }
                        }
                        else
                        {
                            len = oldvalues.IndexOf("ST");
                            if (len >= 0)
                            {
                                bStable = true;
                            }
                            else
                            {
                                bStable = false;
                            }
                        }

                        if (bStable)
                        {
                            // The frame is read from the buffer start. Of its first 11 characters,
                            // indexes 4–9 form a 6-character value used without scaling, so
                            // "01.250" gives 1.25. The buffer is emptied afterwards either way,
                            // and this call's chunk is not kept.
                            s = oldvalues.Substring(0, 11);
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                s = s.Substring(4, 6);
                                if (s.Length == 6 && decimal.TryParse(s, out dr))
                                {
                                    weight = dr;
                                    count = 1;
                                    SeviceLayer.Log4NetService.NotesToFile3("建宇TCS-15，获取重量：" + weight.ToString(), SYSElecParam.ElecComLog);
                                }
                            }
                        }
                        oldvalues = "";
                    }
                    else
                    {
                        oldvalues += balanceinput;
                    }
                    break;

                #endregion 建宇TCS-15
                #region 麟罗ACS-PC
                case "麟罗ACS-PC":
                    //0d0a
                    if (oldvalues.IndexOf(((char)13).ToString() + ((char)10).ToString()) >= 0 && oldvalues.Length >= 18)
                    {
                        if (SYSElecParam.GetWeightStabilizeMode == "1")//是否判断稳
                        {
                            len = oldvalues.IndexOf("ST");
                            if (len < 0)
                            {
                                len = oldvalues.IndexOf("US");
                            }
                            if (len >= 0)
                            {
                                bStable = true;
                            }
                            else
                            {
                                bStable = false;
                            }
                        }
                        else
                        {
                            len = oldvalues.IndexOf("ST");
                            if (len >= 0)
                            {
                                bStable = true;
                            }
                            else
                            {
                                bStable = false;
                            }
                        }
                        if (bStable)
                        {
                            // Characters 6–13 from the start of the buffer make the 8-character
                            // value, used without scaling, so "0001.250" gives 1.25.
                            s = oldvalues.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                s = s.Substring(6, 8);
                                if (s.Length == 8 && decimal.TryParse(s, out dr))
                                {
                                    weight = dr;
                                    count = 1;
                                }
                            }
                        }
                        oldvalues = "";
                    }
                    else
                    {
                        oldvalues += balanceinput;
                    }
                    break;
                #endregion 麟罗ACS-PC
                #region 太航ACS-L-POS
                case "太航ACS-L-POS":
                    // Both char 2 and char 3 must be in this chunk, since nothing is assembled
                    // across calls. Only the text from char 2 up to the first comma is parsed, so
                    // "1.250,..." gives 1.25. Without a comma, the field runs to the end of the
                    // chunk.
                    len = balanceinput.IndexOf(((char)2).ToString());
                    if (len < 0 || balanceinput.IndexOf(((char)3).ToString()) < 0)
                    {
                        break;
                    }
                    s = balanceinput.Substring(len + 1);
                    string[] weightparts = s.Split(new char[] { ',' });
                    if (weightparts.Length <= 0)
                    {
                        break;
                    }
                    s = weightparts[0];
                    SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                    if (!decimal.TryParse(s, out dr))
                    {
                        break;
                    }
                    weight = dr;
                    count = 1;
                    oldvalues = "";
                    break;
                #endregion
                #region 耐克斯ADS-P
                case "耐克斯ADS-P":
                    len = balanceinput.IndexOf(((char)2).ToString());
                    if (len < 0)
                    {//非稳定值
                        break;
                    }
                    // The 7 characters after char 2 are trimmed and parsed, so "  1.250" gives
                    // 1.25. If fewer than 7 characters follow, Substring throws and the catch uses
                    // "0.00", so the call returns count 1 with weight 0.
                    try
                    {
                        s = balanceinput.Substring(len + 1, 7).Trim();
                    }
                    catch
                    {
                        s = "0.00";
                    }

                    if (!decimal.TryParse(s, out dr))
                    {//不规范
                        break;
                    }
                    weight = dr;
                    count = 1;
                    oldvalues = "";
                    break;
                #endregion
                #region 托利多DIVA
                case "托利多DIVA":
                    // A frame ends at char 3 in this chunk. The chunk is then appended, and
                    // characters 6–10 of the buffer, divided by 1000, give the weight, so "01250"
                    // gives 1.25. Whatever follows char 3 in this chunk becomes the new buffer, so
                    // even a failed parse moves on to the next frame.
                    len = balanceinput.IndexOf(((char)3).ToString());
                    if (len >= 0)
                    {
                        oldvalues += balanceinput;
                        s = oldvalues.Substring(6, 5);
                        SeviceLayer.Log4NetService.NotesToFile3("分解后：" + s, SYSElecParam.ElecComLog);
                        if (decimal.TryParse(s, out dr))
                        {
                            weight = dr / 1000;
                            count = 1;
                        }

                        oldvalues = balanceinput.Substring(len + 1);
                        break;
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 托利多8位DIVA
                case "托利多8位DIVA":
                    //s8位秤
                    len = balanceinput.IndexOf(((char)3).ToString());
                    if (len >= 0)
                    {
                        oldvalues += balanceinput;
                        s = oldvalues.Substring(6, 5);
                        SeviceLayer.Log4NetService.NotesToFile3("分解后：" + s, SYSElecParam.ElecComLog);
                        if (decimal.TryParse(s, out dr))
                        {
                            weight = dr / 1000;
                            count = 1;
                        }
                        oldvalues = balanceinput.Substring(len + 1);
                        break;
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 托利多VIVA
                //托利多VIVA
                case "托利多VIVA":
                    len = balanceinput.IndexOf(((char)3).ToString());
                    if (len >= 0)
                    {
                        oldvalues += balanceinput;
                        // Only frames with "0" at index 4 of the buffer are read, and the value is
                        // used without dividing. Other frames still consume the buffer.
                        if (oldvalues.Substring(4, 1) == "0")
                        {
                            s = oldvalues.Substring(6, 5);
                            SeviceLayer.Log4NetService.NotesToFile2("分解后:" + s);
                            if (decimal.TryParse(s, out dr))
                            {
                                weight = dr;
                                count = 1;
                            }
                        }
                        oldvalues = balanceinput.Substring(len + 1);
                        break;
                    }
                    else
                    {
                        oldvalues += balanceinput;
                        break;
                    }
                #endregion
                #region 耀华XK3190
                case "耀华XK3190":
                    // Reads only this chunk: the buffer is set to it and emptied at the end. With
                    // "wn" anywhere and at least 10 characters, indexes 2–9 form the 8-character
                    // value, used as is, so "0001.250" gives 1.25.
                    oldvalues = balanceinput;
                    len = oldvalues.IndexOf("wn");
                    if (len >= 0 && oldvalues.Length >= 10)
                    {
                        s = oldvalues.Substring(2, 8);
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            if (s.Length == 8 && decimal.TryParse(s, out dr))
                            {
                                weight = dr;
                                count = 1;
                                SeviceLayer.Log4NetService.NotesToFile3("耀华XK3190，获取重量：" + weight.ToString(), SYSElecParam.ElecComLog);
                            }
                        }
                    }
                    oldvalues = "";
                    break;
                #endregion

                default:
                    count = 0;
                    break;
            }
            return count;
        }

        #region 关闭电子秤连接

        /// <summary>
        /// 关闭电子秤连接
        /// </summary>
        public bool closeElecDev()
        {
            // A port or scale name of "none", in any letter case, returns false at once without
            // calling a close routine or touching the port flags.
            if ("none".Equals(SYSElecParam.ElecPort.ToLower()) || "none".Equals(SYSElecParam.ElecName.ToLower()))
            {
                return false;
            }

            try
            {
                // Only PortType "0" with ElecInitDLL "1" runs a model-specific close. For a COM
                // port without that setting, and for unlisted model names, the flags are left as
                // they are and the earlier ib_ClosePort is returned.
                if (SYSElecParam.PortType == "0")
                {//COM口
                    if (SYSElecParam.ElecInitDLL == "1")
                    {
                        switch (SYSElecParam.ElecName)
                        {
                            case "顶尖PS1XD":
                                {
                                    // Each branch acts only while ib_OpenPort is set, so a second
                                    // close does nothing and leaves ib_ClosePort as the earlier
                                    // close set it. For this model the port is closed before the
                                    // comm object is destroyed, and success is recorded without a
                                    // result check.
                                    if (ib_OpenPort)
                                    {
                                        closePS1Port();
                                        destoryPS1Comm();
                                        ib_OpenPort = false;
                                        ib_ClosePort = true;
                                    }
                                    break;
                                }
                            case "寺岗RM5800":
                                {
                                    if (ib_OpenPort)
                                    {
                                        // Here ib_ClosePort takes the close routine's result, so a
                                        // failed close is reported back to the caller.
                                        ib_ClosePort = CloseADCom();
                                        ib_OpenPort = false;
                                    }
                                    break;
                                }
                            case "中崎ZC-U01":
                                {
                                    if (ib_OpenPort)
                                    {
                                        ib_OpenPort = Disconnect_pc();
                                        ib_OpenPort = false;
                                    }
                                    break;
                                }
                            case "智崎":
                                {
                                    if (ib_OpenPort)
                                    {
                                        ib_OpenPort = ZhiQiDisconnect_pc();
                                        ib_OpenPort = false;
                                    }
                                    break;
                                }
                            case "台衡ACS-S313/363":
                                {
                                    if (ib_OpenPort)
                                    {
                                        ib_ClosePort = CloseADCom();
                                        ib_OpenPort = false;
                                    }
                                    break;
                                }
                            case "安仕达3代":
                                {
                                    if (ib_OpenPort)
                                    {
                                        ib_ClosePort = CloseDevice();
                                        ib_OpenPort = false;
                                    }
                                    break;
                                }
                            case "中科英泰S系列":
                                {
                                    if (ib_OpenPort)
                                    {
                                        CloseACSSCom();
                                        ib_OpenPort = false;
                                        ib_ClosePort = true;
                                    }
                                    break;
                                }
                            case "托利多iSmart-Evo":
                                {
                                    if (ib_OpenPort)
                                    {
                                        // No close routine is called for this model; only the
                                        // flags are updated.
                                        ib_OpenPort = false;
                                        ib_ClosePort = true;
                                    }
                                    break;
                                }
                            case "中科英泰ACS-S373":
                                {
                                    if (ib_OpenPort)
                                    {
                                        CloseACS373Com();
                                        ib_OpenPort = false;
                                        ib_ClosePort = true;
                                    }
                                    break;
                                }  
                            default:
                                {
                                    break;
                                }
                        }
                    }

                }
                else if (SYSElecParam.PortType == "1")
                {
                    // For PortType "1", and for any type other than "0", both flags are cleared,
                    // so the method returns false.
                    ib_OpenPort = false;
                    ib_ClosePort = false;
                }
                else
                {
                    ib_OpenPort = false;
                    ib_ClosePort = false;
                }



            }
            catch (Exception ex)
            {
                // Any exception thrown by a close routine is logged and turned into false. The
                // flags keep whatever values they had when it was thrown.
                SeviceLayer.Log4NetService.NotesToFile("初始化电子秤异常，信息：" + ex.Message);
                return false;
            }
            // Reached on every path that did not throw. The caller gets ib_ClosePort, not a fixed
            // success value.
            SeviceLayer.Log4NetService.NotesToFile("closeElecDev关闭串口");
            return ib_ClosePort;
        }
        #endregion 关闭电子秤连接

        private void GetElecProductsList()
        {
        }

    }
}
