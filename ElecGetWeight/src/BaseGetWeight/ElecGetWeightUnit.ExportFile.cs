/*
 * Exports a product list into the file format of the configured electronic scale and reports the
 * outcome as an ElecDownloadRet carrying a message and a success flag. ElecExportFile first fixes
 * the target path in the shared SYSElecParam.DigitalScaleDefaultExport from the scale name, then
 * picks a writer. The writer is an Excel table, an XML document built here, or gb2312 text
 * produced by BuildExportString. BuildEList merges products into a numbered per-branch list
 * without duplicates. GetIPFourStr extracts the final dotted segment of an address string.
 */
using Models;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : ElecGetWeight.IBaseGetWeight.IElecGetWeightUnit
    {
        /// <summary>
        /// Returns failure with a message when the path is blank, the retention value is blank, the
        /// list is empty, the format has no text export, or any step throws. On every other path it
        /// returns the result chosen by the boolElecDown flag. The path the caller passes is only a
        /// starting point, because several scale formats replace it with a fixed file beside the
        /// application. The caller must pass a non-null list, since its Count is read outside the
        /// try block.
        /// </summary>
        public ElecDownloadRet ElecExportFile(ObservableCollection<t_bi_product_Model> DownProductList, string sExportFilePath)
        {
            // A single result object is filled in and returned on every exit path, so callers
            // always get a message string alongside the success flag.
            ElecDownloadRet eRet = new ElecDownloadRet();
            // Checked before any shared setting is touched, so a blank path leaves
            // SYSElecParam.DigitalScaleDefaultExport at its previous value.
            if (string.IsNullOrWhiteSpace(sExportFilePath))
            {
                eRet.DownloadRetStr = "导出路径为空";
                eRet.DownloadSuccess = false;
                return eRet;
            }
            // The extension is taken from the caller's path, not from the shared setting, so later
            // reassignments of the setting do not change which branch below rewrites the suffix.
            string strExtendName = sExportFilePath;
            // The path is stored in the shared scale settings first. Every later step adjusts or
            // replaces this stored value, and all the writers below read the target file from it
            // rather than from the parameter.
            SYSElecParam.DigitalScaleDefaultExport = sExportFilePath;
            // A path with no extension gives an empty string here; the required extension is then
            // appended to the path.
            string strLowExtendName = System.IO.Path.GetExtension(strExtendName).ToLower();
            //处理文件扩展名格式问题，根据不同文件处理
            if (SYSElecParam.DigitalScaleName == "大华条码称格式1")
            {
                if (strLowExtendName != ".xlsx" || strLowExtendName != ".xls")
                {
                    // Only the suffix of the path is changed; directory names are kept as they are.
                    SYSElecParam.DigitalScaleDefaultExport = System.IO.Path.ChangeExtension(SYSElecParam.DigitalScaleDefaultExport, ".xls");
                }
            }
            else if (SYSElecParam.DigitalScaleName == "顶尖格式2" || SYSElecParam.DigitalScaleName == "顶尖LS6格式2")
            {
                // Both of these scale names share the .txp suffix. A path already ending in .TXP
                // matches because the extension was lower-cased.
                if (strLowExtendName != ".txp")
                {
                    SYSElecParam.DigitalScaleDefaultExport = System.IO.Path.ChangeExtension(SYSElecParam.DigitalScaleDefaultExport, ".txp");
                }
            }
            else if (SYSElecParam.DigitalScaleName == "友声")
            {
                // Example: "D:\out\plu.dat" has extension ".dat", which differs from ".tms", so
                // the stored path becomes "D:\out\plu.tms".
                if (strLowExtendName != ".tms")
                {
                    SYSElecParam.DigitalScaleDefaultExport = System.IO.Path.ChangeExtension(SYSElecParam.DigitalScaleDefaultExport, ".tms");
                }
            }
            else
            {
                // Every scale name not listed above lands here, including the XML formats handled
                // further down. Their path is then overwritten again inside the switch, so the
                // .txt suffix set here does not reach their output.
                if (strLowExtendName != ".txt")
                {
                    SYSElecParam.DigitalScaleDefaultExport = System.IO.Path.ChangeExtension(SYSElecParam.DigitalScaleDefaultExport, ".txt");
                }
            }

            //导出位置不可以选择，直接指定文件位置
            if (SYSElecParam.DigitalScaleName=="壹佳一C-L1" || SYSElecParam.DigitalScaleName.Contains("托利多"))
            {
                // This overrides whatever the user chose, including the extension fix above. Any
                // name containing the substring matches, so "托利多格式MTScaleKey" is first sent here
                // and later moved again to Data.xml in the switch.
                SYSElecParam.DigitalScaleDefaultExport = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "plu.txt";
            }
            if (SYSElecParam.DigitalScaleName=="佰伦斯")
            {
                // The relative folder is appended to the application base directory. That folder
                // must already exist for the later FileStream to open the file.
                SYSElecParam.DigitalScaleDefaultExport = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"BLSPLUFile\PLUData.txt";
            }

            ElecExportStrRet eStrRet=new ElecExportStrRet();
            // The retention value feeds the date offsets of the XML export and presumably the text
            // builders. It is required for every format, even those that do not read it, and it is
            // checked before the list is.
            if (string.IsNullOrWhiteSpace(SYSElecParam.DigitalScaleBarCodeRetention))
            {
                eRet.DownloadRetStr = "请填写保质期！";
                eRet.DownloadSuccess = false;                
                return eRet; 
            }
            // An empty list skips all writing and returns the "no products" message from the else
            // branch at the end.
            if (DownProductList.Count > 0)
            {
                // Any exception from building, writing or saving is caught below, logged with its
                // message, and turned into a generic failure result, so no partially written file
                // is reported as success.
                try
                {
                    // The switch matches exact scale names, while the path logic above also used
                    // Contains. Only these exact strings get the Excel or XML writers, and every
                    // other name falls to the text writer in the default case.
                    switch (SYSElecParam.DigitalScaleName)
                    {
                        case "大华条码称格式1":
                            // Only ExportTable is used from the builder result here. ExportStr and
                            // ExportHotKeyStr are ignored for this format.
                            eStrRet = BuildExportString(DownProductList);                        
                            // A table with no rows means the builder produced nothing for these
                            // products, so no Excel file is written and failure is returned before
                            // the boolElecDown check.
                            if (eStrRet.ExportTable.Rows.Count > 0)
                            {
                                DataTable ExDT = new DataTable();
                                ExDT = eStrRet.ExportTable;
                                // ExcelService writes to the .xls path fixed earlier.
                                ExcelService.ExportExcel(ExDT, SYSElecParam.DigitalScaleDefaultExport);
                            }
                            else
                            {
                                eRet.DownloadRetStr = "没有要导出的商品列表！";
                                eRet.DownloadSuccess = false;
                                return eRet;
                            }
                            break;
                        //耐克斯ADS-P用xml
                        case "耐克斯ADS-P":
                            // The path is rebuilt from BaseDirectory and PLU.xml and stored back
                            // into the shared setting, so the path chosen by the user is ignored
                            // for this format. xmlDoc.Save after the loop overwrites any existing
                            // PLU.xml there.
                            string ErrPath = AppDomain.CurrentDomain.BaseDirectory+"PLU.xml";
                            SYSElecParam.DigitalScaleDefaultExport = ErrPath;
                            XmlDocument xmlDoc = new XmlDocument();
                            // The declaration is appended before the root element so it becomes
                            // the document's first node. XmlDocument only allows the declaration
                            // in that position.
                            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                            XmlElement rootel = xmlDoc.CreateElement("DocumentElement");
                            xmlDoc.AppendChild(rootel);
                            // Each product becomes one PLU element with fourteen child fields.
                            // Only PLUID, Name, Price and VIPprice come from the product, and the
                            // remaining fields are fixed constants written identically for every
                            // item.
                            foreach (t_bi_product_Model p in DownProductList)
                            {
                                XmlElement PLUel = xmlDoc.CreateElement("PLU");
                                PLUel.InnerText = "";
                                rootel.AppendChild(PLUel);

                                XmlElement idel = xmlDoc.CreateElement("PLUID");
                                // The scale's PLU number is the product's id, not its code. The
                                // Toledo case below uses code instead.
                                idel.InnerText = p.id.ToString();
                                PLUel.AppendChild(idel);

                                XmlElement Nameel = xmlDoc.CreateElement("Name");
                                Nameel.InnerText = p.name;
                                PLUel.AppendChild(Nameel);

                                XmlElement Remarkel = xmlDoc.CreateElement("Remark");
                                Remarkel.InnerText = "1";
                                PLUel.AppendChild(Remarkel);

                                XmlElement UnitIDel = xmlDoc.CreateElement("UnitID");
                                UnitIDel.InnerText = "1";
                                PLUel.AppendChild(UnitIDel);

                                XmlElement Tareel = xmlDoc.CreateElement("Tare");
                                Tareel.InnerText = "0";
                                PLUel.AppendChild(Tareel);

                                XmlElement Priceel = xmlDoc.CreateElement("Price");
                                // The price is turned into text with ToString, so its format
                                // follows the current culture of the running process.
                                Priceel.InnerText = p.sellprice.ToString();
                                PLUel.AppendChild(Priceel);

                                XmlElement PC_UDel = xmlDoc.CreateElement("PC_UD");
                                PC_UDel.InnerText = "0";
                                PLUel.AppendChild(PC_UDel);

                                XmlElement Packtypeel = xmlDoc.CreateElement("Packtype");
                                Packtypeel.InnerText = "0";
                                PLUel.AppendChild(Packtypeel);

                                XmlElement PackValueel = xmlDoc.CreateElement("PackValue");
                                PackValueel.InnerText = "0";
                                PLUel.AppendChild(PackValueel);

                                XmlElement PackDeviationel = xmlDoc.CreateElement("PackDeviation");
                                PackDeviationel.InnerText = "0";
                                PLUel.AppendChild(PackDeviationel);

                                XmlElement BarF1el = xmlDoc.CreateElement("BarF1");
                                BarF1el.InnerText = "0";
                                PLUel.AppendChild(BarF1el);

                                XmlElement Text1el = xmlDoc.CreateElement("Text1");
                                Text1el.InnerText = "0";
                                PLUel.AppendChild(Text1el);

                                XmlElement PointConvertel = xmlDoc.CreateElement("PointConvert");
                                PointConvertel.InnerText = "0";
                                PLUel.AppendChild(PointConvertel);

                                XmlElement VIPpricel = xmlDoc.CreateElement("VIPprice");
                                // VIPprice is filled from mprice1.
                                VIPpricel.InnerText = p.mprice1.ToString();
                                PLUel.AppendChild(VIPpricel);
                            }
                            //保存xml文档
                            xmlDoc.Save(ErrPath);
                            break;
                        case "托利多格式MTScaleKey":
                            // The output is fixed to Data.xml in the application base directory,
                            // replacing the plu.txt path set earlier for names containing "托利多".
                            // xmlDoc2.Save after the loop overwrites that file.
                            string Datapath = AppDomain.CurrentDomain.BaseDirectory+"Data.xml";
                            SYSElecParam.DigitalScaleDefaultExport = Datapath;
                            XmlDocument xmlDoc2 = new XmlDocument();
                            xmlDoc2.AppendChild(xmlDoc2.CreateXmlDeclaration("1.0", "utf-8", null));
                            XmlElement rootel2 = xmlDoc2.CreateElement("Data");
                            xmlDoc2.AppendChild(rootel2);
                            // Each product becomes one Item element. Item children are appended in
                            // a fixed sequence: PLU, DepartmentID, AlternativeItemIDs,
                            // Descriptions, CategoryIDs, ItemGroupID, Tares, ItemPrices, Taxes,
                            // Dates, TraceabilityFlag, LabelFormats, Barcodes, FixedQuantity.
                            foreach (t_bi_product_Model p in DownProductList)
                            {
                                XmlElement item = xmlDoc2.CreateElement("Item");
                                item.InnerText = "";
                                rootel2.AppendChild(item);

                                XmlElement pluel = xmlDoc2.CreateElement("PLU");
                                // Here the PLU number is the product code.
                                pluel.InnerText = p.code.ToString();
                                item.AppendChild(pluel);

                                XmlElement departel = xmlDoc2.CreateElement("DepartmentID");
                                departel.InnerText = "0";
                                item.AppendChild(departel);

                                XmlElement altel = xmlDoc2.CreateElement("AlternativeItemIDs");
                                XmlElement altiel = xmlDoc2.CreateElement("AlternativeItemID");
                                altiel.InnerText = "1";
                                altel.AppendChild(altiel);
                                item.AppendChild(altel);

                                // Two Description entries are written with ID 0 and ID 1, both
                                // marked ItemName and both holding the product name. The variables
                                // are reused after the first one is appended, so each AppendChild
                                // receives a freshly created node.
                                XmlElement descel = xmlDoc2.CreateElement("Descriptions");
                                XmlElement subdescel = xmlDoc2.CreateElement("Description");

                                XmlAttribute idAttr = xmlDoc2.CreateAttribute("ID");
                                idAttr.Value = "0";
                                subdescel.Attributes.Append(idAttr);

                                XmlAttribute lanAttr = xmlDoc2.CreateAttribute("Language");
                                lanAttr.Value = "zho";
                                subdescel.Attributes.Append(lanAttr);

                                XmlAttribute typeAttr = xmlDoc2.CreateAttribute("Type");
                                typeAttr.Value = "ItemName";
                                subdescel.Attributes.Append(typeAttr);

                                XmlAttribute indexAttr = xmlDoc2.CreateAttribute("Index");
                                indexAttr.Value = "0";
                                subdescel.Attributes.Append(indexAttr);

                                subdescel.InnerText = p.name;
                                descel.AppendChild(subdescel);

                                // Reassigning subdescel and the attribute variables does not
                                // affect the element already appended, because the first
                                // Description was attached to descel before this line.
                                subdescel = xmlDoc2.CreateElement("Description");
                                idAttr = xmlDoc2.CreateAttribute("ID");
                                idAttr.Value = "1";
                                subdescel.Attributes.Append(idAttr);

                                lanAttr = xmlDoc2.CreateAttribute("Language");
                                lanAttr.Value = "zho";
                                subdescel.Attributes.Append(lanAttr);

                                typeAttr = xmlDoc2.CreateAttribute("Type");
                                typeAttr.Value = "ItemName";
                                subdescel.Attributes.Append(typeAttr);

                                indexAttr = xmlDoc2.CreateAttribute("Index");
                                indexAttr.Value = "0";
                                subdescel.Attributes.Append(indexAttr);

                                subdescel.InnerText = p.name;
                                descel.AppendChild(subdescel);

                                
                                item.AppendChild(descel);

                                XmlElement cateel = xmlDoc2.CreateElement("CategoryIDs");
                                XmlElement subcateel = xmlDoc2.CreateElement("CategoryID");
                                subcateel.InnerText = "0";
                                cateel.AppendChild(subcateel);
                                item.AppendChild(cateel);

                                XmlElement groupel = xmlDoc2.CreateElement("ItemGroupID");
                                groupel.InnerText = "1";
                                item.AppendChild(groupel);

                                XmlElement taresel = xmlDoc2.CreateElement("Tares");
                                XmlElement tareeel = xmlDoc2.CreateElement("TareID");
                                tareeel.InnerText = "1";
                                taresel.AppendChild(tareeel);
                                item.AppendChild(taresel);

                                // Two ItemPrice entries with Index 0 and 1 both carry sellprice
                                // per kilogram in CNY, with override and discount allowed and
                                // quantity 0.
                                XmlElement priceel = xmlDoc2.CreateElement("ItemPrices");
                                XmlElement Itemprice = xmlDoc2.CreateElement("ItemPrice");

                                indexAttr = xmlDoc2.CreateAttribute("Index");
                                indexAttr.Value = "0";
                                Itemprice.Attributes.Append(indexAttr);


                                XmlAttribute UnitOfAttr = xmlDoc2.CreateAttribute("UnitOfMeasureCode");
                                UnitOfAttr.Value = "KGM";
                                Itemprice.Attributes.Append(UnitOfAttr);

                                XmlAttribute PriceOverAttr = xmlDoc2.CreateAttribute("PriceOverrideFlag");
                                PriceOverAttr.Value = "true";
                                Itemprice.Attributes.Append(PriceOverAttr);

                                XmlAttribute DiscouontAttr = xmlDoc2.CreateAttribute("DiscountFlag");
                                DiscouontAttr.Value = "true";
                                Itemprice.Attributes.Append(DiscouontAttr);

                                XmlAttribute QuantityAttr = xmlDoc2.CreateAttribute("Quantity");
                                QuantityAttr.Value = "0";
                                Itemprice.Attributes.Append(QuantityAttr);

                                XmlAttribute currAttr = xmlDoc2.CreateAttribute("Currency");
                                currAttr.Value = "CNY";
                                Itemprice.Attributes.Append(currAttr);

                                Itemprice.InnerText = p.sellprice.ToString();
                                priceel.AppendChild(Itemprice);

                                ///第二个价格
                                Itemprice = xmlDoc2.CreateElement("ItemPrice");

                                // The second price must get new attribute objects. An XmlAttribute
                                // already attached to one element cannot be appended to another,
                                // so the variables are refilled from CreateAttribute.
                                indexAttr = xmlDoc2.CreateAttribute("Index");
                                indexAttr.Value = "1";
                                Itemprice.Attributes.Append(indexAttr);


                                UnitOfAttr = xmlDoc2.CreateAttribute("UnitOfMeasureCode");
                                UnitOfAttr.Value = "KGM";
                                Itemprice.Attributes.Append(UnitOfAttr);

                                PriceOverAttr = xmlDoc2.CreateAttribute("PriceOverrideFlag");
                                PriceOverAttr.Value = "true";
                                Itemprice.Attributes.Append(PriceOverAttr);

                                DiscouontAttr = xmlDoc2.CreateAttribute("DiscountFlag");
                                DiscouontAttr.Value = "true";
                                Itemprice.Attributes.Append(DiscouontAttr);

                                QuantityAttr = xmlDoc2.CreateAttribute("Quantity");
                                QuantityAttr.Value = "0";
                                Itemprice.Attributes.Append(QuantityAttr);

                                currAttr = xmlDoc2.CreateAttribute("Currency");
                                currAttr.Value = "CNY";
                                Itemprice.Attributes.Append(currAttr);

                                Itemprice.InnerText = p.sellprice.ToString();
                                priceel.AppendChild(Itemprice);
                                item.AppendChild(priceel);


                                XmlElement texel = xmlDoc2.CreateElement("Taxes");
                                XmlElement subtexel = xmlDoc2.CreateElement("TaxRuleID");
                                subtexel.InnerText = "1";
                                texel.AppendChild(subtexel);
                                item.AppendChild(texel);


                                // Three date offsets are written: BestBefore and SellBy both use
                                // the retention value checked at the start as a day count, and
                                // PackedDate carries today's date.
                                XmlElement dateel = xmlDoc2.CreateElement("Dates");
                                XmlElement datesubel = xmlDoc2.CreateElement("DateOffset");

                                XmlAttribute TypeAttr = xmlDoc2.CreateAttribute("Type");
                                TypeAttr.Value = "BestBefore";
                                datesubel.Attributes.Append(TypeAttr);

                                XmlAttribute UnitOffAttr = xmlDoc2.CreateAttribute("UnitOfOffset");
                                UnitOffAttr.Value = "day";
                                datesubel.Attributes.Append(UnitOffAttr);

                                XmlAttribute PrintAttr = xmlDoc2.CreateAttribute("PrintFormat");
                                PrintAttr.Value = "MMDD";
                                datesubel.Attributes.Append(PrintAttr);

                                // Example: a retention value of "7" writes a BestBefore offset of
                                // 7 days, printed as MMDD.
                                datesubel.InnerText = SYSElecParam.DigitalScaleBarCodeRetention;
                                dateel.AppendChild(datesubel);

                                ///保质期格式不一样，所以另外一种格式
                                datesubel = xmlDoc2.CreateElement("DateOffset");

                                TypeAttr = xmlDoc2.CreateAttribute("Type");
                                TypeAttr.Value = "SellBy";
                                datesubel.Attributes.Append(TypeAttr);

                                UnitOffAttr = xmlDoc2.CreateAttribute("UnitOfOffset");
                                UnitOffAttr.Value = "day";
                                datesubel.Attributes.Append(UnitOffAttr);

                                PrintAttr = xmlDoc2.CreateAttribute("PrintFormat");
                                PrintAttr.Value = "DDMMYY";
                                datesubel.Attributes.Append(PrintAttr);

                                datesubel.InnerText = SYSElecParam.DigitalScaleBarCodeRetention;
                                dateel.AppendChild(datesubel);
                                
                                datesubel = xmlDoc2.CreateElement("DateOffset");

                                TypeAttr = xmlDoc2.CreateAttribute("Type");
                                TypeAttr.Value = "PackedDate";
                                datesubel.Attributes.Append(TypeAttr);

                                UnitOffAttr = xmlDoc2.CreateAttribute("UnitOfOffset");
                                UnitOffAttr.Value = "date";
                                datesubel.Attributes.Append(UnitOffAttr);

                                PrintAttr = xmlDoc2.CreateAttribute("PrintFormat");
                                PrintAttr.Value = "YYMMDD";
                                datesubel.Attributes.Append(PrintAttr);

                                // Unlike the two offsets above, PackedDate holds an actual date
                                // formatted as yyyy-MM-dd, taken from the clock when each item is
                                // built.
                                datesubel.InnerText = DateTime.Now.ToString("yyyy-MM-dd");
                                dateel.AppendChild(datesubel);
                                item.AppendChild(dateel);


                                XmlElement traceel = xmlDoc2.CreateElement("TraceabilityFlag");
                                traceel.InnerText = "false";
                                item.AppendChild(traceel);


                                // Two label format slots are filled: Index 0 uses format 1 and
                                // Index 1 uses format 11.
                                XmlElement labelsel = xmlDoc2.CreateElement("LabelFormats");

                                XmlElement Labelsub = xmlDoc2.CreateElement("LabelFormatID");
                                XmlAttribute labelAttr = xmlDoc2.CreateAttribute("Index");
                                labelAttr.Value = "0";
                                Labelsub.Attributes.Append(labelAttr);
                                Labelsub.InnerText = "1";
                                labelsel.AppendChild(Labelsub);

                                Labelsub = xmlDoc2.CreateElement("LabelFormatID");
                                labelAttr = xmlDoc2.CreateAttribute("Index");
                                labelAttr.Value = "1";
                                Labelsub.Attributes.Append(labelAttr);
                                Labelsub.InnerText = "11";
                                labelsel.AppendChild(Labelsub);
                                item.AppendChild(labelsel);


                                // Every item is linked to barcode definition 2.
                                XmlElement barel = xmlDoc2.CreateElement("Barcodes");
                                XmlElement barsubel = xmlDoc2.CreateElement("BarcodeID");
                                barsubel.InnerText = "2";
                                barel.AppendChild(barsubel);
                                item.AppendChild(barel);


                                // FixedQuantity is written as 10.000000 KGM with EntryRequiredFlag
                                // false for every item.
                                XmlElement fixedel = xmlDoc2.CreateElement("FixedQuantity");
                                XmlAttribute qulaAttr = xmlDoc2.CreateAttribute("UnitOfMeasureCode");
                                qulaAttr.Value = "KGM";
                                fixedel.Attributes.Append(qulaAttr);

                                XmlAttribute entryAttr = xmlDoc2.CreateAttribute("EntryRequiredFlag");
                                entryAttr.Value = "false";
                                fixedel.Attributes.Append(entryAttr);
                                fixedel.InnerText = "10.000000";
                                item.AppendChild(fixedel);

                            }
                            //保存xml文档
                            xmlDoc2.Save(Datapath);
                            break;
                        default:
                            // The text formats depend on BuildExportString. An empty ExportStr is
                            // how that method signals a scale name without a text export,
                            // including the unsaved "NONE" selection.
                            eStrRet = BuildExportString(DownProductList);
                            // The product-text file is written first. If it is empty the method
                            // returns at once, so the hot-key file is never written without it.
                            if (!string.IsNullOrWhiteSpace(eStrRet.ExportStr))
                            {
                                // The text is encoded as gb2312 before writing, so Chinese product
                                // names are stored in that code page rather than UTF-8.
                                byte[] buffer = Encoding.GetEncoding("gb2312").GetBytes(eStrRet.ExportStr);
                                // FileMode.Create truncates an existing file or makes a new one at
                                // the path settled above. The directory must already exist, or the
                                // constructor throws and the catch below reports failure.
                                FileStream fs1 = new FileStream(SYSElecParam.DigitalScaleDefaultExport, FileMode.Create);//括号里是文件存取位置
                                fs1.Write(buffer, 0, buffer.Length);
                                fs1.Close();
                                fs1.Dispose();
                            }
                            else
                            {
                                // "NONE" gets a separate message asking the user to save the
                                // format selection first. Any other name with an empty string is
                                // reported as not exportable, pointing the user to the download
                                // function instead.
                                if (SYSElecParam.DigitalScaleName=="NONE")
                                {
                                    eRet.DownloadRetStr = "您还未保存当前选择的条码秤导出格式，请点击“保存”后，再导出！";
                                }
                                else
                                {
                                    eRet.DownloadRetStr = SYSElecParam.DigitalScaleName + "：此条码秤格式不支持导出成文档，请使用下载进行下传数据！";
                                }
                                eRet.DownloadSuccess = false;
                                return eRet;
                            }
                            //按热键的需求，导出按热键
                            if (!string.IsNullOrWhiteSpace(eStrRet.ExportHotKeyStr))
                            {
                                byte[] buffer2 = Encoding.GetEncoding("gb2312").GetBytes(eStrRet.ExportHotKeyStr);
                                // The bare file name is resolved against the process's current
                                // working directory, not the application base used for the other
                                // fixed paths. It is also written only when the builder produced
                                // hot-key text.
                                FileStream fs2 = new FileStream("HotKey.txt", FileMode.Create);//括号里是文件存取位置
                                fs2.Write(buffer2, 0, buffer2.Length);
                                fs2.Close();
                                fs2.Dispose();
                            }
                            break;
                    }

                    // Success is decided by the class-level boolElecDown flag, not by the write
                    // steps above. When the flag is true the message reports a failed export, even
                    // though the file may already have been written.
                    if (!boolElecDown)
                    {
                        eRet.DownloadRetStr = "导出完成！";
                        eRet.DownloadSuccess = true;
                        return eRet;
                    }
                    else
                    {
                        eRet.DownloadRetStr = "导出文件失败！";
                        eRet.DownloadSuccess = false;
                        return eRet;
                    }

                }
                catch (Exception ex)
                {
                    // The exception detail goes only to the log file, and the caller sees a fixed
                    // message.
                    eRet.DownloadRetStr = "生成导出文件失败！";
                    Log4NetService.NotesToFile("生成导出文件异常：" + ex.Message);
                    eRet.DownloadSuccess = false;
                    return eRet;
                }
            }
            else
            {
                // Reached when the list has zero items. A retention check failure would already
                // have returned before this point.
                eRet.DownloadRetStr = "没有要导出的商品列表！";
                eRet.DownloadSuccess = false;
                return eRet;
            }

        }

        /// <summary>
        /// 将本门店的商品，加入到本次下载的明细列表
        /// </summary>
        /// <param name="productslist"></param>
        /// <param name="productsbranchInfoList"></param>
        public void BuildEList(List<t_bi_product_Model> productslist, ObservableCollection<ProdBranchInfo> productsbranchInfoList)
        {
            // Products are matched by code against item_no. A product whose code is already in the
            // collection is skipped, including a repeat within productslist itself, since each
            // added entry is visible to the next check.
            foreach (t_bi_product_Model products in productslist)
            {
                //若不重复添加已添加的商品
                if (productsbranchInfoList.FirstOrDefault(c => c.item_no == products.code) == null)
                {
                    // The row number and Id are both the new 1-based position. Example: a
                    // collection holding 2 entries gives the next added product rowno 3 and Id 3.
                    // Numbering stays consecutive only while entries are added and never removed.
                    ProdBranchInfo pInfo = new ProdBranchInfo(products);                    
                    pInfo.rowno = productsbranchInfoList.Count + 1;
                    pInfo.Id = productsbranchInfoList.Count + 1;
                    productsbranchInfoList.Add(pInfo);
                }
            }
        }


        #region Private Area                

        /// <summary>
        /// Returns the fourth dot-separated segment of the string, or "0" when there are not
        /// exactly four segments or splitting fails.
        /// </summary>
        private string GetIPFourStr(string sGetIP)
        {
            string sIP = sGetIP;
            string sFour = "0";
            try
            {
                string[] IpDT = sIP.Split('.');
                if (IpDT.Length == 4)
                {
                    sFour = IpDT[3];
                }
            }
            catch (Exception)
            {
                // A null input makes Split throw, and the exception is turned into the "0" default
                // here instead of reaching the caller.
                sFour = "0";
            }
            return sFour;
        }

        #endregion
    }
}
