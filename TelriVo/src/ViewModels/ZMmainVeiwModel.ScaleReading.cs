/*
 * Turns raw serial-port text from a configured scale into weights, tracks the hex replies of a
 * second serial device, and runs background and timer jobs. ElecSerialPort_DataReceived reads each
 * chunk and passes it to GetBalWeight. GetBalWeight picks a parser by
 * Program.sysElecParam.ElecName and uses the shared oldvalues field to gather chunks until a frame
 * is complete; a return of 1 means its out weight holds a reading. The handler then converts
 * units, subtracts AccuWeight, updates price and amount, and flags success when two readings in a
 * row are equal. serialPort_DataReceived joins start, middle and end pieces of replies in shared
 * fields before adding IDs to sListZhiPanNo, while the worker and tick methods flush queued logs,
 * refresh promotions and copy a DLL-reported weight into the same display fields.
 */
using System;
using System.Collections.Generic;
using Lierda.WPFHelper;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Timers;
using System.ComponentModel;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using System.Data;
using System.Media;
using Models;
using ElecGetWeight;
using System.Windows.Threading;
using System.IO.Ports;
using System.Text.RegularExpressions;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// 获取重量OK
        /// 2017-11-29
        /// </summary>
        /// <param name="balanceinput">端口返回字符串</param>
        private int GetBalWeight(string balanceinput,out decimal weight)
        {
            string getweight = "";// 获取的重量的字符串
            decimal weightvalues = 0;// 转换的重量值
            bool blnstab = false; //获取是否稳定的重量
            int iDone = 0;//处理完成 0失败 1成功
            // weight starts at 0 and most paths change it only together with setting iDone to 1.
            // One case writes a negated value while still returning 0, so callers must check the
            // return value before using weight.
            weight = 0;

            //根据不同电子型号，进行判断，截取其中的重量
            switch (Program.sysElecParam.ElecName)
            {
                // These names share one parser. It waits until the buffer holds the pair of
                // characters with codes 1 and 2 and the pair with codes 3 and 4, then cuts a
                // seven-character field and checks stability.
                case "顶尖":
                case "顶尖PBX":
                case "顶尖OS2X":
                    {
                        //拼接数据判断
                        if (oldvalues.Length >= 50)
                        {
                            // At 50 characters or more the buffer is dropped and this chunk is not
                            // kept. The next chunk starts a fresh buffer, so a stream that never
                            // forms a frame cannot grow without limit.
                            oldvalues = "";
                        }
                        else
                        {
                            //增加一步判断稳定的判断
                            int i = oldvalues.IndexOf(((char)01).ToString() + ((char)02).ToString());

                            // The search runs on text gathered by earlier calls, before this chunk
                            // is added. The chunk is appended only in the branches where no full
                            // frame is found yet.
                            int k = oldvalues.IndexOf(((char)03).ToString() + ((char)04).ToString());

                            if (i >= 0 && k >= 0)
                            {
                                // The field starts three characters after the character with code
                                // 1, which is one character past the pair, and is seven characters
                                // long. Example: with the pair at index 0 and 10 characters
                                // buffered, 10 - 0 - 3 = 7, just enough.
                                if (oldvalues.Length - i - 3 >= 7)
                                {

                                    getweight = oldvalues.Substring(i + 3, 7);
                                    //增加判断稳定的判断
                                    if (Program.sysElecParam.GetWeightStabilizeMode == "1")
                                    {
                                        // Mode "1" takes every frame as stable. Any other mode
                                        // needs an "S" somewhere in the buffer; without one the
                                        // buffer is cleared and no reading is given.
                                        blnstab = true;
                                    }
                                    else //不需要判断稳定
                                    {
                                        //取要过滤的字符串，例如最后四位
                                        if (oldvalues.IndexOf("S") >= 0)
                                        {
                                            blnstab = true;
                                        }
                                        else
                                        {
                                            blnstab = false;
                                        }
                                    }

                                    Log4NetService.NotesToFile2("分解数据为:" + getweight);

                                    // Text that fails to parse clears the buffer with no reading,
                                    // the same as an unstable frame.
                                    if (decimal.TryParse(getweight, out weightvalues))
                                    {
                                        if (blnstab == true)
                                        {
                                            //衡丰电子秤设置为g的重量需要重新转化
                                            if (oldvalues.IndexOf("g") >= 0 && oldvalues.IndexOf("k") < 0)
                                            {
                                                // A "g" with no "k" anywhere in the buffer means the
                                                // value is in grams: 1250 becomes 1250 / 1000 =
                                                // 1.25, rounded to three places.
                                                weightvalues = Math.Round(weightvalues / 1000, 3);
                                            }



                                            weight = weightvalues;
                                            iDone = 1;
                                            // On success the buffer is cleared and this chunk is
                                            // not appended, so any bytes of the next frame that
                                            // arrived in this chunk are not kept.
                                            oldvalues = "";
                                        }
                                        else
                                        {
                                            oldvalues = "";
                                        }
                                    }
                                    else
                                    {
                                        oldvalues = "";
                                    }

                                }
                                else
                                {
                                    oldvalues += balanceinput;
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                    }
                    break;
                // Waits for a CR LF pair and at least 16 buffered characters, then reads a signed
                // value from fixed positions at the start of the buffer.
                case "安衡":
                    {
                        #region 安恒
                        if (oldvalues.IndexOf(((char)0x0D).ToString() + ((char)0x0A).ToString()) >= 0 && oldvalues.Length >= 16)
                        {
                            #region 获取稳定重量
                            // Both branches set the flag to true, so every complete frame is
                            // parsed whatever the mode setting is.
                            if (Program.sysElecParam.GetWeightStabilizeMode == "1")
                            {
                                blnstab = true;
                            }
                            else//不需要判断稳定
                            {
                                //取要过滤的字符串，例如最后四位
                                blnstab = true;

                            }

                            if (blnstab == true)
                            {
                                string getPM = "+";
                                // Characters 6 to 13 of the first 16 hold a sign and a
                                // seven-character number. Example: "+001.250" at those positions
                                // gives the sign "+" and the value 1.250.
                                string strgetweight = oldvalues.Substring(0, 16);

                                if (!string.IsNullOrWhiteSpace(strgetweight))
                                {
                                    strgetweight = strgetweight.Substring(6, 8);
                                    //是不是正负值
                                    getPM = strgetweight.Substring(0, 1);

                                    strgetweight = strgetweight.Substring(1, 7);
                                    // A reading is produced only when the sign is "+" and the
                                    // seven characters parse.
                                    if (strgetweight.Length == 7 && getPM == "+" && decimal.TryParse(strgetweight, out weightvalues))
                                    {
                                        weight = weightvalues;
                                        iDone = 1;
                                    }
                                    else
                                    {
                                        // Any other sign, or text that fails to parse, returns 0.
                                        // weight is set to the negated value, which is 0 when
                                        // parsing failed, and the caller ignores it because iDone
                                        // is 0.
                                        decimal.TryParse(strgetweight, out weightvalues);
                                        weight = 0 - weightvalues;
                                        iDone = 0;
                                    }
                                }
                                #endregion
                            }
                            // The buffer is cleared after every complete frame, parsed or not, and
                            // this chunk is not appended.
                            oldvalues = "";

                        }
                        else
                        {
                            oldvalues += balanceinput;
                            Log4NetService.NotesToFile3("安衡PC秤获取数据：" + oldvalues.ToString(), Program.sysElecParam.ElecComLog);
                        }
                        #endregion
                    }
                    break;
                // Buffers chunks until a CR is followed by five characters, reads them as a whole
                // number and divides by 1000. Example: "\r01250" gives 1250 / 1000 = 1.25.
                case "衡顶PC秤":
                    {
                        #region 衡顶PC秤判断处理
                        if (oldvalues.Length < 50)
                        {
                            int haidingchar = oldvalues.IndexOf("\r");
                            if (haidingchar >= 0)
                            {
                                Log4NetService.NotesToFile3("衡顶PC秤获取到的oldvalues:" + oldvalues, Program.sysElecParam.ElecComLog);
                                // With fewer than five characters after the first CR, this chunk
                                // is appended and the check repeats on the next call.
                                if (oldvalues.Length - haidingchar - 1 >= 5)
                                {
                                    getweight = oldvalues.Substring(haidingchar + 1, 5);

                                    Log4NetService.NotesToFile2("衡顶PC秤返回数据分解后:" + getweight);

                                    if (decimal.TryParse(getweight, out weightvalues))
                                    {
                                        weight = weightvalues / 1000;
                                        iDone = 1;
                                        oldvalues = "";
                                    }
                                    else
                                    {
                                        oldvalues = "";
                                    }

                                }
                                else
                                {
                                    oldvalues += balanceinput;
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                        else
                        {
                            // Once the buffer reaches 50 characters it is cleared and this chunk
                            // is dropped; no reading is given on that call.
                            oldvalues = "";
                        }
                        #endregion
                    }
                    break;
                case "大华ACS":
                    {
                        #region 大华ACS判断处理
                        // No buffering here: each chunk of three characters or more is one reading,
                        // and a point goes before its last three digits, so 12500 becomes 12.500.
                        if (balanceinput.Length < 3)
                            break;
                        getweight = balanceinput.Substring(0, balanceinput.Length - 3) + "." + balanceinput.Substring(balanceinput.Length - 3);
                        Log4NetService.NotesToFile2("分解后:" + getweight);
                        // A failed parse returns 0 with weight still 0. Nothing is buffered for
                        // this model, so a reading split across two chunks is not joined.
                        if (!decimal.TryParse(getweight, out weightvalues))
                            break;
                        weight = weightvalues;
                        iDone = 1;
                        #endregion
                    }
                    break;
                // Uses the same logic as the case above it: five characters after the first CR,
                // divided by 1000. Its name contains the text the port handler tests for, so
                // leading spaces are trimmed from each chunk before it gets here.
                case "大华ACS-30AB2019":
                    {
                        #region 大华ACS-30AB2019
                        if (oldvalues.Length < 50)
                        {
                            int daihualeft = oldvalues.IndexOf("\r");
                            if (daihualeft >= 0)
                            {
                                Log4NetService.NotesToFile3("大华ACS-30AB2019获取到的oldvalues:" + oldvalues, Program.sysElecParam.ElecComLog);
                                if (oldvalues.Length - daihualeft - 1 >= 5)
                                {
                                    getweight = oldvalues.Substring(daihualeft + 1, 5);

                                    Log4NetService.NotesToFile2("大华ACS-30AB2019分解后:" + getweight);

                                    if (decimal.TryParse(getweight, out weightvalues))
                                    {
                                        weight = weightvalues / 1000;
                                        iDone = 1;
                                        oldvalues = "";
                                    }
                                    else
                                    {
                                        oldvalues = "";
                                    }

                                }
                                else
                                {
                                    oldvalues += balanceinput;
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                        else
                        {
                            oldvalues = "";
                        }
                        #endregion
                    }
                    break;
                // Same parse as the two cases above, but it logs only the cut text. The port
                // handler also trims leading spaces from each chunk for this name.
                case "大华ACS-30AB":
                    {
                        #region 大华ACS-30AB判断处理
                        if (oldvalues.Length < 50)
                        {
                            int daihualeft = oldvalues.IndexOf("\r");
                            if (daihualeft >= 0)
                            {
                                if (oldvalues.Length - daihualeft - 1 >= 5)
                                {
                                    getweight = oldvalues.Substring(daihualeft + 1, 5);

                                    Log4NetService.NotesToFile3("大华ACS-30AB分解后:" + getweight, Program.sysElecParam.ElecComLog);

                                    if (decimal.TryParse(getweight, out weightvalues))
                                    {
                                        // Dividing by 1000.0M gives the same value as dividing by
                                        // 1000: 1250 / 1000.0M = 1.25.
                                        weight = weightvalues / 1000.0M;
                                        iDone = 1;
                                        oldvalues = "";
                                    }
                                    else
                                    {
                                        // Text that does not parse gives no reading.
                                        oldvalues = "";
                                    }
                                }
                                else
                                {
                                    oldvalues += balanceinput;
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                        else
                        {
                            oldvalues = "";
                        }
                        #endregion
                    }
                    break;
                // Same framing as the CR-based cases above, but the field after the CR is six
                // characters. Example: "\r012500" gives 12500 / 1000 = 12.5.
                case "大华ACS-15AB":
                    {
                        #region 大华ACS-15AB判断处理
                        if (oldvalues.Length < 50)
                        {
                            int daihualeft = oldvalues.IndexOf("\r");
                            if (daihualeft >= 0)
                            {
                                // Six characters are needed after the CR, one more than the
                                // five-digit models.
                                if (oldvalues.Length - daihualeft - 1 >= 6)
                                {
                                    getweight = oldvalues.Substring(daihualeft + 1, 6);

                                    Log4NetService.NotesToFile3("大华ACS-15AB分解后:" + getweight, Program.sysElecParam.ElecComLog);

                                    if (decimal.TryParse(getweight, out weightvalues))
                                    {
                                        weight = weightvalues / 1000.0M;
                                        iDone = 1;
                                        oldvalues = "";
                                    }
                                    else
                                    {
                                        // Text that does not parse gives no reading.
                                        oldvalues = "";
                                    }
                                }
                                else
                                {
                                    oldvalues += balanceinput;
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                        else
                        {
                            oldvalues = "";
                        }
                        #endregion
                    }
                    break;
                // Unlike the other buffered cases, this one appends the chunk before checking and
                // waits for an LF. The weight is the text before the first space, in thousandths.
                case "大华ACS-30AB5位秤":
                    {
                        #region 大华ACS-30AB5位秤判断处理
                        // An overlong buffer is cleared, and then this chunk starts the new
                        // buffer, so here the chunk is kept.
                        if (oldvalues.Length >= 50)
                        {
                            oldvalues = "";
                        }
                        oldvalues += balanceinput;
                        if (oldvalues.IndexOf("\n") >= 0)
                        {
                            // If there is no space yet, the buffer is kept as it is. It grows
                            // until a frame with a space arrives or the 50-character limit clears
                            // it.
                            int ix = oldvalues.IndexOf(" ");
                            if (ix < 0)
                            {
                                break;
                            }
                            getweight = oldvalues.Substring(0, ix);
                            Log4NetService.NotesToFile3("大华ACS-30AB5位秤分解后:" + getweight, Program.sysElecParam.ElecComLog);

                            // Example: "12500 kg\r\n" gives "12500", and 12500 / 1000 = 12.5. The
                            // port handler trims leading spaces from each chunk for this name, so
                            // a chunk that opens a fresh buffer does not begin with the space.
                            if (decimal.TryParse(getweight, out weightvalues))
                            {
                                weight = weightvalues / 1000.0M;
                                iDone = 1;
                                oldvalues = "";
                            }
                            else//其他格式处理 2018/10/17
                            {
                                // This fallback runs when the text before the space does not
                                // parse: the first seven characters of the buffer are tried, also
                                // in thousandths. A buffer shorter than seven characters is kept
                                // for the next chunk.
                                if (oldvalues.Length < 7)//先判断长度是否足够获取7位数 不足则继续获取 2018/10/17
                                {
                                    break;
                                }
                                // Example: "0012500" parses as 12500 and gives 12.5.
                                getweight = oldvalues.Substring(0, 7);
                                Log4NetService.NotesToFile3("大华ACS-15AB格式分解后:" + getweight, Program.sysElecParam.ElecComLog);
                                if (decimal.TryParse(getweight, out weightvalues))
                                {
                                    weight = weightvalues / 1000.0M;
                                    iDone = 1;
                                    oldvalues = "";
                                }
                                else
                                {
                                    // Text that does not parse gives no reading.
                                    oldvalues = "";
                                }
                            }
                        }
                        #endregion
                    }
                    break;
                // Works on this chunk alone. It keeps the part before the first point and exactly
                // three characters after it, drops leading zeros and parses the rest.
                case "迪宝G系列":
                    {
                        #region 迪宝判断处理
                        #region 截取小数点后3位
                        int i = balanceinput.IndexOf(".");
                        if (i < 0)
                            break;
                        // Characters past the third decimal are dropped, so "0012.5003" becomes
                        // "0012.500". With fewer than three characters after the point, Substring
                        // throws, and the port handler's catch handles the exception.
                        balanceinput = balanceinput.Substring(0, i) + "." + balanceinput.Substring(i + 1, 3);
                        #endregion
                        Log4NetService.NotesToFile2("组装后:" + balanceinput);
                        getweight = balanceinput;

                        // Leading zeros are removed one at a time until the text starts with a
                        // non-zero character or with "0.". Example: "0012.500" becomes "12.500",
                        // and "000.250" stops at "0.250". The point kept above makes the loop stop
                        // before the string gets too short.
                        while (true)
                        {
                            if (getweight.Substring(0, 1) == "0")
                            {
                                if (getweight.Substring(1, 1) == ".")
                                {
                                    break;
                                }
                                else
                                {
                                    getweight = getweight.Substring(1);
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        Log4NetService.NotesToFile2("分解后:" + getweight);
                        if (!decimal.TryParse(getweight, out weightvalues))
                            break;
                        weight = weightvalues;
                        iDone = 1;
                        #endregion
                    }
                    break;
                // Reads this chunk alone. The field after "=" is stored reversed, and its seventh
                // character is put in front before parsing.
                case "友声ACS15A":
                    {
                        #region 友声
                        int i = balanceinput.IndexOf("=");
                        // There must be at least seven characters after the "="; otherwise the
                        // call gives no reading.
                        if (i < 0 || balanceinput.Length - i < 8)
                            break;

                        // The 7 characters after "=" are trimmed and reversed. The 7th of them is
                        // then put in front of them.
                        char[] s = balanceinput.Substring(i + 1, 7).Trim().ToCharArray();

                        Array.Reverse(s);

                        getweight = new string(s);

                        // Example: "=05.2100" gives the seven characters "05.2100", reversed to
                        // "0012.50". The seventh character "0" goes in front, giving "00012.50",
                        // which parses as 12.50.
                        string ss = balanceinput.Substring(i + 7, 1);

                        getweight = ss + getweight;

                        Log4NetService.NotesToFile2("分解后:" + getweight);
                        if (!decimal.TryParse(getweight, out weightvalues))
                            break;

                        weight = weightvalues;
                        iDone = 1;
                        #endregion
                    }
                    break;
                // Reads the eight characters after "=" in reverse order. The first reversed
                // character is a sign marker and the rest is the number.
                case "建宇XK3190":
                    {
                        #region/*建宇XK3190称重禁止使用这种方法*/
                        int i = balanceinput.IndexOf("=");
                        if (i >= 0 && balanceinput.Length - i >= 9)
                        {
                            getweight = balanceinput.Substring(i + 1, 8);
                            char[] chararr = getweight.ToCharArray();
                            Array.Reverse(chararr);
                            getweight = new string(chararr);
                            Log4NetService.NotesToFile2("分解后:" + getweight);

                            decimal sign = 1;
                            // Only "-" negates, but the first character is removed before parsing
                            // whatever it is. Example: "=05.2100-" reversed gives "-0012.50", so
                            // weight is -12.50 and iDone is 1, and the caller uses the negative
                            // value.
                            if (getweight.Substring(0, 1) == "-")
                            {
                                sign = -1;
                            }
                            getweight = getweight.Substring(1);

                            if (decimal.TryParse(getweight, out weightvalues))
                            {
                                weight = weightvalues * sign;
                                iDone = 1;
                            }
                        }
                        // The buffer is set to this chunk on every call. This case reads only the
                        // chunk itself, so nothing carries over between calls.
                        oldvalues = balanceinput;
                        #endregion
                    }
                    break;
                // Buffers chunks until the last pair of a character 10 followed by a character 13
                // has six characters after it, then reads them in thousandths.
                case "凯士CAS":
                    {
                        #region 凯士CAS判断处理
                        // At 50 characters the buffer is cleared, this chunk is dropped and the
                        // call returns no reading.
                        if (oldvalues.Length >= 50)
                        {
                            oldvalues = "";
                            break;
                        }
                        // LastIndexOf picks the newest pair, so when two frames are buffered the
                        // later one is read.
                        int casLen = oldvalues.LastIndexOf(((char)10).ToString() + ((char)13).ToString());
                        if (casLen >= 0)
                        {
                            // The length minus the pair position must be at least 8: two for the
                            // pair and six for the digits. Example: the pair followed by "012500"
                            // gives 12500 / 1000 = 12.5.
                            if (oldvalues.Length - casLen >= 8)
                            {
                                string ss = oldvalues.Substring(casLen + 2, 6);
                                Log4NetService.NotesToFile3("凯士CAS分解后:" + ss, Program.sysElecParam.ElecComLog);
                                if (decimal.TryParse(ss, out weightvalues))
                                {
                                    weight = Math.Round((weightvalues / 1000), 3);
                                    iDone = 1;
                                    oldvalues = "";
                                }
                                else
                                {
                                    oldvalues = "";
                                    Log4NetService.NotesToFile("转换称重失败------" + ss);
                                }
                            }
                            else
                            {
                                oldvalues += balanceinput;
                            }
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                case "凯士CAS8":
                    {
                        #region 凯士CAS8判断处理
                        // The LF CR pair must be in this chunk itself. Eight characters after the
                        // first pair in the buffer are read, and text that does not parse, or
                        // fewer than eight characters, leaves the buffer as it is.
                        if (balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString()) >= 0)
                        {
                            oldvalues += balanceinput;
                            int casEight = oldvalues.IndexOf(((char)10).ToString() + ((char)13).ToString());
                            if (oldvalues.Length - casEight - 2 < 8)
                                break;
                            string ss = oldvalues.Substring(casEight + 2, 8);
                            Log4NetService.NotesToFile2("分解后:" + ss);
                            if (!decimal.TryParse(ss, out weightvalues))
                                break;

                            //判断是否为零售家用秤单位
                            if (Program.sysElecParam.WeightUnit == "KG" || Program.sysElecParam.WeightUnit == "千克")
                                weightvalues = Math.Round(weightvalues / 1000, 3);

                            weight = weightvalues;
                            iDone = 1;
                            oldvalues = "";
                        }
                        else
                        {
                            // Chunks without the pair are appended here with no length limit. The
                            // buffer is cleared only after a reading.
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Once a chunk holding a character 10 followed by a character 13 arrives, the
                // first four characters of the buffer are taken as the weight.
                case "凯士PR":
                    {
                        #region 凯士PR判断处理
                        if (balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString()) >= 0)
                        {
                            oldvalues += balanceinput;
                            // A buffer shorter than four characters makes Substring throw, and the
                            // port handler catches the exception. A failed parse returns with the
                            // appended text still in the buffer.
                            string ss = oldvalues.Substring(0, 4);
                            Log4NetService.NotesToFile2("分解后:" + ss);
                            if (!decimal.TryParse(ss, out weightvalues))
                                break;

                            //判断是否为零售家用秤单位
                            if (Program.sysElecParam.WeightUnit == "KG" || Program.sysElecParam.WeightUnit == "千克")
                                weightvalues = Math.Round(weightvalues / 1000, 3);

                            weight = weightvalues;
                            iDone = 1;
                            oldvalues = "";
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                case "凯士PRPLUS":
                    {
                        #region 凯士PRPLUS判断处理
                        // Same as the case above but with five characters. For unit "KG" or "千克",
                        // "12500" becomes 12.5.
                        if (balanceinput.IndexOf(((char)10).ToString() + ((char)13).ToString()) >= 0)
                        {
                            oldvalues += balanceinput;
                            string ss = oldvalues.Substring(0, 5);

                            Log4NetService.NotesToFile2("分解后:" + ss);
                            if (!decimal.TryParse(ss, out weightvalues))
                                break;

                            //判断是否为零售家用秤单位
                            if (Program.sysElecParam.WeightUnit == "KG" || Program.sysElecParam.WeightUnit == "千克")
                                weightvalues = Math.Round(weightvalues / 1000, 3);

                            weight = weightvalues;
                            iDone = 1;
                            oldvalues = "";
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Parses this chunk alone. The first character is skipped, the digits up to the
                // point are kept, and the three characters after the point are added with no point
                // between them.
                case "湘平ES-H":
                    {
                        #region 湘平ES-H
                        #region 湘平ES-Z电子秤 1=454435=454.4350=4544.4350=45444.3501=454.3504=54.35
                        int i = balanceinput.IndexOf(".");
                        // i <= 0 rejects a missing point and also a point at index 0, where the
                        // whole-number part would be empty.
                        if (i <= 0)
                            break;
                        getweight = balanceinput.Substring(1, i - 1);

                        // Example: " 1.250" gives "1" plus "250", which is "1250", so weight is
                        // the whole number 1250. Fewer than three characters after the point makes
                        // Substring throw, and the port handler's catch handles it.
                        getweight += balanceinput.Substring(i + 1, 3);
                        Log4NetService.NotesToFile2("分解后:" + getweight);
                        if (!decimal.TryParse(getweight, out weightvalues))
                            break;
                        weight = weightvalues;
                        iDone = 1;
                        #endregion
                        #endregion
                    }
                    break;
                // Reads this chunk alone from the "ST" marker. When the auto-weigh setting
                // contains "手动" and there is no "ST", it uses the "US" marker instead.
                case "AMPT安普特":
                    {
                        #region AMPT安普特判断处理
                        int iSTLocate = balanceinput.IndexOf("ST");
                        if (iSTLocate < 0 && Program.sysElecParam.WeightAuto.Contains("手动"))
                        {
                            iSTLocate = balanceinput.IndexOf("US");
                        }
                        if (iSTLocate < 0)
                            break;

                        getweight = balanceinput.Substring(iSTLocate);
                        if (string.IsNullOrWhiteSpace(getweight))
                            break;
                        // At least 14 characters from the marker are needed; otherwise the field
                        // is empty and fails the length test. Example: "ST,GS,+001.250" gives
                        // "+001.250", which parses as 1.250.
                        getweight = getweight.Length >= 14 ? getweight.Substring(6, 8) : "";

                        Log4NetService.NotesToFile2("2分解后:" + getweight);

                        if (getweight.Length == 8 && decimal.TryParse(getweight, out weightvalues))
                        {
                            weight = weightvalues;
                            iDone = 1;
                        }
                        #endregion
                    }
                    break;
                // Needs "ST" in the buffer and at least 11 characters, then reads the six
                // characters at indexes 4 to 9 from the start of the buffer.
                case "建宇TCS-15":
                    {
                        #region 建宇TCS-15判断处理
                        if (oldvalues.IndexOf("ST") >= 0 && oldvalues.Length >= 11)
                        {
                            #region 获取稳定重量
                            // The outer test has already found "ST", so both branches set the flag
                            // to true, and the mode setting does not change the outcome here.
                            if (Program.sysElecParam.GetWeightStabilizeMode == "1")
                            {
                                int iLocate = oldvalues.IndexOf("ST");
                                if (iLocate < 0)
                                {
                                    iLocate = oldvalues.IndexOf("US");
                                }
                                if (iLocate >= 0)
                                {
                                    blnstab = true;
                                }
                                else
                                {
                                    blnstab = false;
                                }
                            }
                            else//不需要判断稳定
                            {
                                int iLocate = oldvalues.IndexOf("ST");
                                if (iLocate >= 0)
                                    blnstab = true;
                                else
                                    blnstab = false;
                            }

                            if (blnstab == true)
                            {
                                // The field is taken from the start of the buffer, not from the
                                // "ST" position, so the frame must begin the buffer.
                                string strgetweight = oldvalues.Substring(0, 11);

                                if (!string.IsNullOrWhiteSpace(strgetweight))
                                {
                                    strgetweight = strgetweight.Substring(4, 6);
                                    if (strgetweight.Length == 6 && decimal.TryParse(strgetweight, out weightvalues))
                                    {
                                        weight = weightvalues;
                                        iDone = 1;
                                        Log4NetService.NotesToFile3("建宇TCS-15，获取重量：" + weight.ToString(), Program.sysElecParam.ElecComLog);
                                    }
                                }
                            }
                            #endregion
                            // The buffer is cleared after each attempt, parsed or not, and this
                            // chunk is not added.
                            oldvalues = "";
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Waits for CR LF and at least 18 characters, then reads an eight-character field
                // at indexes 6 to 13 of the buffer start.
                case "麟罗ACS-PC":
                    {
                        #region 麟罗ACS-PC判断处理
                        if (oldvalues.IndexOf(((char)13).ToString() + ((char)10).ToString()) >= 0 && oldvalues.Length >= 18)
                        {
                            #region 获取稳定重量
                            // Mode "1" accepts "ST" or "US"; other modes accept only "ST". An
                            // unstable frame is cleared with no reading.
                            if (Program.sysElecParam.GetWeightStabilizeMode == "1")
                            {
                                int iLocate = oldvalues.IndexOf("ST");
                                if (iLocate < 0)
                                {
                                    iLocate = oldvalues.IndexOf("US");
                                }
                                if (iLocate >= 0)
                                {
                                    blnstab = true;
                                }
                                else
                                {
                                    blnstab = false;
                                }
                            }
                            else//不需要判断稳定
                            {
                                int iLocate = oldvalues.IndexOf("ST");
                                if (iLocate >= 0)
                                    blnstab = true;
                                else
                                    blnstab = false;
                            }

                            if (blnstab == true)
                            {
                                string strgetweight = oldvalues.Substring(0, 16);

                                if (!string.IsNullOrWhiteSpace(strgetweight))
                                {
                                    strgetweight = strgetweight.Substring(6, 8);
                                    if (strgetweight.Length == 8 && decimal.TryParse(strgetweight, out weightvalues))
                                    {
                                        weight = weightvalues;
                                        iDone = 1;
                                    }
                                }
                            }
                            #endregion
                            oldvalues = "";
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Parses this chunk alone when it holds both a character 2 and a character 3. The
                // text after character 2 is split on commas, and the first field is the weight.
                case "太航ACS-L-POS":
                    {
                        #region 太航ACS-L-POS判断处理
                        int shudiDo = balanceinput.IndexOf(((char)2).ToString());
                        int shudiEnd = balanceinput.IndexOf(((char)3).ToString());
                        if (shudiDo >= 0 && shudiEnd >= 0)
                        {
                            getweight = balanceinput.Substring(shudiDo + 1);
                            string[] shudiWarr = getweight.Split(new char[] { ',' });

                            // Split returns at least one element, so this test passes whenever it
                            // is reached. Example: character 2 followed by "1.250,kg" gives
                            // "1.250". With no comma, the first field ends with character 3 and
                            // TryParse fails.
                            if (shudiWarr.Length > 0)
                            {
                                getweight = shudiWarr[0];
                                Log4NetService.NotesToFile2("分解后:" + getweight);

                                if (decimal.TryParse(getweight, out weightvalues))
                                {
                                    weight = weightvalues;
                                    iDone = 1;
                                    oldvalues = "";
                                }
                            }
                        }
                        #endregion
                    }
                    break;
                // Reads the seven characters after the first character 2 in this chunk, trimmed.
                case "耐克斯ADS-P":
                    {
                        #region 耐克斯ADS-P判断处理
                        int iLocate = balanceinput.IndexOf(((char)2).ToString());
                        if (iLocate < 0)
                            break;

                        try
                        {
                            getweight = balanceinput.Substring(iLocate + 1, 7).Trim();
                        }
                        catch
                        {
                            // Fewer than seven characters after the marker makes Substring throw.
                            // The fallback "0.00" then parses as 0, so the call returns 1 with a
                            // zero weight.
                            getweight = "0.00";
                        }

                        if (decimal.TryParse(getweight, out weightvalues))
                        {
                            weight = weightvalues;
                            iDone = 1;
                            oldvalues = "";
                        }
                        #endregion
                    }
                    break;
                // Appends chunks until one holds a character 3, then reads the five characters at
                // indexes 6 to 10 of the buffer, in thousandths.
                case "托利多DIVA":
                    {
                        #region 托利多DIVA判断处理
                        int iLocate = balanceinput.IndexOf(((char)3).ToString());//最后字符
                        if (iLocate >= 0)
                        {
                            oldvalues += balanceinput;

                            // Example: "01250" at those indexes gives 1250 / 1000 = 1.25. A buffer
                            // shorter than 11 characters makes Substring throw, and the port
                            // handler's catch handles it.
                            getweight = oldvalues.Substring(6, 5);
                            Log4NetService.NotesToFile3("分解后：" + getweight, Program.sysElecParam.ElecComLog);

                            if (decimal.TryParse(getweight, out weightvalues))
                            {
                                weight = weightvalues / 1000;
                                iDone = 1;
                            }
                            // The buffer restarts with whatever followed character 3 in this
                            // chunk, so the start of the next frame is kept.
                            oldvalues = balanceinput.Substring(iLocate + 1);
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Same code as the case above: five characters at index 6, divided by 1000, with
                // the buffer restarted after character 3.
                case "托利多8位DIVA":
                    {
                        #region 托利多8位DIVA判断处理
                        int iLocate = balanceinput.IndexOf(((char)3).ToString());//最后字符
                        if (iLocate >= 0)
                        {
                            oldvalues += balanceinput;

                            getweight = oldvalues.Substring(6, 5);
                            Log4NetService.NotesToFile3("分解后：" + getweight, Program.sysElecParam.ElecComLog);

                            if (decimal.TryParse(getweight, out weightvalues))
                            {
                                weight = weightvalues / 1000;
                                iDone = 1;
                            }
                            oldvalues = balanceinput.Substring(iLocate + 1);
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Uses the same framing as the two cases above: it waits for a character 3 and
                // keeps what follows it for the next frame.
                case "托利多VIVA":
                    {
                        #region 托利多VIVA判断处理
                        int iLocate = balanceinput.IndexOf(((char)3).ToString());//最后字符
                        if (iLocate >= 0)
                        {
                            oldvalues += balanceinput;

                            // Only buffers with "0" at index 4 are parsed, and the value is not
                            // divided by 1000.
                            if (oldvalues.Substring(4, 1) == "0")
                            {
                                getweight = oldvalues.Substring(6, 5);
                                Log4NetService.NotesToFile2("分解后:" + getweight);

                                if (decimal.TryParse(getweight, out weightvalues))
                                {
                                    weight = weightvalues;
                                    iDone = 1;
                                }
                            }
                            oldvalues = balanceinput.Substring(iLocate + 1);
                        }
                        else
                        {
                            oldvalues += balanceinput;
                        }
                        #endregion
                    }
                    break;
                // Replaces the buffer with this chunk, so nothing carries over between calls.
                case "耀华XK3190":
                    {
                        #region 耀华XK3190判断处理
                        oldvalues = balanceinput;

                        int iLocate = oldvalues.IndexOf("wn");
                        if (iLocate >= 0)
                        {
                            if (oldvalues.Length >= 10)
                            {
                                // Characters 2 to 9 are read wherever "wn" appears in the chunk.
                                // Example: "wn0001.250" gives "0001.250", which parses as 1.250.
                                getweight = oldvalues.Substring(2, 8);

                                if (!string.IsNullOrWhiteSpace(getweight) && getweight.Length == 8 && decimal.TryParse(getweight, out weightvalues))
                                {
                                    weight = weightvalues;
                                    iDone = 1;
                                    Log4NetService.NotesToFile3("耀华XK3190，获取重量：" + weight.ToString(), Program.sysElecParam.ElecComLog);
                                }
                            }
                        }
                        oldvalues = "";
                        #endregion
                    }
                    break;
                // A model name that matches no case gives no reading and leaves the buffer
                // unchanged.
                default:
                    iDone = 0;
                    break;
            }

            return iDone;
        }

        /// <summary>
        /// 选中的串口返回事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// ok 2017/4/14
        private void ElecSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The array is sized from BytesToRead at this moment. Bytes that arrive later
                // raise another DataReceived event and go through GetBalWeight as a separate
                // chunk.
                byte[] ReDatas = new byte[ElecSerialPort.BytesToRead];
                string stBalWeight = "";
                string sHexadec = "";

                ElecSerialPort.Read(ReDatas, 0, ReDatas.Length);
                //该方法仅支持ascii码
                stBalWeight = System.Text.Encoding.Default.GetString(ReDatas);

                // An event with no bytes waiting stops here, before any parsing or logging.
                if (ReDatas.Count() < 1)
                    return;

                if (Program.sysElecParam.ElecName.Contains("大华ACS-30AB"))
                {
                    // For model names containing this text, leading spaces are trimmed from every
                    // chunk before parsing. The parsers for those names depend on this trimming.
                    stBalWeight = stBalWeight.TrimStart(' ');
                }

                // The hex form is used only in the log line below.
                foreach (var item in ReDatas)
                {
                    sHexadec += item.ToString("X2");
                }

                if (Program.sysElecParam.ElecComLog == "1")
                {
                    Log4NetService.NotesToFile("电子秤端口返回数据:" + stBalWeight + "十六进制字符串：" + sHexadec);
                }
                decimal weight = 0;
                // A return above 0 means weight holds a reading. Any other return leaves all
                // display and global fields as they were.
                int iDone = GetBalWeight(stBalWeight, out weight);
                //2017/5/27获取打印时候返回的重量
                if (iDone > 0)
                {
                    //判断电子秤型号进行单位弹职
                    if (Program.sysElecParam.ElecName.Contains("顶尖"))
                    {
                        // For names containing this text, unit 斤 doubles the reading and unit 克
                        // multiplies it by 1000, so 1.25 becomes 2.5 or 1250. Other models convert
                        // only for 斤.
                        if (Program.sysElecParam.WeightUnit == "斤")
                        {
                            weight *= 2;
                        }
                        else if (Program.sysElecParam.WeightUnit == "克")
                        {
                            weight *= 1000;
                        }
                    }
                    else
                    {
                        if (Program.sysElecParam.WeightUnit == "斤")
                        {
                            weight *= 2;
                        }
                    }

                    //加上累加扣重
                    CurrElecWeight = ((weight - AccuWeight)).ToString();

                    //判断是否显示单价，金额，且重量非空并且不为0
                    if (CommBusiness.bCurrShowElecPrn && 
                        !(string.IsNullOrWhiteSpace(CurrElecWeight)) 
                       && !(CurrElecWeight == "0") 
                       && !(CurrElecSellPrice == 0))
                    {
                        //计算金额，如果单价不为0
                            CurrElecSellAmt = Convert.ToDecimal(CurrElecWeight) * CurrElecSellPrice;
                    }
                    // The global weight gets the converted reading before AccuWeight is
                    // subtracted.
                    CommBusiness.GlobalCurrWeight = weight;
                    // A reading counts as good only when it equals the one before it. For example,
                    // 1.25 then 1.25 sets success, while 1.25 then 1.30 stores 1.30, marks failure
                    // and waits for the next frame.
                    if (weight == StartLastWeight)
                    {
                        //正确重量已获取
                        WeightSuccessImg = true;
                        CommBusiness.GlobalWeightSuccess = true;
                        //视觉猫称重稳定后判断是否启动视觉猫称重
                        bGetStableWeight = true;

                        WeightFailImg = false;
                    }
                    else
                    {
                        // StartLastWeight and GlobalCurrStableWeight are updated only when the
                        // reading changes. They hold the newest reading that differed from the one
                        // before.
                        StartLastWeight = weight;
                        //增加个稳定重量的字段
                        CommBusiness.GlobalCurrStableWeight = weight;

                        WeightSuccessImg = false;
                        CommBusiness.GlobalWeightSuccess = false;

                        WeightFailImg = true;
                        // weighting is cleared only when the reading changes; a repeated reading
                        // leaves it as it was.
                        weighting = false;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception, including a Substring failure inside GetBalWeight, discards the
                // port's pending input and output. oldvalues is left as it was.
                if (ElecSerialPort != null)
                {
                    if (ElecSerialPort.IsOpen)
                    {
                        ElecSerialPort.DiscardInBuffer();
                        ElecSerialPort.DiscardOutBuffer();
                    }
                }
                Log4NetService.NotesToFile2("分解端口数据异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 智盘号发结果的数据监听 2018.2.8
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The array is sized from BytesToRead now. A reply split over several events is
                // joined through the shared start, middle and end fields below.
                byte[] ReDatas = new byte[ICDishserialPort.BytesToRead];
                string sRetStr = "";
                string sRetHex = "";
                ICDishserialPort.Read(ReDatas, 0, ReDatas.Length);

                //该方法支持所有返回字符的转换
                sRetStr = Encoding.Default.GetString(ReDatas);

                // iEndLocate ends as the index of the last 0x03 byte in the chunk, or -1 when
                // there is none.
                int iEndLocate = -1;
                int i = 0;

                if (ReDatas.Count() < 1)
                    return;

                foreach (var item in ReDatas)
                {
                    sRetHex += item.ToString("X2");

                    if (item == 0x03)
                    {
                        iEndLocate = i;
                    }

                    i++;
                }

                //读取智盘写卡张数数
                if (sRetHex.IndexOf("A5020321") >= 0)
                {
                    Log4NetService.NotesToFile("收到写卡张数返回信息:" + sRetHex);
                    try
                    {
                        // The count is the chunk's fifth byte, hex characters 8 and 9, read as hex
                        // wherever the marker sits in the chunk. A parse failure sets it to 0.
                        iWriteSuccNums = int.Parse(sRetHex.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        iWriteSuccNums = 0;
                    }
                }

                // A chunk holding the A502 marker starts a reply. With the longer header it
                // becomes the start piece from the marker on; otherwise the start piece is
                // cleared. The middle and end pieces are not touched here.
                if (sRetHex.IndexOf("A502") >= 0)
                {
                    if (sRetHex.IndexOf("A5022E23") >= 0)//如果存在头 头换掉
                    {
                        sGlobalStartHexStr = sRetHex.Substring(sRetHex.IndexOf("A502"));
                    }
                    else
                        sGlobalStartHexStr = "";
                }
                else
                {
                    if (iEndLocate >= 0)
                    {
                        // Each byte takes two hex characters, so an end byte at index n ends at
                        // character 2n + 2. Example: five bytes with 0x03 at index 2 give hex
                        // characters 0 to 5 as the end piece, and the last four characters are
                        // kept for the next packet.
                        sGlobalEndHexStr = sRetHex.Substring(0, iEndLocate * 2 + 2);
                        if (sRetHex.Length > iEndLocate * 2 + 2)
                        {
                            sGlobalNextPackHexStr = sRetHex.Substring(iEndLocate * 2 + 2);
                        }
                        else
                        {
                            sGlobalNextPackHexStr = "";
                        }
                    }
                    else
                    {
                        // A chunk with neither the marker nor a 0x03 byte is a middle piece. Bytes
                        // left over after the previous end byte go in front of it so they are not
                        // lost, and only once: they are cleared after use.
                        sGlobalMidHexStr = sGlobalNextPackHexStr + sGlobalMidHexStr + sRetHex;
                        sGlobalNextPackHexStr = "";
                    }
                }

                // The text form grows across calls and is not cleared in this method.
                sGlobalComRetStr += sRetStr;
                // The reply is rebuilt from the three pieces on every chunk. The item branch below
                // clears all the pieces, but the UID branch clears only this joined string.
                sGlobalComRetHexStr = sGlobalStartHexStr + sGlobalMidHexStr + sGlobalEndHexStr;

                //判断并绑定华嘉卡指令返回 当重置卡信息时存在返回将其设置为换行符（更新信息成功）
                if (sGlobalComRetHexStr.IndexOf("A5022E2300") >= 0 && sGlobalComRetHexStr.Length >= 102)
                {
                    // The split on A502 ignores case. The text before the first marker comes back
                    // as the first element, is re-prefixed like the others, and is skipped by the
                    // length test when it is short.
                    string[] sGlobalComRetHexStr_Arr = Regex.Split(sGlobalComRetHexStr, "A502", RegexOptions.IgnoreCase);

                    string sTempHexStr = "";
                    string sTempHexStr0 = "";
                    string sZLTNoStr = "";
                    byte[] bsTempHexStr;

                    foreach (var item in sGlobalComRetHexStr_Arr)//A5022E23000158000000000000000000000000000000003138303231343138343630343032353500000000E7034258
                    {
                        bsTempHexStr = new byte[36];
                        sTempHexStr = "A502" + item;

                        // A record needs at least 102 hex characters, which is 51 bytes, counting
                        // the marker.
                        if (sTempHexStr.Length < 102)
                        {
                            continue;
                        }

                        // Hex characters 10 to 81 are bytes 5 to 40, and these 36 bytes are
                        // decoded as the ID text.
                        sTempHexStr0 = sTempHexStr.Substring(10, 72);
                        //去掉前湾湾应答头和最后四位CRC校验
                        for (int j = 0; j < 36; j++)
                        {
                            bsTempHexStr[j] = Convert.ToByte(int.Parse(sTempHexStr0.Substring(2 * j, 2), System.Globalization.NumberStyles.HexNumber));
                        }
                        //直接转成12个ASC码时会出现ASC码0不能显示的情况
                        sZLTNoStr = System.Text.Encoding.Default.GetString(bsTempHexStr).Trim();

                        // Every decoded ID is added, duplicates included, unlike in the UID branch
                        // below.
                        sListZhiPanNo.Add(sZLTNoStr);
                        Log4NetService.NotesToFile("读到的卡内商品ID:" + sZLTNoStr);
                    }
                    // All pieces are cleared so that the next reply starts empty.
                    sGlobalComRetHexStr = "";
                    sGlobalStartHexStr = "";
                    sGlobalMidHexStr = "";
                    sGlobalEndHexStr = "";
                }
                else//读智盘号 收到的指令有几条是02开头其他0时截取适应新的格式且必须参过信息的返回A5020B01
                    if (sGlobalComRetHexStr.IndexOf("A5020B01") >= 0 && sGlobalComRetHexStr.Length >= 32)
                    {
                        // This branch runs only when the item condition above fails. Each
                        // re-prefixed segment of 32 or more hex characters yields one UID.
                        string[] sGlobalComRetHexStr_Arr = Regex.Split(sGlobalComRetHexStr, "A502", RegexOptions.IgnoreCase);

                        string sTempHexStr = "";
                        string sUIDStr = "";
                        foreach (var item in sGlobalComRetHexStr_Arr)
                        {
                            sTempHexStr = "A502" + item;
                            if (sTempHexStr.Length >= 32)
                            {
                                // Hex characters 12 to 27 are bytes 6 to 13, kept as 16 hex
                                // characters. A UID already in the list is skipped.
                                sUIDStr = sTempHexStr.Substring(12, 16);
                                if (sListZhiPanNo.IndexOf(sUIDStr) < 0)
                                {
                                    sListZhiPanNo.Add(sUIDStr);
                                    Log4NetService.NotesToFile("新刷的卡UID:" + sUIDStr);
                                }
                            }
                        }
                        // Only the joined string is cleared. The start, middle and end pieces
                        // remain and rebuild it on the next chunk.
                        sGlobalComRetHexStr = "";
                    }
            }
            catch (Exception ex)
            {
                // On any exception the device port's pending input and output are discarded. The
                // shared hex pieces keep their contents.
                if (ICDishserialPort != null)
                {
                    if (ICDishserialPort.IsOpen)
                    {
                        ICDishserialPort.DiscardInBuffer();
                        ICDishserialPort.DiscardOutBuffer();
                    }
                }
                Log4NetService.NotesToFile("处理端口数据异常:" + ex.Message);
            }
        }

        /// <summary>
        /// A DoWork handler that sends each queued system log entry through
        /// ClientSynBusiness.SynSysLog, one call per entry.
        /// </summary>
        private void UpLogWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The queued entries are copied and the shared list is cleared before sending, so
                // entries queued during sending wait for the next run. Exceptions are swallowed.
                if (MSysloglist != null && MSysloglist.Count() > 0)
                {
                    List<SysLog> list = new List<SysLog>();
                    list.AddRange(MSysloglist);
                    MSysloglist.Clear();
                    foreach (var item in list)
                    {
                        ClientSynBusiness.SynSysLog(item.menuname, item.operate);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A DoWork handler that sends each queued string through CommBusiness.VDMUtilSendInfo with
        /// an empty first argument.
        /// </summary>
        private void UpVDMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The same copy-then-clear order as the log worker above: the shared list is
                // emptied before sending, and exceptions are swallowed.
                if (MVDMloglist != null && MVDMloglist.Count() > 0)
                {
                    List<string> list = new List<string>();
                    list.AddRange(MVDMloglist);
                    MVDMloglist.Clear();
                    foreach (var item in list)
                    {
                        CommBusiness.VDMUtilSendInfo("", item);
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// A DoWork handler that refreshes promotions. The sync runs before the load, so the load
        /// sees the synced data, and any exception is swallowed.
        /// </summary>
        private void BWAutoRefreshPromotion_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PromotionService.SynPromotionData();
                PromotionService.LoadPromotion();
            }
            catch
            { }
        }

        /// <summary>
        /// A timer handler that refreshes the weight display from the global weight fields on each
        /// tick.
        /// </summary>
        private void ElecDllCountDownTimmer_Tick(object sender, EventArgs e)
        {
            // With no scale configured, or a name of "NONE", nothing is updated.
            if (Program.sysElecParam == null || Program.sysElecParam.ElecName == "NONE")
            {
                return;
            }
            // With ElecInitDLL set to "1", the weight and success flag reported by the DLL
            // overwrite the globals that the serial handler also writes. ElecGetWeightDll is
            // called once for each of the two values.
            if (Program.sysElecParam.ElecInitDLL == "1")
            {
                CommBusiness.GlobalCurrWeight = electronicBusiness.ElecGetWeightDll().ProductsWeight;
                CommBusiness.GlobalWeightSuccess = electronicBusiness.ElecGetWeightDll().WeightSuccess;
            }
            // The display is rebuilt on every tick from the global weight minus AccuWeight,
            // whichever source set that weight. The amount rules are the same as in the serial
            // handler.
            CurrElecWeight = ((CommBusiness.GlobalCurrWeight - AccuWeight)).ToString();

            //判断当前单价是否为0，为0各种不显示
            //判断是否显示单价，金额，且重量非空并且不为0
            if (CommBusiness.bCurrShowElecPrn &&
                !(string.IsNullOrWhiteSpace(CurrElecWeight))
               && !(CurrElecWeight == "0")
               && !(CurrElecSellPrice == 0))
            {
                CurrElecSellAmt = Convert.ToDecimal(CurrElecWeight) * CurrElecSellPrice;
            }

            // The images follow the global flag only; unlike the serial handler, this method makes
            // no comparison with the previous reading.
            if (CommBusiness.GlobalWeightSuccess)
            {
                //正确重量已获取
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
}
