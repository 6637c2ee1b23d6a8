/*
 * Pushes the shared product list DownProductsList to the scales in an ElecDevItem collection, with
 * one method per scale family and settings read from SYSElecParam. DownToDingJianLS6, DownToRongDa
 * and DownToDingJian_bak connect to each scale through the rtscale or PBus calls, turn every
 * product into a PLU record (name, code, price in cents, weight unit, shelf life), transfer the
 * records and disconnect. DownToYouSheng, DownToDiBao and DownToDingJian_AclasSDK instead write
 * address or item files. Those methods, and DownToSGSM110, then hand the transfer to DataSend or
 * to an external program in the application folder. DownToDingJian_AclasSDK_DO wraps its AclasSDK
 * calls in one AclasSDK_Initialize and AclasSDK_Finalize pair, using MakeHostToDWord to turn each
 * address into a number. Where an ElecDownloadRet is returned, the per-scale outcomes are gathered
 * into its text.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using ElecGetWeight.IBaseGetWeight;




namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {

        #region 宁夏三谷下传

        /// <summary>
        /// 宁夏三谷下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToDingJianLS6(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Success is reported only when every entry in DownElecList reaches the end of its
            // loop body. Otherwise DownloadRetStr carries the accumulated per-scale messages.
            // Entries with an empty ipaddress are skipped without being counted, so one such entry
            // makes the result fail even when every real scale succeeded.
            ElecDownloadRet ret = new ElecDownloadRet();
            string sMsg = "";
            int iSuccessCount = 0;

            // The folder is checked and created relative to the current working directory, while
            // the two paths below are built from BaseDirectory. They name the same folder only
            // when the process runs with its base directory as its working directory.
            if (!Directory.Exists(".\\RLS1000"))
            {
                Directory.CreateDirectory(".\\RLS1000");
            }

            var configPath = AppDomain.CurrentDomain.BaseDirectory + "\\RLS1000\\lfzk.dat";
            var sysConfigPath = AppDomain.CurrentDomain.BaseDirectory + "\\RLS1000\\system.cfg";
            foreach (ElecDevItem item in DownElecList)
            {
                var elec = item;
                if (!string.IsNullOrEmpty(elec.ipaddress))
                {
                    // Both configuration paths and the address go to rtscaleConnectEx for each
                    // scale. A negative return code adds a message and moves on to the next scale
                    // without any transfer.
                    var iRetCode = rtscaleConnectEx(configPath, sysConfigPath, elec.ipaddress);
                    if (iRetCode < 0)
                    {
                        sMsg += elec.ipaddress + "连接失败\r\n";
                        continue;
                    }

                    ////条码设置
                    var barType1 = SYSElecParam.DigitalScaleBarCodeType;
                    // The barcode type defaults to 2. Setting "12" gives 2, "07" gives 7, and any
                    // other value keeps the default 2.
                    var barType = 2;
                    if (barType1 == "12")
                    {
                        barType = 2;
                    }
                    else if (barType1 == "07")
                    {
                        barType = 7;
                    }

                    // The array holds one record per product, and iACounter counts the records
                    // filled. If the product loop stops early, iACounter stays below iACount, and
                    // the check after the loop uses that to reject this scale.
                    var iACount = DownProductsList.Count;
                    var iACounter = 0;
                    var plu = new PLU_RLS1000[iACount];

                    var DigitalScaleBarCodeId = SYSElecParam.DigitalScaleBarCodeId;
                    var DigitalScaleDefaultExport = SYSElecParam.DigitalScaleDefaultExport;
                    string szShortName;

                    foreach (var model in DownProductsList)
                    {
                        szShortName = string.Empty;
                        // Names longer than 36 characters are cut, so a 40-character name keeps
                        // its first 36. A null model.name throws here.
                        if (model.name.Length > 36)
                        {
                            szShortName = model.name.Substring(0, 36);
                        }
                        else
                        {
                            szShortName = model.name;
                        }

                        // 商品名称
                        plu[iACounter].Name = szShortName;

                        // A blank code is replaced by the barcode on the shared product object
                        // itself. The change therefore persists for later scales in this loop and
                        // for any other method reading DownProductsList.
                        if (string.IsNullOrWhiteSpace(model.code))
                        {
                            model.code = model.barcode;
                        }

                        //商品编码
                        //编码前缀
                        var groupno = model.code;
                        // Convert.ToInt32 throws on a non-numeric code, or on a code above
                        // 2147483647 such as a 13-digit barcode used as the fallback. The
                        // exception is recorded, and the scale is disconnected and skipped.
                        try
                        {
                            plu[iACounter].LFcode = Convert.ToInt32(groupno);
                        }
                        catch (Exception e)
                        {
                            sMsg += elec.ipaddress + " " + groupno + " " + e.Message + "\r\n";
                            break;
                        }
                        // Code keeps the original text, while LFcode holds its numeric value,
                        // which is what the hotkey groups below send.
                        plu[iACounter].Code = groupno;


                        plu[iACounter].BarCode = barType;



                        // Price type "2" gives weight unit 4 when the configured unit text
                        // contains 千克, and 7 otherwise. Any other price type gives 9. Deptment is
                        // the parsed DigitalScaleBarCodeId in all three cases, or 0 when that
                        // setting is not an integer, because TryParse leaves 0 on failure.
                        var szPriceType = model.pricetype.ToString();
                        int iDepNum;
                        int.TryParse(DigitalScaleBarCodeId, out iDepNum);
                        if (szPriceType == "2")
                        {
                            if (SYSElecParam.DigitalScaleUnit.Contains("千克"))
                            {
                                plu[iACounter].WeightUnit = 4;
                                plu[iACounter].Deptment = iDepNum;
                            }
                            else
                            {
                                plu[iACounter].WeightUnit = 7;
                                plu[iACounter].Deptment = iDepNum;
                            }
                        }
                        else
                        {
                            plu[iACounter].WeightUnit = 9;
                            plu[iACounter].Deptment = iDepNum;
                        }
                        decimal dPrice = model.sellprice;

                        //特价下传处理
                        if (SYSElecParam.DigitalDownPromotePrice == "1")
                        {
                            // The promotion price replaces sellprice only when three conditions
                            // hold: DigitalDownPromotePrice is "1", the promotion price is above
                            // zero, and the current time lies between the begin and end times,
                            // both ends included.
                            if (model.promotionprice != null && model.promotionprice > 0 &&
                                DateTime.Now >= model.promotionbegintime &&
                                DateTime.Now <= model.promotionendtime)
                            {
                                dPrice = model.promotionprice.Value;
                            }
                        }
                        // The price is rounded to two decimals with the default to-even rule for
                        // decimal, then scaled to cents. 12.5 becomes 1250, and 12.345 rounds to
                        // 12.34 and becomes 1234.
                        plu[iACounter].UnitPrice = (int)(Math.Round(dPrice, 2) * 100); //芒果电子秤是按分计算的

                        // Tare, package type, package weight and tolerance are fixed at zero for
                        // every product.
                        plu[iACounter].Tare = 0;
                        plu[iACounter].PackageType = 0;
                        plu[iACounter].PackageWeight = 0;
                        plu[iACounter].Tolerance = 0;

                        // Rebate receives the first byte of "d" in the system default encoding.
                        byte[] byBomed = System.Text.Encoding.Default.GetBytes("d");
                        plu[iACounter].Rebate = byBomed[0];

                        //默认保质期为0
                        int validday = 0;
                        // Shelf life starts from DigitalScaleBarCodeRetention when that is set,
                        // and a positive validday on the product overrides it. With retention "5"
                        // and a product validday of 3 the record gets 3; with validday 0 or null
                        // it gets 5. A non-numeric retention setting makes Convert.ToInt32 throw,
                        // and that exception is not caught in this method.
                        if (!string.IsNullOrEmpty(SYSElecParam.DigitalScaleBarCodeRetention))
                        {
                            validday = Convert.ToInt32(SYSElecParam.DigitalScaleBarCodeRetention);
                        }
                        if (model.validday > 0 && model.validday != null)
                        {
                            validday = model.validday.Value;
                        }
                        plu[iACounter].ShlefTime = validday; //保质期

                        iACounter++;
                    }

                    // This check is reached after a failed code conversion breaks the product
                    // loop. The scale is disconnected and skipped, and its partly filled records
                    // are never sent.
                    if (iACounter < iACount)
                    {
                        sMsg += elec.ipaddress + "下传失败\r\n";
                        rtscaleDisConnectEx(elec.ipaddress);
                        continue;
                    }

                    // With no products nothing is transferred, but the scale is still disconnected
                    // and counted as a success below.
                    if (plu.Length > 0)
                    {
                        //4个一组下传
                        var count = plu.Length / 4 + (plu.Length % 4 > 0 ? 1 : 0);

                        var iRemain = plu.Length % 4; //防止溢出
                        // Records go out four at a time. For example, 10 products give count = 2 +
                        // 1 = 3 batches, and the third holds plu[8], plu[9] and two padding
                        // entries whose Code and Name are empty strings. The first failing batch
                        // stops the loop and leaves its negative code for the check below.
                        for (var i = 0; i < count; i++)
                        {
                            var p = new PLU_RLS1000[4];
                            for (var j = 0; j < 4; j++)
                            {
                                if ((i * 4 + j) < plu.Length)
                                {
                                    p[j] = plu[i * 4 + j];
                                }
                                else
                                {
                                    p[j].Code = "";
                                    p[j].Name = "";
                                }
                            }

                            try
                            {
                                // An exception from the transfer call becomes code -1 with its
                                // message kept, so it is handled like a negative return.
                                iRetCode = rtscaleTransferPLUCluster(p);
                            }
                            catch (Exception e)
                            {
                                sMsg += e.Message + "\r\n";
                                iRetCode = -1;
                            }

                            if (iRetCode < 0)
                                break;
                        }

                        // A failed batch adds a message and moves on to the next scale without
                        // counting this one.
                        if (iRetCode < 0)
                        {
                            sMsg += elec.ipaddress + "下传失败\r\n";

                            continue;
                        }

                        if (item.downhotkey)
                        {
                            //热键分23组下发
                            count = plu.Length / 84 + (plu.Length % 84 > 0 ? 1 : 0);
                            // Hotkeys are sent only when the scale entry has downhotkey set, as up
                            // to three groups of 84 LFcodes. 200 products give 2 + 1 = 3 groups.
                            // 300 products give 4, capped at 3, so products after the 252nd get no
                            // hotkey.
                            if (count > 3) count = 3;

                            for (var i = 0; i < count; i++)
                            {
                                // Slots past the end of the product list stay 0 in the final
                                // group.
                                var p = new int[84];
                                for (var j = 0; j < 84; j++)
                                {
                                    if ((i * 84 + j) < plu.Length)
                                    {
                                        p[j] = plu[i * 84 + j].LFcode;
                                    }
                                }

                                try
                                {
                                    // The group index i, from 0 to 2, is passed along with the 84
                                    // codes.
                                    iRetCode = rtscaleTransferHotkey(p, i);
                                }
                                catch (Exception e)
                                {
                                    sMsg += e.Message + "\r\n";
                                    iRetCode = -1;
                                }

                                if (iRetCode < 0)
                                    break;
                            }

                            if (iRetCode < 0)
                            {
                                sMsg += elec.ipaddress + "热键传输失败\r\n";

                                continue;
                            }
                        }
                    }


                    // Only the path that passed every transfer step reaches this disconnect, the
                    // success message and the count.
                    rtscaleDisConnectEx(elec.ipaddress);

                    sMsg += elec.ipaddress + "传送成功";
                    iSuccessCount++;
                }
            }

            // On full success a fixed text replaces the per-scale messages. Otherwise all messages
            // are returned, including those of scales that worked.
            if (iSuccessCount == DownElecList.Count)
            {
                ret.DownloadRetStr = "下传成功";
                ret.DownloadSuccess = true;
                return ret;
            }
            else
            {
                ret.DownloadRetStr = sMsg;
                ret.DownloadSuccess = false;
                return ret;
            }
        }


        #endregion




        #region 丁捷下传

        /// <summary>
        /// 丁捷下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToDingJian_bak(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Each product is sent as one record per call through the PBus functions. The
            // configuration files are taken straight from the base directory rather than the
            // RLS1000 folder. The result follows the same rules as DownToDingJianLS6: success only
            // when every entry is counted, and empty addresses are never counted.
            ElecDownloadRet ret = new ElecDownloadRet();
            string sMsg = "";
            int iSuccessCount = 0;


            // Shelf life comes only from DigitalScaleBarCodeRetention and is the same for every
            // product; the product's own validday is not read here. A non-numeric setting throws
            // before any scale is contacted.
            var iWarPeriod = 0;
            if (!string.IsNullOrEmpty(SYSElecParam.DigitalScaleBarCodeRetention))
            {
                iWarPeriod = Convert.ToInt32(SYSElecParam.DigitalScaleBarCodeRetention);
            }
            foreach (ElecDevItem item in DownElecList)
            {
                var elec = item;
                if (!string.IsNullOrEmpty(elec.ipaddress))
                {
                    var sIpAddr = elec.ipaddress;
                    var strCfg = AppDomain.CurrentDomain.BaseDirectory + "lfzk.dat";
                    var strSCfg = AppDomain.CurrentDomain.BaseDirectory + "system.cfg";

                    Log4NetService.NotesToFile2("准备调用PBusConnectEx");

                    // A negative connect code puts the code and both file paths into the message,
                    // and the scale is skipped.
                    var iRetCode = PBusConnectEx(strCfg, strSCfg, sIpAddr);

                    if (iRetCode < 0)
                    {
                        sMsg += elec.ipaddress + "传输失败!\r\n" + iRetCode.ToString() + "\r\n" + strCfg + "\r\n" + strSCfg;
                        continue;
                    }

                    Log4NetService.NotesToFile2("调用PBusConnectEx成功");

                    var szBarCodeId = SYSElecParam.DigitalScaleBarCodeId;


                    //条码类型
                    var szBarType = SYSElecParam.DigitalScaleBarCodeType;

                    int iBarType = 2;
                    // Only "12" and "07" are accepted here. Any other barcode setting adds a
                    // message and moves on to the next scale, whereas the other methods fall back
                    // to type 2.
                    switch (szBarType)
                    {
                        case "12":
                            iBarType = 2;
                            break;
                        case "07":
                            iBarType = 7;
                            break;
                        default:
                            sMsg += elec.ipaddress + "电子秤商品条码方式暂不支持,请检查!\r\n";
                            continue;
                    }


                    try
                    {
                        // One cluster holding a single PLU in Data1 is filled and sent again for
                        // each product, so every field is overwritten on each pass.
                        var clu = new PLUCluster();
                        clu.Data1 = new PLU();
                        bool bTransferFailed = false;

                        foreach (var model in DownProductsList)
                        {
                            string szShortName = string.Empty;
                            if (model.name.Length > 36)
                            {
                                szShortName = model.name.Substring(0, 36);
                            }
                            else
                            {
                                szShortName = model.name;
                            }

                            if (string.IsNullOrWhiteSpace(model.code))
                            {
                                model.code = model.barcode;
                            }
                            var smCode = model.code;

                            // TryParse leaves 0 in code when the text is not a number or falls
                            // outside the long range, so such a product is sent with Lfcode 0. The
                            // department falls back to 0 in the same way.
                            long code;
                            long.TryParse(smCode, out code);

                            int iDepNum;
                            int.TryParse(szBarCodeId, out iDepNum);

                            clu.Data1.Name = szShortName;
                            clu.Data1.Code = smCode;
                            clu.Data1.Lfcode = code;

                            clu.Data1.BarCode = iBarType;

                            clu.Data1.Deptment = iDepNum;

                            decimal dPrice = model.sellprice;

                            //特价下传处理
                            if (SYSElecParam.DigitalDownPromotePrice == "1")
                            {
                                if (model.promotionprice != null && model.promotionprice > 0 &&
                                    DateTime.Now >= model.promotionbegintime &&
                                    DateTime.Now <= model.promotionendtime)
                                {
                                    dPrice = model.promotionprice.Value;
                                }
                            }

                            // This uses the same cents conversion as the other methods, held as a
                            // long: 3.99 becomes 399.
                            clu.Data1.UnitPrice = (long)(Math.Round(dPrice, 2) * 100);

                            // Price type "2" marks a weighed product, as in the other methods.
                            if (model.pricetype.ToString() == "2")
                            {
                                if (SYSElecParam.DigitalScaleUnit.Contains("千克"))
                                    clu.Data1.WeightUnit = 4;
                                else
                                    clu.Data1.WeightUnit = 7;
                            }
                            else
                            {
                                clu.Data1.WeightUnit = 9;
                            }

                            clu.Data1.ShlefTime = iWarPeriod;

                            clu.Data1.PackageType = 0;

                            Log4NetService.NotesToFile2("准备调用PBusTransferPLUCluster");
                            // The same cluster object is reused, and one product is sent per call.
                            // A failed product is added to the message, and the scale is then
                            // not counted as successful.
                            iRetCode = PBusTransferPLUCluster(ref clu);
                            if (iRetCode < 0)
                            {
                                sMsg += elec.ipaddress + "传输失败!\r\n" + iRetCode.ToString();
                                bTransferFailed = true;
                            }
                            else
                            {
                                Log4NetService.NotesToFile2("调用PBusTransferPLUCluster成功");
                            }
                        }
                        // The disconnect runs after all products even when some of them failed. A
                        // recorded failure then keeps the scale out of the success count.
                        PBusDisConnectEx(sIpAddr);
                        if (bTransferFailed)
                            continue;
                        sMsg += elec.ipaddress + "传输成功!\r\n";

                        iSuccessCount++;

                    }
                    catch (Exception err)
                    {
                        // An exception anywhere in the product loop adds its message, logs it, and
                        // leaves the scale uncounted.
                        sMsg += err.Message;
                        Log4NetService.NotesToFile(err.Message);
                    }

                }
            }
            if (iSuccessCount == DownElecList.Count)
            {
                ret.DownloadRetStr = "下传成功";
                ret.DownloadSuccess = true;
                return ret;
            }
            else
            {
                ret.DownloadRetStr = sMsg;
                ret.DownloadSuccess = false;
                return ret;
            }
        }
        #endregion

        #region 友升电子秤
        /// <summary>
        /// 友升电子秤
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToYouSheng(ObservableCollection<ElecDevItem> DownElecList)
        {
            // One tab-separated line is written per scale that has an address, in the form "1",
            // tab, address, tab, des text. That text goes to CreateFile as ysdzc_down.txt, and
            // then JHMA.exe is started from the base directory. No product data is written by this
            // method.
            ElecDownloadRet ret = new ElecDownloadRet();
            string sMsg = string.Empty;


            var strFileName = AppDomain.CurrentDomain.BaseDirectory + "ysdzc_down.txt";

            foreach (ElecDevItem item in DownElecList)
            {
                var elec = item;
                if (!string.IsNullOrEmpty(elec.ipaddress))
                {
                    sMsg += "1\t" + elec.ipaddress + "\t" + elec.des + "\r\n";
                }
            }

            CreateFile(strFileName, sMsg);

            boolElecDown = true;

            boolElecDown = false;

            // When JHMA.exe is missing, the method stops with a message and starts no program. The
            // address file has already been written at this point.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "JHMA.exe"))
            {
                ret.DownloadRetStr = AppDomain.CurrentDomain.BaseDirectory + "JHMA.exe 不存在！请从驱动程序目录下复制。";

                ret.DownloadSuccess = false;
                return ret;
            }
            // The result reports the export as started but keeps DownloadSuccess false. It does
            // not depend on what the started program does.
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "JHMA.exe");
            ret.DownloadRetStr = "导出开始！";
            ret.DownloadSuccess = false;
            return ret;
        }
        #endregion

        #region 迪堡下传

        /// <summary>
        /// 迪堡电子秤
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToDiBao(ObservableCollection<ElecDevItem> DownElecList)
        {
            // An INI file describing every scale with an address, and a comma-separated item file
            // built from DownProductsList, are written. Then DataSend is called, and a reply of
            // "OK" in any letter case counts as success.
            ElecDownloadRet ret = new ElecDownloadRet();
            var configPath = AppDomain.CurrentDomain.BaseDirectory + "dibalscopScales.ini";
            var sMsg = string.Empty;

            // Scale type "1", "2" and "3" are replaced by model names. Any other value is written
            // to each scale section unchanged.
            var scaleType = SYSElecParam.DigitalDiaoBaoScaleType;
            switch (scaleType)
            {
                case "1":
                    scaleType = "K series";
                    break;
                case "2":
                    scaleType = "LSERIES";
                    break;
                case "3":
                    scaleType = "GAMMA500";
                    break;
            }

            var portType = SYSElecParam.DigitalDiaoBaoPortType;
            switch (portType)
            {
                case "0-RS232":
                    portType = "0";
                    break;
                case "1-TCP":
                    portType = "1";
                    break;
                case "2-UDP":
                    portType = "2";
                    break;
            }

            var sameplu = "";
            // Keytype is "1" only when DigitalDiaoBaoSamePLU is exactly "1", and "0" otherwise.
            if (SYSElecParam.DigitalDiaoBaoSamePLU == "1")
            {
                sameplu = "1";
            }
            else
            {
                sameplu = "0";
            }

            // The old INI file is deleted first, so sections for scales no longer in the list do
            // not survive.
            if (File.Exists(configPath))
                File.Delete(configPath);

            var driver = new INIFileService(configPath);
            // The scales key starts at "0" and is rewritten with the real count after every scale
            // section has been written.
            driver.IniWriteValue("config", "scales", "0");
            driver.IniWriteValue("config", "showWindow", "1");
            driver.IniWriteValue("config", "closeTime", "1");
            driver.IniWriteValue("config", "Keytype", sameplu);
            var successCount = 0;
            foreach (ElecDevItem item in DownElecList)
            {
                var elec = item;
                if (!string.IsNullOrEmpty(elec.ipaddress))
                {
                    // successCount here counts scales with an address, not successful transfers.
                    // It numbers the sections: the first scale is scale01, the tenth is scale10,
                    // and a hundredth would be scale100.
                    successCount++;
                    var scaleAb = "scale" + (successCount).ToString().PadLeft(2, '0');
                    driver.IniWriteValue(scaleAb, "MasterAddress", elec.weigher_no);
                    driver.IniWriteValue(scaleAb, "IpAddress", elec.ipaddress);
                    driver.IniWriteValue(scaleAb, "TxPort", "");
                    driver.IniWriteValue(scaleAb, "RxPort", "");
                    driver.IniWriteValue(scaleAb, "Model", scaleType);
                    driver.IniWriteValue(scaleAb, "Display", "");
                    driver.IniWriteValue(scaleAb, "section", "0");
                    driver.IniWriteValue(scaleAb, "Group", "0");
                    driver.IniWriteValue(scaleAb, "LogsPath", AppDomain.CurrentDomain.BaseDirectory);
                    driver.IniWriteValue(scaleAb, "BlanceName", elec.weigher_name);
                }
            }

            driver.IniWriteValue("config", "scales", successCount.ToString());
            //下传商品
            {
                string strFileName = AppDomain.CurrentDomain.BaseDirectory + "dibalscopItems.txt";
                sMsg = "";


                // Each line holds the code padded to five digits, a fixed "000", the price with
                // two decimals, the name, and then the fixed fields 0,0,1,0,0,0,0. A code "123"
                // priced 5.5 gives "00123,000,5.50,name,0,0,1,0,0,0,0". A price of 0.5 gives
                // ".50", because the format has no required integer digit. A non-numeric code
                // becomes "00000", and a code of six or more digits is kept whole.
                foreach (var model in DownProductsList)
                {
                    if (string.IsNullOrWhiteSpace(model.code))
                    {
                        model.code = model.barcode;
                    }

                    long groupno;
                    long.TryParse(model.code, out groupno);
                    int number = 000;
                    var szA = "0";
                    var szB = "1";
                    var szC = "0";
                    var szD = "0";
                    var szE = "0";
                    var szF = "0";

                    var dPrice = model.sellprice;

                    //特价下传处理
                    if (SYSElecParam.DigitalDownPromotePrice == "1")
                    {
                        if (model.promotionprice != null && model.promotionprice > 0 &&
                            DateTime.Now >= model.promotionbegintime &&
                            DateTime.Now <= model.promotionendtime)
                        {
                            dPrice = model.promotionprice.Value;
                        }
                    }
                    sMsg = sMsg + groupno.ToString().PadLeft(5, '0') + "," + (number).ToString().PadLeft(3, '0') 
                        + "," + Math.Round(dPrice ,2).ToString("##.00") + "," + model.name + "," + '0' +
                        "," + szA + "," + szB + "," + szC + "," + szD + "," + szE + "," + szF + "\r\n";
                }

                // The item text is handed to CreateFile with "Unicode" as the encoding argument.
                CreateFile(strFileName, sMsg, "Unicode");

                // 开始传数据------------
                {
                    string szRet = string.Empty;
                    try
                    {
                        // Only an AccessViolationException from DataSend is caught and turned into
                        // a failure result. Any other exception leaves the method.
                        szRet = DataSend();
                    }
                    catch (AccessViolationException e)
                    {
                        ret.DownloadRetStr = "错误信息：" + e.Message;
                        ret.DownloadSuccess = false;
                        return ret;
                    }
                    // Any reply other than OK is returned behind a failure prefix. On success the
                    // raw reply itself becomes the message.
                    if (szRet.ToUpper() != "OK")
                    {
                        ret.DownloadRetStr = "电子秤下载失败:" + szRet;
                        ret.DownloadSuccess = false;
                        return ret;
                    }
                    ret.DownloadRetStr = szRet;
                    ret.DownloadSuccess = true;
                    return ret;
                }
            }
        }

        #endregion

        #region 打死升迅POS22电子秤下传
        /// <summary>
        /// Every running process whose ProcessName equals exename exactly is ended; ProcessName is
        /// the executable name without ".exe". All exceptions are swallowed. Because the try covers
        /// the whole loop, one failing Kill leaves the remaining processes unchecked.
        /// </summary>
        public static void KillThirdExe(string exename)
        {
            try
            {
                Process[] arrayProcess = Process.GetProcesses();
                foreach (Process proc in arrayProcess)
                {
                    if (proc.ProcessName == exename)
                    {
                        proc.Kill();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 打死升迅POS22电子秤下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToSGSM110(ObservableCollection<ElecDevItem> DownElecList)
        {
            // ElecDownLoadSGSM110.exe must exist in the base directory. Any running copy is ended
            // and a fresh one is started through StartThirdExe with "PLU下载". The success result is
            // set before that call, so it does not depend on it.
            ElecDownloadRet ret = new ElecDownloadRet();
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "ElecDownLoadSGSM110.exe"))
            {
                ret.DownloadRetStr = AppDomain.CurrentDomain.BaseDirectory + "ElecDownLoadSGSM110.exe 不存在！请从驱动程序目录下复制。";

                ret.DownloadSuccess = false;
                return ret;
            }
            KillThirdExe("ElecDownLoadSGSM110");
            ret.DownloadRetStr = "开始启动上传";

            ret.DownloadSuccess = true;
            StartThirdExe(AppDomain.CurrentDomain.BaseDirectory + "ElecDownLoadSGSM110.exe", "PLU下载");
              return ret;
        }


        #endregion

        #region 荣达下传

        /// <summary>
        /// 荣达下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToRongDa(ObservableCollection<ElecDevItem> DownElecList)
        {
            // The steps match DownToDingJianLS6: connect, build records, transfer in fours, then
            // hotkeys. There are four differences. The scale's PLU data is cleared right after
            // connecting. The weight unit is 4 for price type "2" and 7 otherwise, without
            // checking the unit setting. Shelf life comes only from the retention setting. On full
            // success the accumulated messages are returned instead of a fixed text.
            ElecDownloadRet ret = new ElecDownloadRet();
            string sMsg = "";
            int iSuccessCount = 0;

            if (!Directory.Exists(".\\RLS1000"))
            {
                Directory.CreateDirectory(".\\RLS1000");
            }

            var configPath = AppDomain.CurrentDomain.BaseDirectory + "\\RLS1000\\lfzk.dat";
            var sysConfigPath = AppDomain.CurrentDomain.BaseDirectory + "\\RLS1000\\system.cfg";

            foreach (ElecDevItem item in DownElecList)
            {
                var elec = item;
                if (!string.IsNullOrEmpty(elec.ipaddress))
                {
                    var iRetCode = rtscaleConnectEx(configPath, sysConfigPath, elec.ipaddress);
                    if (iRetCode < 0)
                    {
                        sMsg += elec.ipaddress + "连接失败\r\n";
                        continue;
                    }

                    // 清除数据
                    iRetCode = rtscaleClearPLUData();

                    if (iRetCode < 0)
                    {
                        sMsg += elec.ipaddress + "清除PLU失败\r\n";
                        continue;
                    }




                    ////条码设置
                    var barType1 = SYSElecParam.DigitalScaleBarCodeType;
                    var barType = 2;
                    if (barType1 == "12")
                    {
                        barType = 2;
                    }
                    else if (barType1 == "07")
                    {
                        barType = 7;
                    }

                    var iACount = DownProductsList.Count;
                    var iACounter = 0;
                    var plu = new PLU_RLS1000[iACount];

                    var DigitalScaleBarCodeId = SYSElecParam.DigitalScaleBarCodeId;
                    var DigitalScaleDefaultExport = SYSElecParam.DigitalScaleDefaultExport;
                    string szShortName;

                    foreach (var model in DownProductsList)
                    {
                        szShortName = string.Empty;
                        if (model.name.Length > 36)
                        {
                            szShortName = model.name.Substring(0, 36);
                        }
                        else
                        {
                            szShortName = model.name;
                        }

                        // 商品名称
                        plu[iACounter].Name = szShortName;

                        if (string.IsNullOrWhiteSpace(model.code))
                        {
                            model.code = model.barcode;
                        }

                        //商品编码
                        //编码前缀
                        var groupno = model.code;
                        try
                        {
                            plu[iACounter].LFcode = Convert.ToInt32(groupno);
                        }
                        catch (Exception e)
                        {
                            sMsg += elec.ipaddress + " " + groupno + " " + e.Message + "\r\n";
                            break;
                        }
                        plu[iACounter].Code = groupno;


                        plu[iACounter].BarCode = barType;



                        var szPriceType = model.pricetype.ToString();
                        int iDepNum;
                        int.TryParse(DigitalScaleBarCodeId, out iDepNum);
                        if (szPriceType == "2")
                        {
                            plu[iACounter].WeightUnit = 4;
                            plu[iACounter].Deptment = iDepNum;
                        }
                        else
                        {
                            plu[iACounter].WeightUnit = 7;
                            plu[iACounter].Deptment = iDepNum;
                        }
                        decimal dPrice = model.sellprice;

                        //特价下传处理
                        if (SYSElecParam.DigitalDownPromotePrice == "1")
                        {
                            if (model.promotionprice != null && model.promotionprice > 0 &&
                                DateTime.Now >= model.promotionbegintime &&
                                DateTime.Now <= model.promotionendtime)
                            {
                                dPrice = model.promotionprice.Value;
                            }
                        }
                        // The price is rounded to two decimals and scaled to cents: 7.25 becomes
                        // 725.
                        plu[iACounter].UnitPrice = (int)(Math.Round(dPrice, 2) * 100); //芒果电子秤是按分计算的

                        plu[iACounter].Tare = 0;
                        plu[iACounter].PackageType = 0;
                        plu[iACounter].PackageWeight = 0;
                        plu[iACounter].Tolerance = 0;

                        byte[] byBomed = System.Text.Encoding.Default.GetBytes("d");
                        plu[iACounter].Rebate = byBomed[0];

                        //默认保质期为0
                        int validday = 0;
                        if (!string.IsNullOrEmpty(SYSElecParam.DigitalScaleBarCodeRetention))
                        {
                            validday = Convert.ToInt32(SYSElecParam.DigitalScaleBarCodeRetention);
                        }
                        plu[iACounter].ShlefTime = validday; //保质期

                        iACounter++;
                    }

                    if (iACounter < iACount)
                    {
                        sMsg += elec.ipaddress + "下传失败\r\n";
                        rtscaleDisConnectEx(elec.ipaddress);
                        continue;
                    }

                    if (plu.Length > 0)
                    {
                        //4个一组下传
                        var count = plu.Length / 4 + (plu.Length % 4 > 0 ? 1 : 0);

                        var iRemain = plu.Length % 4; //防止溢出
                        // This is the same four-per-batch split: 5 products give 1 + 1 = 2
                        // batches, and the second is padded with three empty entries.
                        for (var i = 0; i < count; i++)
                        {
                            var p = new PLU_RLS1000[4];
                            for (var j = 0; j < 4; j++)
                            {
                                if ((i * 4 + j) < plu.Length)
                                {
                                    p[j] = plu[i * 4 + j];
                                }
                                else
                                {
                                    p[j].Code = "";
                                    p[j].Name = "";
                                }
                            }

                            try
                            {
                                iRetCode = rtscaleTransferPLUCluster(p);
                            }
                            catch (Exception e)
                            {
                                sMsg += e.Message + "\r\n";
                                iRetCode = -1;
                            }

                            if (iRetCode < 0)
                                break;
                        }

                        if (iRetCode < 0)
                        {
                            sMsg += elec.ipaddress + "下传失败\r\n";

                            continue;
                        }

                        if (item.downhotkey)
                        {
                            //热键分23组下发
                            count = plu.Length / 84 + (plu.Length % 84 > 0 ? 1 : 0);
                            // The same cap of three 84-code hotkey groups applies, so at most 252
                            // products get hotkeys.
                            if (count > 3) count = 3;

                            for (var i = 0; i < count; i++)
                            {
                                var p = new int[84];
                                for (var j = 0; j < 84; j++)
                                {
                                    if ((i * 84 + j) < plu.Length)
                                    {
                                        p[j] = plu[i * 84 + j].LFcode;
                                    }
                                }

                                try
                                {
                                    iRetCode = rtscaleTransferHotkey(p, i);
                                }
                                catch (Exception e)
                                {
                                    sMsg += e.Message + "\r\n";
                                    iRetCode = -1;
                                }

                                if (iRetCode < 0)
                                    break;
                            }

                            if (iRetCode < 0)
                            {
                                sMsg += elec.ipaddress + "热键传输失败\r\n";

                                continue;
                            }
                        }
                    }


                    rtscaleDisConnectEx(elec.ipaddress);

                    sMsg += elec.ipaddress + "传送成功";

                }
                // This line is reached by each scale that finished every step, and also by each
                // entry with an empty address, because every failure path continues before it.
                iSuccessCount++;
            }

            if (DownElecList.Count == iSuccessCount)
            {
                ret.DownloadRetStr = sMsg;
                ret.DownloadSuccess = true;
                return ret;
            }
            else
            {
                ret.DownloadRetStr = sMsg;
                ret.DownloadSuccess = false;
                return ret;
            }


        }

        #endregion end 荣达

        #region 丁建AclasSDK下传
        //人工转ip
        public uint MakeHostToDWord(string sHost)
        {
            int i;
            string[] pp;
            uint j = 0;
            /* Split IP Address to A.B.C.D. */
            pp = sHost.Split('.');
            if (pp.Length != 4)
            {
                return j;
            }
            for (i = 0; i < pp.Length; i++)
            {
                if (Convert.ToUInt32(pp[i]) >= 0 && Convert.ToUInt32(pp[i]) <= 255)
                {
                    j += Convert.ToUInt32(Convert.ToUInt32(pp[i]) << (3 - i) * 8);
                }
                else
                {
                    return j;
                }
            }
            return j;
        }
        /// <summary>
        /// 丁建AclasSDK下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public ElecDownloadRet DownToDingJian_AclasSDK(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Every address in DownElecList, empty ones included, is written one per line to
            // DingJianAclasSDK.txt in the application base folder, replacing any earlier file.
            // AclasSDKDemo.exe is then started only if it exists and no process of that name is
            // running. Errors while starting it are ignored, and the returned result always
            // reports success.
            string content = "";
            string ipaddr = "";
            foreach (ElecDevItem item in DownElecList)
            {
                ipaddr = item.ipaddress;
                content += ipaddr + "\r\n";

            }

            // The address text is encoded as gb2312 before being written.
            byte[] myByte = System.Text.Encoding.GetEncoding("gb2312").GetBytes(content);

            FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "DingJianAclasSDK.txt", FileMode.Create);

            fs.Write(myByte, 0, myByte.Length);
            fs.Close();
            fs.Dispose();
            string szName = "AclasSDKDemo";
            string path =AppDomain.CurrentDomain.BaseDirectory + "\\AclasSDKDemo.exe";
            if (File.Exists(path))
            {
                try
                {
                    System.Diagnostics.Process[] pp = System.Diagnostics.Process.GetProcessesByName(szName);
                    if (pp.Length <= 0)
                    {
                        StartThirdExe(path, "DingJianDemo");
                    }
                }
                catch (Exception)
                {

                }
            }
            return new ElecDownloadRet() { DownloadRetStr = ("命令已发送，下传已完成！"), DownloadSuccess = true }; 
        }
        /// <summary>
        /// 丁建AclasSDK下传
        /// </summary>
        /// <param name="DownElecList"></param>
        /// <returns></returns>
        public void DownToDingJian_AclasSDK_DO(ObservableCollection<ElecDevItem> DownElecList)
        {
            // The data file named by DigitalScaleDefaultExport is sent to each scale through
            // AclasSDK_ExecTaskA, inside one Initialize and Finalize pair for the whole list. The
            // method writes the class fields sIpAddr and sAclasSDK_Info, clearing the latter
            // first, so afterwards sAclasSDK_Info lists only this run's invalid addresses. Empty
            // addresses and devices that are not found are only logged.
            uint iIP4 = 0;
            var cszDataPath = SYSElecParam.DigitalScaleDefaultExport;
            //（0个别商品，1整体商品）是否下传价格标签信息/////
            uint iIsDownTagsInfo = 0;
            sAclasSDK_Info = "";
            AclasSDK_Initialize(IntPtr.Zero);
            foreach (ElecDevItem item in DownElecList)
            {
                sIpAddr = item.ipaddress;

                if (string.IsNullOrEmpty(sIpAddr))
                {
                    Log4NetService.NotesToFile(sIpAddr + " IP地址为空，下传失败");
                    continue;
                }

                Log4NetService.NotesToFile(sIpAddr + "准备下传");



                TASSDKDeviceInfo info = new TASSDKDeviceInfo();
                // The address is converted with MakeHostToDWord and looked up with
                // AclasSDK_GetDevicesInfo. A true result with ProtocolType 0 is treated as no
                // device found.
                iIP4 = MakeHostToDWord(sIpAddr);
                if (AclasSDK_GetDevicesInfo(iIP4, 0, 0, ref info))
                {
                    if (info.ProtocolType == 0)
                    {
                        Log4NetService.NotesToFile(sIpAddr + " 未找到设备，下传失败");
                        continue;
                    }

                    // Each task gets a new progress delegate bound to AclasSDK_OnProgressEvent.
                    // The lookup's address, port and protocol are passed with it, together with
                    // the download task type and iIsDownTagsInfo 0.
                    TASSDKOnProgressEvent listener = new TASSDKOnProgressEvent(AclasSDK_OnProgressEvent);
                    AclasSDK_ExecTaskA(info.Addr, info.Port, info.ProtocolType, ASSDK_ProcType_Down,
                        iIsDownTagsInfo, cszDataPath, listener, IntPtr.Zero);


                    Log4NetService.NotesToFile(sIpAddr + "已发送下传");
                    continue;
                }
                else
                {
                    // A false lookup result records the address as invalid in sAclasSDK_Info, and
                    // the loop moves on to the next entry.
                    sAclasSDK_Info += sIpAddr + " 是无效的电子秤地址\r\n";
                    Log4NetService.NotesToFile(sIpAddr + "下传失败");
                    continue;
                }




            }
            AclasSDK_Finalize();
        }

        #endregion






    }
}
