/*
 * Loads record sheets of eleven kinds from .xls workbooks, splits each sheet's rows into accepted
 * and rejected tables, and shows both tables in paired grids. It then uploads the accepted rows to
 * a server, polls for the server's verdict and maps that verdict back into the rejected grids. A
 * file pick runs ImportExeclFile on a worker, which calls ExcelToDataTable and passes its two
 * tables through TabImportData and TabImportDataErr to RefreshTips, which stores them in the
 * per-kind fields. The confirm click copies the chosen kind's accepted table into dsExportData for
 * ConfirmImportExeclFile. PosImportByExcel fills four kinds from a JSON reply, using the empty
 * templates, and uploads them on four concurrent UpLoadPosMoveFile threads.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using TelriVo.CommControls;

namespace TelriVo.UI
{
    /// <summary>
    /// UCExecelImportData.xaml 的交互逻辑
    /// </summary>
    public partial class UCExecelImportData : TelriVo.CommControls.BaseUserControl
    {
        /// <summary>
        /// Holds only the most recent load thread. Each file selection assigns a new thread here
        /// without waiting for or stopping an earlier one. Nothing else in this control reads the
        /// field after the thread has been started.
        /// </summary>
        Thread tImportData;
        /// <summary>
        /// Shared by the confirm upload and by each of the four migration uploads. PosImportByExcel
        /// assigns it four times in a row, so afterwards it refers only to the supplier upload
        /// thread, the last one started. The earlier threads keep running, each reading its own
        /// DataSet field.
        /// </summary>
        Thread tExportData;
        /// <summary>
        /// Shared by every instance and passed to each DeserializeObject call here. Only
        /// JsonConverSetting creates it.
        /// </summary>
        public static JsonSerializerSettings JsonSeriSetting;
        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// the same. ConfirmImportExeclFile clears it as its first step and sets it again as its
        /// last step, both from the worker thread. Anything bound to it therefore reads false for
        /// the whole render, upload and polling run.
        /// </summary>
        public virtual Boolean ImportEnable
        {
            get
            {
                return m_ImportEnable;
            }
            set
            {
                m_ImportEnable = value;
                this.RaisePropertyChanged("ImportEnable");
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Backing store for ImportEnable. Because it starts true, the property reads true before
        /// any upload has run.
        /// </summary>
        private Boolean m_ImportEnable = true;
        /// <summary>
        /// Path of the sheet to load. PosImportByExcel also overwrites it with template paths.
        /// </summary>
        public String sImportFileName = "";
        /// <summary>
        /// Record type text, matched against the combo texts. It is set on the UI thread before a
        /// worker starts and is also overwritten by PosImportByExcel.
        /// </summary>
        public String sImportItemName = "";
        /// <summary>
        /// Holds the copy of the valid table being uploaded. Its Tables[0].TableName drives the
        /// mapping of server results.
        /// </summary>
        private DataSet dsExportData = new DataSet();
        /// <summary>
        /// Receives the result of each ExcelToDataTable call made by ImportExeclFile. Its Tables[0]
        /// and Tables[1] are read out into TabImportData and TabImportDataErr immediately, and the
        /// DataSet itself is not used again.
        /// </summary>
        private DataSet dsImportData = new DataSet();
        /// <summary>
        /// One DataSet per migrated type, because the four uploads run on concurrent threads.
        /// </summary>
        private DataSet dsMoveDataProduct = new DataSet();
        private DataSet dsMoveDataProductType = new DataSet();
        private DataSet dsMoveDataSupplier = new DataSet();
        private DataSet dsMoveDatabVip = new DataSet();
        /// <summary>
        /// Output of the latest ExcelToDataTable call. RefreshTips copies these references into the
        /// type-specific fields.
        /// </summary>
        private DataTable TabImportData = new DataTable();
        /// <summary>
        /// Besides holding the loader's rejected rows, this field is reassigned by the
        /// server-result code to the DeepClone result of a type's error table. That happens right
        /// before a RefreshTips call, so that RefreshTips then stores the value in the type's
        /// Errtab field and binds the error grid to it.
        /// </summary>
        private DataTable TabImportDataErr = new DataTable();
        /// <summary>
        /// 货商数据展示
        /// </summary>
        private DataTable tabSupplier = new DataTable();
        /// <summary>
        /// 采购人数据展示
        /// </summary>
        private DataTable tabCustomer = new DataTable();
        /// <summary>
        /// 商品分类数据展示
        /// </summary>
        private DataTable tabProductType = new DataTable();
        /// <summary>
        /// 商品数据展示
        /// </summary>
        private DataTable tabProduct = new DataTable();
        /// <summary>
        /// 会员数据展示
        /// </summary>
        private DataTable tabVip = new DataTable();
        /// <summary>
        /// 商品档案（带颜色尺码）数据展示
        /// </summary>
        private DataTable tabProductColor = new DataTable();
        /// <summary>
        /// 商品档案（颜色尺码多行）数据展示
        /// </summary>
        private DataTable tabProductColorMore = new DataTable();
        /// <summary>
        /// 颜色档案数据展示
        /// </summary>
        private DataTable tabColor = new DataTable();
        /// <summary>
        /// 颜色组档案数据展示
        /// </summary>
        private DataTable tabColorGroup = new DataTable();
        /// <summary>
        /// 尺码档案数据展示
        /// </summary>
        private DataTable tabSize = new DataTable();
        /// <summary>
        /// 尺码组档案数据展示
        /// </summary>
        private DataTable tabSizeGroup = new DataTable();

        private DataTable TmptabSupplier = new DataTable();
        private DataTable TmptabCustomer = new DataTable();
        private DataTable TmptabProductType = new DataTable();
        private DataTable TmptabProduct = new DataTable();
        private DataTable TmptabVip = new DataTable();
        private DataTable TmptabProductColor = new DataTable();
        private DataTable TmptabProductColorMore = new DataTable();
        private DataTable TmptabColor = new DataTable();
        private DataTable TmptabColorGroup = new DataTable();
        private DataTable TmptabSize = new DataTable();
        private DataTable TmptabSizeGroup = new DataTable();

        /// <summary>
        /// Each error table has the same columns, in the same order, as the matching valid table,
        /// plus "出错信息" at the end. The server-result code copies cells by position and relies on
        /// this layout.
        /// </summary>
        private DataTable ErrtabSupplier = new DataTable();
        private DataTable ErrtabCustomer = new DataTable();
        private DataTable ErrtabProductType = new DataTable();
        private DataTable ErrtabProduct = new DataTable();
        private DataTable ErrtabVip = new DataTable();
        private DataTable ErrtabProductColor = new DataTable();
        private DataTable ErrtabProductColorMore = new DataTable();
        private DataTable ErrtabColor = new DataTable();
        private DataTable ErrtabColorGroup = new DataTable();
        private DataTable ErrtabSize = new DataTable();
        private DataTable ErrtabSizeGroup = new DataTable();

        /// <summary>
        /// Barcodes of product rows accepted so far in the current load. It is cleared at the start
        /// of each product-type load.
        /// </summary>
        private List<string> ListBarCode = new List<string>();
        /// <summary>
        /// Empty unless the last load stopped because a required column header was missing.
        /// ImportExeclFile then shows it instead of the counts.
        /// </summary>
        private string sNoColSameInfo = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public UCExecelImportData()
        {
            // Runs first because every control touched below, such as cbbImportItem, is created by
            // the XAML that this call loads. Removing items before this call would find no items
            // to remove.
            this.InitializeComponent();

            // When the two ids differ, items are hidden by store flags. Product items stay only
            // when addproductflag is exactly 1. The member, supplier and customer items are hidden
            // when their flag equals 1. Removal is by text, so these strings must match the
            // ComboBox entries in the XAML exactly.
            if (CommBusiness.GetSID() != CommBusiness.GetSPID())
            {
                if (Program.systemParam.StoreInfo.addproductflag != 1)
                {
                    cbbImportItem.Items.Remove("商品档案(带颜色尺码)");
                    cbbImportItem.Items.Remove("商品档案(颜色尺码多行)");
                    cbbImportItem.Items.Remove("商品档案");
                    cbbImportItem.Items.Remove("商品分类档案");
                }
                if (Program.systemParam.StoreInfo.vipflag == 1)
                {
                    cbbImportItem.Items.Remove("会员档案");
                }
                if (Program.systemParam.StoreInfo.supflag == 1)
                {
                    cbbImportItem.Items.Remove("货商档案");
                }
                if (Program.systemParam.StoreInfo.custflag == 1)
                {
                    cbbImportItem.Items.Remove("客户档案");
                }
            }
            // Colour/size items stay only when the flag is the string "1". Any other value,
            // including empty, hides all six.
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                cbbImportItem.Items.Remove("商品档案(带颜色尺码)");
                cbbImportItem.Items.Remove("商品档案(颜色尺码多行)");
                cbbImportItem.Items.Remove("颜色档案");
                cbbImportItem.Items.Remove("颜色组档案");
                cbbImportItem.Items.Remove("尺码档案");
                cbbImportItem.Items.Remove("尺码组档案");
            }

            // The customer item is also removed here, whatever the store flags say.
            if (CommBusiness.IsMiniVerion == "1")
            {
                cbbImportItem.Items.Remove("客户档案");
            }

            // Hooked up only after the item removals above. From then on, each change of selection
            // moves both tab controls to the page for the type that was picked.
            this.cbbImportItem.SelectionChanged += cbbImportItem_SelectionChanged;

            // Assigned before DataContext is set. CloseCommand is a plain auto-property that
            // raises no change notification, so a binding that read it while it was still null
            // would never see the command.
            this.CloseCommand = new DelegateCommand(this.CloseCommandEvent);
            // Bindings in this control resolve against its own properties, such as CloseCommand
            // and ImportEnable.
            this.DataContext = this;
        }
        /// <summary>
        /// 关闭功能窗口
        /// </summary>
        /// <param name="obj"></param>
        private void CloseCommandEvent(Object obj)
        {
            // The command parameter is ignored. Closing is handed entirely to the shared view
            // model, and this control does nothing with its loaded tables first.
            TelriVo.ViewModels.CommViewModel.ExitBusiness();
        }

        /// <summary>
        /// Only rebinds grids to the tables already held in the type fields; unlike RefreshTips it
        /// never replaces them. It handles only the five basic record types. An empty item name
        /// updates just the text.
        /// </summary>
        private void RefreshPosTips(string msg, string sTmpItemName)
        {
            // BeginInvoke queues the action and returns at once, so a worker thread can call this
            // and carry on. The fields are read when the action runs, not when it is queued. A
            // table placed in tabSupplier or the other fields between those two moments is
            // therefore the one that gets bound.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The text is set before the switch, so it changes even when the item name matches
                // no case, for example the empty name used by every UpLoadPosMoveFile call.
                this.txtShowAllCount.Text = msg;
                switch (sTmpItemName)
                {
                    case "货商档案":
                        // Binding to DefaultView of whatever table the field holds at that moment
                        // lets the grid follow a table that PosImportByExcel has put in the field
                        // in place of the one bound before.
                        dbgSupplier.ItemsSource = tabSupplier.DefaultView;
                        dbgErrSupplier.ItemsSource = ErrtabSupplier.DefaultView;
                        break;
                    case "客户档案":
                        dbgCustomer.ItemsSource = tabCustomer.DefaultView;
                        dbgErrCustomer.ItemsSource = ErrtabCustomer.DefaultView;
                        break;
                    case "商品分类档案":
                        dbgProductType.ItemsSource = tabProductType.DefaultView;
                        dbgErrProductType.ItemsSource = ErrtabProductType.DefaultView;
                        break;
                    case "商品档案":
                        dbgProduct.ItemsSource = tabProduct.DefaultView;
                        dbgErrProduct.ItemsSource = ErrtabProduct.DefaultView;
                        break;
                    case "会员档案":
                        dbgVip.ItemsSource = tabVip.DefaultView;
                        dbgErrVip.ItemsSource = ErrtabVip.DefaultView;
                        break;
                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// Besides showing the text, this replaces the valid and error tables of the type named by
        /// sImportItemName with TabImportData and TabImportDataErr and rebinds both grids. The
        /// lambda runs later on the UI thread and reads the fields at that moment, not at call
        /// time. Changing TabImportDataErr and then calling this is how a new error table reaches
        /// the screen.
        /// </summary>
        private void RefreshTips(string msg)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.txtShowAllCount.Text = msg;

                Int32 TmpCount = TabImportData.Columns.Count;

                // The cases use the combo-box texts, including the parenthesised colour/size
                // names. This differs from the TableName values without parentheses that the
                // server-result switches use.
                switch (sImportItemName)
                {
                    case "货商档案":
                        // After this assignment the type field and TabImportData refer to the same
                        // table object. When ConfirmImportFile_Click later reads tabSupplier, it
                        // sees exactly the rows that the grid shows.
                        tabSupplier = TabImportData;
                        dbgSupplier.ItemsSource = tabSupplier.DefaultView;
                        ErrtabSupplier = TabImportDataErr;
                        dbgErrSupplier.ItemsSource = ErrtabSupplier.DefaultView;
                        break;
                    case "客户档案":
                        tabCustomer = TabImportData;
                        dbgCustomer.ItemsSource = tabCustomer.DefaultView;
                        ErrtabCustomer = TabImportDataErr;
                        dbgErrCustomer.ItemsSource = ErrtabCustomer.DefaultView;
                        break;
                    case "商品分类档案":
                        tabProductType = TabImportData;
                        dbgProductType.ItemsSource = tabProductType.DefaultView;
                        ErrtabProductType = TabImportDataErr;
                        dbgErrProductType.ItemsSource = ErrtabProductType.DefaultView;
                        break;
                    case "商品档案":
                        tabProduct = TabImportData;
                        dbgProduct.ItemsSource = tabProduct.DefaultView;
                        ErrtabProduct = TabImportDataErr;
                        dbgErrProduct.ItemsSource = ErrtabProduct.DefaultView;
                        break;
                    case "会员档案":
                        tabVip = TabImportData;
                        dbgVip.ItemsSource = tabVip.DefaultView;
                        ErrtabVip = TabImportDataErr;
                        dbgErrVip.ItemsSource = ErrtabVip.DefaultView;
                        break;
                    case "商品档案(带颜色尺码)":
                        // For the two colour/size product types and the four colour and size
                        // types, this is the only method that moves loaded tables into the type
                        // fields. RefreshPosTips has no cases for them.
                        tabProductColor = TabImportData;
                        dbgProductColor.ItemsSource = tabProductColor.DefaultView;
                        ErrtabProductColor = TabImportDataErr;
                        dbgErrProductColor.ItemsSource = ErrtabProductColor.DefaultView;
                        break;
                    case "商品档案(颜色尺码多行)":
                        tabProductColorMore = TabImportData;
                        dbgProductColorMore.ItemsSource = tabProductColorMore.DefaultView;
                        ErrtabProductColorMore = TabImportDataErr;
                        dbgErrProductColorMore.ItemsSource = ErrtabProductColorMore.DefaultView;
                        break;
                    case "颜色档案":
                        tabColor = TabImportData;
                        dbgColor.ItemsSource = tabColor.DefaultView;
                        ErrtabColor = TabImportDataErr;
                        dbgErrColor.ItemsSource = ErrtabColor.DefaultView;
                        break;
                    case "颜色组档案":
                        tabColorGroup = TabImportData;
                        dbgColorGroup.ItemsSource = tabColorGroup.DefaultView;
                        ErrtabColorGroup = TabImportDataErr;
                        dbgErrColorGroup.ItemsSource = ErrtabColorGroup.DefaultView;
                        break;
                    case "尺码档案":
                        tabSize = TabImportData;
                        dbgSize.ItemsSource = tabSize.DefaultView;
                        ErrtabSize = TabImportDataErr;
                        dbgErrSize.ItemsSource = ErrtabSize.DefaultView;
                        break;
                    case "尺码组档案":
                        tabSizeGroup = TabImportData;
                        dbgSizeGroup.ItemsSource = tabSizeGroup.DefaultView;
                        ErrtabSizeGroup = TabImportDataErr;
                        dbgErrSizeGroup.ItemsSource = ErrtabSizeGroup.DefaultView;
                        break;
                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// Appends to a daily file whose name starts with an eight-digit date, under Log\LogInfo.
        /// FileMode.Append creates the file if absent. If the folder is missing the open fails, and
        /// the failure goes only to log4net.
        /// </summary>
        private void WriteTxtLogFile(string sContent)
        {
            try
            {
                // yyyyMMdd gives eight digits, and the fixed suffix ImportError.txt follows them.
                // As a result, every call made on the same calendar day appends to one file.
                string sTmpPath = AppDomain.CurrentDomain.BaseDirectory + @"\Log\LogInfo\" + System.DateTime.Now.ToString("yyyyMMdd") + "ImportError.txt";
                FileStream fstr = new FileStream(sTmpPath, FileMode.Append);
                StreamWriter sm = null;
                sm = new StreamWriter(fstr);
                sm.WriteLine(sContent);
                // Closing the StreamWriter flushes the line and also closes the FileStream beneath
                // it, so the file is not left open between calls.
                sm.Close();
            }
            catch (Exception e)
            {
                // Only the exception message is recorded. The content that could not be written is
                // not passed on to log4net.
                Log4NetService.NotesToFile("WriteTxtLogFile异常：" + e.Message);
            }
        }

        /// <summary>
        /// Runs on the tExportData worker thread. It renders dsExportData to a fixed .xls in the
        /// base directory, uploads it, then polls for that upload's result and turns reported row
        /// errors into rows of the current type's error table. ImportEnable is false while it runs.
        /// </summary>
        private void ConfirmImportExeclFile()
        {
            this.ImportEnable = false;

            // RefreshTips also rebinds the grids for sImportItemName to TabImportData and
            // TabImportDataErr. ConfirmImportFile_Click has just pointed those at the type's own
            // tables, so the rebind shows the same tables and only the text visibly changes.
            RefreshTips("数据上传中,请耐心等待...");
            // The previous output is deleted first, so the File.Exists check after rendering sees
            // only this run's file.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "导出数据.xls"))
            {
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + "导出数据.xls");
            }

            // The category list is fetched again on every upload, and only its count is passed to
            // RenderToExcelFile together with the data.
            Int32 iTypeCount = productBusiness.QueryProductTypeAll().Count;

            // When the selected type had no valid rows, dsExportData has no tables at all. What
            // happens then depends on RenderToExcelFile, and a failed render ends in the final
            // else branch, which shows the renderer's message.
            BusunessResult renderResult = SeviceLayer.InterfaceService.ExcelRender.RenderToExcelFile(dsExportData, AppDomain.CurrentDomain.BaseDirectory + "导出数据.xls", iTypeCount);

            if (renderResult.Success)
            {
                string sTmpServerUrl = Constants.SERVER_URL + @"/data/upfile";

                string sRes = "";

                string sInterId = "";
                // This timestamp is uploaded with the file and kept in sInterId. A poll reply
                // counts as this upload's result only when its importflag equals it.
                string sTmpStamp = DateTime.Now.ToString("yyyyMMddhhmmssfff");
                // The file is checked again after rendering. If it is absent, sRes stays empty and
                // the flow ends with the tip that server import data could not be generated.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "导出数据.xls"))
                {
                    sRes = SeviceLayer.InterfaceService.ExcelService.UploadExcelFile(sTmpServerUrl, AppDomain.CurrentDomain.BaseDirectory + "导出数据.xls", CommBusiness.SID.ToString(), CommBusiness.SPID.ToString(), CommBusiness.systemParam.SysUserModel.userid, sTmpStamp);
                }

                // The timestamp is stored even if no upload was attempted. In that case sRes is
                // empty, the polling block is never entered, and the value is never compared.
                sInterId = sTmpStamp;

                if (!string.IsNullOrWhiteSpace(sRes))
                {
                    //{"retcode":0,"retmsg":"操作成功","data":"http://localhost:8080/file/down/PIC_active.xlsx"}
                    JObject outjo = (JObject)JsonConvert.DeserializeObject(sRes, JsonSeriSetting);
                    // sTmpRetMsg is set only when a poll reply carries retmsg, and that happens
                    // after the error-list handling in the same pass. On the first pass that has
                    // an error list it is therefore still empty, and on later passes it holds the
                    // previous reply's message.
                    string sTmpRetMsg = "";
                    string serverfilepath = "";

                    // Only a retcode that prints as "0" starts polling. Any other code, or a
                    // missing retcode, goes to the branch that logs retmsg and shows it after the
                    // failure prefix.
                    if (isSuccess(outjo))
                    {
                        // data is kept only when it names an .xls file. Otherwise every poll sends
                        // an empty "data" parameter.
                        if (outjo["data"] != null && outjo["data"].ToString().Contains(".xls"))
                            serverfilepath = outjo["data"].ToString();

                        RefreshTips(Constants.UpLoadSuccessfully + "，等待服务端返回导入结果...");

                        // iExeCount counts every pass, including passes whose request or parsing
                        // threw. bServerOper becomes true once a reply is taken as final, either
                        // because it carried an error list or because its retmsg lacked the
                        // waiting marker.
                        int iExeCount = 0;
                        bool bServerOper = false;

                        // At most 30 polls, with a 2-second pause after each one, so the wait
                        // before the timeout tip is at least 60 seconds plus request time. The
                        // loop stops early once bServerOper is set.
                        while (iExeCount < 30 && !bServerOper)
                        {
                            // From this point sTmpServerUrl points at the query endpoint. The
                            // upload endpoint it held before is not needed again during polling.
                            sTmpServerUrl = Constants.SERVER_URL + @"/data/queryupfile";

                            Dictionary<string, string> dicParam = new Dictionary<string, string>();
                            // Every poll sends the same single parameter. The request itself does
                            // not identify this upload, so the importflag comparison below is what
                            // ties a reply to it.
                            dicParam.Add("data", serverfilepath);

                            try
                            {
                                // Any exception from this request, or from parsing the reply
                                // below, is caught at the bottom of the loop body. That pass still
                                // counts toward the 30 polls and is followed by the usual 2-second
                                // pause.
                                string result = ClientSynBusiness.ZMHttpRequest(sTmpServerUrl, dicParam);

                                if (!string.IsNullOrWhiteSpace(result))
                                {
                                    //{"retcode":0,"retmsg":"操作成功","data":"http://localhost:8080/file/down/PIC_active.xlsx"}
                                    JObject jo = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);

                                    // data may be a plain string, like the URL in the sample
                                    // reply, rather than an object. Reading importflag from a
                                    // string token throws, and the catch below turns that into an
                                    // error tip for the pass.
                                    var jstr = jo["data"];

                                    string serverTips = "";

                                    if (jstr != null)
                                    {
                                        // A reply whose importflag differs belongs to another
                                        // upload and is treated as carrying no errors.
                                        if (jstr["importflag"] != null && jstr["importflag"].ToString() == sInterId)
                                        {
                                            // When errorlist is a JSON string, ToString returns
                                            // its text without quotes and keeps the line breaks
                                            // that the split below depends on.
                                            serverTips = jstr["errorlist"] == null ? "" : jstr["errorlist"].ToString(); ;
                                        }
                                        else
                                        {
                                            serverTips = "";
                                        }
                                    }
                                    else
                                    {
                                        serverTips = "";
                                    }

                                    // A non-empty error list ends polling after this pass. The
                                    // list holds one message per line.
                                    if (!string.IsNullOrWhiteSpace(serverTips))
                                    {
                                        bServerOper = true;
                                        // The split uses '\n' only. If the server ends its lines
                                        // with "\r\n", each line keeps a trailing '\r', and that
                                        // character becomes part of the message text copied into
                                        // the error row.
                                        string[] ErrList = serverTips.Split('\n');

                                        int iXStart = 0;
                                        int iXEnd = 0;
                                        string iErrRowInfo = "";
                                        string iErrRowDesc = "";

                                        // iErrorCount counts duplicate-barcode rows and decides
                                        // the second result branch. iBarCodeDupCount is reused as
                                        // the column cursor in every copy loop and is reset before
                                        // each one.
                                        int iRecordId = 0;
                                        int iErrorCount = 0;
                                        int iErrRow = 0;
                                        int iBarCodeDupCount = 0;

                                        // Each line is either "第N行" plus a message for one row, a
                                        // line listing all duplicate barcodes, or free text.
                                        foreach (var item in ErrList)
                                        {
                                            // Example: "第12行：名称重复" gives iXStart 0, iXEnd 3, row
                                            // text "12" and message "：名称重复".
                                            iXStart = item.IndexOf("第");
                                            iXEnd = item.IndexOf("行");
                                            // This tip is queued once for every line in the list.
                                            // They all run on the UI thread in order, so only the
                                            // last text queued in the pass stays visible.
                                            RefreshTips("正在处理异常数据,请耐心等待...");

                                            // When neither marker is present, both indexes are -1
                                            // and the difference is 0, so the line takes this
                                            // branch along with lines where "行" comes first.
                                            if (iXEnd - iXStart <= 0)
                                            {
                                                //处理所有条码导入条码重复信息
                                                if (item.Contains("所有重复条码:"))
                                                {
                                                    //服务端校验错误信息
                                                    /*
                                                     * 第0行：premyid:PM201611231936402505 该货号已经存在;
                                                     * 第0行：premyid:PM201611231936402505 该货号已经存在;
                                                     * 所有重复条码:22221504,95059500,95059600,95059700,95059800,95059400;
                                                     */
                                                    string sBarCodeDupInfo = item.Substring(7, item.Length - 8);
                                                    // The substring above skips the 7-character marker,
                                                    // which must start the line, and drops the line's
                                                    // final character. Example: "所有重复条码:11111,22222;"
                                                    // has length 19, so Substring(7, 11) leaves
                                                    // "11111,22222", and this split gives two entries.
                                                    string[] sBarCodeDup = sBarCodeDupInfo.Split(',');

                                                    // Only product uploads turn the duplicate-barcode
                                                    // list into error rows. For other types the line is
                                                    // ignored.
                                                    switch (this.dsExportData.Tables[0].TableName)
                                                    {
                                                        // Only the plain product type is listed here.
                                                        // Uploads of the colour/size product types carry
                                                        // TableName values without parentheses that fall to
                                                        // default, so their duplicate-barcode lines add no
                                                        // rows.
                                                        case "商品档案":
                                                            foreach (var stritem in sBarCodeDup)
                                                            {
                                                                // Entries of three characters or fewer are skipped.
                                                                if (stritem.Length > 3)
                                                                {
                                                                    DataRow rowOld = null;
                                                                    try
                                                                    {
                                                                        // Single quotes are doubled for the DataTable.Select
                                                                        // expression, so O'K becomes 'O''K'. If the barcode
                                                                        // is not among the valid rows, the error row carries
                                                                        // only the message.
                                                                        if (tabProduct.Select("商品条码 = " + '\'' + stritem.Replace("'", "''") + '\'') != null && tabProduct.Select("商品条码 = " + '\'' + stritem.Replace("'", "''") + '\'').Count() > 0)
                                                                        {
                                                                            // DataTable.Select returns matches in table order,
                                                                            // and First takes the earliest. The barcode check in
                                                                            // ExcelToDataTable lets only one accepted row per
                                                                            // barcode into tabProduct, so normally there is a
                                                                            // single match.
                                                                            rowOld = tabProduct.Select("商品条码 = " + '\'' + stritem.Replace("'", "''") + '\'').First();
                                                                        }
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        SeviceLayer.Log4NetService.NotesToFile("查询导入条码异常：" + ex.Message);
                                                                    }

                                                                    // NewRow creates a detached row with the error
                                                                    // table's columns. It joins ErrtabProduct only when
                                                                    // the dispatcher action below adds it, and until
                                                                    // then edits to it are not seen by any grid.
                                                                    DataRow newRow = ErrtabProduct.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    try
                                                                    {
                                                                        if (rowOld != null)
                                                                        {
                                                                            int icolcount = tabProduct.Columns.Count;
                                                                            // Cells are copied by position over the valid
                                                                            // table's columns. The error table has the same
                                                                            // order, so "出错信息", its extra last column, is left
                                                                            // for the line below.
                                                                            foreach (DataColumn col in tabProduct.Columns)
                                                                            {
                                                                                newRow[iBarCodeDupCount] = rowOld[iBarCodeDupCount];
                                                                                iBarCodeDupCount++;
                                                                            }
                                                                        }
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        SeviceLayer.Log4NetService.NotesToFile("复制出错信息时异常：" + ex.Message);
                                                                    }

                                                                    try
                                                                    {
                                                                        // The message is built from the barcode entry
                                                                        // exactly as split from the list, so any character
                                                                        // left on an entry by the split appears inside the
                                                                        // text too.
                                                                        newRow["出错信息"] = "条码" + stritem + "重复";
                                                                        // The row is added on the UI thread with Invoke,
                                                                        // which waits for the add to finish before
                                                                        // iErrorCount is raised. If the add throws, the
                                                                        // exception comes back through Invoke, is logged by
                                                                        // the catch, and the row is not counted.
                                                                        this.Dispatcher.Invoke(new Action(() => ErrtabProduct.Rows.Add(newRow)));
                                                                        iErrorCount++;
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        SeviceLayer.Log4NetService.NotesToFile("写入出错信息时异常：" + ex.Message);
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                                else if (item.Length >= 3)
                                                {
                                                    // Free-text lines of three characters or more are
                                                    // shown as the tip. Shorter pieces, such as the
                                                    // empty string after a final line break, are dropped
                                                    // without a message.
                                                    RefreshTips(item);
                                                }
                                                // Skips the row-number parsing below, so the marker
                                                // line and free-text lines never reach
                                                // Convert.ToInt32.
                                                continue;
                                            }

                                            try
                                            {
                                                iErrRowInfo = item.Substring(iXStart + 1, iXEnd - iXStart - 1);
                                                // Text before "第" is ignored. The message keeps
                                                // everything after the first "行", including a
                                                // leading full-width colon. Example: "第7行：编码为空"
                                                // gives row text "7" and message "：编码为空".
                                                iErrRowDesc = item.Substring(iXEnd + 1);

                                                // The server reports the 1-based sheet row of the
                                                // uploaded file, whose row 1 is the header, so the
                                                // data index is N minus 2. Example: "第5行：名称重复" gives
                                                // "5" and index 3. The uploaded file was rendered
                                                // from a copy of the valid table, so the index
                                                // points into tabX, not into the user's original
                                                // sheet, from which faulty rows had already been
                                                // removed.
                                                iErrRow = Convert.ToInt32(iErrRowInfo) - 2;
                                                // A row number below 2 ends the whole loop, so every
                                                // later line in the list is left unprocessed, not
                                                // just this one.
                                                if (iErrRow < 0) break;

                                                // Invoke runs the copy on the UI thread and blocks
                                                // until it ends, so the lambda's increment of
                                                // iRecordId is visible once the loop finishes. A row
                                                // index beyond the table throws inside; Invoke
                                                // rethrows it, and the catch below moves on to the
                                                // next line.
                                                this.Dispatcher.Invoke(new Action(() =>
                                                {

                                                // The switch keys on the TableName of the copy that
                                                // was uploaded. RefreshTips, by contrast, keys on
                                                // the combo text held in sImportItemName.
                                                switch (this.dsExportData.Tables[0].TableName)
                                                {
                                                    case "货商档案":
                                                        DataRow newRow = ErrtabSupplier.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        // iBarCodeDupCount serves here as the column index.
                                                        foreach (DataColumn col in tabSupplier.Columns)
                                                        {
                                                            // The source is the type's current valid table, read
                                                            // by position. Example: "第5行" gives iErrRow 3, so
                                                            // the fourth accepted supplier row is copied,
                                                            // matching the fourth data row of the uploaded
                                                            // sheet.
                                                            newRow[iBarCodeDupCount] = tabSupplier.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow["出错信息"] = iErrRowDesc;
                                                        ErrtabSupplier.Rows.Add(newRow);
                                                        iRecordId++;
                                                        break;
                                                    case "客户档案":
                                                        DataRow newRow1 = ErrtabCustomer.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabCustomer.Columns)
                                                        {
                                                            newRow1[iBarCodeDupCount] = tabCustomer.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow1["出错信息"] = iErrRowDesc;
                                                        ErrtabCustomer.Rows.Add(newRow1);
                                                        iRecordId++;
                                                        break;
                                                    case "商品分类档案":
                                                        DataRow newRow2 = ErrtabProductType.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabProductType.Columns)
                                                        {
                                                            newRow2[iBarCodeDupCount] = tabProductType.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow2["出错信息"] = iErrRowDesc;
                                                        ErrtabProductType.Rows.Add(newRow2);
                                                        iRecordId++;
                                                        break;
                                                    // Server row errors for products copy the whole
                                                    // accepted row from tabProduct, unlike
                                                    // duplicate-barcode lines, which search for the row
                                                    // by barcode.
                                                    case "商品档案":
                                                        DataRow newRow3 = ErrtabProduct.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabProduct.Columns)
                                                        {
                                                            newRow3[iBarCodeDupCount] = tabProduct.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow3["出错信息"] = iErrRowDesc;
                                                        ErrtabProduct.Rows.Add(newRow3);
                                                        iRecordId++;
                                                        break;
                                                    case "会员档案":
                                                        DataRow newRow4 = ErrtabVip.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabVip.Columns)
                                                        {
                                                            newRow4[iBarCodeDupCount] = tabVip.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow4["出错信息"] = iErrRowDesc;
                                                        ErrtabVip.Rows.Add(newRow4);
                                                        iRecordId++;
                                                        break;
                                                    // These labels have no parentheses because the
                                                    // switch reads dsExportData's TableName, which
                                                    // ConfirmImportFile_Click sets to "商品档案带颜色尺码" and
                                                    // "商品档案颜色尺码多行". The combo-box texts with parentheses
                                                    // never reach this switch.
                                                    case "商品档案带颜色尺码":
                                                        // Uses the same positional copy as the basic types.
                                                        // Because the error table has the valid table's
                                                        // columns in the same order, the loop stops before
                                                        // the final 出错信息 column.
                                                        DataRow newRow5 = ErrtabProductColor.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabProductColor.Columns)
                                                        {
                                                            newRow5[iBarCodeDupCount] = tabProductColor.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow5["出错信息"] = iErrRowDesc;
                                                        ErrtabProductColor.Rows.Add(newRow5);
                                                        iRecordId++;
                                                        break;
                                                    case "商品档案颜色尺码多行":
                                                        DataRow newRow6 = ErrtabProductColorMore.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabProductColorMore.Columns)
                                                        {
                                                            newRow6[iBarCodeDupCount] = tabProductColorMore.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow6["出错信息"] = iErrRowDesc;
                                                        ErrtabProductColorMore.Rows.Add(newRow6);
                                                        iRecordId++;
                                                        break;
                                                    case "颜色档案":
                                                        DataRow newRow7 = ErrtabColor.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabColor.Columns)
                                                        {
                                                            newRow7[iBarCodeDupCount] = tabColor.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow7["出错信息"] = iErrRowDesc;
                                                        ErrtabColor.Rows.Add(newRow7);
                                                        iRecordId++;
                                                        break;
                                                    case "颜色组档案":
                                                        DataRow newRow8 = ErrtabColorGroup.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabColorGroup.Columns)
                                                        {
                                                            newRow8[iBarCodeDupCount] = tabColorGroup.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow8["出错信息"] = iErrRowDesc;
                                                        ErrtabColorGroup.Rows.Add(newRow8);
                                                        iRecordId++;
                                                        break;
                                                    case "尺码档案":
                                                        DataRow newRow9 = ErrtabSize.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabSize.Columns)
                                                        {
                                                            newRow9[iBarCodeDupCount] = tabSize.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow9["出错信息"] = iErrRowDesc;
                                                        ErrtabSize.Rows.Add(newRow9);
                                                        iRecordId++;
                                                        break;
                                                    case "尺码组档案":
                                                        DataRow newRow10 = ErrtabSizeGroup.NewRow();
                                                        iBarCodeDupCount = 0;
                                                        foreach (DataColumn col in tabSizeGroup.Columns)
                                                        {
                                                            newRow10[iBarCodeDupCount] = tabSizeGroup.Rows[iErrRow][iBarCodeDupCount];
                                                            iBarCodeDupCount++;
                                                        }
                                                        newRow10["出错信息"] = iErrRowDesc;
                                                        ErrtabSizeGroup.Rows.Add(newRow10);
                                                        iRecordId++;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                }));
                                            }
                                            catch (Exception TmpEx) { string sTmpInfo = TmpEx.Message; }
                                        }
                                        // iRecordId counts rows added from "第N行" lines.
                                        // TabImportDataErr is replaced with the type's error table
                                        // so the next RefreshTips call rebinds the error grid to
                                        // it.
                                        if (iRecordId > 0)
                                        {
                                            // Only runs when at least one "第N行" line produced a
                                            // row. The DeepClone result goes into
                                            // TabImportDataErr, and the RefreshTips call below
                                            // then stores it in the type's Errtab field and binds
                                            // the error grid to it.
                                            switch (this.dsExportData.Tables[0].TableName)
                                            {
                                                case "货商档案":
                                                    TabImportDataErr = ErrtabSupplier.DeepClone();
                                                    break;
                                                case "客户档案":
                                                    TabImportDataErr = ErrtabCustomer.DeepClone();
                                                    break;
                                                case "商品分类档案":
                                                    TabImportDataErr = ErrtabProductType.DeepClone();
                                                    break;
                                                case "商品档案":
                                                    TabImportDataErr = ErrtabProduct.DeepClone();
                                                    break;
                                                case "会员档案":
                                                    TabImportDataErr = ErrtabVip.DeepClone();
                                                    break;
                                                case "商品档案带颜色尺码":
                                                    TabImportDataErr = ErrtabProductColor.DeepClone();
                                                    break;
                                                case "商品档案颜色尺码多行":
                                                    TabImportDataErr = ErrtabProductColorMore.DeepClone();
                                                    break;
                                                case "颜色档案":
                                                    TabImportDataErr = ErrtabColor.DeepClone();
                                                    break;
                                                case "颜色组档案":
                                                    TabImportDataErr = ErrtabColorGroup.DeepClone();
                                                    break;
                                                case "尺码档案":
                                                    TabImportDataErr = ErrtabSize.DeepClone();
                                                    break;
                                                case "尺码组档案":
                                                    TabImportDataErr = ErrtabSizeGroup.DeepClone();
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // The figure shown is the number of lines after
                                            // splitting on '\n', not the number of rows added.
                                            // Example: "第2行…\n第5行…\n" splits into 3 pieces.
                                            iRecordId = ErrList.Count();
                                            RefreshTips(iRecordId.ToString() + "条有问题的记录已经添加到异常数据！");
                                        }
                                        else if (iErrorCount > 0)
                                        {
                                            // Only duplicate-barcode entries reach this branch,
                                            // and those exist only for product uploads.
                                            switch (this.dsExportData.Tables[0].TableName)
                                            {
                                                case "商品档案":
                                                    TabImportDataErr = ErrtabProduct.DeepClone();
                                                    break;
                                                default:
                                                    break;
                                            }
                                            RefreshTips("重复记录描述信息已经添加到异常数据！");
                                        }
                                        else
                                        {
                                            // Reached when the list had content but none of its
                                            // lines produced a row. The shown text is sTmpRetMsg,
                                            // which at this point still holds the previous pass's
                                            // retmsg, or nothing on the first pass.
                                            RefreshTips(sTmpRetMsg);
                                        }

                                        // The line written to the daily file is sTmpRetMsg, not
                                        // the error list. On the first pass with errors this
                                        // appends an empty line.
                                        WriteTxtLogFile(sTmpRetMsg);
                                    }

                                    // This runs after the error-list handling in the same pass.
                                    // Any retmsg without the marker replaces the tip set above and
                                    // also ends polling. Database table names inside the message
                                    // are mapped to per-type duplicate tips.
                                    if (jo["retmsg"] != null)
                                    {
                                        // The stored value carries over into the next pass, where
                                        // the error-list branch shows and logs it before this line
                                        // replaces it.
                                        sTmpRetMsg = jo["retmsg"].ToString();

                                        // A retmsg containing this marker keeps the loop polling;
                                        // any other retmsg is taken as final.
                                        if (!sTmpRetMsg.Contains("没有要查询的状态"))
                                        {
                                            // The table names are tested as substrings in this
                                            // order, and the first one found decides the tip. A
                                            // message naming more than one table shows only that
                                            // first match.
                                            if (sTmpRetMsg.Contains("t_bi_product"))
                                            {
                                                RefreshTips("导入失败：商品档案重复");
                                            }
                                            else if (sTmpRetMsg.Contains("t_bi_type"))
                                            {
                                                RefreshTips("导入失败：商品分类档案重复");
                                            }
                                            else if (sTmpRetMsg.Contains("t_vip_info"))
                                            {
                                                RefreshTips("导入失败：会员档案重复");
                                            }
                                            else if (sTmpRetMsg.Contains("t_supplier_info"))
                                            {
                                                RefreshTips("导入失败：货商档案重复");
                                            }
                                            else if (sTmpRetMsg.Contains("t_customer_info"))
                                            {
                                                RefreshTips("导入失败：客户档案重复");
                                            }
                                            else
                                            {
                                                RefreshTips(sTmpRetMsg);
                                            }

                                            bServerOper = true;
                                        }
                                    }
                                    else
                                    {
                                        // A reply without retmsg only updates the tip; polling
                                        // continues.
                                        RefreshTips("服务端数据端口异常，请重新导入！");
                                    }
                                }
                                else
                                {
                                    // An empty or whitespace-only reply body only changes the tip.
                                    // It does not end polling and still counts as one of the 30
                                    // passes.
                                    RefreshTips("服务端无返回数据！");
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A failed poll still counts as one of the 30 attempts.
                                Log4NetService.NotesToFile("导入服务器数据异常： " + ex.Message);
                                RefreshTips("导入服务器数据异常： " + ex.Message);
                            }

                            iExeCount++;
                            // Queued at the end of every pass, so any tip set during the pass is
                            // replaced. If polling ends after this pass, the end or timeout tip
                            // queued after the loop replaces this one in turn.
                            RefreshTips("导入数据中...");
                            // The pause also follows the final pass, so even a reply taken as
                            // final on the first poll leaves the end tip about 2 seconds later.
                            System.Threading.Thread.Sleep(2000);
                        }

                        // The count is tested first. If the thirtieth poll was the final one,
                        // iExeCount is 30 and the timeout tip is shown even though bServerOper is
                        // true.
                        if (iExeCount > 29 || !bServerOper)
                        {
                            RefreshTips("服务端导入数据超时！");
                        }
                        else
                        {
                            RefreshTips("导入数据结束！");
                        }
                    }
                    else
                    {
                        // retcode was not 0, so the upload was refused. retmsg is logged and
                        // shown.
                        WriteTxtLogFile(outjo["retmsg"].ToString());
                        // The same retmsg is both appended to the daily log file and shown after
                        // the fixed failure prefix. Polling never starts on this path.
                        RefreshTips(Constants.ImportDataFailInfo + "：" + outjo["retmsg"].ToString());
                    }
                }
                else
                {
                    // An empty upload response lands here.
                    RefreshTips("生成服务端导入数据失败！");
                }
            }
            else
            {
                // renderResult.Message carries the renderer's own reason. It is shown before the
                // fixed suffix, and no upload is attempted.
                RefreshTips(renderResult.Message + " 未收到有效返回结果！");
            }

            // Reached at the end of every branch above, since none of them returns early, so the
            // upload run always finishes by setting the flag back to true.
            this.ImportEnable = true;
        }

        /// <summary>
        /// Reads one sheet into a DataSet. Tables[0] holds rows that passed the checks for
        /// sDataName. Tables[1] holds rejected rows with the same columns plus "出错信息". Every exit
        /// returns both tables. A failure before the header leaves them without columns, which
        /// ImportExeclFile treats as nothing loaded.
        /// </summary>
        private DataSet ExcelToDataTable(string sTmpFileName, bool isFirstRowColumn, string sDataName)
        {
            // "sheet1" is looked up by name first. Workbooks without it fall back to the first
            // sheet.
            string sheetindex = "sheet1";
            FileStream fs = null;
            ISheet sheet = null;
            IWorkbook workbook = null;
            // data gathers accepted rows and data1 rejected rows. Both take their column names
            // from the header, and data1 gets one extra column at the end.
            DataTable data = new DataTable();
            DataTable data1 = new DataTable();
            DataSet getds = new DataSet();
            // The sheet row index where reading of data starts. With a header present it is one
            // past the sheet's first physical row.
            int IFristRow = 0;
            // Stays empty unless the type name contains 商品档案. The category lookup below is reached
            // only for such types, so other types never read it.
            List<t_bi_type_Model> lstType = new List<t_bi_type_Model>();

            try
            {
                try
                {
                    // Opened for reading only. A failure to open, such as a missing file, shows a
                    // message box, sets the failure tip, and returns two tables without columns.
                    fs = new FileStream(sTmpFileName, FileMode.Open, FileAccess.Read);
                }
                catch (Exception ex)
                {
                    CMessageBox.Show("加载导入模版出错：" + ex.Message);
                    RefreshTips("导入失败！");

                    getds.Tables.Add(data);
                    getds.Tables.Add(data1);
                    return getds;
                }

                // 15728640 bytes is 15 × 1024 × 1024, the "15M" in the tip.
                if (fs.Length > 15728640)
                {
                    RefreshTips("导入文件大小超过15M!");

                    getds.Tables.Add(data);
                    getds.Tables.Add(data1);
                    return getds;
                }
                try
                {
                    // HSSFWorkbook reads only the binary .xls format. Any other format ends here
                    // with the format tip.
                    workbook = new HSSFWorkbook(fs);
                }
                catch (Exception ex)
                {
                    // Only the exception message goes to log4net. The user sees the general format
                    // tip whatever the cause.
                    Log4NetService.NotesToFile("生成HSSFWorkbook异常：" + ex.Message);
                    RefreshTips("加载导入文件失败，请确定文件格式是否正确！");

                    getds.Tables.Add(data);
                    getds.Tables.Add(data1);
                    return getds;
                }
                if (sheetindex != null)
                {
                    sheet = workbook.GetSheet(sheetindex);
                    if (sheet == null)
                    {
                        sheet = workbook.GetSheetAt(0);
                    }
                }
                else
                {
                    sheet = workbook.GetSheetAt(0);
                }
                if (sheet != null)
                {
                    // Row 0 is the header. An empty sheet has no row 0, and the resulting
                    // exception ends in the outer catch with empty tables.
                    IRow firstRow = sheet.GetRow(0);
                    // LastCellNum is one past the last cell index. A header filled in A to E gives
                    // 5.
                    int cellCount = firstRow.LastCellNum; //一行最后一个cell的编号 即总的列数
                    // Every call in this control passes true, so the header branch is the one that
                    // runs. The else branch would treat the first physical row as data and create
                    // no columns.
                    if (isFirstRowColumn)
                    {
                        // Header cells become column names in both tables. A non-text header cell
                        // makes StringCellValue throw, and a repeated name makes Columns.Add
                        // throw; both end in the outer catch. A blank header cell adds no column,
                        // but data cells below are stored by position j, so the header row must
                        // have no gaps.
                        for (int i = firstRow.FirstCellNum; i < cellCount; ++i)
                        {
                            ICell cell = firstRow.GetCell(i);
                            if (cell != null)
                            {
                                string cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    DataColumn column = new DataColumn(cellValue);
                                    // A DataColumn built from a name alone has type string, so
                                    // every cell in both tables is stored as text, whatever its
                                    // type was in the sheet.
                                    data.Columns.Add(column);
                                    DataColumn column1 = new DataColumn(cellValue);
                                    data1.Columns.Add(column1);
                                }
                            }
                        }
                        // Data starts on the row after the sheet's first physical row.
                        IFristRow = sheet.FirstRowNum + 1; //从sheet的第IFristRow开始遍历
                    }
                    else
                    {
                        // Data would start at the first physical row, but no columns are created
                        // on this path.
                        IFristRow = sheet.FirstRowNum;
                    }
                    // "出错信息" is added to the error table only, as its last column.
                    DataColumn columnerr = new DataColumn("出错信息");
                    data1.Columns.Add(columnerr);

                    // LastRowNum is the index of the last row, not a count, so the loop uses <=. A
                    // header plus three data rows gives 3, and rows 1 to 3 are read.
                    int rowCount = sheet.LastRowNum; //最后一行的标号 即总的行数
                    List<string> lstInfo = new List<string>();
                    List<int> lstCount = new List<int>();

                    // The category list is loaded once per product load for the lookup below.
                    // ListBarCode is reset so in-file duplicate detection starts fresh. All three
                    // product types match, since their names contain "商品档案".
                    if (sDataName.Contains("商品档案"))
                    {
                        // Called on the worker thread once per product load. If it returns null,
                        // the category checks further down are skipped, and any text in the
                        // category column passes that test.
                        lstType = this.productBusiness.QueryProductTypeAll();
                        ListBarCode.Clear();
                    }

                    // Reset so that a missing-column message from an earlier load is not shown
                    // again.
                    sNoColSameInfo = "";

                    // Example: a sheet with a header and 450 data rows has LastRowNum 450. i then
                    // runs from 1 to 450, and progress tips go out at 200 and 400.
                    for (int i = IFristRow; i <= rowCount; ++i)
                    {
                        // Progress is reported every 200 sheet rows. Row 0 is the header, so the
                        // first report comes at row 200.
                        if (i % 200 == 0) RefreshTips("已经导入记录：" + i.ToString());

                        // New lists for every row, so lstInfo[0] always belongs to the row being
                        // checked when a product barcode is recorded below.
                        lstInfo = new List<string>();
                        lstCount = new List<int>();

                        IRow row = sheet.GetRow(i);
                        // Blank rows come back as null and are skipped; they appear in neither
                        // table.
                        if (row != null)
                        {
                            // Both rows start detached and empty. Only one of them is added to its
                            // table, once the checks below decide whether the row is accepted or
                            // rejected.
                            DataRow dataRow = data.NewRow();
                            DataRow dataRowerr = data1.NewRow();
                            // Cells beyond the header width are ignored. Cells before the row's
                            // first cell stay DBNull and read back as empty text.
                            for (int j = row.FirstCellNum; j < cellCount; ++j)
                            {
                                if (row.GetCell(j) != null)
                                {
                                    // Formula cells are switched to string type and read as text.
                                    // Other cells go through ToString, so numbers arrive in NPOI's
                                    // default text form.
                                    if (row.GetCell(j).CellType == CellType.Formula)
                                    {
                                        // Changes the cell type in the in-memory workbook only.
                                        // The file was opened read-only and is never written back.
                                        row.GetCell(j).SetCellType(CellType.String);
                                        dataRow[j] = row.GetCell(j).StringCellValue;
                                        dataRowerr[j] = row.GetCell(j).StringCellValue;
                                    }
                                    else
                                    {
                                        dataRow[j] = row.GetCell(j).ToString();
                                        dataRowerr[j] = row.GetCell(j).ToString();
                                    }
                                }
                            }
                            // lstInfo holds the row's cell texts in column order. Only lstInfo[0]
                            // is used later.
                            for (int j = 0; j < cellCount; ++j)
                            {
                                // ItemArray builds a new array on each access. A cell left unset
                                // holds DBNull, whose ToString is the empty string.
                                string strValue = dataRow.ItemArray[j].ToString();
                                // "{}" is treated as empty in lstInfo only; dataRow keeps the
                                // original text.
                                if (strValue == "{}") strValue = "";

                                lstInfo.Add(strValue);
                                lstCount.Add(Encoding.Default.GetBytes(strValue).Length);
                            }

                            // Header checks run only while i <= 1, which is the first data row
                            // when the header is sheet row 0, so the required columns are checked
                            // once per file. If that row is blank it is skipped before this point
                            // and no check runs. A missing column returns the column layout with
                            // no accepted rows and sets sNoColSameInfo.
                            switch (sDataName)
                            {
                                case "货商档案":
                                    if (i <= 1)
                                    {
                                        // dataRow.Table is data, so this tests the header names
                                        // taken from row 0. Names are not trimmed, so a header
                                        // cell with a leading space does not match.
                                        if (dataRow.Table.Columns.IndexOf("货商名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “货商名称” 列");
                                            // The message is stored as well as shown, because
                                            // ImportExeclFile sets its own tip after this method
                                            // returns and would otherwise replace it with the row
                                            // counts.
                                            sNoColSameInfo = "导入文档中缺少 “货商名称” 列";

                                            // Returns the header columns with no rows in either
                                            // table, since the check runs before the first row is
                                            // added. ImportExeclFile sees columns and shows the
                                            // stored message.
                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "客户档案":
                                    if (i <= 1)
                                    {
                                        if (dataRow.Table.Columns.IndexOf("客户名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “客户名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “客户名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "商品分类档案":
                                    if (i <= 1)
                                    {
                                        // All three category levels must be present as columns,
                                        // although only the top level must be filled in each row.
                                        if (dataRow.Table.Columns.IndexOf("大类名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “大类名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “大类名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("二级类名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “二级类名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “二级类名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("三级类名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “三级类名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “三级类名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                // Product files need barcode, name, unit and category columns.
                                case "商品档案":
                                    if (i <= 1)
                                    {
                                        if (dataRow.Table.Columns.IndexOf("商品条码") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “商品条码” 列");
                                            sNoColSameInfo = "导入文档中缺少 “商品条码” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("品名") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “品名” 列");
                                            sNoColSameInfo = "导入文档中缺少 “品名” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("单位") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “单位” 列");
                                            sNoColSameInfo = "导入文档中缺少 “单位” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("所属分类") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “所属分类” 列");
                                            sNoColSameInfo = "导入文档中缺少 “所属分类” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "会员档案":
                                    if (i <= 1)
                                    {
                                        // Only the card number and member type are required
                                        // columns. Other member columns are checked below only
                                        // when the header has them.
                                        if (dataRow.Table.Columns.IndexOf("会员卡号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “会员卡号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “会员卡号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("会员类别") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “会员类别” 列");
                                            sNoColSameInfo = "导入文档中缺少 “会员类别” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                // Both colour/size product layouts share one header check, which
                                // adds the four colour and size columns.
                                case "商品档案(带颜色尺码)":
                                case "商品档案(颜色尺码多行)":
                                    if (i <= 1)
                                    {
                                        if (dataRow.Table.Columns.IndexOf("商品条码") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “商品条码” 列");
                                            sNoColSameInfo = "导入文档中缺少 “商品条码” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("品名") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “品名” 列");
                                            sNoColSameInfo = "导入文档中缺少 “品名” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("单位") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “单位” 列");
                                            sNoColSameInfo = "导入文档中缺少 “单位” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("所属分类") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “所属分类” 列");
                                            sNoColSameInfo = "导入文档中缺少 “所属分类” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        // The four colour and size columns are required in the
                                        // header, but none of the row checks for these two types
                                        // reads their values.
                                        if (dataRow.Table.Columns.IndexOf("颜色") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("颜色组") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色组” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色组” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺码") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺码组") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码组” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码组” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "颜色档案":
                                    if (i <= 1)
                                    {
                                        // A colour file needs both its code and its name column.
                                        // The row checks below only reject blank values.
                                        if (dataRow.Table.Columns.IndexOf("颜色编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("颜色名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "颜色组档案":
                                    if (i <= 1)
                                    {
                                        // A colour-group file needs four columns: the group's code
                                        // and name and a colour's code and name, each spelled
                                        // exactly as here.
                                        if (dataRow.Table.Columns.IndexOf("颜色组编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色组编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色组编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("颜色组名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色组名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色组名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("颜色编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("颜色名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “颜色名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “颜色名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "尺码档案":
                                    if (i <= 1)
                                    {
                                        // The size file's columns are 尺寸编号 and 尺寸名称, spelled with
                                        // 尺寸. The size-group file below uses 尺码, so each template
                                        // must keep its own spelling.
                                        if (dataRow.Table.Columns.IndexOf("尺寸编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺寸编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺寸编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺寸名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺寸名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺寸名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                case "尺码组档案":
                                    if (i <= 1)
                                    {
                                        // A size-group file needs the group's code and name and
                                        // the size's code and name, all spelled with 尺码.
                                        if (dataRow.Table.Columns.IndexOf("尺码组编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码组编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码组编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺码组名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码组名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码组名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺码编号") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码编号” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码编号” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                        if (dataRow.Table.Columns.IndexOf("尺码名称") < 0)
                                        {
                                            RefreshTips("导入文档中缺少 “尺码名称” 列");
                                            sNoColSameInfo = "导入文档中缺少 “尺码名称” 列";

                                            getds.Tables.Add(data);
                                            getds.Tables.Add(data1);
                                            return getds;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // "出错信息" starts empty, and each failed rule appends a message ending
                            // with "；".
                            dataRowerr[columnerr] = "";

                            switch (sDataName)
                            {
                                case "货商档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("货商名称") >= 0)
                                        {
                                            // IsNullOrWhiteSpace also treats a cell holding only
                                            // spaces as blank, so such a supplier name is
                                            // rejected.
                                            if (string.IsNullOrWhiteSpace(dataRow["货商名称"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "货商名称为空；";
                                            }

                                            // Limits are counted in bytes under Encoding.Default,
                                            // the system ANSI code page. Under a double-byte code
                                            // page such as GBK a Chinese character counts 2, so 50
                                            // allows 25 Chinese characters or 50 ASCII characters.
                                            if (Encoding.Default.GetBytes(dataRow["货商名称"].ToString()).Length > 50)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "货商名称长度超出50个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("联系人") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["联系人"].ToString()).Length > 50)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "联系人姓名长度超出20个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("地址") >= 0)
                                        {
                                            // The address, remark and bank-account limits are each
                                            // 100 bytes. The name and contact limits are 50.
                                            if (Encoding.Default.GetBytes(dataRow["地址"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "地址长度超出100个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("备注") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["备注"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "备注长度超出100个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("银行账号") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["银行账号"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "银行账号长度超出100个字符；";
                                            }
                                        }
                                    }

                                    // Every appended message is at least three characters long, so
                                    // a length above 2 means at least one rule failed. The row
                                    // then goes to the error table only, never to both.
                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        // dataRowerr holds every cell of the row as well as the
                                        // collected messages, so the error grid shows the rejected
                                        // row in full with its reasons at the end.
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                    }
                                    break;

                                // Customer rows follow the same checks and byte limits as supplier
                                // rows, with 客户名称 in place of 货商名称.
                                case "客户档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("客户名称") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["客户名称"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "客户名称为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["客户名称"].ToString()).Length > 50)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "客户名称长度超出50个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("联系人") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["联系人"].ToString()).Length > 50)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "联系人姓名长度超出20个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("地址") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["地址"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "地址长度超出100个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("备注") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["备注"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "备注长度超出100个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("银行账号") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["银行账号"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "银行账号长度超出100个字符；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                    }
                                    break;

                                case "商品分类档案":
                                    {
                                        // Only the top level may not be blank. The second and
                                        // third levels may be empty, subject to the pairing rule
                                        // further down.
                                        if (dataRow.Table.Columns.IndexOf("大类名称") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["大类名称"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "大类名称为空；";
                                            }

                                            // Each of the three levels has a 30-byte limit,
                                            // checked only when its column is present.
                                            if (Encoding.Default.GetBytes(dataRow["大类名称"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "大类名称长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("二级类名称") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["二级类名称"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "二级类名称长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("三级类名称") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["三级类名称"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "三级类名称长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        // Duplicate checks compare only against rows already
                                        // accepted into data. The earlier row wins, and rejected
                                        // rows take no part. This block refuses a second-level
                                        // name that already exists as a top-level name.
                                        if (dataRow.Table.Columns.IndexOf("大类名称") >= 0)
                                        {
                                            //排重校验
                                            DataRow[] rowOld2 = data.Select("大类名称 = '" + dataRow["二级类名称"].ToString().Replace("'", "''") + "'");
                                            // A match counts only when the name being checked is
                                            // non-empty, so blank lower levels never collide with
                                            // blank cells.
                                            if (rowOld2 != null)
                                                if (rowOld2.Count() > 0)
                                                    if (!string.IsNullOrWhiteSpace(dataRow["二级类名称"].ToString()))
                                                    {
                                                        // Example: once a row with top level A has been
                                                        // accepted, a later row whose second level is A gets
                                                        // "大类已有 A；" and is rejected.
                                                        dataRowerr[columnerr] = dataRowerr[columnerr] + "大类已有 " + dataRow["二级类名称"].ToString() + "；";
                                                    }
                                        }
                                    }
                                    {
                                        //排重校验
                                        DataRow[] rowOld2 = data.Select("大类名称 = '" + dataRow["三级类名称"].ToString().Replace("'", "''") + "'");
                                        // A third-level name equal to any accepted top-level name
                                        // is rejected the same way. A blank third level is never
                                        // matched.
                                        if (rowOld2 != null)
                                            if (rowOld2.Count() > 0)
                                                if (!string.IsNullOrWhiteSpace(dataRow["三级类名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "大类已有 " + dataRow["三级类名称"].ToString() + "；";
                                                }
                                    }
                                    {
                                        //排重校验
                                        DataRow[] rowOld2 = data.Select("二级类名称 = '" + dataRow["三级类名称"].ToString().Replace("'", "''") + "'");
                                        // A third-level name that matches an accepted second-level
                                        // name is refused.
                                        if (rowOld2 != null)
                                            if (rowOld2.Count() > 0)
                                                if (!string.IsNullOrWhiteSpace(dataRow["三级类名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "二级类已有 " + dataRow["三级类名称"].ToString() + "；";
                                                }
                                    }
                                    {
                                        //排重校验
                                        DataRow[] rowOld2 = data.Select("三级类名称 = '" + dataRow["三级类名称"].ToString().Replace("'", "''") + "'");
                                        // A third-level name may appear only once among accepted
                                        // rows.
                                        if (rowOld2 != null)
                                            if (rowOld2.Count() > 0)
                                                if (!string.IsNullOrWhiteSpace(dataRow["三级类名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "三级类已有 " + dataRow["三级类名称"].ToString() + "；";
                                                }
                                    }
                                    {
                                        // A row with a third level must also have a second level.
                                        if (!string.IsNullOrWhiteSpace(dataRow["三级类名称"].ToString()))
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["二级类名称"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "有三级类时二级类名称必填；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                    }
                                    break;
                                case "商品档案":
                                    {
                                        // The barcode is required, limited to 30 bytes, and
                                        // compared with barcodes accepted earlier in the same
                                        // file.
                                        if (dataRow.Table.Columns.IndexOf("商品条码") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["商品条码"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "商品条码为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["商品条码"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "商品条码长度超出30个字符；";
                                            }

                                            // ListBarCode holds only barcodes of accepted rows.
                                            // The first occurrence of a barcode is accepted and
                                            // every later one is rejected.
                                            if (ListBarCode.IndexOf(dataRow["商品条码"].ToString()) >= 0)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + dataRow["商品条码"].ToString() + " 条码重复；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("单位") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["单位"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "单位为空；";
                                            }

                                            // The unit is required and limited to 20 bytes, the
                                            // smallest limit among the product fields.
                                            if (Encoding.Default.GetBytes(dataRow["单位"].ToString()).Length > 20)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "单位长度超出20个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("品名") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["品名"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品名为空；";
                                            }

                                            // The product name is required and has the largest
                                            // product limit, 60 bytes.
                                            if (Encoding.Default.GetBytes(dataRow["品名"].ToString()).Length > 60)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品名长度超出60个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("规格") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["规格"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "规格长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("品牌") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["品牌"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品牌长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("所属分类") >= 0)
                                        {
                                            // A blank category gets only the blank message, and
                                            // the backend lookup runs only for a filled cell. The
                                            // 30-byte length check below runs in both cases.
                                            if (string.IsNullOrWhiteSpace(dataRow["所属分类"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "所属分类为空；";
                                            }
                                            else
                                            {
                                                if (lstType != null)
                                                {
                                                    // A category is accepted when it equals either the
                                                    // name or the code of a backend category. If the
                                                    // list is null, the lookup is skipped.
                                                    if (lstType.Find(c => c.name == dataRow["所属分类"].ToString()) == null
                                                        && lstType.Find(c => c.code == dataRow["所属分类"].ToString()) == null)
                                                    {
                                                        dataRowerr[columnerr] = dataRowerr[columnerr] + "后台没有 " + dataRow["所属分类"].ToString() + " 分类；";
                                                    }
                                                }
                                            }
                                            if (Encoding.Default.GetBytes(dataRow["所属分类"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "所属分类长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("辅助条码") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["辅助条码"].ToString()).Length > 30)
                                            {
                                                // Over 30 bytes in total is accepted only as a comma
                                                // list whose parts are each at most 30 characters.
                                                // Parts are measured in characters, not bytes.
                                                // Example: two 20-digit codes joined by a comma are
                                                // 41 bytes and pass. Each overlong part appends the
                                                // message once more.
                                                if (dataRow["辅助条码"].ToString().Contains(","))
                                                {
                                                    // Split keeps empty parts, so "a,,b" gives three
                                                    // parts. The empty middle part has length 0 and
                                                    // passes.
                                                    string[] strings = dataRow["辅助条码"].ToString().Split(',');
                                                    foreach (string it in strings)
                                                    {
                                                        if (it.Length > 30)
                                                        {
                                                            dataRowerr[columnerr] = dataRowerr[columnerr] + "辅助条码长度超出30个字符；";
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "辅助条码长度超出30个字符；";
                                                }
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("货商") >= 0)
                                        {
                                            // The supplier name on a product row is checked only
                                            // for length. Nothing here tests whether such a
                                            // supplier exists.
                                            if (Encoding.Default.GetBytes(dataRow["货商"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "货商长度超出30个字符；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                        // lstInfo[0] is the first column, while the check above
                                        // finds "商品条码" by name. The template must keep "商品条码" as
                                        // its first column, or the in-file duplicate check
                                        // compares the wrong values.
                                        ListBarCode.Add(lstInfo[0]);
                                    }
                                    break;
                                case "会员档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("会员卡号") >= 0)
                                        {
                                            // The card number is required and limited to 30 bytes.
                                            // Duplicate card numbers within the file are not
                                            // checked here.
                                            if (string.IsNullOrWhiteSpace(dataRow["会员卡号"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员卡号为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["会员卡号"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员卡号长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("会员名称") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["会员名称"].ToString()).Length > 50)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员名称长度超出50个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("会员性别") >= 0)
                                        {
                                            // The sex column allows up to 10 bytes. Any text
                                            // within that limit passes.
                                            if (Encoding.Default.GetBytes(dataRow["会员性别"].ToString()).Length > 10)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员性别长度超出10个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("会员生日") >= 0)
                                        {
                                            try
                                            {
                                                if (!string.IsNullOrWhiteSpace(dataRow["会员生日"].ToString()))
                                                {
                                                    // An empty birthday is allowed. Any value
                                                    // Convert.ToDateTime cannot parse with this pattern
                                                    // marks the row; the cell text itself is not
                                                    // rewritten.
                                                    System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
                                                    // Convert.ToDateTime with a format provider parses
                                                    // with DateTime.Parse rules. Other layouts that the
                                                    // parser understands also pass, so the pattern set
                                                    // here is not a strict format.
                                                    dtFormat.ShortDatePattern = "yyyy-MM-dd";
                                                    Convert.ToDateTime(dataRow["会员生日"].ToString(), dtFormat);
                                                }
                                            }
                                            catch
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "生日必须是日期类型 ；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("地址") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["地址"].ToString()).Length > 100)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "地址长度超出100个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("备注") >= 0)
                                        {
                                            // The member remark allows 200 bytes, twice the 100
                                            // allowed for supplier and customer remarks.
                                            if (Encoding.Default.GetBytes(dataRow["备注"].ToString()).Length > 200)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "备注长度超出200个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("会员类别") >= 0)
                                        {
                                            // The member type is required and limited to 30 bytes.
                                            // Its value is not looked up anywhere.
                                            if (string.IsNullOrWhiteSpace(dataRow["会员类别"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员类别为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["会员类别"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "会员类别长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("发卡门店") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["发卡门店"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "发卡门店长度超出30个字符；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                    }
                                    break;
                                case "商品档案(带颜色尺码)":
                                case "商品档案(颜色尺码多行)":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("商品条码") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["商品条码"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "商品条码为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["商品条码"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "商品条码长度超出30个字符；";
                                            }
                                            // Only "商品档案(带颜色尺码)" rejects a barcode already seen in
                                            // the file. The multi-row variant accepts the same
                                            // barcode on several rows, though it still records
                                            // each one.
                                            if (sDataName == "商品档案(带颜色尺码)" && ListBarCode.IndexOf(dataRow["商品条码"].ToString()) >= 0)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + dataRow["商品条码"].ToString() + " 条码重复；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("单位") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["单位"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "单位为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["单位"].ToString()).Length > 20)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "单位长度超出20个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("品名") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["品名"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品名为空；";
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["品名"].ToString()).Length > 60)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品名长度超出60个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("规格") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["规格"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "规格长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("品牌") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["品牌"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "品牌长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("所属分类") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["所属分类"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "所属分类为空；";
                                            }
                                            else
                                            {
                                                if (lstType != null)
                                                {
                                                    if (lstType.Find(c => c.name == dataRow["所属分类"].ToString()) == null
                                                        && lstType.Find(c => c.code == dataRow["所属分类"].ToString()) == null)
                                                    {
                                                        dataRowerr[columnerr] = dataRowerr[columnerr] + "后台没有 " + dataRow["所属分类"].ToString() + " 分类；";
                                                    }
                                                }
                                            }

                                            if (Encoding.Default.GetBytes(dataRow["所属分类"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "所属分类长度超出30个字符；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("辅助条码") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["辅助条码"].ToString()).Length > 30)
                                            {
                                                if (dataRow["辅助条码"].ToString().Contains(","))
                                                {
                                                    string[] strings = dataRow["辅助条码"].ToString().Split(',');
                                                    foreach (string it in strings)
                                                    {
                                                        if (it.Length > 30)
                                                        {
                                                            dataRowerr[columnerr] = dataRowerr[columnerr] + "辅助条码长度超出30个字符；";
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "辅助条码长度超出30个字符；";
                                                }
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("货商") >= 0)
                                        {
                                            if (Encoding.Default.GetBytes(dataRow["货商"].ToString()).Length > 30)
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "货商长度超出30个字符；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                        ListBarCode.Add(lstInfo[0]);
                                    }
                                    break;
                                // Colour and size types check only for blank values; they have no
                                // length limits.
                                case "颜色档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("颜色编号") >= 0)
                                        {
                                            // A blank colour code rejects the row. Codes are not
                                            // compared with other rows, so repeats within the file
                                            // pass.
                                            if (string.IsNullOrWhiteSpace(dataRow["颜色编号"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色编号为空；";
                                            }
                                        }
                                    }
                                    {
                                        if (dataRow.Table.Columns.IndexOf("颜色名称") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["颜色名称"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色名称为空；";
                                            }
                                        }
                                    }

                                    if (dataRowerr[columnerr].ToString().Length > 2)
                                    {
                                        data1.Rows.Add(dataRowerr);
                                    }
                                    else
                                    {
                                        data.Rows.Add(dataRow);
                                    }
                                    break;
                                case "颜色组档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("颜色组编号") >= 0)
                                        {
                                            if (string.IsNullOrWhiteSpace(dataRow["颜色组编号"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色组编号为空；";
                                            }
                                        }
                                        {
                                            // The nested braces only limit scope. All four blank
                                            // checks run for every colour-group row.
                                            if (dataRow.Table.Columns.IndexOf("颜色组名称") >= 0)
                                            {
                                                if (string.IsNullOrWhiteSpace(dataRow["颜色组名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色组名称为空；";
                                                }
                                            }
                                            {
                                                if (dataRow.Table.Columns.IndexOf("颜色编号") >= 0)
                                                {
                                                    if (string.IsNullOrWhiteSpace(dataRow["颜色编号"].ToString()))
                                                    {
                                                        dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色编号为空；";
                                                    }
                                                }
                                            }
                                            {
                                                if (dataRow.Table.Columns.IndexOf("颜色名称") >= 0)
                                                {
                                                    if (string.IsNullOrWhiteSpace(dataRow["颜色名称"].ToString()))
                                                    {
                                                        dataRowerr[columnerr] = dataRowerr[columnerr] + "颜色名称为空；";
                                                    }
                                                }
                                            }
                                        }

                                        if (dataRowerr[columnerr].ToString().Length > 2)
                                        {
                                            data1.Rows.Add(dataRowerr);
                                        }
                                        else
                                        {
                                            data.Rows.Add(dataRow);
                                        }
                                    }
                                    break;
                                case "尺码档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("尺寸编号") >= 0)
                                        {
                                            // A blank size code or size name rejects the row.
                                            // There are no length or duplicate checks for sizes.
                                            if (string.IsNullOrWhiteSpace(dataRow["尺寸编号"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "尺寸编号为空；";
                                            }
                                        }
                                        {
                                            if (dataRow.Table.Columns.IndexOf("尺寸名称") >= 0)
                                            {
                                                if (string.IsNullOrWhiteSpace(dataRow["尺寸名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "尺寸名称为空；";
                                                }
                                            }
                                        }

                                        if (dataRowerr[columnerr].ToString().Length > 2)
                                        {
                                            data1.Rows.Add(dataRowerr);
                                        }
                                        else
                                        {
                                            data.Rows.Add(dataRow);
                                        }
                                    }
                                    break;
                                case "尺码组档案":
                                    {
                                        if (dataRow.Table.Columns.IndexOf("尺码组编号") >= 0)
                                        {
                                            // All four size-group fields must be filled, and the
                                            // same value may appear on many rows.
                                            if (string.IsNullOrWhiteSpace(dataRow["尺码组编号"].ToString()))
                                            {
                                                dataRowerr[columnerr] = dataRowerr[columnerr] + "尺码组编号为空；";
                                            }
                                        }
                                        {
                                            if (dataRow.Table.Columns.IndexOf("尺码组名称") >= 0)
                                            {
                                                if (string.IsNullOrWhiteSpace(dataRow["尺码组名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "尺码组名称为空；";
                                                }
                                            }
                                        }
                                        {
                                            if (dataRow.Table.Columns.IndexOf("尺码编号") >= 0)
                                            {
                                                if (string.IsNullOrWhiteSpace(dataRow["尺码编号"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "尺码编号为空；";
                                                }
                                            }
                                        }
                                        {
                                            if (dataRow.Table.Columns.IndexOf("尺码名称") >= 0)
                                            {
                                                if (string.IsNullOrWhiteSpace(dataRow["尺码名称"].ToString()))
                                                {
                                                    dataRowerr[columnerr] = dataRowerr[columnerr] + "尺码名称为空；";
                                                }
                                            }
                                        }

                                        if (dataRowerr[columnerr].ToString().Length > 2)
                                        {
                                            data1.Rows.Add(dataRowerr);
                                        }
                                        else
                                        {
                                            data.Rows.Add(dataRow);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                // Normal end: the accepted table and then the rejected table, whatever the number
                // of rows, including zero.
                getds.Tables.Add(data);
                getds.Tables.Add(data1);
                return getds;

            }
            catch (Exception ex)
            {
                // Also reached for an empty sheet, a non-text header cell or a repeated header
                // name. Whatever columns and rows were built before the failure are returned, and
                // ImportExeclFile treats them as a completed load.
                Log4NetService.NotesToFile("创建HSSFWorkbook连接失败：" + ex.Message);

                getds.Tables.Add(data);
                getds.Tables.Add(data1);
                return getds;
            }
        }

        /// <summary>
        /// Worker-thread body of a file load. A result with no columns means loading failed, and
        /// the tip was already set inside ExcelToDataTable.
        /// </summary>
        private void ImportExeclFile()
        {
            int TmpCount = 0;
            Boolean bIsImport = false;
            string sTmpInfo = "";
            // sImportItemName is set on the UI thread just before this thread starts. An empty
            // name skips loading altogether and leaves the tip unchanged.
            if (!string.IsNullOrWhiteSpace(sImportItemName))
            {
                RefreshTips("导入数据中...");

                dsImportData = ExcelToDataTable(sImportFileName, true, sImportItemName);
                // Assigned before the RefreshTips call below, which publishes these tables into
                // the type's fields and grids.
                TabImportData = dsImportData.Tables[0];
                TabImportDataErr = dsImportData.Tables[1];
                TmpCount = TabImportData.Columns.Count;
                // No columns means the open, size, format or sheet step failed. Returning here
                // skips the count tip, so the failure tip that ExcelToDataTable queued is not
                // replaced.
                if (TmpCount < 1)
                {
                    return;
                }
                bIsImport = true;
            }

            if (bIsImport)
            {
                // Shows the valid and invalid counts, or the missing-column message when the
                // header check stopped the load.
                if (string.IsNullOrWhiteSpace(sNoColSameInfo))
                    RefreshTips("有效记录：" + TabImportData.Rows.Count.ToString() + "；无效记录：" + TabImportDataErr.Rows.Count.ToString());
                else RefreshTips(sNoColSameInfo);
            }
            else if (!string.IsNullOrWhiteSpace(sTmpInfo))
            {
                RefreshTips(sTmpInfo);
            }
        }

        private void SelImportFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();
            openFileDlg.Multiselect = false;
            openFileDlg.Title = "请选择文件夹";
            // .txt files are offered too, but ExcelToDataTable opens every file as an HSSF
            // workbook, so a text file ends with the format tip.
            openFileDlg.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            var result = openFileDlg.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit false, which is a cancel,
            // leaves early.
            if (result == false) return;

            sImportFileName = openFileDlg.FileName;
            System.Threading.Thread.Sleep(100);

            // With nothing selected in the combo box, the file name is kept but no load thread
            // starts.
            if (this.cbbImportItem.SelectedValue != null)
            {
                // The combo value is read here on the UI thread; the worker started below must not
                // touch controls.
                this.sImportItemName = this.cbbImportItem.SelectedValue.ToString();

                // Each file selection starts its own background thread, which does not keep the
                // process alive on exit.
                tImportData = new Thread(ImportExeclFile);
                tImportData.IsBackground = true;
                tImportData.Start();
            }
        }

        /// <summary>
        /// Creates the shared settings once. The factory installed in JsonConvert.DefaultSettings
        /// sets NullValueHandling.Ignore each time it runs and returns that same instance, so calls
        /// without explicit settings share it.
        /// </summary>
        private static void JsonConverSetting()
        {
            if (JsonSeriSetting == null)
            {
                JsonSeriSetting = new JsonSerializerSettings();
                // DefaultSettings applies to the whole process in Json.NET. After this runs, every
                // JsonConvert call in the application that passes no settings of its own ignores
                // null values.
                JsonConvert.DefaultSettings = () =>
                {
                    JsonSeriSetting.NullValueHandling = NullValueHandling.Ignore;
                    return JsonSeriSetting;
                };
            }
        }

        /// <summary>
        /// Success means retcode prints exactly "0". Both the number 0 and the string "0" qualify;
        /// a missing retcode gives false.
        /// </summary>
        public static Boolean isSuccess(JObject obj)
        {
            JToken jstr = obj["retcode"];
            if (jstr != null && "0".Equals(jstr.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds dsExportData from the selected type's valid rows and uploads it on a worker
        /// thread.
        /// </summary>
        private void ConfirmImportFile_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbbImportItem.SelectedValue != null)
            {
                // Set on the UI thread before the worker starts. The RefreshTips calls made during
                // the upload read it to choose which grids to rebind.
                sImportItemName = this.cbbImportItem.SelectedValue.ToString();

                // A fresh DataSet each time, so no table from an earlier upload remains. It stays
                // empty when the type has no valid rows.
                dsExportData = new DataSet();
                switch (sImportItemName)
                {
                    case "货商档案":
                        // Both fields are pointed at the type's own tables, so the RefreshTips
                        // calls during the upload rebind the grids to the same objects and the
                        // user's view does not change.
                        TabImportData = tabSupplier;
                        TabImportDataErr = ErrtabSupplier;
                        // With no valid rows, no table is added and dsExportData stays empty, but
                        // the upload thread is still started below.
                        if (tabSupplier.Rows.Count > 0)
                        {
                            tabSupplier.TableName = "货商档案";
                            // Copy gives the upload its own table with the TableName set just
                            // above, while the grid keeps the original.
                            dsExportData.Tables.Add(tabSupplier.Copy());
                        }
                        break;
                    case "客户档案":
                        TabImportData = tabCustomer;
                        TabImportDataErr = ErrtabCustomer;
                        if (tabCustomer.Rows.Count > 0)
                        {
                            tabCustomer.TableName = "客户档案";
                            dsExportData.Tables.Add(tabCustomer.Copy());
                        }
                        break;
                    case "商品分类档案":
                        TabImportData = tabProductType;
                        TabImportDataErr = ErrtabProductType;
                        if (tabProductType.Rows.Count > 0)
                        {
                            tabProductType.TableName = "商品分类档案";
                            dsExportData.Tables.Add(tabProductType.Copy());
                        }
                        break;
                    case "商品档案":
                        TabImportData = tabProduct;
                        TabImportDataErr = ErrtabProduct;
                        if (tabProduct.Rows.Count > 0)
                        {
                            tabProduct.TableName = "商品档案";
                            dsExportData.Tables.Add(tabProduct.Copy());
                        }
                        break;
                    case "会员档案":
                        TabImportData = tabVip;
                        TabImportDataErr = ErrtabVip;
                        if (tabVip.Rows.Count > 0)
                        {
                            tabVip.TableName = "会员档案";
                            dsExportData.Tables.Add(tabVip.Copy());
                        }
                        break;
                    case "商品档案(带颜色尺码)":
                        TabImportData = tabProductColor;
                        TabImportDataErr = ErrtabProductColor;
                        if (tabProductColor.Rows.Count > 0)
                        {
                            // TableName drops the parentheses. The result handling in
                            // ConfirmImportExeclFile matches on this exact text, so a change here
                            // must be made there too.
                            tabProductColor.TableName = "商品档案带颜色尺码";
                            dsExportData.Tables.Add(tabProductColor.Copy());
                        }
                        break;
                    case "商品档案(颜色尺码多行)":
                        TabImportData = tabProductColorMore;
                        TabImportDataErr = ErrtabProductColorMore;
                        if (tabProductColorMore.Rows.Count > 0)
                        {
                            tabProductColorMore.TableName = "商品档案颜色尺码多行";
                            dsExportData.Tables.Add(tabProductColorMore.Copy());
                        }
                        break;
                    case "颜色档案":
                        TabImportData = tabColor;
                        TabImportDataErr = ErrtabColor;
                        if (tabColor.Rows.Count > 0)
                        {
                            tabColor.TableName = "颜色档案";
                            dsExportData.Tables.Add(tabColor.Copy());
                        }
                        break;
                    case "颜色组档案":
                        TabImportData = tabColorGroup;
                        TabImportDataErr = ErrtabColorGroup;
                        if (tabColorGroup.Rows.Count > 0)
                        {
                            tabColorGroup.TableName = "颜色组档案";
                            dsExportData.Tables.Add(tabColorGroup.Copy());
                        }
                        break;
                    case "尺码档案":
                        TabImportData = tabSize;
                        TabImportDataErr = ErrtabSize;
                        if (tabSize.Rows.Count > 0)
                        {
                            tabSize.TableName = "尺码档案";
                            dsExportData.Tables.Add(tabSize.Copy());
                        }
                        break;
                    case "尺码组档案":
                        TabImportData = tabSizeGroup;
                        TabImportDataErr = ErrtabSizeGroup;
                        if (tabSizeGroup.Rows.Count > 0)
                        {
                            tabSizeGroup.TableName = "尺码组档案";
                            dsExportData.Tables.Add(tabSizeGroup.Copy());
                        }
                        break;
                    default:
                        break;
                }

                // A new thread is created on every click. The thread referenced before, if any, is
                // not waited for.
                tExportData = new Thread(ConfirmImportExeclFile);
                tExportData.IsBackground = true;
                tExportData.Start();
            }
        }

        /// <summary>
        /// Copies the selected type's template from the ImportModel folder under the base directory
        /// to the chosen path, overwriting any existing file. The template file names must exist
        /// there.
        /// </summary>
        private void DownLoadImportFile_Click(object sender, RoutedEventArgs e)
        {
            string sTmpPath = "";
            string sTmpTempletPath = "";

            if (this.cbbImportItem.SelectedValue != null)
            {
                string sTmpImportItemName = this.cbbImportItem.SelectedValue.ToString();

                switch (sTmpImportItemName)
                {
                    case "货商档案":
                        // The dialog gets a suggested file name, and its return value is used
                        // directly as the copy target.
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("货商档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "货商档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "客户档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("客户档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "客户档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "商品分类档案":
                        // The category template file is 商品分类导入模板.xls, without 档案. PosImportByExcel
                        // loads the same file for its column layout.
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("商品分类导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品分类导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "商品档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("商品档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "会员档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("会员档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "会员档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "商品档案(带颜色尺码)":
                        // The colour/size template file names keep the parentheses of the combo
                        // text, unlike the TableName used for uploads.
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("商品档案(带颜色尺码)导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品档案(带颜色尺码)导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "商品档案(颜色尺码多行)":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("商品档案(颜色尺码多行)导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品档案(颜色尺码多行)导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "颜色档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("颜色档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "颜色档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "颜色组档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("颜色组档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "颜色组档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "尺码档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("尺码档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "尺码档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    case "尺码组档案":
                        sTmpPath = SeviceLayer.InterfaceService.ExcelService.OpenExportFileDialog("尺码组档案导入模板");
                        sTmpTempletPath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "尺码组档案导入模板.xls";
                        System.IO.File.Copy(sTmpTempletPath, sTmpPath, true);
                        break;
                    default:
                        break;
                }
                // The saved tip is shown for any selected item, including a text that no case
                // above matched.
                RefreshTips(Constants.SaveSuccessfully);
            }
        }

        /// <summary>
        /// Selecting index 0 raises SelectionChanged, which shows the tabs of the first remaining
        /// item.
        /// </summary>
        private void ExecelImport_loaded(object sender, RoutedEventArgs e)
        {
            // The data tab is set first. Setting the combo index next raises SelectionChanged,
            // which sets both tab controls again for the first item.
            this.tabImportDataShow.SelectedIndex = 0;
            // Index 0 is the first item that the constructor's removals left in place, so it can
            // be a different type from one installation to the next.
            this.cbbImportItem.SelectedIndex = 0;

            // The cloud POS button is collapsed when SPID and SID differ.
            if (CommBusiness.GetSPID() != CommBusiness.GetSID())
            {
                this.btnYunPosImport.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void BWImportExcel_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void BWImportExcel_DoWork(object sender, DoWorkEventArgs e)
        {


        }

        /// <summary>
        /// Tab indices follow the TabItem order in both TabControls in the XAML. Their headers are
        /// collapsed by the style there, so tabs change only here. Mapping by text keeps the
        /// indices right when the constructor has removed items.
        /// </summary>
        private void cbbImportItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbbImportItem.SelectedValue != null)
            {
                switch (this.cbbImportItem.SelectedValue.ToString())
                {
                    case "货商档案":
                        this.tabImportDataShow.SelectedIndex = 0;
                        this.tabImportDataErrorShow.SelectedIndex = 0;
                        break;
                    case "客户档案":
                        this.tabImportDataShow.SelectedIndex = 1;
                        this.tabImportDataErrorShow.SelectedIndex = 1;
                        break;
                    case "商品分类档案":
                        this.tabImportDataShow.SelectedIndex = 2;
                        this.tabImportDataErrorShow.SelectedIndex = 2;
                        break;
                    case "商品档案":
                        this.tabImportDataShow.SelectedIndex = 3;
                        this.tabImportDataErrorShow.SelectedIndex = 3;
                        break;
                    case "会员档案":
                        this.tabImportDataShow.SelectedIndex = 4;
                        this.tabImportDataErrorShow.SelectedIndex = 4;
                        break;
                    case "商品档案(带颜色尺码)":
                        this.tabImportDataShow.SelectedIndex = 5;
                        this.tabImportDataErrorShow.SelectedIndex = 5;
                        break;
                    case "商品档案(颜色尺码多行)":
                        this.tabImportDataShow.SelectedIndex = 6;
                        this.tabImportDataErrorShow.SelectedIndex = 6;
                        break;
                    case "颜色档案":
                        this.tabImportDataShow.SelectedIndex = 7;
                        this.tabImportDataErrorShow.SelectedIndex = 7;
                        break;
                    case "颜色组档案":
                        this.tabImportDataShow.SelectedIndex = 8;
                        this.tabImportDataErrorShow.SelectedIndex = 8;
                        break;
                    case "尺码档案":
                        this.tabImportDataShow.SelectedIndex = 9;
                        this.tabImportDataErrorShow.SelectedIndex = 9;
                        break;
                    case "尺码组档案":
                        this.tabImportDataShow.SelectedIndex = 10;
                        this.tabImportDataErrorShow.SelectedIndex = 10;
                        break;
                    default:
                        // Texts not listed above fall back to the first page of each tab control.
                        this.tabImportDataShow.SelectedIndex = 0;
                        this.tabImportDataErrorShow.SelectedIndex = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Exports the selected type's error rows. Cancelling the save dialog returns without a
        /// message box; an empty error table gives NoRecordInfo.
        /// </summary>
        private void ExportErrData_Click(object sender, RoutedEventArgs e)
        {
            Boolean WriteRes = false;
            string sTmpPath = "";

            if (this.cbbImportItem.SelectedValue != null)
            {
                string sTmpImportItemName = this.cbbImportItem.SelectedValue.ToString();

                switch (sTmpImportItemName)
                {
                    case "货商档案":
                        // The count is read from the table the field holds now. After an upload
                        // that table can be the one RefreshTips stored from TabImportDataErr.
                        if (ErrtabSupplier.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            // The export includes the 出错信息 column after the original columns,
                            // carrying each row's collected messages.
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabSupplier, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "客户档案":
                        if (ErrtabCustomer.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabCustomer, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "商品分类档案":
                        if (ErrtabProductType.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabProductType, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "商品档案":
                        if (ErrtabProduct.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabProduct, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "会员档案":
                        if (ErrtabVip.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabVip, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "商品档案(带颜色尺码)":
                        if (ErrtabProductColor.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabProductColor, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "商品档案(颜色尺码多行)":
                        if (ErrtabProductColorMore.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabProductColorMore, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "颜色档案":
                        if (ErrtabColor.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabColor, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "颜色组档案":
                        if (ErrtabColorGroup.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabColorGroup, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "尺码档案":
                        if (ErrtabSize.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabSize, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    case "尺码组档案":
                        if (ErrtabSizeGroup.Rows.Count > 0)
                        {
                            sTmpPath = SeviceLayer.InterfaceService.ExcelService.SaveExcelFileDialog();
                            if (string.IsNullOrWhiteSpace(sTmpPath)) return;
                            SeviceLayer.InterfaceService.ExcelRender.RenderToExcel(ErrtabSizeGroup, sTmpPath);
                            WriteRes = true;
                        }
                        else
                        {
                            WriteRes = false;
                        }
                        break;
                    default:
                        break;
                }
            }

            // WriteRes stays false for an empty error table, for an item that no case matched, and
            // when nothing is selected, and all three show NoRecordInfo.
            if (WriteRes)
            {
                CMessageBox.ShowOK(Constants.SaveSuccessfully);
            }
            else
            {
                CMessageBox.ShowOK(Constants.NoRecordInfo);
            }
        }

        private void ThreadRefreshImportTips(string msg)
        {
        }

        /// <summary>
        /// Background priority lets input and rendering run first, unlike the default priority used
        /// by RefreshTips.
        /// </summary>
        private void RefreshImportTips(string msg)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                this.txtShowAllCount.Text = msg;
            }));
        }

        /// <summary>
        /// Uploads one migrated record type on its own thread. PosImportByExcel starts four of
        /// these together, each with a different file name, so they never delete or overwrite each
        /// other's export file. All four write to the same tip text.
        /// </summary>
        private void UpLoadPosMoveFile(DataSet dsMoveData, string sExportFileName)
        {
            // The empty item name means only the tip text changes. No grid is rebound.
            RefreshPosTips("数据上传中,请耐心等待...", "");
            // Each thread deletes only its own file name, which PosImportByExcel makes different
            // for each type, so the four threads never remove each other's output.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + sExportFileName))
            {
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + sExportFileName);
            }

            // Each of the four migration threads queries the category list separately.
            Int32 iTypeCount = productBusiness.QueryProductTypeAll().Count;

            BusunessResult renderResult = SeviceLayer.InterfaceService.ExcelRender.RenderToExcelFile(dsMoveData, AppDomain.CurrentDomain.BaseDirectory + sExportFileName, iTypeCount);

            if (renderResult.Success)
            {
                string sTmpServerUrl = Constants.SERVER_URL + @"/data/upfile";

                string sRes = "";

                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + sExportFileName))
                {
                    // The timestamp is not kept here, so replies are not matched by importflag.
                    sRes = SeviceLayer.InterfaceService.ExcelService.UploadExcelFile(sTmpServerUrl, AppDomain.CurrentDomain.BaseDirectory + sExportFileName, CommBusiness.SID.ToString(), CommBusiness.SPID.ToString(), CommBusiness.systemParam.SysUserModel.userid, DateTime.Now.ToString("yyyyMMddhhmmssfff"));
                }

                if (!string.IsNullOrWhiteSpace(sRes))
                {
                    //{"retcode":0,"retmsg":"操作成功","data":"http://localhost:8080/file/down/PIC_active.xlsx"}
                    JObject outjo = (JObject)JsonConvert.DeserializeObject(sRes, JsonSeriSetting);
                    string sTmpRetMsg = "";
                    string serverfilepath = "";

                    if (isSuccess(outjo))
                    {
                        if (outjo["data"] != null && outjo["data"].ToString().Contains(".xls"))
                            serverfilepath = outjo["data"].ToString();

                        RefreshPosTips(Constants.UpLoadSuccessfully + "，等待服务端返回导入结果...", "");

                        int iExeCount = 0;
                        bool bServerOper = false;

                        // Unlike the confirm path, no tip is queued between polls here, so the
                        // last reply's tip stays visible during each 2-second pause.
                        while (iExeCount < 30 && !bServerOper)
                        {
                            sTmpServerUrl = Constants.SERVER_URL + @"/data/queryupfile";

                            Dictionary<string, string> dicParam = new Dictionary<string, string>();
                            // serverfilepath is empty when the upload reply's data named no .xls
                            // file, and each of the four threads polls with its own value.
                            dicParam.Add("data", serverfilepath);

                            try
                            {
                                string result = ClientSynBusiness.ZMHttpRequest(sTmpServerUrl, dicParam);

                                if (!string.IsNullOrWhiteSpace(result))
                                {
                                    //{"retcode":0,"retmsg":"操作成功","data":"http://localhost:8080/file/down/PIC_active.xlsx"}
                                    JObject jo = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);

                                    // Success replies only show retmsg and keep polling. The loop
                                    // ends on a failure retmsg without the marker, or after 30
                                    // polls.
                                    if (isSuccess(jo))
                                    {
                                        if (jo["retmsg"] != null)
                                        {
                                            sTmpRetMsg = jo["retmsg"].ToString();
                                            RefreshPosTips(sTmpRetMsg, "");
                                        }
                                        else
                                        {
                                            RefreshPosTips("服务端数据端口异常，请重新导入！", "");
                                        }
                                    }
                                    else
                                    {
                                        if (jo["retmsg"] != null)
                                        {
                                            sTmpRetMsg = jo["retmsg"].ToString();

                                            // A failure reply that contains the marker skips this
                                            // block and does not end polling. The completion tip
                                            // below is still shown for it.
                                            if (!sTmpRetMsg.Contains("没有要查询的状态"))
                                            {
                                                if (sTmpRetMsg.Contains("t_bi_product"))
                                                {
                                                    RefreshPosTips("导入失败：商品档案重复", "");
                                                }
                                                else if (sTmpRetMsg.Contains("t_bi_type"))
                                                {
                                                    RefreshPosTips("导入失败：商品分类档案重复", "");
                                                }
                                                else if (sTmpRetMsg.Contains("t_vip_info"))
                                                {
                                                    RefreshPosTips("导入失败：会员档案重复", "");
                                                }
                                                else if (sTmpRetMsg.Contains("t_supplier_info"))
                                                {
                                                    RefreshPosTips("导入失败：货商档案重复", "");
                                                }
                                                else if (sTmpRetMsg.Contains("t_customer_info"))
                                                {
                                                    RefreshPosTips("导入失败：客户档案重复", "");
                                                }
                                                else
                                                {
                                                    // In this path row errors come inside retmsg rather
                                                    // than in data.errorlist.
                                                    string[] ErrList = sTmpRetMsg.Split('\n');

                                                    int iXStart = 0;
                                                    int iXEnd = 0;
                                                    string iErrRowInfo = "";
                                                    string iErrRowDesc = "";

                                                    int iRecordId = 0;
                                                    int iErrorCount = 0;
                                                    int iErrRow = 0;
                                                    int iBarCodeDupCount = 0;

                                                    foreach (var item in ErrList)
                                                    {
                                                        iXStart = item.IndexOf("第");
                                                        iXEnd = item.IndexOf("行");

                                                        // Lines without a usable "第…行" pair are handled
                                                        // here. Barcode-exists lines become product error
                                                        // rows, category lines become a tip, and all other
                                                        // lines are dropped.
                                                        if (iXEnd - iXStart <= 0)
                                                        {
                                                            //处理所有条码导入条码重复信息
                                                            if (item.Contains("条码已存在"))
                                                            {
                                                                switch (dsMoveData.Tables[0].TableName)
                                                                {
                                                                    case "商品档案":
                                                                        // Every original column of the new row is set to an
                                                                        // empty string. Only 出错信息 carries content, namely
                                                                        // the whole server line.
                                                                        DataRow newRow = ErrtabProduct.NewRow();
                                                                        iBarCodeDupCount = 0;
                                                                        foreach (DataColumn col in tabProduct.Columns)
                                                                        {
                                                                            newRow[iBarCodeDupCount] = "";
                                                                            iBarCodeDupCount++;
                                                                        }

                                                                        newRow["出错信息"] = item;
                                                                        // The add runs on the UI thread and is waited for,
                                                                        // as in the confirm path, so the grid's table is
                                                                        // only changed on that thread.
                                                                        this.Dispatcher.Invoke(new Action(() => ErrtabProduct.Rows.Add(newRow)));
                                                                        iErrorCount++;
                                                                        break;
                                                                    default:
                                                                        break;
                                                                }
                                                            }
                                                            // A "所有不存在类别" line is shown as a failure tip.
                                                            if (item.Contains("所有不存在类别"))
                                                            {
                                                                // Shown as a tip only. No error row is made for
                                                                // missing categories.
                                                                RefreshPosTips("导入失败: " + item, "");
                                                            }
                                                            continue;
                                                        }

                                                        try
                                                        {
                                                            iErrRowInfo = item.Substring(iXStart + 1, iXEnd - iXStart - 1);
                                                            iErrRowDesc = item.Substring(iXEnd + 1);

                                                            // Here the reported number is used directly as the
                                                            // index into the migrated table.
                                                            iErrRow = Convert.ToInt32(iErrRowInfo);

                                                            // No header offset is subtracted on this path.
                                                            // Example: "第3行" copies index 3, the fourth row of
                                                            // the type's table. An index outside the table
                                                            // throws inside Invoke, and the catch below drops
                                                            // that line.
                                                            this.Dispatcher.Invoke(new Action(() =>
                                                            {
                                                            // Only the five basic types are mapped, and
                                                            // PosImportByExcel migrates four of them, so the
                                                            // customer case is never reached from there.
                                                            switch (dsMoveData.Tables[0].TableName)
                                                            {
                                                                case "货商档案":
                                                                    DataRow newRow = ErrtabSupplier.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    foreach (DataColumn col in tabSupplier.Columns)
                                                                    {
                                                                        newRow[iBarCodeDupCount] = tabSupplier.Rows[iErrRow][iBarCodeDupCount];
                                                                        iBarCodeDupCount++;
                                                                    }
                                                                    newRow["出错信息"] = iErrRowDesc;
                                                                    ErrtabSupplier.Rows.Add(newRow);
                                                                    iRecordId++;
                                                                    break;
                                                                case "客户档案":
                                                                    DataRow newRow1 = ErrtabCustomer.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    foreach (DataColumn col in tabCustomer.Columns)
                                                                    {
                                                                        newRow1[iBarCodeDupCount] = tabCustomer.Rows[iErrRow][iBarCodeDupCount];
                                                                        iBarCodeDupCount++;
                                                                    }
                                                                    newRow1["出错信息"] = iErrRowDesc;
                                                                    ErrtabCustomer.Rows.Add(newRow1);
                                                                    iRecordId++;
                                                                    break;
                                                                case "商品分类档案":
                                                                    DataRow newRow2 = ErrtabProductType.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    foreach (DataColumn col in tabProductType.Columns)
                                                                    {
                                                                        newRow2[iBarCodeDupCount] = tabProductType.Rows[iErrRow][iBarCodeDupCount];
                                                                        iBarCodeDupCount++;
                                                                    }
                                                                    newRow2["出错信息"] = iErrRowDesc;
                                                                    ErrtabProductType.Rows.Add(newRow2);
                                                                    iRecordId++;
                                                                    break;
                                                                case "商品档案":
                                                                    DataRow newRow3 = ErrtabProduct.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    foreach (DataColumn col in tabProduct.Columns)
                                                                    {
                                                                        newRow3[iBarCodeDupCount] = tabProduct.Rows[iErrRow][iBarCodeDupCount];
                                                                        iBarCodeDupCount++;
                                                                    }
                                                                    newRow3["出错信息"] = iErrRowDesc;
                                                                    ErrtabProduct.Rows.Add(newRow3);
                                                                    iRecordId++;
                                                                    break;
                                                                case "会员档案":
                                                                    DataRow newRow4 = ErrtabVip.NewRow();
                                                                    iBarCodeDupCount = 0;
                                                                    foreach (DataColumn col in tabVip.Columns)
                                                                    {
                                                                        newRow4[iBarCodeDupCount] = tabVip.Rows[iErrRow][iBarCodeDupCount];
                                                                        iBarCodeDupCount++;
                                                                    }
                                                                    newRow4["出错信息"] = iErrRowDesc;
                                                                    ErrtabVip.Rows.Add(newRow4);
                                                                    iRecordId++;
                                                                    break;
                                                                default:
                                                                    break;
                                                            }
                                                            }));
                                                        }
                                                        catch (Exception TmpEx) { string sTmpInfo = TmpEx.Message; }
                                                    }
                                                    // RefreshPosTips below is called with an empty item
                                                    // name, so this assignment does not rebind any grid
                                                    // by itself.
                                                    if (iRecordId > 0)
                                                    {
                                                        switch (dsMoveData.Tables[0].TableName)
                                                        {
                                                            case "货商档案":
                                                                TabImportDataErr = ErrtabSupplier.DeepClone();
                                                                break;
                                                            case "客户档案":
                                                                TabImportDataErr = ErrtabCustomer.DeepClone();
                                                                break;
                                                            case "商品分类档案":
                                                                TabImportDataErr = ErrtabProductType.DeepClone();
                                                                break;
                                                            case "商品档案":
                                                                TabImportDataErr = ErrtabProduct.DeepClone();
                                                                break;
                                                            case "会员档案":
                                                                TabImportDataErr = ErrtabVip.DeepClone();
                                                                break;
                                                            default:
                                                                break;
                                                        }

                                                        // As in the confirm path, the figure shown is the
                                                        // number of split lines, not the number of rows
                                                        // added.
                                                        iRecordId = ErrList.Count();
                                                        RefreshPosTips(iRecordId.ToString() + "条有问题的记录已经添加到异常数据！", "");
                                                    }
                                                    else if (iErrorCount > 0)
                                                    {
                                                        switch (dsMoveData.Tables[0].TableName)
                                                        {
                                                            case "商品档案":
                                                                TabImportDataErr = ErrtabProduct.DeepClone();
                                                                break;
                                                            default:
                                                                break;
                                                        }
                                                        RefreshPosTips("重复记录描述信息已经添加到异常数据！", "");
                                                    }
                                                    else
                                                    {
                                                        RefreshPosTips(sTmpRetMsg, "");
                                                    }

                                                    // The whole retmsg is logged once for each failure
                                                    // reply that is not matched to a table name.
                                                    WriteTxtLogFile(sTmpRetMsg);
                                                }

                                                // Any failure retmsg without the marker ends this
                                                // thread's polling, whether or not it named a table.
                                                bServerOper = true;
                                            }

                                            // Shown after every failure reply that has a retmsg,
                                            // including replies with the marker.
                                            RefreshPosTips(dsMoveData.Tables[0].TableName + " 数据迁移完成，异常数据请编辑后另行导入！", "");
                                        }
                                        else
                                        {
                                            RefreshPosTips("服务端数据端口异常，请重新导入！", "");
                                        }
                                    }
                                }
                                else
                                {
                                    RefreshPosTips("服务端无返回数据！", "");
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Log4NetService.NotesToFile("导入服务器数据异常： " + ex.Message);
                                RefreshPosTips("导入服务器数据异常： " + ex.Message, "");
                            }

                            iExeCount++;

                            // The pause follows every pass, including the final one. No tip is
                            // queued here.
                            System.Threading.Thread.Sleep(2000);
                        }

                        // Only bServerOper is tested, so a final reply on the thirtieth poll is
                        // not reported as a timeout. After a final reply no end tip is added.
                        if (!bServerOper)
                        {
                            RefreshPosTips("服务端导入数据超时！", "");
                        }
                    }
                    else
                    {
                        // The upload reply's retmsg is logged and shown. This thread then ends
                        // without polling.
                        WriteTxtLogFile(outjo["retmsg"].ToString());
                        RefreshPosTips(Constants.ImportDataFailInfo + "：" + outjo["retmsg"].ToString(), "");
                    }
                }
                else
                {
                    RefreshPosTips("生成服务端导入数据失败！", "");
                }
            }
            else
            {
                RefreshPosTips(renderResult.Message + " 未收到有效返回结果！", "");
            }
        }

        /// <summary>
        /// sret is a JSON reply with arrays t_product_info, t_product_type, t_member_info and
        /// t_product_vender. For each type, in the order categories, products, members, suppliers,
        /// the empty template is loaded through ExcelToDataTable for its columns, rows are filled
        /// from the array, and an upload thread is started. The four uploads then run side by side.
        /// </summary>
        private void PosImportByExcel(string sret)
        {
            string sResult = sret;

            List<t_dr_product_info> lstEntity_product = new List<t_dr_product_info>();
            List<t_dr_product_type> lstEntity_type = new List<t_dr_product_type>();
            List<t_dr_member_info> lstEntity_member = new List<t_dr_member_info>();
            List<t_dr_product_vender> lstEntity_vender = new List<t_dr_product_vender>();

            try
            {
                // Everything runs inside one try. A reply that is not a JSON object ends in the
                // catch, which only logs and starts no upload.
                JObject outresJo = (JObject)JsonConvert.DeserializeObject(sResult, JsonSeriSetting);
                string retcode = outresJo["retcode"] == null ? "" : outresJo["retcode"].ToString();
                if (!string.IsNullOrWhiteSpace(sResult) && retcode.Contains("0"))
                {
                    // Each array is turned back into JSON text and then deserialised into a typed
                    // list. A missing key leaves the empty list created above.
                    string strtlist = outresJo["t_product_info"] == null ? "" : outresJo["t_product_info"].ToString();
                    if (!string.IsNullOrWhiteSpace(strtlist))
                    {
                        lstEntity_product = JsonConvert.DeserializeObject<List<t_dr_product_info>>(strtlist).ToList();
                    }
                    strtlist = outresJo["t_product_type"] == null ? "" : outresJo["t_product_type"].ToString();
                    if (!string.IsNullOrWhiteSpace(strtlist))
                    {
                        lstEntity_type = JsonConvert.DeserializeObject<List<t_dr_product_type>>(strtlist).ToList();
                    }
                    strtlist = outresJo["t_member_info"] == null ? "" : outresJo["t_member_info"].ToString();
                    if (!string.IsNullOrWhiteSpace(strtlist))
                    {
                        lstEntity_member = JsonConvert.DeserializeObject<List<t_dr_member_info>>(strtlist).ToList();
                    }
                    strtlist = outresJo["t_product_vender"] == null ? "" : outresJo["t_product_vender"].ToString();
                    if (!string.IsNullOrWhiteSpace(strtlist))
                    {
                        lstEntity_vender = JsonConvert.DeserializeObject<List<t_dr_product_vender>>(strtlist).ToList();
                    }

                    //-----------------------类别档案关系-----------------------------------

                    this.sImportFileName = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品分类导入模板.xls";

                    // ExcelToDataTable calls RefreshTips only on its failure paths, and
                    // RefreshTips reads this name to decide which type's fields to replace.
                    this.sImportItemName = "商品分类档案";

                    RefreshPosTips("迁移商品分类档案中...", sImportItemName);
                    // The template holds only a header, so both tables come back with columns and
                    // no rows. Every column assigned below must exist in the template. An unknown
                    // name throws, and since one try wraps everything, the remaining types are not
                    // migrated.
                    dsMoveDataProductType = ExcelToDataTable(sImportFileName, true, "商品分类档案");
                    // The type's fields now hold the tables inside dsMoveDataProductType, so the
                    // rows added below are exactly the rows this type's upload renders.
                    tabProductType = dsMoveDataProductType.Tables[0];
                    ErrtabProductType = dsMoveDataProductType.Tables[1];
                    // UpLoadPosMoveFile's result switches match on this TableName.
                    tabProductType.TableName = "商品分类档案";

                    // Categories are not checked; every row goes to the valid table.
                    if (lstEntity_type != null)
                    {
                        foreach (var item in lstEntity_type)
                        {
                            // Each source category becomes one row holding its three level names,
                            // written as given, with no length or duplicate checks.
                            DataRow nrow = tabProductType.NewRow();
                            nrow["大类名称"] = item.dlmc;
                            nrow["二级类名称"] = item.ejlmc;
                            nrow["三级类名称"] = item.sjlmc;
                            tabProductType.Rows.Add(nrow);
                        }
                    }

                    // Each type uploads from its own DataSet field, so starting the next type does
                    // not replace the data this thread is sending.
                    this.tExportData = new Thread(() =>
                    {
                        // The lambda reads the field when the thread runs. dsMoveDataProductType
                        // is not reassigned later in this method, so the thread uploads the
                        // DataSet built above.
                        UpLoadPosMoveFile(dsMoveDataProductType, "商品分类导出数据.xls");
                    });
                    tExportData.IsBackground = true;
                    tExportData.Start();

                    //---------------------商品档案------------------------------------------

                    this.sImportFileName = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "商品档案导入模板.xls";

                    this.sImportItemName = "商品档案";

                    RefreshPosTips("迁移商品档案中...", sImportItemName);
                    dsMoveDataProduct = ExcelToDataTable(sImportFileName, true, "商品档案");
                    tabProduct = dsMoveDataProduct.Tables[0];
                    ErrtabProduct = dsMoveDataProduct.Tables[1];
                    tabProduct.TableName = "商品档案";

                    if (lstEntity_product != null)
                    {
                        foreach (var item in lstEntity_product)
                        {
                            DataRow nrow = tabProduct.NewRow();
                            // Both rows are filled for every item, and only one of them is added,
                            // depending on the blank-category test.
                            DataRow nrowerr = ErrtabProduct.NewRow();
                            string sTmpErrInfo = "";

                            // A blank category is the only check. Such rows go to the error table
                            // only.
                            if (string.IsNullOrWhiteSpace(item.typename)) sTmpErrInfo = sTmpErrInfo + "所属分类为空；";

                            // Every column name written here must exist in the product template
                            // header, including the price and package columns. An unknown name
                            // throws and stops the remaining types.
                            nrow["商品条码"] = item.code;
                            nrow["品名"] = item.name;
                            nrow["所属分类"] = item.typename;
                            nrow["规格"] = item.size;
                            nrow["单位"] = item.unitname;
                            nrow["进价"] = item.importprice.ToString();
                            nrow["零售价"] = item.sellprice.ToString();
                            nrow["会员价"] = item.memberprice.ToString();
                            nrow["大单位条码"] = item.packcode.ToString();
                            nrow["内装数量"] = item.pakagenum.ToString();
                            nrow["包装单位"] = item.packunit.ToString();
                            nrow["包装进价"] = item.packinprice.ToString();
                            nrow["包装零售价"] = item.packsellprice.ToString();
                            nrow["包装会员价"] = item.packmemberprice.ToString();
                            nrow["包装最低售价"] = item.packminprice.ToString();
                            nrow["品牌"] = item.brandname.ToString();
                            nrow["货商"] = item.vendername.ToString();
                            nrow["辅助条码"] = item.helpcode.ToString();
                            nrow["包装名称"] = item.packname.ToString();
                            nrow["自编码"] = item.plucode.ToString();
                            nrow["配送价"] = item.distribprice.ToString();
                            // valuationtype is shifted by one: 0 becomes "1" and 1 becomes "2".
                            nrow["是否称重"] = (item.valuationtype + 1).ToString();

                            nrowerr["商品条码"] = item.code;
                            nrowerr["品名"] = item.name;
                            nrowerr["所属分类"] = item.typename;
                            nrowerr["规格"] = item.size;
                            nrowerr["单位"] = item.unitname;
                            nrowerr["进价"] = item.importprice.ToString();
                            nrowerr["零售价"] = item.sellprice.ToString();
                            nrowerr["会员价"] = item.memberprice.ToString();
                            nrowerr["大单位条码"] = item.packcode.ToString();
                            nrowerr["内装数量"] = item.pakagenum.ToString();
                            nrowerr["包装单位"] = item.packunit.ToString();
                            nrowerr["包装进价"] = item.packinprice.ToString();
                            nrowerr["包装零售价"] = item.packsellprice.ToString();
                            nrowerr["包装会员价"] = item.packmemberprice.ToString();
                            nrowerr["包装最低售价"] = item.packminprice.ToString();
                            nrowerr["品牌"] = item.brandname.ToString();
                            nrowerr["货商"] = item.vendername.ToString();
                            nrowerr["辅助条码"] = item.helpcode.ToString();
                            nrowerr["包装名称"] = item.packname.ToString();
                            nrowerr["自编码"] = item.plucode.ToString();
                            nrowerr["配送价"] = item.distribprice.ToString();
                            nrowerr["是否称重"] = (item.valuationtype + 1).ToString();

                            if (!string.IsNullOrWhiteSpace(sTmpErrInfo))
                            {
                                nrowerr["出错信息"] = sTmpErrInfo;
                                ErrtabProduct.Rows.Add(nrowerr);
                            }
                            else
                            {
                                // Rows added here skip the sheet rules in ExcelToDataTable, such
                                // as byte limits, the duplicate-barcode check and the backend
                                // category lookup.
                                tabProduct.Rows.Add(nrow);
                            }
                        }
                    }

                    // Started before the member and supplier tables are built, so this upload can
                    // run while the rest of this method is still filling the other types.
                    this.tExportData = new Thread(() =>
                    {
                        UpLoadPosMoveFile(dsMoveDataProduct, "商品档案导出数据.xls");
                    });
                    tExportData.IsBackground = true;
                    tExportData.Start();

                    //----------------------------会员档案------------------------------------
                    this.sImportFileName = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                          + @"\" + "会员档案导入模板.xls";

                    this.sImportItemName = "会员档案";

                    RefreshPosTips("迁移会员档案中...", sImportItemName);
                    dsMoveDatabVip = ExcelToDataTable(sImportFileName, true, "会员档案");
                    // The member template's columns come back with no rows. Only the eleven fields
                    // set below are filled, and any other template column stays DBNull.
                    tabVip = dsMoveDatabVip.Tables[0];
                    ErrtabVip = dsMoveDatabVip.Tables[1];
                    tabVip.TableName = "会员档案";

                    if (lstEntity_member != null)
                    {
                        foreach (var item in lstEntity_member)
                        {
                            DataRow nrow = tabVip.NewRow();
                            DataRow nrowerr = ErrtabVip.NewRow();
                            string sTmpErrInfo = "";

                            // The member type is the only field that must be filled. A blank one
                            // sends the row to the error table.
                            if (string.IsNullOrWhiteSpace(item.levelName)) sTmpErrInfo = sTmpErrInfo + "会员类别为空；";
                            // A default DateTime (year 1) prints a date containing "0001", and
                            // such a birthday marks the row. ToShortDateString follows the current
                            // culture.
                            if (item.birthday.ToShortDateString().ToString().Contains("0001")) sTmpErrInfo = sTmpErrInfo + "会员生日格式有误；";


                            nrow["会员卡号"] = item.code;
                            nrow["会员名称"] = item.name;
                            nrow["会员类别"] = item.levelName;
                            nrow["发卡门店"] = item.storename;
                            nrow["会员性别"] = item.sex;
                            nrow["手机号码"] = item.mobile;
                            // The birthday is written as a short date in the current culture's
                            // format, the same text that was tested for "0001" above.
                            nrow["会员生日"] = item.birthday.ToShortDateString();
                            nrow["备注"] = item.bak;
                            nrow["会员积分"] = item.totalpoint.ToString();
                            nrow["会员余额"] = item.nowmoney.ToString();
                            nrow["消费金额"] = item.paymoney.ToString();

                            nrowerr["会员卡号"] = item.code;
                            nrowerr["会员名称"] = item.name;
                            nrowerr["会员类别"] = item.levelName;
                            nrowerr["发卡门店"] = item.storename;
                            nrowerr["会员性别"] = item.sex;
                            nrowerr["手机号码"] = item.mobile;
                            nrowerr["会员生日"] = item.birthday.ToShortDateString();
                            nrowerr["备注"] = item.bak;
                            nrowerr["会员积分"] = item.totalpoint.ToString();
                            nrowerr["会员余额"] = item.nowmoney.ToString();
                            nrowerr["消费金额"] = item.paymoney.ToString();

                            if (!string.IsNullOrWhiteSpace(sTmpErrInfo))
                            {
                                nrowerr["出错信息"] = sTmpErrInfo;
                                ErrtabVip.Rows.Add(nrowerr);
                            }
                            else
                            {
                                tabVip.Rows.Add(nrow);
                            }
                        }
                    }

                    this.tExportData = new Thread(() =>
                    {
                        UpLoadPosMoveFile(dsMoveDatabVip, "会员档案导出数据.xls");
                    });
                    tExportData.IsBackground = true;
                    tExportData.Start();

                    //------------------------------------------------------------

                    this.sImportFileName = AppDomain.CurrentDomain.BaseDirectory + "ImportModel"
                                      + @"\" + "货商档案导入模板.xls";

                    this.sImportItemName = "货商档案";

                    RefreshPosTips("迁移货商档案中...", sImportItemName);
                    dsMoveDataSupplier = ExcelToDataTable(sImportFileName, true, "货商档案");
                    // The supplier template's columns come back with no rows. Only the six fields
                    // set below are filled, and any other template column stays DBNull.
                    tabSupplier = dsMoveDataSupplier.Tables[0];
                    ErrtabSupplier = dsMoveDataSupplier.Tables[1];
                    tabSupplier.TableName = "货商档案";

                    if (lstEntity_vender != null)
                    {
                        foreach (var item in lstEntity_vender)
                        {
                            DataRow nrow = tabSupplier.NewRow();

                            // Supplier rows are not checked. The source id is written to "货商编号".
                            nrow["货商编号"] = item.id.ToString();
                            nrow["地址"] = item.address;
                            nrow["货商名称"] = item.name;
                            nrow["手机号码"] = item.phone;
                            nrow["联系人"] = item.linkman;
                            nrow["备注"] = item.remark;

                            // Every supplier item goes to the valid table. ErrtabSupplier keeps
                            // the template's empty error table.
                            tabSupplier.Rows.Add(nrow);
                        }
                    }

                    // The last of the four threads. After this, the field refers only to the
                    // supplier upload.
                    this.tExportData = new Thread(() =>
                    {
                        UpLoadPosMoveFile(dsMoveDataSupplier, "货商档案导出数据.xls");
                    });
                    tExportData.IsBackground = true;
                    tExportData.Start();
                }
                else
                {
                    // Shown when retcode does not contain "0" or the reply text is blank. No
                    // upload thread is started on this path.
                    RefreshPosTips("此云pos账号密码不对或者无数据可以迁移！", "");
                }
            }
            catch (System.Exception ex)
            {
                // Only logged, with no tip, so the tip queued last stays on screen. Uploads
                // already started before the exception keep running.
                Log4NetService.NotesToFile("云pos数据通过EXCEL文档迁移出现异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Clears the stored account and password before the dialog, so values from an earlier run
        /// are not passed if the dialog leaves them unset.
        /// </summary>
        private void YunPosImport_Click(object sender, RoutedEventArgs e)
        {
            // An empty RefreshTips call also rebinds the grids for the current sImportItemName to
            // TabImportData and TabImportDataErr.
            RefreshTips("");
            CommBusiness.sPosAccount = "";
            CommBusiness.sPosPsw = "";

            // A true result from the dialog starts the transfer with whatever sPosAccount and
            // sPosPsw hold at that point.
            PosImportInput dialog = new PosImportInput();
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // Called on the UI thread with the stored account and password. An exception
                    // here is only logged, and the two tips below are then not queued.
                    ClientSynBusiness.TranPosData(CommBusiness.sPosAccount, CommBusiness.sPosPsw);

                    RefreshPosTips("数据迁移中...", "");
                    // The UI thread sleeps for three seconds. Both tips are queued with
                    // BeginInvoke and run only after this handler returns, one right after the
                    // other.
                    Thread.Sleep(3000);
                    RefreshPosTips("数据迁移完成！", "");
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("云pos数据迁移出现异常：" + ex.Message);
                }
            }
        }
    }
}
