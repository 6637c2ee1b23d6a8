/*
 * Backs a card transaction report screen: a query fetches a JSON report for a date range,
 * operation type, member condition and store, and keeps the whole result as a JArray in CTDT. It
 * then computes the row count and three money totals from it, and shows one page of CTRowCount
 * rows at a time in CTDataGridlist. Paging state is split across CTindex (offset into CTDT),
 * CTindexnum (1-based page) and CTmaxnum (page count). CTbtnFirstPage must run after each new
 * non-empty result so the page up and down methods start from matching values. A selected recharge
 * row can be reprinted as a member recharge ticket.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.ViewModels;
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

namespace TelriVo.ViewModels
{
     public class CardTradedetailViewModel : BaseViewModel
    {
        
        #region 绑定属性

        private DateTime m_CTStartTime = default(DateTime);
        public DateTime CTStartTime {
            get
            {
                // Whenever the start is later than the end, reading the start replaces it with
                // yesterday at midnight. For example, an end of today 23:59:59 and a start of
                // tomorrow gives yesterday 00:00. The replacement is stored without raising
                // PropertyChanged.
                if(m_CTStartTime > m_CTEndTime)
                {
                    m_CTStartTime = DateTime.Today.AddDays(-1);
                }
                return m_CTStartTime;
            }
            set
            {
                m_CTStartTime = value;
                RaisePropertyChanged("CTStartTime");
            }
        }
        private DateTime m_CTEndTime = default(DateTime);
        public DateTime CTEndTime
        {
            get
            {
                return m_CTEndTime;
            }
            set
            {
                m_CTEndTime = value;
                RaisePropertyChanged("CTEndTime");
            }
        }
        
        /// <summary>
        /// -1 selects every operation type and matches the first entry CTInit adds to
        /// CTopertypelist.
        /// </summary>
        private int m_CTopertype = -1;
        public int CTopertype {
            get
            {
                return m_CTopertype;
            }
            set
            {
                m_CTopertype = value;
                RaisePropertyChanged("CTopertype");
            }
        }
        
        /// <summary>
        /// Passed as the store filter of the query; CTInit sets it to the current system store's
        /// id.
        /// </summary>
        private int m_CTStoreID;
        public int CTStoreID {
            get
            {
                return m_CTStoreID;
            }
            set
            {
                m_CTStoreID = value;
                RaisePropertyChanged("CTStoreID");
            }
        }

        private string m_CTvipCondition;
        public string CTvipCondition
        {
            get
            {
                return m_CTvipCondition;
            }
            set
            {
                m_CTvipCondition = value;
                RaisePropertyChanged("CTvipCondition");
            }
        }
        /// <summary>
        /// This and the three amount totals below are kept as text and filled only by CTInit's
        /// sibling CTCalTotal.
        /// </summary>
        private string m_CTTotalCount;
        public string CTTotalCount {
            get
            {
                return m_CTTotalCount;
            }
            set
            {
                m_CTTotalCount = value;
                RaisePropertyChanged("CTTotalCount");
            }
        }
        private string m_CTCZTotalAmt;
        public string CTCZTotalAmt {
            get
            {
                return m_CTCZTotalAmt;
            }
            set
            {
                m_CTCZTotalAmt = value;
                RaisePropertyChanged("CTCZTotalAmt");
            }
        }
        private string m_CTZSTotalAmt;
        public string CTZSTotalAmt {
            get
            {
                return m_CTZSTotalAmt;
            }
            set
            {
                m_CTZSTotalAmt = value;
                RaisePropertyChanged("CTZSTotalAmt");
            }
        }
        private string m_CTSFTotalAmt;
        public string CTSFTotalAmt
        {
            get
            {
                return m_CTSFTotalAmt;
            }
            set
            {
                m_CTSFTotalAmt = value;
                RaisePropertyChanged("CTSFTotalAmt");
            }
        }

        /// <summary>
        /// Holds dp&lt;int, string&gt; pairs of operation code and label, typed as object for
        /// binding.
        /// </summary>
        private ObservableCollection<object> m_CTopertypelist = new ObservableCollection<object>();
        public ObservableCollection<object> CTopertypelist
        {
            get
            {
                return m_CTopertypelist;
            }
            set
            {
                m_CTopertypelist = value;
                RaisePropertyChanged("CTopertypelist");
            }
        }

        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStoreList
        {
            get
            {
                return m_ShowStoreList;
            }
            set
            {
                m_ShowStoreList = value;
                RaisePropertyChanged("ShowStoreList");
            }
        }
        /// <summary>
        /// Loaded once in the constructor; ShowStoreList is built from this list, without the extra
        /// id 0 entry.
        /// </summary>
        private List<sys_store_Model> StoreList;//品牌旗下的门店
        /// <summary>
        /// Deep copy of StoreList plus an entry with id 0, so adding that entry leaves StoreList
        /// untouched.
        /// </summary>
        private List<sys_store_Model> StoreListWithALL;//品牌旗下的门店


        /// <summary>
        /// Rows of the current page only, each parsed from one CTDT token.
        /// </summary>
        private ObservableCollection<CTdtGridModel> m_CTDataGridlist = new ObservableCollection<CTdtGridModel>();
        public ObservableCollection<CTdtGridModel> CTDataGridlist
        {
            get
            {
                return m_CTDataGridlist;
            }
            set
            {
                m_CTDataGridlist = value;
                RaisePropertyChanged("CTDataGridlist");
            }
        }

        private CTdtGridModel m_CurrentCTdtGridModel;
        public CTdtGridModel CurrentCTdtGridModel
        {
            get
            {
                return m_CurrentCTdtGridModel;
            }
            set
            {
                m_CurrentCTdtGridModel = value;
                RaisePropertyChanged("CurrentCTdtGridModel");
            }
        }


        //显示行数
        public int CTRowCount = 20;
        /// <summary>
        /// Zero-based offset of the page's first row in CTDT, moved in steps of CTRowCount, so page
        /// 3 starts at 40.
        /// </summary>
        private int m_CTindex = 0;
        public int CTindex
        {
            get
            {
                return m_CTindex;
            }
            set
            {
                m_CTindex = value;
                RaisePropertyChanged("CTindex");
            }
        }
        /// <summary>
        /// Current page number, 1-based after a non-empty query and 0 after an empty one.
        /// </summary>
        private int m_CTindexnum = 0;
        public int CTindexnum
        {
            get
            {
                return m_CTindexnum;
            }
            set
            {
                m_CTindexnum = value;
                RaisePropertyChanged("CTindexnum");
            }
        }
        /// <summary>
        /// Total number of pages, computed in CTbtnFirstPage and set to 0 for an empty result.
        /// </summary>
        private int m_CTmaxnum = 0;
        public int CTmaxnum
        {
            get
            {
                return m_CTmaxnum;
            }
            set
            {
                m_CTmaxnum = value;
                RaisePropertyChanged("CTmaxnum");
            }
        }
        private int m_CTDataRowCount = 0;
        public int CTDataRowCount
        {
            get
            {
                return m_CTDataRowCount;
            }
            set
            {
                m_CTDataRowCount = value;
                RaisePropertyChanged("CTDataRowCount");
            }
        }

        /// <summary>
        /// Full result of the last successful query; all paging and totals read from here.
        /// </summary>
        private JArray m_CTDT = new JArray();
        public JArray CTDT
        {
            get
            {
                return m_CTDT;
            }
            set
            {
                m_CTDT = value;
                // Recomputed before notifying so listeners of CTDT already see the matching row
                // count.
                CTCalDataRowCount();
                RaisePropertyChanged("CTDT");
            }
        }

        //计算行数
        private void CTCalDataRowCount()
        {
            // Assigning null leaves the previous row count in place.
            if (CTDT!=null)
            {
                CTDataRowCount = CTDT.Count;
            }
        }

        /// <summary>
        /// Element 0 holds the current page and element 1 the rows per page. The paging methods
        /// write these elements in place, which bypasses this setter and its notification.
        /// </summary>
        private int[] m_CTtag = new int[2];
        public int[] CTtag
        {
            get
            {
                return m_CTtag;
            }
            set
            {
                m_CTtag = value;
                RaisePropertyChanged("CTtag");
            }
        }

        #endregion

        #region  命令
        public DelegateCommand CTPageUpCommand { get; set; }
        public DelegateCommand CTPageDownCommand { get; set; }

        public DelegateCommand CTQueryCommand { get; set; }
        public DelegateCommand RePrintRechargeCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        #endregion

        #region 初始化
        public CardTradedetailViewModel()
        {
            CTPageUpCommand = new DelegateCommand(CTPageUpcommand);
            CTPageDownCommand = new DelegateCommand(CTPageDowncommand);
            CTQueryCommand = new DelegateCommand(CTQuerycommand);
            RePrintRechargeCommand = new DelegateCommand(RePrintRechargecommand);
            CloseCommand = new DelegateCommand(Closecommand);

            // StoreList must be filled before CTInit, which builds ShowStoreList from it.
            StoreList = storeBusiness.QueryStoreList<sys_store_Model>();
            StoreListWithALL = StoreList.DeepClone();
            StoreListWithALL.Add(new sys_store_Model() {
                id=0,
                name="全部门店"
            });
         

            CTInit();
           
        }

        private void Closecommand(object obj)
        {
            // Closes the window first, then ends the current business through CommViewModel.
            BaseClose();
            CommViewModel.ExitBusiness();
        }




        private void CTQuerycommand(object obj)
        {
            CTQuryCTData();
        }
        private void CTPageDowncommand(object obj)
        {
            CTDownPage();
        }

        private void CTPageUpcommand(object obj)
        {
            CTUpPage();
        }


        /// <summary>
        /// 第一页
        /// </summary>
        public void CTbtnFirstPage()
        {
            // The page count is rows divided by CTRowCount, rounded up. With 45 rows, 45 / 20 = 2
            // plus 1 gives 3 pages; 40 rows give exactly 2.
            if (CTDT != null)
            {
                //计算页数
                if (CTDT.Count % CTRowCount == 0)
                {
                    CTmaxnum = CTDT.Count / CTRowCount;
                }
                else
                {
                    CTmaxnum = CTDT.Count / CTRowCount + 1;
                }
                CTindex = 0;
                CTindexnum = 1;


                CTtag[0] = 1;
                CTtag[1] = CTRowCount;

            

                CTDataGridlist.Clear();
                // Skip and Take select the page, so the last page may hold fewer rows, such as
                // rows 40 to 44 of 45.
                foreach (var item in CTDT.Skip(CTindex).Take(CTRowCount))
                {
                    // Null or blank tokens are skipped, so a page can show fewer than CTRowCount
                    // rows. The rest are parsed from their JSON text with the shared serializer
                    // settings.
                    if (item != null && !string.IsNullOrWhiteSpace(item.ToString()))
                    {
                        CTDataGridlist.Add(JsonConvert.DeserializeObject<CTdtGridModel>(item.ToString(), ClientSynBusiness.JsonSeriSetting));
                    }
                }
            }
        }



        /// <summary>
        /// Returns false on page 1, on page 0 after an empty result, or without data. Otherwise it
        /// steps back one page, for example from page 3 at offset 40 to page 2 at offset 20.
        /// </summary>
        public bool CTUpPage()
        {
            if (CTindexnum > 1)
            {
                if (CTDT != null)
                {
                    CTindex = CTindex - CTRowCount;
                    CTindexnum = CTindexnum - 1;
                    // Only the page element of CTtag changes; the rows-per-page element stays as
                    // set by CTbtnFirstPage.
                    CTtag[0] = CTindexnum;

                

                    CTDataGridlist.Clear();
                    foreach (var item in CTDT.Skip(CTindex).Take(CTRowCount))
                    {
                        if (item != null && !string.IsNullOrWhiteSpace(item.ToString()))
                        {
                            CTDataGridlist.Add(JsonConvert.DeserializeObject<CTdtGridModel>(item.ToString(), ClientSynBusiness.JsonSeriSetting));
                        }
                    }
                    return true;
                }
                return false;
            }
            return false;
        }



        /// <summary>
        /// Moves forward only while the current page is below CTmaxnum. With 45 rows, page 3 is the
        /// last one, so calling this there returns false; after an empty result CTmaxnum is 0 and
        /// nothing moves.
        /// </summary>
        public bool CTDownPage()
        {
            if (CTindexnum < CTmaxnum)
            {
                if (CTDT != null)
                {
                    CTindex = CTindex + CTRowCount;
                    CTindexnum = CTindexnum + 1;
                    CTtag[0] = CTindexnum;

                    CTDataGridlist.Clear();
                    foreach (var item in CTDT.Skip(CTindex).Take(CTRowCount))
                    {
                        if (item != null && !string.IsNullOrWhiteSpace(item.ToString()))
                        {
                            CTDataGridlist.Add(JsonConvert.DeserializeObject<CTdtGridModel>(item.ToString(), ClientSynBusiness.JsonSeriSetting));
                        }
                    }
                    return true;
                }
                return false;
            }
            return false;
        }

        public void CTInit()
        {
            // The end is set before the start because the start getter compares against the end.
            // The default range is all of today, from 00:00:00 to 23:59:59.
            CTEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            CTStartTime = DateTime.Today;
            // Codes -1, 1, 2 and 3 are what the query receives as CTopertype; code 1 is also the
            // only type RePrintRechargecommand accepts.
            dp<int, string> all = new dp<int, string>(-1, "全部");
            dp<int, string> topup = new dp<int, string>(1, "充值");
            dp<int, string> integraltopup = new dp<int, string>(2, "积分转");
            dp<int, string> Consumption = new dp<int, string>(3, "消费");
            // Entries are appended without clearing the list first.
            CTopertypelist.Add(all);
            CTopertypelist.Add(topup);
            CTopertypelist.Add(integraltopup);
            CTopertypelist.Add(Consumption);
            CTopertype = -1;

            // The dropdown uses StoreList, not StoreListWithALL, and defaults to the store in the
            // system parameters.
            ShowStoreList = BaseHelper.ToObservableCollection<object>(StoreList);
            CTStoreID = CommBusiness.systemParam.StoreInfo.id;



        }
        /// <summary>
        /// Totals cover every row in CTDT, not just the current page. A missing or blank amount
        /// counts as 0, so addmoney values "100", "" and absent sum to 100. A non-numeric value
        /// makes Convert.ToDecimal throw. A null CTDT sets all four totals to "0".
        /// </summary>
        public void CTCalTotal()
        {
            if (CTDT!=null)
            {
                CTTotalCount = CTDT.Count.ToString();
                CTCZTotalAmt = CTDT.Sum(a => Convert.ToDecimal((a["addmoney"] == null ||( a["addmoney"] != null && string.IsNullOrWhiteSpace(a["addmoney"].ToString())) ? "0" : a["addmoney"]))).ToString();
                CTZSTotalAmt = CTDT.Sum(a => Convert.ToDecimal((a["givemoney"] == null ||( a["givemoney"] != null && string.IsNullOrWhiteSpace(a["givemoney"].ToString())) ? "0" : a["givemoney"]))).ToString();
                CTSFTotalAmt = CTDT.Sum(a => Convert.ToDecimal((a["decmoney"] == null ||( a["decmoney"] != null && string.IsNullOrWhiteSpace(a["decmoney"].ToString())) ? "0" : a["decmoney"]))).ToString();
            }
            else
            {
                CTTotalCount = "0";
                CTCZTotalAmt = "0";
                CTZSTotalAmt = "0";
                CTSFTotalAmt = "0";
            }

        }
        #endregion

        #region 功能点实现
        /// <summary>
        /// 查询数据
        /// </summary>
        public void CTQuryCTData()
        {
            // Offline clients get a warning and no query is sent.
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.CardTradedetailWarning, "", CMessageBoxButton.OK);
                return;
            }
            // Sends the date range, operation type, member condition text and store id, and gets
            // the raw JSON response.
            string CTdtJson = reportCTBusiness.GetCardTradedetailjson(CTStartTime, CTEndTime, CTopertype, this.CTvipCondition, this.CTStoreID);
            // An empty response, an unsuccessful status, or missing or blank data leaves the
            // previous rows, totals and page unchanged.
            if (!string.IsNullOrWhiteSpace(CTdtJson))
            {
                var _content = (JObject)JsonConvert.DeserializeObject(CTdtJson);
                if (ClientSynBusiness.isSuccess(_content))
                {
                    if (_content["data"] != null && !string.IsNullOrWhiteSpace(_content["data"].ToString()))
                    {
                        var _data = (JArray)_content["data"];
                        if (_data.Count > 0)
                        {

                            // CTDT must be assigned before CTCalTotal and CTbtnFirstPage, since
                            // both read it.
                            CTDT = _data;
                            CTCalTotal();
                            CTbtnFirstPage();
                        }
                        else
                        {
                            //没有数据
                            CTDT = _data;
                            // With no rows, the grid is cleared and paging is zeroed, so both
                            // CTUpPage and CTDownPage return false.
                            CTCalTotal();
                            CTDataGridlist.Clear();
                            CTmaxnum = 0;
                            CTindex = 0;
                            CTindexnum = 0;
                        }
                    }
                }
            }
        }

        private void RePrintRechargecommand(object obj)
        {
            // Needs a selected row whose opertype is 1; any other row is refused with a message.
            if (CurrentCTdtGridModel == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SelectItemFirst);
                return;
            }

            if (CurrentCTdtGridModel.opertype != 1)
            {
                CMessageBox.Show("非充值数据\r\n不允许重打充值小票");
                return;
            }

            // The number of copies comes from the MemberRechargePrintTimes parameter, defaulting
            // to "1". A blank value gives 1, and a non-numeric one makes int.Parse throw.
            var _memberRechargePrintTimes = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.Constants.MemberRechargePrintTimes, "1");
            var _printTime = string.IsNullOrWhiteSpace(_memberRechargePrintTimes.value) ? 1 : int.Parse(_memberRechargePrintTimes.value);//参数打印交易次数

            // The member is looked up again by the row's vipid; if none is found, nothing is
            // printed.
            var _memberInfo = memberBusiness.QueryVIP<MemberInfoModel>(CurrentCTdtGridModel.vipid);

            if(_memberInfo==null)
            {
                CMessageBox.Show("会员无效");
                return;
            }

            // Both the paid and the added amount take addmoney. The operator shown is the
            // currently logged-in user, and the time is formatted from the row's createtime.
            PrnVipOperInfo vipOperInfo = new PrnVipOperInfo
            {
                VipOperPayType = CurrentCTdtGridModel.payname,
                VipOperPayMoney = CurrentCTdtGridModel.addmoney,//支付金额
                VipOperAddMoney = CurrentCTdtGridModel.addmoney,
                VipOperSendMoney= CurrentCTdtGridModel.givemoney,
                VipOperTime = CurrentCTdtGridModel.createtime.ToString("yyyy-MM-dd HH:mm:ss"),
                VipOperType = 1,
                VipOperUser = Program.systemParam.SysUserModel.name,
            };

            // Marks the ticket as a reprint and records the copy count.
            PrnSendModel prnSetModel = new PrnSendModel
            {
                TicketRePrint = true,   
                PrnTicketNums = _printTime //打印联数
            };


            // PrnVipTickInfo runs once per copy, so a parameter value of 2 calls it twice.
            for (int i = 1; i <= _printTime; i++)
            {
                PrnModelBusiness.PrnVipTickInfo(vipOperInfo, _memberInfo, prnSetModel);
            }
            CMessageBox.ShowOK("已发送打印", "会员充值");


        }
        #endregion

    }
}
