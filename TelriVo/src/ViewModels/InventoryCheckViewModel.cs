/*
 * A view model for a stock reconciliation window that fetches stock rows from the server page by
 * page, fills in each row from the local product and type tables, and narrows the result by text
 * or by product type. Only the second constructor loads the type lists, reads the stored
 * all-products parameter and wires the selection and all-products commands. Commands set the query
 * mode (QryType) and the zero-stock flag; the stock query command then reads that state, rebuilds
 * queryAllList and querySpecList, and refreshes StockQtyTotal. Printing sends the last filtered
 * list and the last fetched summary.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
namespace TelriVo.ViewModels
{
    public class InventoryCheckViewModel : BaseViewModel
    {
        #region Props
        /// <summary>
        /// Starts empty, so in text mode (QryType 1) every fetched row passes the filter until the
        /// user types something.
        /// </summary>
        private string m_sQryContent = "";
        public string sQryContent
        {
            get { return m_sQryContent; }
            set { m_sQryContent = value; RaisePropertyChanged("sQryContent"); }
        }

        /// <summary>
        /// The selected type filter. A typeid of "-1" means no type filter; the second constructor
        /// starts it that way.
        /// </summary>
        private t_bi_type_Model m_qryProductType;
        public t_bi_type_Model qryProductType
        {
            get { return m_qryProductType; }
            set
            {
                m_qryProductType = value;
                RaisePropertyChanged("qryProductType");
            }
        }

        /// <summary>
        /// Type rows read from the "t_bi_type" table. Each fetched stock row is matched against
        /// this list to copy its typeid1, typeid2 and typeid3.
        /// </summary>
        private ObservableCollection<t_bi_type_Model> m_DataProudctTypeList;
        public ObservableCollection<t_bi_type_Model> DataProudctTypeList
        {
            get
            {
                return m_DataProudctTypeList;
            }
            set
            {
                m_DataProudctTypeList = value;
                RaisePropertyChanged("DataProudctTypeList");
            }
        }

        /// <summary>
        /// The same type rows as objects for binding, with a synthetic "全部" entry (typeid "-1")
        /// inserted at index 0.
        /// </summary>
        private ObservableCollection<object> m_ProudctTypeList;
        public ObservableCollection<object> ProudctTypeList
        {
            get
            {
                return m_ProudctTypeList;
            }
            set
            {
                m_ProudctTypeList = value;
                RaisePropertyChanged("ProudctTypeList");
            }
        }
        /// <summary>
        /// Every enriched row from the last query, with no filter applied.
        /// </summary>
        private ObservableCollection<queryStockCheckInfo> m_queryAllList = new ObservableCollection<queryStockCheckInfo>();
        public ObservableCollection<queryStockCheckInfo> queryAllList
        {
            get { return m_queryAllList; }
            set { m_queryAllList = value; RaisePropertyChanged("queryAllList"); }
        }
        /// <summary>
        /// The filtered rows of the last query. Its dckc values are summed into StockQtyTotal.
        /// </summary>
        private ObservableCollection<queryStockCheckInfo> m_querySpecList = new ObservableCollection<queryStockCheckInfo>();
        public ObservableCollection<queryStockCheckInfo> querySpecList
        {
            get { return m_querySpecList; }
            set { m_querySpecList = value; RaisePropertyChanged("querySpecList"); }
        }

        private string m_CurrShowText;
        public string CurrShowText
        {
            get { return m_CurrShowText; }
            set { m_CurrShowText = value; RaisePropertyChanged("CurrShowText"); }
        }

        private bool m_AllProductFlag;
        /// <summary>
        /// 所有商品和厨显商品切換標誌 1:切換所有商品  0:切換厨显商品
        /// </summary>
        public bool AllProductFlag
        {
            get { return m_AllProductFlag; }
            set { m_AllProductFlag = value; RaisePropertyChanged("AllProductFlag"); }
        }
        /// <summary>
        /// The stored parameter row read in the constructor. It is kept so that
        /// allProductClickCommand can write the flag back into the same row.
        /// </summary>
        private Models.DBModels.t_bi_parameter_Model AllProductFlagParam;

        private bool m_ZeroProductFlag;
        /// <summary>
        /// 零库存商品显示与不显示  1:不显示  0:显示
        /// </summary>
        public bool ZeroProductFlag
        {
            get { return m_ZeroProductFlag; }
            set { m_ZeroProductFlag = value; RaisePropertyChanged("ZeroProductFlag"); }
        }

        /// <summary>
        /// Holds the dckc total as text with three decimals; see CaldckcTotal.
        /// </summary>
        private string m_StockQtyTotal = "";
        public string StockQtyTotal
        {
            get
            {
                return m_StockQtyTotal;
            }
            set
            {
                m_StockQtyTotal = value;
                RaisePropertyChanged("StockQtyTotal");
            }
        }
        #endregion
        #region 命令模式
        /// <summary>
        /// 窗体关闭按钮点击事件
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        public Models.Commands.DelegateCommand BtCloseCommand { get; set; }
        /// <summary>
        /// 查询商品点击事件
        /// </summary>
        public Models.Commands.DelegateCommand QryProductCommand { get; set; }

        /// <summary>
        /// 查询类别商品点击事件
        /// </summary>
        public Models.Commands.DelegateCommand QryProductTypeCommand { get; set; }
        /// <summary>
        /// 显示零库存商品事件
        /// </summary>
        public Models.Commands.DelegateCommand ShowZeroCommand { get; set; }
        /// <summary>
        /// 商品库存查询方法
        /// </summary>
        public Models.Commands.DelegateCommand QryProductStockCommand { get; set; }
        public Models.Commands.DelegateCommand PrintCommand { get; set; }
        public Models.Commands.DelegateCommand SelectionChangedCommand { get; set; }
        public Models.Commands.DelegateCommand AllProductClickCommand { get; set; }
        #endregion
        /// <summary>
        /// 1 filters by sQryContent; any other value filters by qryProductType. QryProductCommand
        /// sets 1 and QryProductTypeCommand sets 2.
        /// </summary>
        public int QryType;
        /// <summary>
        /// Collects all pages returned by the server. QueryStock clears it before each query.
        /// </summary>
        public List<queryStockCheckInfo> ServerBackList = new List<queryStockCheckInfo>();

        public bool bShowZero;

        /// <summary>
        /// Set while a stock query is running. A second invocation returns at once instead of
        /// starting another query. The finally block resets it.
        /// </summary>
        public bool bFinishQry;
        public DateTime tQryStartTime;
        public DateTime tQryEndTime;
        /// <summary>
        /// Holds the summary of the last page fetched. It is printed together with TmpSpecList.
        /// </summary>
        public queryStockCheckSummaryInfo queryStockCheckSummary = new queryStockCheckSummaryInfo();
        //构造函数
        public InventoryCheckViewModel(Action closeAction)
        {
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            BtCloseCommand = new Models.Commands.DelegateCommand(BtClosecommand);
            QryProductCommand = new Models.Commands.DelegateCommand(QryProductCommandEvent);
            QryProductTypeCommand = new Models.Commands.DelegateCommand(QryProductTypeCommandEvent);
            ShowZeroCommand = new Models.Commands.DelegateCommand(ShowZeroCommandEvent);
            QryProductStockCommand = new Models.Commands.DelegateCommand(QryProductStockCommandEvent);
            PrintCommand = new Models.Commands.DelegateCommand(PrintCommandEvent);
            _closeAction = closeAction;
        }
        /// <summary>
        /// The list printed by PrintCommandEvent. When no filter applies it is assigned the same
        /// List instance as ServerBackList.
        /// </summary>
        public List<queryStockCheckInfo> TmpSpecList = new List<queryStockCheckInfo>();
        //构造函数
        public InventoryCheckViewModel(DateTime startTime, DateTime endTime,
            String TmpShowText, String TmpShowWater, Action closeAction,Action OkcloseAction)
        {
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            BtCloseCommand = new Models.Commands.DelegateCommand(BtClosecommand);
            QryProductCommand = new Models.Commands.DelegateCommand(QryProductCommandEvent);
            QryProductTypeCommand = new Models.Commands.DelegateCommand(QryProductTypeCommandEvent);
            ShowZeroCommand = new Models.Commands.DelegateCommand(ShowZeroCommandEvent);
            QryProductStockCommand = new Models.Commands.DelegateCommand(QryProductStockCommandEvent);
            SelectionChangedCommand = new Models.Commands.DelegateCommand(SelectionChangedCommandEvent);
            PrintCommand = new Models.Commands.DelegateCommand(PrintCommandEvent);
            AllProductClickCommand = new Models.Commands.DelegateCommand(allProductClickCommand);
            // The window starts in text-search mode with zero-stock rows not requested (bShowZero
            // false).
            QryType = 1;
            bShowZero = false;

            CurrShowText = "库存对账查询";
            DataProudctTypeList = ComBusinessLayer.BaseBusiness.DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type").ToObservableCollection<t_bi_type_Model>();
            ProudctTypeList = DataProudctTypeList.ToObservableCollection<object>();
            // A sentinel entry whose "-1" typeid matches the no-filter check in
            // QryProductStockCommandEvent.
            t_bi_type_Model AllType = new t_bi_type_Model();
            AllType.typeid = "-1";
            AllType.name = "全部";
            ProudctTypeList.Insert(0, AllType);
            qryProductType = new t_bi_type_Model();
            qryProductType.typeid = "-1";
            tQryStartTime = startTime;
            tQryEndTime = endTime;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // The parameter is read with "0" as its default. Only a stored value of "1" turns
            // AllProductFlag on.
            AllProductFlagParam=DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.InventoryAllProductFlag, "0");
            AllProductFlag =AllProductFlagParam.value== "1";
        }
        private void SelectionChangedCommandEvent(object obj)
        {

        }
        private void QryProductCommandEvent(object obj)
        {
            QryType = 1;
        }

        private void QryProductTypeCommandEvent(object obj)
        {
            QryType = 2;
        }

        /// <summary>
        /// Requests pages starting at 1. A page of exactly 5000 rows triggers another request. For
        /// example, 12000 rows arrive as 5000, 5000 and 2000, and the short third page ends the
        /// loop. If a request fails, the message is shown and the pages already appended stay in
        /// ServerBackList.
        /// </summary>
        private void QueryStock(DateTime startTime, DateTime endTime)
        {
            ServerBackList.Clear();
            // When offline, a warning is shown and ServerBackList stays empty, so the caller
            // enriches and filters nothing.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning);
                return;
            }
            bool isAgain = true;
            int iPageIndex = 0;
            int iShowZero = bShowZero ? 1 : 0;
            // iSql is the inverse of AllProductFlag: all products sends 0, otherwise 1.
            int iSql = AllProductFlag ? 0 : 1;
            do
            {
                iPageIndex++;
                var result = stockBusiness.QueryStockCheck(startTime, endTime, iPageIndex,iSql,iShowZero);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 0, "");
                    return;
                }
                var TmpData = (queryStockCheckSummaryInfo)result.Data;
                var list = TmpData.detailList;
                isAgain = list.Count == 5000;
                ServerBackList.AddRange(list);
                // This is overwritten on every page, so the summary from the final page is the one
                // kept.
                queryStockCheckSummary = TmpData;
            } while (isAgain);
        }
        /// <summary>
        /// Runs the query, enriches each row in place, then builds querySpecList according to
        /// QryType.
        /// </summary>
        private void QryProductStockCommandEvent(object obj)
        {
            if (bFinishQry){
                return;
            }
            try
            {
                bFinishQry = true;
                QueryStock(tQryStartTime, tQryEndTime);
                // Row numbers start at 1 and follow the order the server returned.
                var iCont = 1;
                foreach (var data in ServerBackList)
                {
                    // A product that is not found locally is replaced by a blank model. Its fields
                    // are then copied as defaults, and the string fields below become "".
                    t_bi_product_Model TmpProductInfo = DBBusiness.ProductBusiness.QueryProduct(data.productid);
                    if (TmpProductInfo == null)
                    {
                        TmpProductInfo = new t_bi_product_Model();
                    }
                    data.rowno = iCont;
                    data.typeid = TmpProductInfo.typeid;
                    // If the product's typeid is not in DataProudctTypeList, the blank type row
                    // supplies typeid1 to typeid3.
                    t_bi_type_Model TmpTypeInfo = new t_bi_type_Model();
                    if (DataProudctTypeList.FirstOrDefault(c => c.typeid == TmpProductInfo.typeid) != null)
                    {
                        TmpTypeInfo = DataProudctTypeList.FirstOrDefault(c => c.typeid == TmpProductInfo.typeid);
                    }
                    data.typeid1 = TmpTypeInfo.typeid1;
                    data.typeid2 = TmpTypeInfo.typeid2;
                    data.typeid3 = TmpTypeInfo.typeid3;
                    data.typename = TmpProductInfo.typename;
                    data.size = string.IsNullOrWhiteSpace(TmpProductInfo.size) ? "" : TmpProductInfo.size;
                    data.unit = string.IsNullOrWhiteSpace(TmpProductInfo.unit) ? "" : TmpProductInfo.unit;
                    data.code = string.IsNullOrWhiteSpace(TmpProductInfo.code) ? "" : TmpProductInfo.code;
                    data.helpcode = string.IsNullOrWhiteSpace(TmpProductInfo.helpcode) ? "" : TmpProductInfo.helpcode;
                    data.sellprice = TmpProductInfo.sellprice;
                    data.inprice = TmpProductInfo.inprice.GetValueOrDefault();
                    // The display name gets the size in parentheses, for example name "Cola" with
                    // size "500ml" gives "Cola(500ml)". Without a size it is the plain name.
                    if (string.IsNullOrWhiteSpace(data.size))
                    {
                        data.namesize = data.name;
                    }
                    else
                    {
                        data.namesize = data.name + "(" + data.size + ")";
                    }
                    iCont++;
                }
                // queryAllList is filled before filtering, so it always holds the full result.
                queryAllList = ServerBackList.ToObservableCollection<queryStockCheckInfo>();

                if (QryType == 1)
                {
                    if (string.IsNullOrWhiteSpace(sQryContent))
                    {
                        TmpSpecList = ServerBackList;
                    }
                    else
                    {
                        // Case-sensitive substring match; a row is kept if any of name, barcode,
                        // helpcode or code contains the text.
                        TmpSpecList = ServerBackList.FindAll(c => c.name.Contains(sQryContent) || c.barcode.Contains(sQryContent) || c.helpcode.Contains(sQryContent) || c.code.Contains(sQryContent));
                    }
                    querySpecList = TmpSpecList.ToObservableCollection<queryStockCheckInfo>();
                }
                else
                {
                    if (qryProductType.typeid == "-1")
                    {
                        TmpSpecList = ServerBackList;
                    }
                    else
                    {
                        // A row is kept if the selected typeid equals its own typeid or any of the
                        // typeid1 to typeid3 values copied from its type row.
                        TmpSpecList = ServerBackList.FindAll(c => c.typeid == qryProductType.typeid||c.typeid1 == qryProductType.typeid || c.typeid2 == qryProductType.typeid || c.typeid3 == qryProductType.typeid);
                    }
                    querySpecList = TmpSpecList.ToObservableCollection<queryStockCheckInfo>();
                }
            }
            catch (Exception ex)
            {
                // Any exception during enrichment or filtering is shown as a message instead of
                // propagating.
                CMessageBox.Show(ex.Message);
            }
            finally
            {
                // This runs even after an error, so the total reflects whatever querySpecList
                // currently holds. That may be the previous query's list if the failure happened
                // before it was reassigned. The guard is then released.
                CaldckcTotal(querySpecList);
                bFinishQry = false;
            }
        }
        /// <summary>
        /// Sums dckc over the given rows and formats the result with three decimals. For example,
        /// 1.5 and 2.25 give "3.750", and an empty list gives "0.000".
        /// </summary>
        public void CaldckcTotal(ObservableCollection<queryStockCheckInfo> dtlist)
        {
            var dckcTotal = dtlist.Sum(a => a.dckc);

            StockQtyTotal = string.IsNullOrWhiteSpace(dckcTotal.ToString()) ? "0" : dckcTotal.ToString("#0.000");
        }

        private void PrintCommandEvent(object obj)
        {
            // Formats the current TmpSpecList and the last summary into print lines, then sends
            // one ticket marked as a reprint using the system printer parameters.
            List<string> temp = HandOverBusiness.GetQueryStockPrintInfo(TmpSpecList, queryStockCheckSummary);

            PrnSendModel prnModel = new PrnSendModel();
            prnModel.PrnTicketNums = 1;
            prnModel.TicketRePrint = true;
            PrnModelBusiness.PrnHandOverInfo(temp, Program.sysPrnParam, prnModel);

        }

        /// <summary>
        /// Only records the checkbox state. The new value takes effect on the next stock query
        /// through iShowZero, and any argument that is not a CheckBox is ignored.
        /// </summary>
        private void ShowZeroCommandEvent(object obj)
        {
            var checkBox = obj as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.IsChecked.Value)
                {
                    bShowZero = true;
                }
                else
                {
                    bShowZero = false;
                }
            }
        }
        #region 公共代码段
        #region 公开方法
        //窗口关闭方法
        private void Closecommand(object obj)
        {
            BaseClose();
        }


        /// <summary>
        /// 按钮方法
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Dispatches on the button's Name: "keyClose" closes normally and "keyOk" uses the OK
            // close path. Any other button does nothing.
            var button = obj as Button;
            if (button != null)
            {
                if (button.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (button.Name == "keyOk")
                {
                    BaseOkClose();
                }
            }
        }

        /// <summary>
        /// 所有商品和厨显商品切換標誌 1:切換所有商品  0:切換厨显商品
        /// </summary>
        /// <param name="obj"></param>
        private void allProductClickCommand(object obj)
        {
            // Writes the current AllProductFlag into the stored parameter row as "1" or "0" and
            // saves it. The next query picks it up through iSql.
            AllProductFlagParam.value = AllProductFlag?"1":"0";
            DBBusiness.ParamBusiness.UpdateParameter(AllProductFlagParam);
        }
        #endregion
        #endregion
    }
}
