/*
 * Backs a WPF bill-query screen: it loads sale master rows for a time range and filters into a
 * DataTable, shows them RowCount at a time in BindMaster, and loads the detail and payment lines
 * of whichever master row is selected. AddData sets today's range and the cashier and clerk lists,
 * then runs Querybill on a background delegate. Querybill replaces MasterTable (which refreshes
 * TotalCount) and calls btnFirstPage, whose first-row selection goes through the SelectMaster
 * setter into IsSelectbill. Paging state is shared: index (row offset), indexnum (page number) and
 * maxnum must move together. Printing re-sends the selected bill with the lines last loaded for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.DBModels;
using Models.PrintModels;
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
using System.Collections.ObjectModel;
using TelriVo.UI;


namespace TelriVo.ViewModels
{
    public class BillQueryViewModel : BaseViewModel
    {
        #region 集合定义


        /// <summary>
        /// Holds every row of the last query; BindMaster only ever holds one page copied out of it.
        /// </summary>
        private System.Data.DataTable m_MasterTable = new DataTable();
        private int m_ThisWinWidth=1279;
        private ObservableCollection<t_sale_master_Model> m_BindMaster = new ObservableCollection<t_sale_master_Model>();
        private ObservableCollection<t_sale_detail_Model> m_BinddetailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_payway_Model> m_BindsalePaywaylist = new ObservableCollection<t_sale_payway_Model>();
        private ObservableCollection<object> m_SalesClerklist = new ObservableCollection<object>();
        private ObservableCollection<object> m_Cashierlist = new ObservableCollection<object>();




        #endregion

        #region 数据定义
        private string m_BillText;
        private String m_MasterTotalamt;
        private String m_MasterTotaldiscountamt;
        private String m_MasterTotalroundamt;
        private String m_MasterTotalpayment;
        private String m_MasterTotalchange;
        private String m_detailTotalamt;
        private String m_detailTotalCount;
        /// <summary>
        /// Both this and m_saleid start as "-1", the same userid the 全部 entries in AddData carry;
        /// the value is passed through to the query unchanged.
        /// </summary>
        private string m_id = "-1";
        /// <summary>
        /// Both times start at DateTime.MinValue until AddData sets them; the StartTime setter
        /// compares against whatever m_EndTime holds at that moment.
        /// </summary>
        private DateTime m_StartTime =new DateTime();
        private DateTime m_EndTime = new DateTime();


        private int m_indexnum = 1;
        /// <summary>
        /// Page size; btnFirstPage returns early when it is zero or negative, so the page-count
        /// division never runs on zero.
        /// </summary>
        public int RowCount = 15;//每页行数
        /// <summary>
        /// Row offset of the current page in MasterTable, always (indexnum - 1) * RowCount while
        /// the paging methods are used, e.g. page 3 → 30.
        /// </summary>
        public int index = 0;//当前行数
        private int m_maxnum=0;//最大页码
        private t_sale_master_Model m_SelectMaster; //选中的主表行
        private int m_TotalCount = 0;//单据总行数
        private bool m_BQShowNumKeyboard = false;
        private string m_saleid = "-1";
        //会员卡号
        private string m_vipno = "";

        private Visibility m_DeleteByProductVisibility = Visibility.Collapsed;

        #endregion
        /// <summary>
        /// Lets AddData run Querybill asynchronously through BeginInvoke and finish it with
        /// EndInvoke.
        /// </summary>
        private delegate void SearchHandler();
        /// <summary>
        /// 销毁
        /// </summary>
        public void Disposed()
        {
            this.MasterTable.Clear();
            this.BindMaster.Clear();
            this.BinddetailList.Clear();
            this.BindsalePaywaylist.Clear();
        }

        #region 属性
        public DataTable MasterTable
        {
            get { return m_MasterTable; }
            // Assigning a new table recalculates TotalCount before the change notification, so
            // listeners see the new count together with the new table.
            set
            {
                m_MasterTable = value;
                this.CalTotalCount();
                this.RaisePropertyChanged("MasterTable");
            }
        }
        public int ThisWinWidth
        {
            get { return m_ThisWinWidth; }
            set
            {
                m_ThisWinWidth = value;
                this.RaisePropertyChanged("ThisWinWidth");
            }
        }

        public ObservableCollection<t_sale_master_Model> BindMaster
        {
            get { return m_BindMaster; }
            set
            {
                m_BindMaster = value;
                this.RaisePropertyChanged("BindMaster");
            }
        }
        public ObservableCollection<t_sale_detail_Model> BinddetailList
        {
            get { return m_BinddetailList; }
            set
            {
                m_BinddetailList = value;
                this.RaisePropertyChanged("BinddetailList");
            }
        }
        public ObservableCollection<t_sale_payway_Model> BindsalePaywaylist
        {
            get { return m_BindsalePaywaylist; }
            set
            {
                m_BindsalePaywaylist = value;
                this.RaisePropertyChanged("BindsalePaywaylist");
            }
        }

        public ObservableCollection<Object> SalesClerklist
        {
            get { return m_SalesClerklist; }
            set
            {
                m_SalesClerklist = value;
                RaisePropertyChanged("SalesClerklist");
            }
        }

        public ObservableCollection<Object> Cashierlist
        {
            get { return m_Cashierlist; }
            set
            {
                m_Cashierlist = value;
                RaisePropertyChanged("Cashierlist");
            }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string id
        {
            // Every read calls BaseFocus as a side effect, including the read Querybill makes when
            // building its query.
            get
            {
                BaseFocus();
                return m_id;
            }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }


        public string BillText
        {
            get { return m_BillText; }
            set
            {
                m_BillText = value;
                this.RaisePropertyChanged("BillText");
            }
        }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            // A start later than the current end is replaced by yesterday's midnight. AddData sets
            // EndTime first for this reason: with end = today 23:59:59 and start = today 00:00,
            // the start is kept; setting start first would compare against MinValue and reset it.
            // The EndTime setter has no matching check.
            set
            {
                m_StartTime = value;
                if (m_StartTime > m_EndTime)
                {
                    m_StartTime = DateTime.Today.AddDays(-1);
                }
                this.RaisePropertyChanged("StartTime");
            }
        }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }

        public String MasterTotalamt
        {
            get { return m_MasterTotalamt; }
            set
            {
                m_MasterTotalamt = value;
                this.RaisePropertyChanged("MasterTotalamt");
            }
        }
        public String MasterTotaldiscountamt
        {
            get { return m_MasterTotaldiscountamt; }
            set
            {
                m_MasterTotaldiscountamt = value;
                this.RaisePropertyChanged("MasterTotaldiscountamt");
            }
        }
        public String MasterTotalroundamt
        {
            get { return m_MasterTotalroundamt; }
            set
            {
                m_MasterTotalroundamt = value;
                this.RaisePropertyChanged("MasterTotalroundamt");
            }
        }
        public String MasterTotalpayment
        {
            get { return m_MasterTotalpayment; }
            set
            {
                m_MasterTotalpayment = value;
                this.RaisePropertyChanged("MasterTotalpayment");
            }
        }
        public String MasterTotalchange
        {
            get { return m_MasterTotalchange; }
            set
            {
                m_MasterTotalchange = value;
                this.RaisePropertyChanged("MasterTotalchange");
            }
        }
        public String detailTotalamt
        {
            get { return m_detailTotalamt; }
            set
            {
                m_detailTotalamt = value;
                RaisePropertyChanged("detailTotalamt");
            }
        }
        public String detailTotalCount
        {
            get { return m_detailTotalCount; }
            set
            {
                m_detailTotalCount = value;
                RaisePropertyChanged("detailTotalCount");
            }
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        public int indexnum
        {
            get { return m_indexnum; }
            set
            {
                m_indexnum = value;
                RaisePropertyChanged("indexnum");
            }
        }
        /// <summary>
        /// 总页码
        /// </summary>
        public int maxnum
        {
            get { return m_maxnum; }
            set
            {
                m_maxnum = value;
                RaisePropertyChanged("maxnum");
            }
        }

        public t_sale_master_Model SelectMaster
        {
            get
            {
                return m_SelectMaster;
            }

            // A non-null row triggers a load of that bill's detail and payment lines. A null
            // selection clears details only when the page is empty, so a null with rows still on
            // the page leaves the previous bill's lines and totals in place.
            set
            {
                m_SelectMaster = value;
                if (m_SelectMaster != null)
                {
                    IsSelectbill(m_SelectMaster.saleid);
                }
                else
                {
                    if (BindMaster.Count <= 0)
                    {
                        ClearDetail();
                    }
                }
                this.RaisePropertyChanged("SelectMaster");
            }
        }
        public int TotalCount
        {
            get { return m_TotalCount; }
            set
            {
                m_TotalCount = value;
                this.RaisePropertyChanged("TotalCount");
            }
        }
        public bool BQShowNumKeyboard
        {
            get { return m_BQShowNumKeyboard; }
            set
            {
                m_BQShowNumKeyboard = value;
                this.RaisePropertyChanged("BQShowNumKeyboard");
            }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string saleid
        {
            get
            {
                return m_saleid;
            }
            set
            {
                m_saleid = value;
                RaisePropertyChanged("saleid");
            }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno
        {
            get
            {
                return m_vipno;
            }
            set
            {
                m_vipno = value;
                RaisePropertyChanged("vipno");
            }
        }

        public Visibility DeleteByProductVisibility
        {
            get { return m_DeleteByProductVisibility; }
            set
            {
                m_DeleteByProductVisibility = value;
                this.RaisePropertyChanged("DeleteByProductVisibility");
            }
        }

        #endregion
        #region 命令
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand PrintCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand DeleteByProductCommand { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// Stores the focus action for the base class and wires each command to its handler.
        /// </summary>
        public BillQueryViewModel(Action _focus)
        {
            this._FocuseAction = _focus;

            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            QueryCommand = new DelegateCommand(Querycommand);
            PrintCommand = new DelegateCommand(Printcommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);

            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);

            DeleteByProductCommand = new DelegateCommand(deleteByProductCommand);
        }
        #endregion

        #region 方法
        //计算总行数，方便控制翻页
        private void CalTotalCount()
        {
            // A null table leaves TotalCount at its previous value.
            if (this.MasterTable != null)
            {
                this.TotalCount = this.MasterTable.Rows.Count;
            }
        }
        private void chooseNumKeyboardCommand(Object obj)
        {
            // Toggles the keyboard; BtClosecommand is the other place that hides it.
            this.BQShowNumKeyboard = !this.BQShowNumKeyboard;
        }
        private void selectionChangedCommand(Object obj)
        {
        }

        //打印
        public void Printcommand(Object obj)
        {
            // Nothing is printed without a selected bill; the user gets a message instead.
            if (SelectMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }

            // One copy, marked as a reprint.
            PrnSendModel prnSendModel = new PrnSendModel();
            prnSendModel.PrnTicketNums = 1;
            prnSendModel.TicketRePrint = true;

            MemberInfoModel memberInfo = null;
            // Member lookup only runs for bills with a vipid. Online mode asks the remote service
            // first; a failed call is only logged. The local QueryVIP lookup then runs whenever
            // memberInfo is still null, so offline mode, a failed online call or an online call
            // that returns no data all fall back to it.
            if (SelectMaster.vipid != null)
            {
                if (Program.systemParam.IsOnline )
                {
                    var memRes = memberBusiness.GetMemberInfo(SelectMaster.vipid,0);
                    if (memRes.Success)
                    {
                        memberInfo = (MemberInfoModel)memRes.Data;
                    }
                    else
                    {
                        Log4NetService.NotesToFile("重打小票线上查询会员失败");
                    }
                }
                //如果线上没有查到，则查询本地
                if (memberInfo == null)
                {
                    memberInfo = memberBusiness.QueryVIP<MemberInfoModel>(SelectMaster.vipid);
                }
            }
            
            // Prints using the detail and payment lists currently bound, which IsSelectbill filled
            // for the selected bill.
            PrnModelBusiness.PrnTickInfo(SelectMaster, BinddetailList.ToList<t_sale_detail_Model>(), BindsalePaywaylist.ToList<t_sale_payway_Model>(), memberInfo, Program.sysPrnParam, prnSendModel);
        }

        //计算主表合计金额及付款方式合计金额
        private void CalMasterTotalamt(DataTable dt)
        {
            // Compute with the filter "true" sums every row. A sum over rows whose column is all
            // null comes back as DBNull, whose ToString is empty, so the check shows "0" instead.
            object obj1 = dt.Compute("sum(amt)", "true");
            this.MasterTotalamt = obj1 == null || (obj1 != null && string.IsNullOrWhiteSpace(obj1.ToString())) ? "0" : obj1.ToString();

            object obj2 = dt.Compute("sum(discountamt)", "true");
            this.MasterTotaldiscountamt = obj2 == null || (obj2 != null && string.IsNullOrWhiteSpace(obj2.ToString())) ? "0" : obj2.ToString();

            object obj3 = dt.Compute("sum(roundamt)", "true");
            this.MasterTotalroundamt = obj3 == null || (obj3 != null && string.IsNullOrWhiteSpace(obj3.ToString())) ? "0" : obj3.ToString();

            
            object obj6 = dt.Compute("sum(payment)", "true");
            this.MasterTotalpayment =  obj6 == null || ( obj6 != null &&  string.IsNullOrWhiteSpace( obj6.ToString()) ) ? "0" : obj6.ToString();

            object obj4 = dt.Compute("sum(change)", "true");
            // Only the change total is converted and fixed to two decimals, e.g. 1.5 + 0.25 →
            // "1.75" and 2 → "2.00"; the other totals keep Compute's default text.
            this.MasterTotalchange = obj4 == null || (obj4 != null && string.IsNullOrWhiteSpace(obj4.ToString())) ? "0" : Convert.ToDecimal(obj4).ToString("#0.00");
        }

        public void CaldetailTotal(ObservableCollection<t_sale_detail_Model> dtlist)
        {
            
                // Sum over an empty list gives 0, so an empty bill shows "0.000" for quantity and
                // "0.00" for amount; e.g. quantities 2 and 1.5 → "3.500".
                decimal outid1 = dtlist.Sum(a => a.qty);
                detailTotalCount = string.IsNullOrWhiteSpace(outid1.ToString()) ? "0" : outid1.ToString("#0.000");
            
           decimal outid2 = dtlist.Sum(a => a.rramt);
            detailTotalamt = string.IsNullOrWhiteSpace(outid2.ToString()) ? "0" : outid2.ToString("#0.00");
        }
        //查询
        private void Querycommand(Object obj)
        {
            Querybill();
        }

        /// <summary>
        /// 查询明细
        /// </summary>
        /// <param name="saleid">主表sid</param>
        public void IsSelectbill(string saleid)
        {
            // Replaces the detail collection with a new one rather than clearing it, so bound
            // views pick it up through the property change notification.
            BinddetailList = BaseHelper.ToObservableCollection(detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(saleid));
            foreach (t_sale_detail_Model detailModel in BinddetailList)
            {
                // A product that cannot be found is replaced with an empty model, so the color and
                // code reads below fall back to defaults instead of failing on null.
                var productModel = DBBusiness.ProductBusiness.QueryProduct(detailModel.productid);
                if (productModel == null)
                {
                    productModel = new t_bi_product_Model();
                }
                // ShowBarColContent picks what goes in showbarcolvalue: 条码 uses the line's
                // productcode, 色码 the product's colorcode, 自编码 the product's code falling back to
                // the line's productcode when blank. Any other setting leaves showbarcolvalue
                // untouched.
                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                {
                    detailModel.showbarcolvalue = detailModel.productcode;
                }
                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                {
                    detailModel.showbarcolvalue = productModel.colorcode;//商品颜色
                }
                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                {
                    if (string.IsNullOrWhiteSpace(productModel.code))
                    {
                        detailModel.showbarcolvalue = detailModel.productcode;//商品自编码
                    }
                    else
                    {
                        detailModel.showbarcolvalue = productModel.code;//商品自编码
                    }
                }
            }
            if (BinddetailList != null)
            {
                // Totals are computed from the lines after showbarcolvalue is set, and before
                // payment lines are loaded.
                CaldetailTotal(BinddetailList); 
            }
            BindsalePaywaylist = BaseHelper.ToObservableCollection(payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(saleid));
        }

        //下一页

        public void PageDowncommand(Object obj)
        {
            // The bool from DownPage is ignored; focus is restored whether or not the page moved.
            DownPage();
            BaseFocus();
        }
        //上一页

        public void PageUpcommand(Object obj)
        {
            // The bool from UpPage is ignored, so nothing happens visibly on the first page except
            // the focus call.
            UpPage();
            BaseFocus();
        }
       
        /// <summary>
        /// Sets the range to all of today, from midnight to 23:59:59.
        /// </summary>
        public void AddData()
        {
            //初始化时间
            this.EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            this.StartTime = DateTime.Today;

            Cashierlist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetCashierlistlist());
            sys_user_Model NullCashier = new sys_user_Model();
            NullCashier.userid = "-1";
            NullCashier.name = "全部";
            // A 全部 entry with userid "-1" is put first in both lists so it is the top choice.
            Cashierlist.Insert(0, NullCashier);

            SalesClerklist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetSalesClerklist());
            sys_user_Model NullUser = new sys_user_Model();
            NullUser.userid = "-1";
            NullUser.name = "全部";
            SalesClerklist.Insert(0, NullUser);

            SearchHandler handle = new SearchHandler(Querybill);
            // Querybill runs off the calling thread; clearing of bound collections on an empty
            // result is posted back to the dispatcher by ClearMaster.
            handle.BeginInvoke(new AsyncCallback(searchAsyncCallBack), null);
        }

        private void searchAsyncCallBack(IAsyncResult result)
        {
            SearchHandler handle = (SearchHandler)((AsyncResult)result).AsyncDelegate;
            // EndInvoke completes the call and rethrows here any exception Querybill raised.
            handle.EndInvoke(result);
        }

        //查询
        public void Querybill()
        {
            // vipno is trimmed before use, so surrounding spaces in the typed card number do not
            // affect the query.
            this.MasterTable = masterDB.GetMasterDTByCondition(StartTime, EndTime, id, BillText, vipno.Trim(),saleid);
            if (this.MasterTable.Rows.Count > 0)
            {
                // Builds page one and selects its first row, which loads that bill's details.
                btnFirstPage();
               
                if (this.MasterTable.Rows.Count > 0)
                {
                    CalMasterTotalamt(this.MasterTable);
                }
                // IsSelectbill has already totalled the selected bill's lines; this repeats it on
                // the same collection.
                if (m_BinddetailList.Count > 0)
                {
                    CaldetailTotal(m_BinddetailList);
                }

            }
            else
            {
                // ClearMaster only queues the clearing, so it runs later on the dispatcher thread.
                // When SelectMaster is set to null next, BindMaster may still hold the old page,
                // so its setter may skip ClearDetail; the queued ClearMaster clears the details
                // anyway.
                ClearMaster();
                SelectMaster = null;
                TotalCalDispos();
            }
            BaseFocus();
        }

        //清除master表数据
        private void ClearMaster()
        {
            // Takes a thread-pool thread, gives it a dispatcher context and posts the clearing to
            // the UI dispatcher, so the bound collections are emptied on the UI thread whichever
            // thread called this.
            ThreadPool.QueueUserWorkItem((System.Threading.WaitCallback)delegate
            {
                //切换会话环境
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(delegate(object pl)
                {
                    BindMaster.Clear();
                    BinddetailList.Clear();
                    BindsalePaywaylist.Clear();
                    this.detailTotalCount = null;
                    this.detailTotalamt = null;
                }, null);

            });
        }
        private void ClearDetail()
        {
            // Same dispatcher hand-off as ClearMaster, and likewise asynchronous: the lists are
            // still full when this method returns.
            ThreadPool.QueueUserWorkItem((System.Threading.WaitCallback)delegate
            {
                //切换会话环境
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                SynchronizationContext.Current.Post(delegate(object pl)
                {
                    if (BinddetailList != null)
                    {
                        BinddetailList.Clear();
                        this.detailTotalCount = null;
                        this.detailTotalamt = null;
                    }
                    if (BindsalePaywaylist != null)
                    {
                        BindsalePaywaylist.Clear();
                    }
                }, null);

            });
        }
        //该方法执行后TotalCount和indexnum,maxnum有值  
        //重置总共数量
        public void TotalCalDispos()
        {
            // Page 1 of 1 makes both UpPage and DownPage return false until a new query runs.
            // index is not reset here; btnFirstPage resets it.
            this.TotalCount = 0;
            this.indexnum = 1;
            this.maxnum = 1;
            this.MasterTotalamt = null;
            this.MasterTotaldiscountamt = null;
            this.MasterTotalroundamt = null;
            this.MasterTotalpayment = null;
            this.MasterTotalchange = null;

        }
        //第一页
        public void btnFirstPage()
        {
            if (RowCount <= 0)
            {
                return;
            }
            //计算页码
            if (MasterTable.Rows.Count % RowCount == 0)
            {
                maxnum = MasterTable.Rows.Count / RowCount;
            }
            else
            {
                maxnum = MasterTable.Rows.Count / RowCount + 1;
            }
            index = 0;
            indexnum = 1;

            IEnumerable<DataRow> drj = MasterTable.Rows.Cast<DataRow>().Skip(index).Take(RowCount);
            // If the page has no rows, BindMaster keeps its previous contents, since
            // CopyToDataTable cannot be used on an empty sequence.
            if (drj.Count() > 0)
            {
                BindMaster = drj.CopyToDataTable().ToObservableCollection<t_sale_master_Model>();
            }

            // Setting the selection here is what loads detail and payment lines for the first bill
            // on the page.
            SelectMaster = BindMaster.FirstOrDefault();
            BaseFocus();
        }
        //上一页
        public Boolean UpPage()
        {

            // Offset and page number step back together, e.g. page 2 (index 15) → page 1 (index
            // 0). Returns whether the page moved.
            if (indexnum > 1)
            {
                index -= RowCount;
                indexnum -= 1;

                IEnumerable<DataRow> drj = MasterTable.Rows.Cast<DataRow>().Skip(index).Take(RowCount);
                if (drj.Count() > 0)
                {
                    // Only the page changes; SelectMaster is not set here, so the details shown
                    // stay those of the earlier selection unless the view changes it.
                    BindMaster = drj.CopyToDataTable().ToObservableCollection<t_sale_master_Model>();
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        //下一页
        public Boolean DownPage()
        {

            // Moves forward only while below maxnum, e.g. from page 2 of 3, index 15 → 30, showing
            // the last row of a 31-row result.
            if (indexnum < maxnum)
            {
                index += RowCount;
                indexnum += 1;

                IEnumerable<DataRow> drj = MasterTable.Rows.Cast<DataRow>().Skip(index).Take(RowCount);
                if (drj.Count() > 0)
                {
                    BindMaster = drj.CopyToDataTable().ToObservableCollection<t_sale_master_Model>();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        private void BtClosecommand(Object obj)
        {

            // Only a Button parameter has any effect. Every button except the one named keyClose
            // re-runs the query before the keyboard is hidden.
            Button bt = obj as Button;
            if (bt != null)
            {
                if (bt.Name != "keyClose")
                {
                    Querybill();
                }
                this.BQShowNumKeyboard = false;
            }

        }


        //切换按商品退货显示
        public void ShowDeleteByProduct()
        {
            // Flips the delete-by-product area between collapsed and visible on each call.
            if (DeleteByProductVisibility == Visibility.Collapsed)
            {
                DeleteByProductVisibility = Visibility.Visible;
            }
            else
            {
                DeleteByProductVisibility = Visibility.Collapsed;
            }
        }


        private void deleteByProductCommand(object obj)
        {
            // The dialog is never opened offline; a warning is shown instead.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            //到小票退货
            DeleteSaleByProduct DSBP = new DeleteSaleByProduct();
            // ShowDialog blocks until the dialog closes, so the query below always runs after it
            // is closed.
            DSBP.ShowDialog();

            //查询
            Querycommand(null);
        }
        #endregion
    }
}
