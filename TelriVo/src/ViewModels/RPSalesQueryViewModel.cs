/*
 * Runs a sales query report screen. It holds the filter values the view binds to and sends them to
 * the report service when the app is online. It then pages the returned JSON rows into one of two
 * grids. A query stores the raw rows in RPDT, records which count type produced them, sums totals
 * over every row, and shows page one. The page-up and page-down commands then slide a
 * RowCount-sized window over that same array, sharing index, RPindexnum, RPmaxnum and tag. Count
 * type 0 sends rows to RPDataGridlistGroup and any other value sends them to RPDataGridlist.
 * Printing turns stored summary rows into fixed-width receipt lines.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using Models.ReportCTModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Every setter stores its value and raises a change notice under the property's own name. Only
    /// the start-time getter, the counttype setter and the RPDT setter do more than that.
    /// </summary>
    public class RPSalesQueryViewModel : BaseViewModel
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime m_RPStartTime = new DateTime();
        public DateTime RPStartTime
        {
            // Reading the start time can correct it. When the stored start is later than the end,
            // the field is silently replaced by midnight yesterday, and no change notice is raised
            // for it. Example: with the end at today 23:59:59 and the start set to tomorrow, the
            // next read returns yesterday 00:00. The check runs only on read, so the query and the
            // print header both receive the adjusted value.
            get
            {
                //如果开始时间大于结束时间
                if (m_RPStartTime > m_RPEndTime)
                {
                    //那么将开始时间设置为当前日期的前一天
                    m_RPStartTime = DateTime.Today.AddDays(-1);
                }
                return m_RPStartTime;
            }
            set
            {
                m_RPStartTime = value;
                RaisePropertyChanged("RPStartTime");
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime m_RPEndTime = new DateTime();
        public DateTime RPEndTime
        {
            get
            {
                return m_RPEndTime;
            }
            set
            {
                m_RPEndTime = value;

                RaisePropertyChanged("RPEndTime");
            }
        }

        private string m_RPbillno;
        public string RPbillno
        {
            get
            {
                return m_RPbillno;
            }
            set
            {
                m_RPbillno = value;
                RaisePropertyChanged("RPbillno");
            }
        }

        private string m_vipCondition;
        public string vipCondition
        {
            get
            {
                return m_vipCondition;
            }
            set
            {
                m_vipCondition = value;
                RaisePropertyChanged("vipCondition");
            }
        }

        /// <summary>
        /// "-1" is the userid RPInit gives to the "全部" entry it puts at the head of the cashier
        /// list, so the default matches that entry.
        /// </summary>
        private string m_cashid = "-1";
        public string cashid
        {
            get
            {
                return m_cashid;
            }
            set
            {
                m_cashid = value;
                RaisePropertyChanged("cashid");
            }
        }

        /// <summary>
        /// Same convention as cashid, matching the "全部" entry at the head of the clerk list.
        /// </summary>
        private string m_salesid = "-1";
        public string salesid
        {
            get
            {
                return m_salesid;
            }
            set
            {
                m_salesid = value;
                RaisePropertyChanged("salesid");
            }
        }

        /// <summary>
        /// Same convention, matching the "全部" entry RPInit puts at the head of the product type
        /// list.
        /// </summary>
        private string m_typeid = "-1";
        public string typeid
        {
            get
            {
                return m_typeid;
            }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }

        /// <summary>
        /// Takes the values of the four sales-type entries built in RPInit: -1 for "全部", 0 for
        /// sales, 1 for gifts and 2 for returns.
        /// </summary>
        private int m_presentflag = -1;
        public int presentflag
        {
            get
            {
                return m_presentflag;
            }
            set
            {
                m_presentflag = value;
                RaisePropertyChanged("presentflag");
            }
        }

        private int m_isvip = -1;
        public int isvip
        {
            get
            {
                return m_isvip;
            }
            set
            {
                m_isvip = value;
                RaisePropertyChanged("isvip");
            }
        }

        /// <summary>
        /// Starts at -1, but RPInit sets it to 1, so a new screen opens in detail mode.
        /// </summary>
        private int m_counttype = -1;
        public int counttype
        {
            get
            {
                return m_counttype;
            }
            set
            {
                // Value 0 means summary and any other value means detail. The two visibility
                // properties are always set to opposite states.
                m_counttype = value;
                //当汇总方式为0时销售汇总，1的时候销售明细，销售明细时底下合计不显示
                if (m_counttype == 0)
                {
                    ShowTotalVisibility = System.Windows.Visibility.Visible;
                    ShowDetailVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    ShowTotalVisibility = System.Windows.Visibility.Collapsed;
                    ShowDetailVisibility = System.Windows.Visibility.Visible;
                }


                // Switching count type zeroes the three totals, so sums from the other mode are
                // not left showing. They come back only when CalTotal runs again, during the next
                // query or print.
                TotalCount = "0";
                TotalAmt = "0";
                TotalDiscountAmt = "0";

                RaisePropertyChanged("counttype");
            }
        }

        /// <summary>
        /// Visibility of the detail area. It has no initializer, so it is Visible until the first
        /// counttype assignment in RPInit sets it.
        /// </summary>
        private Visibility m_ShowDetailVisibility; //销售明细显示
        public Visibility ShowDetailVisibility
        {
            get
            {
                return m_ShowDetailVisibility;
            }
            set
            {
                m_ShowDetailVisibility = value;
                RaisePropertyChanged("ShowDetailVisibility");
            }
        }

        /// <summary>
        /// Visibility of the summary area and its totals, starting collapsed.
        /// </summary>
        private Visibility m_ShowTotalVisibility = Visibility.Collapsed;//销售汇总显示
        public Visibility ShowTotalVisibility
        {
            get
            {
                return m_ShowTotalVisibility;
            }
            set
            {
                m_ShowTotalVisibility = value;
                RaisePropertyChanged("ShowTotalVisibility");
            }
        }

        /// <summary>
        /// Total quantity as text. It is either "#0.00" formatted by CalTotal or the literal "0"
        /// after a reset.
        /// </summary>
        private string m_TotalCount;
        public string TotalCount
        {
            get
            {
                return m_TotalCount;
            }
            set
            {
                m_TotalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Total of the rramt field over all rows, formatted the same way.
        /// </summary>
        private string m_TotalAmt;
        public string TotalAmt
        {
            get
            {
                return m_TotalAmt;
            }
            set
            {
                m_TotalAmt = value;
                RaisePropertyChanged("TotalAmt");
            }
        }

        /// <summary>
        /// Total of the discountamt field over all rows. It is not printed on the receipt.
        /// </summary>
        private string m_TotalDiscountAmt;
        public string TotalDiscountAmt
        {
            get
            {
                return m_TotalDiscountAmt;
            }
            set
            {
                m_TotalDiscountAmt = value;
                RaisePropertyChanged("TotalDiscountAmt");
            }
        }


        /// <summary>
        /// Holds object items so loaded models and the inserted "全部" entry share one collection.
        /// The print code casts each item to sys_user_Model when it looks up the cashier name.
        /// </summary>
        private ObservableCollection<object> m_Cashierlist = new ObservableCollection<object>();
        public ObservableCollection<object> Cashierlist
        {
            get
            {
                return m_Cashierlist;
            }
            set
            {
                m_Cashierlist = value;
                RaisePropertyChanged("Cashierlist");
            }
        }

        private ObservableCollection<object> m_SalesClerklist = new ObservableCollection<object>();
        public ObservableCollection<object> SalesClerklist
        {
            get
            {
                return m_SalesClerklist;
            }
            set
            {
                m_SalesClerklist = value;
                RaisePropertyChanged("SalesClerklist");
            }
        }


        /// <summary>
        /// Filled with anonymous objects exposing presentflag and name, which the view reads by
        /// property name.
        /// </summary>
        private ObservableCollection<object> m_Salestypelist = new ObservableCollection<object>();
        public ObservableCollection<object> Salestypelist
        {
            get
            {
                return m_Salestypelist;
            }
            set
            {
                m_Salestypelist = value;
                RaisePropertyChanged("Salestypelist");
            }
        }

        /// <summary>
        /// Filled with anonymous objects exposing counttype and name for the count type choice.
        /// </summary>
        private ObservableCollection<object> m_Saleschannellist = new ObservableCollection<object>();
        public ObservableCollection<object> Saleschannellist
        {
            get
            {
                return m_Saleschannellist;
            }
            set
            {
                m_Saleschannellist = value;
                RaisePropertyChanged("Saleschannellist");
            }
        }


        /// <summary>
        /// Rows of the current page when the count type is not 0.
        /// </summary>
        private ObservableCollection<RQdtGridModel> m_RPDataGridlist = new ObservableCollection<RQdtGridModel>();
        public ObservableCollection<RQdtGridModel> RPDataGridlist
        {
            get
            {
                return m_RPDataGridlist;
            }
            set
            {
                m_RPDataGridlist = value;
                RaisePropertyChanged("RPDataGridlist");
            }
        }

        /// <summary>
        /// Rows of the current page when the count type is 0. Each paging step clears both grids,
        /// so only one of them holds rows after a page is shown.
        /// </summary>
        private ObservableCollection<RQdtGridModel> m_RPDataGridlistGroup = new ObservableCollection<RQdtGridModel>();

        public ObservableCollection<RQdtGridModel> RPDataGridlistGroup
        {
            get
            {
                return m_RPDataGridlistGroup;
            }
            set
            {
                m_RPDataGridlistGroup = value;
                RaisePropertyChanged("RPDataGridlistGroup");
            }
        }

        private ObservableCollection<object> m_RPProductTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> RPProductTypeList
        {
            get
            {
                return m_RPProductTypeList;
            }
            set
            {
                m_RPProductTypeList = value;
                RaisePropertyChanged("RPProductTypeList");
            }
        }

        private string m_RPprodbarcode;
        public string RPprodbarcode
        {
            get
            {
                return m_RPprodbarcode;
            }
            set
            {
                m_RPprodbarcode = value;
                RaisePropertyChanged("RPprodbarcode");
            }
        }

        private string m_RPprodcode;//商家编码
        public string RPprodcode
        {
            get
            {
                return m_RPprodcode;
            }
            set
            {
                m_RPprodcode = value;
                RaisePropertyChanged("RPprodcode");
            }
        }

        private string m_RPprodname;//商品名称
        public string RPprodname
        {
            get
            {
                return m_RPprodname;
            }
            set
            {
                m_RPprodname = value;
                RaisePropertyChanged("RPprodname");
            }
        }


        /// <summary>
        /// Every row of the last query as raw JSON. The paging methods and the print code all read
        /// from this one array.
        /// </summary>
        private JArray m_RPDT = new JArray();
        /// <summary>
        /// The count type that was in force when RPDT was last filled by a query. It stays -1 until
        /// a query has run, and printing requires it to be 0.
        /// </summary>
        private int m_RPDTcounttype = -1;
        public JArray RPDT
        {
            get
            {
                return m_RPDT;
            }
            set
            {
                // Replacing the array recounts RPTotalCount. Clearing the array in place, as
                // RPDispos does, does not pass through this setter.
                m_RPDT = value;
                //计算数据总条数
                RPCalTotalCount();

                RaisePropertyChanged("RPDT");
            }
        }

        /// <summary>
        /// Offset in RPDT of the first row on the current page. It moves by RowCount per page: 0,
        /// 20, 40 and so on.
        /// </summary>
        public int index;
        private int m_RPTotalCount ;
        /// <summary>
        /// 数据总条数
        /// </summary>
        public int RPTotalCount
        {
            get
            {
                return m_RPTotalCount;
            }
            set
            {
                m_RPTotalCount = value;
                RaisePropertyChanged("RPTotalCount");
            }
        }
        /// <summary>
        /// 计算数据总条数
        /// </summary>
        private void RPCalTotalCount()
        {
            // Assigning null to RPDT leaves the previous count unchanged.
            if (this.RPDT != null)
            {
                RPTotalCount = this.RPDT.Count;
            }
        }


        /// <summary>
        /// Kept in step with index: page n starts at index (n - 1) * RowCount.
        /// </summary>
        private int m_RPindexnum = 1;
        public int RPindexnum  // 当前页码，从1开始
        {
            get
            {
                return m_RPindexnum;
            }
            set
            {
                m_RPindexnum = value;
                RaisePropertyChanged("RPindexnum");
            }
        }

        /// <summary>
        /// Page size for the grids and the step by which index moves.
        /// </summary>
        public int RowCount = 20;//每页显示
        private int m_RPmaxnum;
        public int RPmaxnum   //数据最大页数
        {
            get
            {
                return m_RPmaxnum;
            }
            set
            {
                m_RPmaxnum = value;
                RaisePropertyChanged("RPmaxnum");
            }
        }

        // 0：当前页码   1：每页显示
        private int[] m_tag = new int[2];
        /// <summary>
        /// The paging methods write tag's elements directly. The setter therefore never runs for
        /// those writes, and no change notice is raised for tag.
        /// </summary>
        public int[] tag { get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
                RaisePropertyChanged("tag");
            }
        }
        public DelegateCommand RPQueryCommand { set; get; }//查询
        public DelegateCommand PageUpCommand { get; set; }//上一页
        public DelegateCommand PageDownCommand { set; get; }//下一页

        /// <summary>
        /// 打印销售汇总
        /// </summary>
        public DelegateCommand PrnSaleSumRepCommand { set; get; }

        /// <summary>
        /// 退出
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// RPDispos resets this flag to true.
        /// </summary>
        public bool SalesQuerybtClieck = true;//销售查询按钮，默认可点击

        /// <summary>
        /// 构造
        /// </summary>
        public RPSalesQueryViewModel()
        {
            //各按钮的点击命令
            RPQueryCommand = new DelegateCommand(RPQuerycommand);
            // Commands are created before RPInit runs, since RPInit goes through property setters
            // that raise change notices.
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            //打印销售汇总
            PrnSaleSumRepCommand = new DelegateCommand(PrnSaleSumRepCommandEvent);

            CloseCommand = new DelegateCommand(Closecommand);

            // RPInit sets the end time before the start time. If the start were set first, a read
            // of RPStartTime would compare it against the old end and could replace it with
            // yesterday.
            RPInit();//数据初始化
        }

        //退出业务
        private void Closecommand(object obj)
        {
            // Closes the view first, then leaves the business through the shared view model.
            BaseClose();
            CommViewModel.ExitBusiness();
        }
        //数据初始化
        public void RPInit()
        {
            //当天结束时间
            RPEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            //当天开始时间
            RPStartTime = DateTime.Today;
            // The list is rebuilt from the user data each time, and the "全部" entry is inserted at
            // position 0 afterwards so it sits first.
            Cashierlist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetCashierlistlist());//收银员
            // userid "-1" is the value cashid defaults to, so this entry matches the default
            // filter.
            sys_user_Model model = new sys_user_Model();
            model.userid = "-1";
            model.name = "全部";
            Cashierlist.Insert(0, model);

            // Same pattern for clerks, with "-1" matching salesid's default.
            SalesClerklist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetSalesClerklist());//营业员
            sys_user_Model model1 = new sys_user_Model();
            model1.userid = "-1";
            model1.name = "全部";
            SalesClerklist.Insert(0, model1);

            //商品分类列表
            RPProductTypeList = BaseHelper.ToObservableCollection<object>(productBusiness.QueryProductTypeAll());
            // Same pattern for product types, with "-1" matching typeid's default.
            t_bi_type_Model model2 = new t_bi_type_Model();
            model2.typeid = "-1";
            model2.name = "全部";
            RPProductTypeList.Insert(0, model2);

            //初始化销售类型
            object all = new { presentflag = -1, name = "全部" };//全部
            // These are appended with Add, so the list grows if RPInit runs again without RPDispos
            // clearing it first.
            object sales = new { presentflag = 0, name = "销售" };//销售
            object present = new { presentflag = 1, name = "赠送" };//赠送
            object sell = new { presentflag = 2, name = "退货" };//退货
            Salestypelist.Add(all);
            Salestypelist.Add(sales);
            Salestypelist.Add(present);
            Salestypelist.Add(sell);

            //初始化销售汇总方式
            object total = new { counttype = 0, name = "销售汇总" };
            // The counttype values here, 0 for summary and 1 for detail, are the ones the
            // counttype setter and the paging code branch on.
            object detail = new { counttype = 1, name = "销售明细" };
            Saleschannellist.Add(total);
            Saleschannellist.Add(detail);

            // Restores the filter defaults. Setting counttype last applies the detail layout and
            // zeroes the totals.
            cashid = "-1";
            salesid = "-1";
            presentflag = -1;
            isvip = -1;
            counttype = 1;
        }

        //查询按钮
        private void RPQuerycommand(object obj)
        {
            //查询销售数据
            QuryRPData();
        }

        //当数据的查询条件改变的时候触发
        private void LableComboxSelectionChanged(object sender, RoutedEventArgs e)
        {
            //查询销售数据
            QuryRPData();
        }

        /// <summary>
        /// 查询销售数据
        /// </summary>
        public void QuryRPData()
        {
            // Offline, the query shows a warning and returns, leaving earlier results as they are.
            if (Program.systemParam.IsOnline == false)
            {
                //非联网销售，请联网之后再使用该功能！
                CMessageBox.Show(Constants.RPsalesQueryWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            // Passes every filter to the report service in one call. RPStartTime goes through its
            // getter, so a start later than the end has already been reset to yesterday.
            string postDataStr = reportCTBusiness.GetRPSalesQueryDT(RPStartTime, RPEndTime, RPbillno, vipCondition, cashid, salesid, presentflag, counttype, typeid, RPprodbarcode, RPprodcode, RPprodname);
            // An empty reply, a failed isSuccess check, or missing or blank data falls through
            // with no message. The previous RPDT, grids and totals then stay on screen.
            if (!string.IsNullOrWhiteSpace(postDataStr))
            {
                // The reply is expected to be a JSON object carrying a success marker and a data
                // member.
                JObject rsp = (JObject)JsonConvert.DeserializeObject(postDataStr);
                //表示成功
                if (ClientSynBusiness.isSuccess(rsp))
                {
                    if (rsp["data"] != null && !string.IsNullOrWhiteSpace(rsp["data"].ToString()))
                    {
                        // The data member is cast to JArray, so it must be a JSON array.
                        JArray arr = (JArray)rsp["data"];
                        if (arr.Count > 0)
                        {
                            // Records which mode produced these rows, so printing can later refuse
                            // rows that came from a detail query.
                            m_RPDTcounttype = counttype;
                            // Goes through the RPDT setter, which updates RPTotalCount.
                            this.RPDT = arr;
                            // Totals come before paging and cover the whole array, not just the
                            // first page.
                            CalTotal();
                            // Resets to page one and fills the grid that matches counttype.
                            btnFirstPage();
                            return;
                        }
                        else
                        {
                            // An empty result clears both grids and zeroes the totals, and RPDT
                            // is replaced by the empty array.
                            m_RPDTcounttype = counttype;
                            this.RPDT = arr;
                            // With zero rows, btnFirstPage sets the page count to 0 and adds
                            // nothing, so DownPage can never advance.
                            btnFirstPage();
                            RPDataGridlist.Clear();
                            RPDataGridlistGroup.Clear();
                            //清空线显示的数据
                            TotalCount = "0";
                            TotalAmt = "0";
                            TotalDiscountAmt = "0";
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示表格的第一页
        /// </summary>
        public void btnFirstPage()
        {
            //每页显示RowCount条
            if (RPDT != null)
            {
                //计算数据的最大页数
                if (RPDT.Count % RowCount == 0)
                {
                    //正好整除
                    RPmaxnum = RPDT.Count / RowCount;
                }
                else
                {
                    //除不开
                    RPmaxnum = RPDT.Count / RowCount + 1;
                }
                // At this point RPmaxnum holds the page count rounded up. For example, 45 rows at
                // 20 per page gives 45 / 20 = 2 with remainder 5, so 3 pages. 40 rows gives
                // exactly 2, and 0 rows gives 0.
                index = 0;
                RPindexnum = 1;
                // tag[0] is the current page and tag[1] is the page size.
                tag[0] = 1;
                tag[1] = RowCount;
                // Both grids are cleared, so a mode switch never leaves old rows in the hidden
                // grid.
                RPDataGridlist.Clear();
                RPDataGridlistGroup.Clear();
                //跳过多少个数据
                var st = RPDT.Skip(index)
                    //顺次取多少个数据
                    .Take(RowCount).GetEnumerator();
                // Take stops at RowCount or at the end of the array, so a short last page simply
                // yields fewer rows.
                while (st.MoveNext())
                {
                    // Null or blank elements are skipped, so a page can show fewer than RowCount
                    // rows.
                    if (st.Current != null && !string.IsNullOrWhiteSpace(st.Current.ToString()))
                    {
                        // The routing follows counttype as it is now: 0 goes to the summary grid
                        // and anything else to the detail grid.
                        if (counttype == 0)
                        {
                            RQdtGridModel model = new RQdtGridModel();
                            // Uses the shared serializer settings that are also used when
                            // printing.
                            model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                            // Looks up the product locally by id. A missing product is replaced
                            // with an empty model so the reads below have an object.
                            t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                            if (product == null)
                            {
                                product = new t_bi_product_Model();
                            }
                            // The system setting picks what the bar column shows: "条码" uses the
                            // row's productcode and "色码" uses the product's colorcode. Any other
                            // setting leaves showbarcolvalue as it came from the JSON.
                            if (CommBusiness.systemParam.ShowBarColContent == "条码")
                            {
                                model.showbarcolvalue = model.productcode;
                            }
                            if (CommBusiness.systemParam.ShowBarColContent == "色码")
                            {
                                model.showbarcolvalue = product.colorcode;
                            }
                            if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                            {
                                // For "自编码", the product's own code is used when present. When it
                                // is blank, or the product was not found, productcode is used
                                // instead.
                                if (string.IsNullOrWhiteSpace(product.code))
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                else
                                {
                                    model.showbarcolvalue = product.code;
                                }
                            }
                            // Each summary row is appended in array order.
                            RPDataGridlistGroup.Add(model);
                        }
                        else
                        {
                            // Builds the detail row exactly as the summary branch does. Only the
                            // target grid differs.
                            RQdtGridModel model = new RQdtGridModel();
                            model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                            t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                            if (product == null)
                            {
                                product = new t_bi_product_Model();
                            }
                            if (CommBusiness.systemParam.ShowBarColContent == "条码")
                            {
                                model.showbarcolvalue = model.productcode;
                            }
                            if (CommBusiness.systemParam.ShowBarColContent == "色码")
                            {
                                model.showbarcolvalue = product.colorcode;
                            }
                            if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                            {
                                if (string.IsNullOrWhiteSpace(product.code))
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                else
                                {
                                    model.showbarcolvalue = product.code;
                                }
                            }
                            // Each detail row is appended in array order.
                            RPDataGridlist.Add(model);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public bool UpPage()
        {
            // Does nothing and returns false on page one. It returns true only when it moved back
            // a page.
            if (this.RPindexnum > 1)  // 不是第一页时
            {
                if (RPDT != null)
                {
                    //从1开始的话
                    index -= RowCount;
                    // Example: on page 3, index goes from 40 to 20 and the page becomes 2, so rows
                    // 20 to 39 are shown.
                    RPindexnum -= 1;   //变换具体页面的显示
                    // Keeps tag's page slot equal to RPindexnum.
                    tag[0] = RPindexnum;
                    // Both grids are cleared before refilling, as on the first page.
                    RPDataGridlist.Clear();//将Gridview上的数据清除
                    RPDataGridlistGroup.Clear();
                    //跳过多少个数据
                    var st = RPDT.Skip(index)
                        //顺次取多少个数据
                        .Take(RowCount).GetEnumerator();
                    while (st.MoveNext())
                    {
                        // The same null and blank filter as the first page.
                        if (st.Current != null && !string.IsNullOrWhiteSpace(st.Current.ToString()))
                        {
                            // Rows are routed by the current counttype, as on the first page.
                            if (counttype == 0)
                            {
                                RQdtGridModel model = new RQdtGridModel();
                                // The row is decoded with the same settings as the first page.
                                model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                                // A missing product falls back to an empty model, as on the first
                                // page.
                                t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                                if (product == null)
                                {
                                    product = new t_bi_product_Model();
                                }
                                // The bar column content is chosen by the same rules as the first
                                // page.
                                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                                {
                                    model.showbarcolvalue = product.colorcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                                {
                                    if (string.IsNullOrWhiteSpace(product.code))
                                    {
                                        model.showbarcolvalue = model.productcode;
                                    }
                                    else
                                    {
                                        model.showbarcolvalue = product.code;
                                    }
                                }
                                // Appended to the summary grid.
                                RPDataGridlistGroup.Add(model);
                            }
                            else
                            {
                                RQdtGridModel model = new RQdtGridModel();
                                model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                                t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                                if (product == null)
                                {
                                    product = new t_bi_product_Model();
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                                {
                                    model.showbarcolvalue = product.colorcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                                {
                                    if (string.IsNullOrWhiteSpace(product.code))
                                    {
                                        model.showbarcolvalue = model.productcode;
                                    }
                                    else
                                    {
                                        model.showbarcolvalue = product.code;
                                    }
                                }
                                // Appended to the detail grid.
                                RPDataGridlist.Add(model);
                            }
                        }
                    }
                    // Reports that the page changed.
                    return true;
                }
                // Reached only when RPDT is null, in which case the page number is left unchanged.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Runs DownPage and ignores whether the page actually moved.
        /// </summary>
        private void PageDowncommand(object obj)
        {
            //执行表格的下一页
            DownPage();
        }

        /// <summary>
        /// Runs UpPage and ignores whether the page actually moved.
        /// </summary>
        private void PageUpcommand(object obj)
        {
            //执行表格的上一页
            UpPage();
        }
        /// <summary>
        /// 下一页
        /// </summary>
        public bool DownPage()
        {
            // Does nothing on the last page. When RPmaxnum is 0 after an empty query, 1 < 0 fails,
            // so this returns false.
            if (this.RPindexnum < this.RPmaxnum)  // 不是最后一页时
            {
                if (RPDT != null)
                {
                    //从1开始的话
                    index += RowCount;
                    // Example: 45 rows with 3 pages. Going from page 2 to page 3 moves index from
                    // 20 to 40, and Take returns the remaining 5 rows.
                    RPindexnum += 1;   //变换具体页面的显示
                    // Updates tag's page slot to match RPindexnum.
                    tag[0] = RPindexnum;
                    // Both grids are cleared before refilling.
                    RPDataGridlist.Clear();//将Gridview上的数据清除
                    RPDataGridlistGroup.Clear();
                    //跳过多少个数据选择出来
                    var st = RPDT.Skip(index).Take(RowCount).GetEnumerator();
                    while (st.MoveNext())
                    {
                        //数据不为空并且是数据不为null的数据
                        if (st.Current != null && !string.IsNullOrWhiteSpace(st.Current.ToString()))
                        {
                            // Rows are routed by the current counttype.
                            if (counttype == 0)
                            {
                                RQdtGridModel model = new RQdtGridModel();
                                // The row is decoded with the same settings as the other pages.
                                model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                                // A missing product falls back to an empty model.
                                t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                                if (product == null)
                                {
                                    product = new t_bi_product_Model();
                                }
                                //如果当前设置内容显示的是条码，则将条码的内容填充到showbarcolvalue上
                                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                //如果当前设置内容显示的是色码，则将色码的内容填充到showbarcolvalue上
                                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                                {
                                    model.showbarcolvalue = product.colorcode;
                                }
                                //如果当前设置内容显示的是自编码，则将自编码的内容填充到showbarcolvalue上
                                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                                {
                                    if (string.IsNullOrWhiteSpace(product.code))
                                    {
                                        model.showbarcolvalue = model.productcode;
                                    }
                                    else
                                    {
                                        model.showbarcolvalue = product.code;
                                    }
                                }
                                // Appended to the summary grid.
                                RPDataGridlistGroup.Add(model);
                            }
                            else
                            {
                                RQdtGridModel model = new RQdtGridModel();
                                model = JsonConvert.DeserializeObject<RQdtGridModel>(st.Current.ToString(), ClientSynBusiness.JsonSeriSetting);
                                t_bi_product_Model product = DBBusiness.ProductBusiness.QueryProduct(model.productid);
                                if (product == null)
                                {
                                    product = new t_bi_product_Model();
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "条码")
                                {
                                    model.showbarcolvalue = model.productcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "色码")
                                {
                                    model.showbarcolvalue = product.colorcode;
                                }
                                if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                                {
                                    if (string.IsNullOrWhiteSpace(product.code))
                                    {
                                        model.showbarcolvalue = model.productcode;
                                    }
                                    else
                                    {
                                        model.showbarcolvalue = product.code;
                                    }
                                }
                                // Appended to the detail grid.
                                RPDataGridlist.Add(model);
                            }
                        }
                    }
                    // Reports that the page changed.
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 数据释放
        /// </summary>
        public void RPDispos()
        {
            // Empties the array in place. The RPDT setter does not run, so RPTotalCount keeps the
            // last count.
            RPDT.Clear();
            RPDataGridlist.Clear();
            // The same date defaults as RPInit, with the end set before the start for the same
            // reason.
            RPEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            RPStartTime = DateTime.Today;
            RPbillno = string.Empty;
            vipCondition = string.Empty;
            // The "全部" entries go away with these lists. RPInit uses Add on the sales-type and
            // count-type lists, so clearing them here keeps a later RPInit from appending
            // duplicates.
            Cashierlist.Clear();
            SalesClerklist.Clear();
            Salestypelist.Clear();
            Saleschannellist.Clear();
            // Puts the query-button flag back to its initial value.
            SalesQuerybtClieck = true;
        }

        /// <summary>
        /// 计算数量、销售金额、折扣金额
        /// </summary>
        public void CalTotal()
        {
            // Sums over every row of RPDT, not only the visible page. Nothing is recomputed when
            // RPDT is null.
            if (this.RPDT != null)
            {
                // A missing or blank field counts as "0", and every value is converted to decimal
                // before summing. Example: qty values 2, blank and 3.5 give 5.5, shown as "5.50".
                // A total of 0 shows as "0.00".
                TotalCount = this.RPDT.Sum(a => Convert.ToDecimal((a["qty"] == null || (a["qty"] != null && string.IsNullOrWhiteSpace(a["qty"].ToString()))) ? "0" : a["qty"])).ToString("#0.00");
                TotalAmt = this.RPDT.Sum(a => Convert.ToDecimal((a["rramt"] == null || (a["rramt"] != null && string.IsNullOrWhiteSpace(a["rramt"].ToString()))) ? "0" : a["rramt"])).ToString("#0.00");
                TotalDiscountAmt = this.RPDT.Sum(a => Convert.ToDecimal((a["discountamt"] == null || (a["discountamt"] != null && string.IsNullOrWhiteSpace(a["discountamt"].ToString()))) ? "0" : a["discountamt"])).ToString("#0.00");
            }
        }

        /// <summary>
        /// 打印销售汇总
        /// </summary>
        /// <param name="obj"></param>
        private void PrnSaleSumRepCommandEvent(object obj)
        {
            // Printing is only allowed while the screen is in summary mode.
            if (counttype == 0)
            {
                List<RQdtGridModel> list = new List<RQdtGridModel>();
                // The array must also come from a summary query. If the user queried in detail
                // mode and then switched to summary, the list stays empty and the no-data message
                // is shown.
                if (m_RPDTcounttype == 0 && RPDT != null && !string.IsNullOrWhiteSpace(RPDT.ToString()))
                {
                    // The whole array is decoded, so the receipt lists every row and not only the
                    // current page.
                    list = JsonConvert.DeserializeObject<List<RQdtGridModel>>(RPDT.ToString(), ClientSynBusiness.JsonSeriSetting);
                }
                // A null or empty list leads to the message asking the user to query again.
                if (list != null && list.Count > 0)
                {
                    // Recomputes the totals because switching count type after the query may have
                    // zeroed them.
                    CalTotal();
                    

                    //打印销售汇总
                    List<string> rePrnLinesOld = new List<string>();
                    //第一行
                    rePrnLinesOld.Add("销售汇总".SubStringByCharCenter(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 16, " ", 1));
                    // The header is the title line, the store name, the cashier, and the start and
                    // end dates.
                    rePrnLinesOld.Add("门店：" + CommBusiness.systemParam.StoreInfo.name);
                    // Finds the cashier entry whose userid equals cashid. With the default "-1",
                    // this is the "全部" entry. If nothing matches, the label is printed without a
                    // name.
                    if (Cashierlist.Where(a => ((sys_user_Model)a).userid == cashid).FirstOrDefault() != null)
                    {
                        sys_user_Model model = new sys_user_Model();
                        model = Cashierlist.Where(a => ((sys_user_Model)a).userid == cashid).FirstOrDefault() as sys_user_Model;
                        rePrnLinesOld.Add("收银员：" + model.name);
                    }
                    else
                    {
                        rePrnLinesOld.Add("收银员：");
                    }
                    rePrnLinesOld.Add("开始日期：" + RPStartTime.ToShortDateString());
                    rePrnLinesOld.Add("结束日期：" + RPEndTime.ToShortDateString());
                    // A dash separator is built from the printer width minus 2.
                    rePrnLinesOld.Add(string.Empty.SubStringByCharRight(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, "-"));
                    // The width setting is stored as text and parsed each time. int.Parse throws
                    // if it is not a number.
                    int PrnWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
                    // Above 32 characters, each product takes one line, with a name column of
                    // width - 24 and three 8-character columns. For width 48, that is 24 + 8 + 8 +
                    // 8 = 48.
                    if (PrnWordWidth > 32)
                    {
                        rePrnLinesOld.Add("品名".SubStringByCharRight(PrnWordWidth - 24, " ")
                        + "数量".SubStringByCharLeft(8, " ")
                        + "单价".SubStringByCharLeft(8, " ")
                        + "金额".SubStringByCharLeft(8, " ")
                        );
                        // Each product line carries name, qty, rrprice and rramt in the column
                        // widths of the heading.
                        foreach (RQdtGridModel model in list)
                        {
                            rePrnLinesOld.Add(model.productname.SubStringByCharRight(PrnWordWidth - 24, " ")
                                + model.qty.ToString().SubStringByCharLeft(8, " ")
                                + model.rrprice.ToString().SubStringByCharLeft(8, " ")
                                + model.rramt.ToString().SubStringByCharLeft(8, " ")
                                );
                        }
                    }
                    else
                    {
                        // At 32 or less, each product takes two lines. The first is the name at
                        // full width. The second holds qty in 16, price in 8 and amount in width -
                        // 24; for width 32, that is 16 + 8 + 8.
                        rePrnLinesOld.Add("品名".SubStringByCharRight(PrnWordWidth, " ")
                           );
                        rePrnLinesOld.Add("数量".SubStringByCharLeft(16, " ")
                                + "单价".SubStringByCharLeft(8, " ")
                                + "金额".SubStringByCharLeft(PrnWordWidth - 24, " ")
                                );
                        // Each product again gets a name line followed by a figures line.
                        foreach (RQdtGridModel model in list)
                        {
                            rePrnLinesOld.Add(model.productname.SubStringByCharRight(PrnWordWidth, " ")
                             );
                            rePrnLinesOld.Add(model.qty.ToString().SubStringByCharLeft(16, " ")
                                     + model.rrprice.ToString().SubStringByCharLeft(8, " ")
                                     + model.rramt.ToString().SubStringByCharLeft(PrnWordWidth - 24, " ")
                                     );
                        }
                    }
                    rePrnLinesOld.Add(string.Empty.SubStringByCharRight(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, "-"));
                    // The totals line prints quantity and amount only, with no discount.
                    if (PrnWordWidth > 32)
                    {
                        // In the wide layout, the amount column is 16 characters, spanning the
                        // price and amount columns: (width - 24) + 8 + 16 = width.
                        rePrnLinesOld.Add("合计：".SubStringByCharRight(PrnWordWidth - 24, " ")
                            + TotalCount.SubStringByCharLeft(8, " ")
                            + TotalAmt.SubStringByCharLeft(16, " ")
                            );
                    }
                    else
                    {
                        // In the narrow layout, 8 + 8 + (width - 16) = width. For width 32, that
                        // is 8 + 8 + 16.
                        rePrnLinesOld.Add("合计：".SubStringByCharRight(8, " ")
                            + TotalCount.SubStringByCharLeft(8, " ")
                            + TotalAmt.SubStringByCharLeft(PrnWordWidth - 16, " ")
                            );
                    }
                    // The footer carries the print time, the logged-in user's name and a closing
                    // separator.
                    rePrnLinesOld.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    rePrnLinesOld.Add("打印人：" + CommBusiness.systemParam.SysUserModel.name);
                    rePrnLinesOld.Add(string.Empty.SubStringByCharRight(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, "-"));

                    //打印参数
                    PrnSendModel sendModel = new PrnSendModel();
                    // One copy is printed, flagged as an original rather than a reprint.
                    sendModel.PrnTicketNums = 1;
                    sendModel.TicketRePrint = false;
                    // The lines are built with the width from CommBusiness.sysPrnParam and sent
                    // with Program.sysPrnParam.
                    PrnModelBusiness.PrnSaleSumRep(rePrnLinesOld, Program.sysPrnParam, sendModel);
                }
                else
                {
                    // Shown when the stored rows are missing, empty, or came from a detail query.
                    CMessageBox.Show("没有可以打印的数据，请重新查询！", 0, "");
                }
            }
            else
            {
                // Shown when the current count type is not summary, without looking at the stored
                // rows.
                CMessageBox.Show("只有统计方式为销售汇总时才可以打印！", 0, "");
            }
        }

    }
}
