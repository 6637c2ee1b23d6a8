/*
 * Turns one label record and its product data into a gb2312 text file of key=value lines and
 * passes that file to a native print routine in ZMPrnSaleDLL, together with the local SQLite
 * database path and a label template. DllPrintElecLabelRep prints a weighing label: it adds
 * weight, amount, spec and spec price from a Weight_Label_Model and uses a template under
 * LabelPrint\LabelSign. DllPrintLabelRep prints an app label with the configured Android design
 * template, and only if that template file exists. When the print call returns a positive result,
 * it marks the label as printed through ProductBusiness. Both methods catch and log every
 * exception, so callers get no failure signal.
 */
using System;
using System.Linq;
using System.Text;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using SeviceLayer.InterfaceService.DelphiDllRec;
using System.IO;
using System.Windows;
using System.Data;
using System.Data.SQLite;
using static ComBusinessLayer.BaseBusiness.DBBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 标签打印业务类
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 动态库调用电子标签打印
        /// <summary>
        /// 动态库调用电子标签打印-称重打印
        /// </summary>
        /// <param name="sPrnName">打印机名称</param>
        /// <param name="sPrnProductID">打印表单产品编号</param>
        /// <param name="info">标签数据+商品数据</param>
        /// <param name="weightextrainfo">称重数据</param>
        public static void DllPrintElecLabelRep(string sPrnName, string sPrnProductID,
            t_label_Product_Model info, Weight_Label_Model weightextrainfo)
        {
            // Everything below is inside this try, so any exception is logged and the method just
            // returns with no label printed. That includes a null weightextrainfo, a validday that
            // is not an integer, or a missing LabelPrint folder.
            try
            {
                // Missing input makes the method return silently, without a log entry.
                if (info == null || info.LabelData == null || info.ProductData == null)
                {
                    return;
                }

                string sprnname = sPrnName;

                //数据库文件路径
                string dbpath = Environment.CurrentDirectory + "\\Data\\telrivo.db";

                //解析模板文件路径
                string reppath = CommBusiness.sAndroidDeSignPath;

                string reppathname = CommBusiness.systemParam.SysUserModel.name;

                // fileText collects the same values assigned to para, one "key=value" line per
                // field, each ended with CRLF. The native routine reads this file, not the para
                // object.
                string fileText = "";
                //组织硬签打印格式化文件
                SeviceLayer.InterfaceService.DelphiDllRec.TPrnLabelInfo para = new TPrnLabelInfo();//1.设置参数格式
                // Only barcode and name come from the label record. Every other field comes from
                // the product record.
                para.barcode = info.LabelData.productcode; fileText += "barcode=" + para.barcode + "\r\n";
                para.name = info.LabelData.productname; fileText += "name=" + para.name + "\r\n";
                para.sellprice = info.ProductData.sellprice.ToString(); fileText += "sellprice=" + para.sellprice + "\r\n";
                para.size = info.ProductData.size.ToString(); fileText += "size=" + para.size + "\r\n";
                para.unitname = info.ProductData.unit.ToString(); fileText += "unitname=" + para.unitname + "\r\n";
                para.brandname = info.ProductData.brandname.ToString(); fileText += "brandname=" + para.brandname + "\r\n";
                para.home = info.ProductData.home.ToString(); fileText += "home=" + para.home + "\r\n";
                para.vendorname = info.ProductData.vendorname.ToString(); fileText += "vendorname=" + para.vendorname + "\r\n";
                // The vendor code is the code of the first supplier in CommSupperList whose supid
                // equals the product's vendorid. If no supplier matches, an empty string is
                // written.
                if (CommBusiness.CommSupperList.Where(a => a.supid == info.ProductData.vendorid).FirstOrDefault() != null)
                {
                    para.vendorcode = CommBusiness.CommSupperList.Where(a => a.supid == info.ProductData.vendorid).FirstOrDefault().code;
                }
                else
                {
                    para.vendorcode = "";
                }
                fileText += "vendorcode=" + para.vendorcode + "\r\n";
                para.typename = info.ProductData.typename.ToString(); fileText += "typename=" + para.typename + "\r\n";
                para.mprice1 = info.ProductData.mprice1.ToString(); fileText += "mprice1=" + para.mprice1 + "\r\n";
                para.mprice2 = info.ProductData.mprice2.ToString(); fileText += "mprice2=" + para.mprice2 + "\r\n";
                para.mprice3 = info.ProductData.mprice3.ToString(); fileText += "mprice3=" + para.mprice3 + "\r\n";
                para.colorname = info.ProductData.colorname.ToString(); fileText += "colorname=" + para.colorname + "\r\n";
                para.sizename = info.ProductData.sizename.ToString(); fileText += "sizename=" + para.sizename + "\r\n";
                para.cscode = info.ProductData.cscode.ToString(); fileText += "cscode=" + para.cscode + "\r\n";
                para.validday = info.ProductData.validday.ToString(); fileText += "validday=" + para.validday + "\r\n";
                // The expiry is today's date and time plus validday days. For example, validday
                // "7" yields the current moment seven days ahead, formatted yyyy-MM-dd HH:mm:ss.
                // If validday does not parse as an int, int.Parse throws and the outer catch ends
                // the print.
                para.productvaliddate = DateTime.Now.AddDays(int.Parse(info.ProductData.validday.ToString())).ToString("yyyy-MM-dd HH:mm:ss"); fileText += "productvaliddate=" + para.productvaliddate + "\r\n";
                para.productdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); fileText += "productdate=" + para.productdate + "\r\n";
                // shijinprice is half the sell price, e.g. a sellprice of 10 gives 5.
                para.shijinprice = (info.ProductData.sellprice / 2).ToString(); fileText += "shijinprice=" + para.shijinprice + "\r\n";
                para.pricetype = info.ProductData.pricetype.ToString(); fileText += "pricetype=" + para.pricetype + "\r\n";
                para.vendorid = info.ProductData.vendorid.ToString(); fileText += "vendorid=" + para.vendorid + "\r\n";
                para.fabric = info.ProductData.fabric.ToString(); fileText += "fabric=" + para.fabric + "\r\n";
                para.lining = info.ProductData.lining.ToString(); fileText += "lining=" + para.lining + "\r\n";
                para.component = info.ProductData.component.ToString(); fileText += "component=" + para.component + "\r\n";
                para.comment = info.ProductData.comment.ToString(); fileText += "comment=" + para.comment + "\r\n";
                para.code = info.ProductData.code.ToString(); fileText += "code=" + para.code + "\r\n";
                // With no promotion price, the label shows the normal sell price in that field.
                if (info.ProductData.promotionprice != null)
                {
                    para.promotionprice = info.ProductData.promotionprice.ToString();
                }
                else
                {
                    para.promotionprice = info.ProductData.sellprice.ToString();
                }
                fileText += "promotionprice=" + para.promotionprice + "\r\n";
                // A missing begin time, or one whose formatted text contains "0001", is replaced
                // by the fixed value 1980-01-01 10:01:01. Only the year can produce four adjacent
                // digits in this format, so the check catches year 1, the default DateTime value.
                if (info.ProductData.promotionbegintime != null)
                {
                    string sistime = "";
                    sistime = info.ProductData.promotionbegintime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    para.promotionbegintime = sistime;
                    if (sistime.Contains("0001"))
                    {
                        para.promotionbegintime = "1980-01-01 10:01:01";
                    }
                }
                else
                {
                    para.promotionbegintime = "1980-01-01 10:01:01";
                }

                fileText += "promotionbegintime=" + para.promotionbegintime + "\r\n";

                // The end time follows the same rule as the begin time: null or year 1 becomes
                // 1980-01-01 10:01:01.
                if (info.ProductData.promotionendtime != null)
                {
                    string sistime = "";
                    sistime = info.ProductData.promotionendtime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    para.promotionendtime = sistime;
                    if (sistime.Contains("0001"))
                    {
                        para.promotionendtime = "1980-01-01 10:01:01";
                    }
                }
                else
                {
                    para.promotionendtime = "1980-01-01 10:01:01";
                }
                fileText += "promotionendtime=" + para.promotionendtime + "\r\n";

                // para is newly created, so each of these three keys is written only if the field
                // is still blank after construction. When blank, cscodeother and productid are
                // written empty and prnnums is written as 1.
                if (string.IsNullOrWhiteSpace(para.cscodeother))
                {
                    para.cscodeother = ""; fileText += "cscodeother=" + para.cscodeother + "\r\n";
                }
                if (string.IsNullOrWhiteSpace(para.prnnums))
                {
                    para.prnnums = "1"; fileText += "prnnums=" + para.prnnums + "\r\n";
                }
                if (string.IsNullOrWhiteSpace(para.productid))
                {
                    para.productid = ""; fileText += "productid=" + para.productid + "\r\n";
                }


                // weightextrainfo is not null-checked. A null value throws here and is logged by
                // the catch.
                para.productweight = weightextrainfo.productweight.ToString(); fileText += "productweight=" + para.productweight + "\r\n";
                para.productamt = weightextrainfo.productamt.ToString(); fileText += "productamt=" + para.productamt + "\r\n";
                para.weightspec = weightextrainfo.weightspec.ToString(); fileText += "weightspec=" + para.weightspec + "\r\n";
                // The last line has no trailing CRLF, so specprice ends the file.
                para.specprice = weightextrainfo.specprice.ToString(); fileText += "specprice=" + para.specprice;

               

                //产生临时文本文件
                string sfilename = Environment.CurrentDirectory + "\\LabelPrint\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
                
                //写入文件到临时目录下
                var @sbyte = System.Text.Encoding.GetEncoding("gb2312").GetBytes(fileText);
                // The file is named from the current time down to milliseconds, in the LabelPrint
                // folder. FileMode.Create overwrites a file of the same name. The bytes are
                // gb2312-encoded, so Chinese text reaches the native reader in that code page.
                // Closing the stream before the DLL call ensures the content is on disk when the
                // DLL opens it.
                FileStream FS = new FileStream(sfilename, FileMode.Create);
                FS.Write(@sbyte, 0, @sbyte.Length);//写入字符串
                FS.Close();
                FS.Dispose();

                // The template is LabelPrint\LabelSign\ plus PrnLabelRepName, and that same name
                // is also passed as the report name. The return value of this call is not checked,
                // so the label is never marked as printed here.
                SeviceLayer.InterfaceService.ZMPrnSaleDLL.LoadDataAndElecLabelPrint(dbpath,
                    sPrnName, Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\" + CommBusiness.sysElecPrnParam.PrnLabelRepName, sPrnProductID, CommBusiness.sysElecPrnParam.PrnLabelRepName, "1", sfilename, Environment.CurrentDirectory);

            }
            catch (Exception ex)
            {
                // Errors are only written to the log file and not rethrown.
                Log4NetService.NotesToFile("动态库调用称重打印异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Prints an app label for one label record. Color and size are taken from the label
        /// record, not the product. Printing happens only when the Android design template exists,
        /// and a positive result from the native call flags the label as printed.
        /// </summary>
        public static void DllPrintLabelRep(string sPrnName, string sPrnProductID,
            t_label_Product_Model info)
        {
            // -1 means not printed. Only a positive value returned by LoadDataAndLabelPrint counts
            // as success.
            int sResult = -1;
            try
            {
                // Missing input returns silently, before any file is written or any flag is
                // changed.
                if (info == null || info.LabelData == null || info.ProductData == null)
                {
                    return;
                }
                sResult = -1;
                string sprnname = sPrnName;

                //数据库文件路径
                string dbpath = Environment.CurrentDirectory + "\\Data\\telrivo.db";

                //解析模板文件路径
                string reppath = CommBusiness.sAndroidDeSignPath;

                string reppathname = CommBusiness.systemParam.SysUserModel.name;

                #region 安卓层运行逻辑

                // This builds the same key=value text as the weighing method, without the four
                // weight keys.
                string fileText = "";
                //组织硬签打印格式化文件
                SeviceLayer.InterfaceService.DelphiDllRec.TPrnLabelInfo para = new TPrnLabelInfo();//1.设置参数格式
                para.barcode = info.LabelData.productcode; fileText += "barcode=" + para.barcode + "\r\n";
                para.name = info.LabelData.productname; fileText += "name=" + para.name + "\r\n";
                para.sellprice = info.ProductData.sellprice.ToString(); fileText += "sellprice=" + para.sellprice + "\r\n";
                para.size = info.ProductData.size.ToString(); fileText += "size=" + para.size + "\r\n";
                para.unitname = info.ProductData.unit.ToString(); fileText += "unitname=" + para.unitname + "\r\n";
                para.brandname = info.ProductData.brandname.ToString(); fileText += "brandname=" + para.brandname + "\r\n";
                para.home = info.ProductData.home.ToString(); fileText += "home=" + para.home + "\r\n";
                para.vendorname = info.ProductData.vendorname.ToString(); fileText += "vendorname=" + para.vendorname + "\r\n";
                // The vendor code comes from the first CommSupperList entry whose supid matches
                // vendorid, or is empty if none matches.
                if (CommBusiness.CommSupperList.Where(a => a.supid == info.ProductData.vendorid).FirstOrDefault() != null)
                {
                    para.vendorcode = CommBusiness.CommSupperList.Where(a => a.supid == info.ProductData.vendorid).FirstOrDefault().code;
                }
                else
                {
                    para.vendorcode = "";
                }
                fileText += "vendorcode=" + para.vendorcode + "\r\n";
                para.typename = info.ProductData.typename.ToString(); fileText += "typename=" + para.typename + "\r\n";
                para.mprice1 = info.ProductData.mprice1.ToString(); fileText += "mprice1=" + para.mprice1 + "\r\n";
                para.mprice2 = info.ProductData.mprice2.ToString(); fileText += "mprice2=" + para.mprice2 + "\r\n";
                para.mprice3 = info.ProductData.mprice3.ToString(); fileText += "mprice3=" + para.mprice3 + "\r\n";
                // Color and size names here come from LabelData, unlike the weighing label, which
                // reads them from ProductData.
                para.colorname = info.LabelData.colorname.ToString(); fileText += "colorname=" + para.colorname + "\r\n";
                para.sizename = info.LabelData.sizename.ToString(); fileText += "sizename=" + para.sizename + "\r\n";
                para.cscode = info.ProductData.cscode.ToString(); fileText += "cscode=" + para.cscode + "\r\n";
                para.validday = info.ProductData.validday.ToString(); fileText += "validday=" + para.validday + "\r\n";
                // The expiry is now plus validday days. A non-integer validday throws and ends the
                // print through the catch.
                para.productvaliddate = DateTime.Now.AddDays(int.Parse(info.ProductData.validday.ToString())).ToString("yyyy-MM-dd HH:mm:ss"); fileText += "productvaliddate=" + para.productvaliddate + "\r\n";
                para.productdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); fileText += "productdate=" + para.productdate + "\r\n";
                // Half the sell price, e.g. 10 becomes 5.
                para.shijinprice = (info.ProductData.sellprice / 2).ToString(); fileText += "shijinprice=" + para.shijinprice + "\r\n";
                para.pricetype = info.ProductData.pricetype.ToString(); fileText += "pricetype=" + para.pricetype + "\r\n";
                para.vendorid = info.ProductData.vendorid.ToString(); fileText += "vendorid=" + para.vendorid + "\r\n";
                para.fabric = info.ProductData.fabric.ToString(); fileText += "fabric=" + para.fabric + "\r\n";
                para.lining = info.ProductData.lining.ToString(); fileText += "lining=" + para.lining + "\r\n";
                para.component = info.ProductData.component.ToString(); fileText += "component=" + para.component + "\r\n";
                para.comment = info.ProductData.comment.ToString(); fileText += "comment=" + para.comment + "\r\n";
                para.code = info.ProductData.code.ToString(); fileText += "code=" + para.code + "\r\n";
                // A null promotion price falls back to the sell price.
                if (info.ProductData.promotionprice != null)
                {
                    para.promotionprice = info.ProductData.promotionprice.ToString();
                }
                else
                {
                    para.promotionprice = info.ProductData.sellprice.ToString();
                }
                fileText += "promotionprice=" + para.promotionprice + "\r\n";
                // A null or year-1 begin time becomes the fixed value 1980-01-01 10:01:01.
                if (info.ProductData.promotionbegintime != null)
                {
                    string sistime = "";
                    sistime = info.ProductData.promotionbegintime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    para.promotionbegintime = sistime;
                    if (sistime.Contains("0001"))
                    {
                        para.promotionbegintime = "1980-01-01 10:01:01";
                    }
                }
                else
                {
                    para.promotionbegintime = "1980-01-01 10:01:01";
                }

                fileText += "promotionbegintime=" + para.promotionbegintime + "\r\n";

                // End times follow the same substitution as begin times.
                if (info.ProductData.promotionendtime != null)
                {
                    string sistime = "";
                    sistime = info.ProductData.promotionendtime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    para.promotionendtime = sistime;
                    if (sistime.Contains("0001"))
                    {
                        para.promotionendtime = "1980-01-01 10:01:01";
                    }
                }
                else
                {
                    para.promotionendtime = "1980-01-01 10:01:01";
                }
                fileText += "promotionendtime=" + para.promotionendtime + "\r\n";

                // These keys are written only when the fresh para field is blank. prnnums then
                // defaults to 1.
                if (string.IsNullOrWhiteSpace(para.cscodeother))
                {
                    para.cscodeother = ""; fileText += "cscodeother=" + para.cscodeother + "\r\n";
                }
                if (string.IsNullOrWhiteSpace(para.prnnums))
                {
                    para.prnnums = "1"; fileText += "prnnums=" + para.prnnums + "\r\n";
                }
                if (string.IsNullOrWhiteSpace(para.productid))
                {
                    para.productid = ""; fileText += "productid=" + para.productid + "\r\n";
                }


                #region app标签打印
                // If the template at sAndroidDeSignPath is missing, no data file is written,
                // nothing is printed and the label flag stays unchanged. Only a log line records
                // it.
                if (File.Exists(CommBusiness.sAndroidDeSignPath))
                {
                    //打印时先只打印解析模板文件存在的模板
                    // 产生临时文本文件
                    string sfilename = Environment.CurrentDirectory + "\\LabelPrint\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";

                    //写入文件到临时目录下
                    var @sbyte = System.Text.Encoding.GetEncoding("gb2312").GetBytes(fileText);
                    // The data file is written gb2312-encoded to a millisecond-timestamped name
                    // and closed before the native call reads it.
                    FileStream FS = new FileStream(sfilename, FileMode.Create);
                    FS.Write(@sbyte, 0, @sbyte.Length);//写入字符串
                    FS.Close();
                    FS.Dispose();

                    // The template path and its report name both come from the Android design
                    // settings in CommBusiness.
                    sResult = SeviceLayer.InterfaceService.ZMPrnSaleDLL.LoadDataAndLabelPrint(dbpath,
                        sPrnName, CommBusiness.sAndroidDeSignPath, sPrnProductID, CommBusiness.sAndroidDeSignRepName, "1", sfilename, Environment.CurrentDirectory);
                    // Only a positive result marks the label printed, by its id. Zero or a
                    // negative result leaves the flag unset and logs the product name, so the
                    // label can be retried.
                    if (sResult > 0)
                    {
                        ProductBusiness.UpdateLabelPrnFlag(info.LabelData.id.ToString());
                    }
                    else
                    {
                        Log4NetService.NotesToFile("安卓app标签打印中异常，品名：" + para.name);
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("指定的app标签格式不存在！");
                }
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception, including a failed file write or flag update, is only logged. The
                // flag may or may not have been set, depending on where the exception was thrown.
                Log4NetService.NotesToFile("安卓app标签打印异常：" + ex.Message);
            }
        }
        #endregion
    }
}
