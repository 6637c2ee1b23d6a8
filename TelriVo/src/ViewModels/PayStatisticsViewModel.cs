/*
 * A WPF view model for a payment statistics screen. It keeps a time range plus cashier and
 * payment-method filters, loads a report DataTable for them, and totals its row count and amounts.
 * It shows that table in a grid 20 rows at a time and can print every row as a text receipt. The
 * constructor wires the commands and calls PSInit, which fills both filter lists with an "all"
 * entry keyed "-1". A query sets PSDT, then PSCalTotal, then PSbtnFirstPage, which resets the
 * paging state (PSindex, PSindexnum, PSmaxnum) that the page-up and page-down methods rely on.
 */
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using Models.ReportCTModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class PayStatisticsViewModel : BaseViewModel
    {
        #region 属性字段
        public DateTime PSStartTime
        {
            get
            {
                // The range check runs only on read. When the start is after the end, the stored
                // start is replaced with yesterday's midnight, and no PropertyChanged is raised
                // for the new value.
                if (this.m_PSStartTime > this.m_PSEndTime)
                {
                    this.m_PSStartTime = DateTime.Today.AddDays(-1);
                }
                return this.m_PSStartTime;
            }
            set
            {
                this.m_PSStartTime = value;
                RaisePropertyChanged("PSStartTime");
            }
        }
        public DateTime PSEndTime
        {
            get
            {
                return this.m_PSEndTime;
            }
            set
            {
                this.m_PSEndTime = value;
                this.RaisePropertyChanged("PSEndTime");
            }
        }

        /// <summary>
        /// "-1" is the key of the "all" entry that PSInit puts first in PSCashierlist. The value is
        /// passed as it stands to GetPayStatisticsDT.
        /// </summary>
        public string PScashid
        {
            get { return m_PScashid; }
            set
            {
                m_PScashid = value;
                RaisePropertyChanged("PScashid");
            }
        }

        /// <summary>
        /// Like PScashid, "-1" matches the "all" entry inserted at the top of Pspayidlist.
        /// </summary>
        public string Pspayid
        {
            get { return m_Pspayid; }
            set
            {
                m_Pspayid = value;
                RaisePropertyChanged("Pspayid");
            }

        }


        private DateTime m_PSStartTime = new DateTime();
        private DateTime m_PSEndTime = new DateTime();
        private string m_PScashid = "-1";
        private string m_Pspayid = "-1";
        private ObservableCollection<object> m_PSCashierlist = new ObservableCollection<object>();
        private ObservableCollection<object> m_Pspayidlist = new ObservableCollection<object>();
        private ObservableCollection<PSdtGridModel> m_PSDataGridlist = new ObservableCollection<PSdtGridModel>();
        /// <summary>
        /// This starts as an empty table, not null, so printing and paging work before the first
        /// query. Assigning the field directly skips the CalTotalCount call made by the PSDT
        /// setter.
        /// </summary>
        public DataTable m_PSDT = new DataTable();
        /// <summary>
        /// Both total strings stay null until PSCalTotal runs after a query.
        /// </summary>
        private string m_PSTotalCount = null;
        private string m_PSTotalAmt = null;
        private int m_PSPTotalCount = 0;
        /// <summary>
        /// PSindexnum is the 1-based page number shown to the user. PSmaxnum is the page count, and
        /// it stays 0 until PSbtnFirstPage runs, so PSDownPage returns false before any query.
        /// </summary>
        private int m_PSindexnum = 1;
        private int m_PSmaxnum = 0;

        public string PSTotalCount
        {
            get { return m_PSTotalCount; }
            set
            {
                m_PSTotalCount = value;
                RaisePropertyChanged("PSTotalCount");
            }
        }
        public string PSTotalAmt
        {
            get { return m_PSTotalAmt; }
            set
            {
                m_PSTotalAmt = value;
                RaisePropertyChanged("PSTotalAmt");
            }
        }
        public ObservableCollection<object> PSCashierlist
        {
            get { return m_PSCashierlist; }
            set
            {
                m_PSCashierlist = value;
                RaisePropertyChanged("PSCashierlist");
            }
        }
        public ObservableCollection<object> Pspayidlist
        {
            get { return m_Pspayidlist; }
            set
            {
                m_Pspayidlist = value;
                RaisePropertyChanged("Pspayidlist");
            }
        }
        public ObservableCollection<PSdtGridModel> PSDataGridlist
        {
            get { return m_PSDataGridlist; }
            set
            {
                m_PSDataGridlist = value;
                RaisePropertyChanged("PSDataGridlist");
            }
        }
        public DataTable PSDT
        {
            get { return m_PSDT; }
            set
            {
                m_PSDT = value;
                // The row count is refreshed before PSDT's change notice, so bindings that react
                // to PSDT already see the matching PSPTotalCount.
                this.CalTotalCount();
                RaisePropertyChanged("PSDT");
            }
        }
        public int PSPTotalCount
        {
            get { return m_PSPTotalCount; }
            set
            {
                m_PSPTotalCount = value;
                RaisePropertyChanged("PSPTotalCount");
            }
        }
        public int PSindexnum
        {
            get { return m_PSindexnum; }
            set
            {
                m_PSindexnum = value;
                RaisePropertyChanged("PSindexnum");
            }
        }
        public int PSmaxnum
        {
            get { return m_PSmaxnum; }
            set
            {
                m_PSmaxnum = value;
                RaisePropertyChanged("PSmaxnum");
            }
        }


        #endregion


        #region 命令

        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand PSPageUpCommand { get; set; }
        private void PSPageUpcommand(object obj)
        {
            this.PSUpPage();
        }
        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand PSPageDownCommand { get; set; }
        private void PSPageDowncommand(object obj)
        {
            this.PSDownPage();
        }
        /// <summary>
        /// 查询按钮点击命令
        /// </summary>
        public DelegateCommand PSQueryCommand { get; set; }
        private void PSQuerycommand(object obj)
        {
            this.PSQuryPSData();
        }
        /// <summary>
        /// 打印
        /// </summary>
        public DelegateCommand PSPrintCommand { get; set; }
        /// <summary>
        /// Rows per page. It is used both to slice pages and to number row headers in
        /// PSDataGrid_LoadingRow, so the two stay in step.
        /// </summary>
        public int PSRowCount = 20;
        /// <summary>
        /// The receipt covers every row of PSDT, not just the visible page, and uses the totals
        /// last set by PSCalTotal.
        /// </summary>
        private void PSPrintCommandEvent(object obj)
        {
            if (this.PSDT != null)
            {
                // The line width comes from the printer settings as text. int.Parse throws if it
                // is not a whole number.
                int TicketWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
                List<string> printConent = new List<string>();//打印内容
                string oneRowString = "";
                printConent.Add(StringExtensions.SubStringByCharCenter("收款统计", Convert.ToInt16(TicketWordWidth / 2), " ", 1));
                printConent.Add("门店：" + CommBusiness.systemParam.StoreInfo.name);
                printConent.Add("开始时间：" + this.PSStartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                printConent.Add("结束时间：" + this.PSEndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                printConent.Add(string.Empty.SubStringByCharRight(TicketWordWidth - 2, "-"));
                // Column widths add up to the line width: with a width of 48 the cashier column
                // gets 48 - 22 = 26, and type, currency and amount get 8 + 8 + 6 = 22.
                printConent.Add(StringExtensions.SubStringByCharRight("收银员", TicketWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("类型", 8, " ") + StringExtensions.SubStringByCharRight("币种", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 6, " "));
                PSdtGridModel drInput = new PSdtGridModel();
                for (int i = 0; i < PSDT.Rows.Count; i++)
                {
                    // Each DataRow is mapped to a PSdtGridModel so the cashier name and code, type
                    // name, payment name and rramt can be laid into the same columns as the
                    // header.
                    drInput = productBusiness.DataRowToModel<PSdtGridModel>(PSDT.Rows[i]);
                    oneRowString = StringExtensions.SubStringByCharRight(drInput.name +"("+drInput.code+")", TicketWordWidth - 22, " ") + StringExtensions.SubStringByCharRight(drInput.showtypename, 8, " ") + StringExtensions.SubStringByCharRight(drInput.payname, 8, " ") + StringExtensions.SubStringByCharLeft(drInput.rramt.ToString(), 6, " ");
                    printConent.Add(oneRowString);
                }
                printConent.Add(StringExtensions.SubStringByCharRight(string.Empty, TicketWordWidth - 2, "-"));

                // Wider tickets fit both totals on one line, with the amount in the last 20
                // columns. Narrower tickets get two lines.
                if (TicketWordWidth > 32)
                    printConent.Add(StringExtensions.SubStringByCharRight("合计笔数：" + this.PSTotalCount, TicketWordWidth - 20, " ") + StringExtensions.SubStringByCharLeft("合计金额：" + this.PSTotalAmt, 20, " "));
                else
                {
                    printConent.Add("合计笔数：" + this.PSTotalCount);
                    printConent.Add("合计金额：" + this.PSTotalAmt);
                }

                printConent.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                printConent.Add("打印人：" + CommBusiness.systemParam.SysUserModel.name);
                printConent.Add(string.Empty.SubStringByCharRight(TicketWordWidth - 2, "-"));

                PrnSendModel printModel = new PrnSendModel();

                // One copy is printed, and it is marked as a first print rather than a reprint.
                printModel.PrnTicketNums = 1;
                printModel.TicketRePrint = false;
                ComBusinessLayer.BaseBusiness.PrnModelBusiness.PrnGetMoneyRep(printConent, Program.sysPrnParam, printModel);
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        private void Closecommand(object obj)
        {
            // The view closes first, then CommViewModel.ExitBusiness runs.
            this.BaseClose();
            //接收内存释放
            CommViewModel.ExitBusiness();
        }
        #endregion

        #region 事件方法
        //翻页
        public int PSindex;
        private void CalTotalCount()
        {
            if (this.PSDT != null)
            {
                this.PSPTotalCount = this.PSDT.Rows.Count;
            }
        }
        /// <summary>
        ///  点击第一页
        /// </summary>
        public void PSbtnFirstPage()
        {
            if (this.PSDT != null)
            {
                // This is ceiling division. 45 rows give 45 / 20 = 2 with a remainder, so 3 pages.
                // 40 rows give exactly 2. An empty table gives 0 pages while PSindexnum still
                // shows 1.
                if (this.PSDT.Rows.Count % PSRowCount == 0)
                {
                    this.PSmaxnum = this.PSDT.Rows.Count / PSRowCount;
                }
                else
                {
                    this.PSmaxnum = this.PSDT.Rows.Count / PSRowCount + 1;
                }
                // PSindex is the offset of the first row on the current page, so page 1 starts at
                // 0.
                this.PSindex = 0;
                this.PSindexnum = 1;
                var PSFillIndexRow = this.PSDT.Rows.Cast<DataRow>().Skip(this.PSindex).Take(PSRowCount);
                // CopyToDataTable throws on an empty sequence, so an empty result clears the grid
                // instead.
                if (PSFillIndexRow.Count() > 0)
                    this.PSDataGridlist = PSFillIndexRow.CopyToDataTable().ToObservableCollection<PSdtGridModel>();
                else
                    PSDataGridlist.Clear();
            }
        }
        /// <summary>
        /// 点击上page
        /// </summary>
        /// <returns></returns>
        public bool PSUpPage()
        {
            // Going back is allowed only from page 2 onward. From page 3 (offset 40) this moves to
            // page 2 (offset 20).
            if (this.PSindexnum > 1)
            {
                if (this.PSDT != null)
                {
                    this.PSindex = this.PSindex - PSRowCount;
                    this.PSindexnum = this.PSindexnum - 1;
                    var PSFillIndexRow = this.PSDT.Rows.Cast<DataRow>().Skip(this.PSindex).Take(PSRowCount);
                    if (PSFillIndexRow.Count() > 0)
                        this.PSDataGridlist = PSFillIndexRow.CopyToDataTable().ToObservableCollection<PSdtGridModel>();
                    else
                        PSDataGridlist.Clear();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 点击下page
        /// </summary>
        /// <returns></returns>
        public bool PSDownPage()
        {
            // Going forward is allowed only while pages remain. With 45 rows, moving from page 2
            // to page 3 changes the offset from 20 to 40, and Take returns the last 5 rows.
            if (this.PSindexnum < this.PSmaxnum)
            {
                if (this.PSDT != null)
                {
                    this.PSindex = this.PSindex + PSRowCount;
                    this.PSindexnum = this.PSindexnum + 1;
                    var PSFillIndexRow = this.PSDT.Rows.Cast<DataRow>().Skip(this.PSindex).Take(PSRowCount);
                    if (PSFillIndexRow.Count() > 0)
                        this.PSDataGridlist = PSFillIndexRow.CopyToDataTable().ToObservableCollection<PSdtGridModel>();
                    else
                        PSDataGridlist.Clear();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void PSInit()
        {
            // The default range runs from today at 00:00:00 to 23:59:59. The end is set first, so
            // when the start is read through its getter it is compared with the new end.
            this.PSEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            this.PSStartTime = DateTime.Today;
            // The "all" entry is inserted at index 0 with userid "-1", the same as the PScashid
            // default, so the combo box opens with it selected.
            this.PSCashierlist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetCashierlistlist());
            sys_user_Model user = new sys_user_Model();
            user.userid = "-1";
            user.name = "全部";
            this.PSCashierlist.Insert(0, user);
            // The payment list gets the same treatment, with a "-1" "all" entry matching the
            // Pspayid default.
            this.Pspayidlist = BaseHelper.ToObservableCollection<object>(sysUserBusiness.GetPspayidlist());
            t_payway_info_Model payid = new t_payway_info_Model();
            payid.payid = "-1";
            payid.name = "全部";
            this.Pspayidlist.Insert(0, payid);
            this.PScashid = "-1";
            this.Pspayid = "-1";
        }
        /// <summary>
        /// 处理总金额
        /// </summary>
        public void PSCalTotal()
        {
            if (this.PSDT != null)
            {
                this.PSTotalCount = this.PSDT == null ? "0" : this.PSDT.Rows.Count.ToString();
                // This sums rramt over all rows. On an empty table Compute returns DBNull, whose
                // text is empty, so the total falls back to "0".
                object payamt = this.PSDT.Compute("sum(rramt)", "true");
                this.PSTotalAmt = payamt == null || (payamt != null && string.IsNullOrWhiteSpace(payamt.ToString())) ? "0" : payamt.ToString();
            }
        }
        /// <summary>
        /// 查询记录返回DT
        /// </summary>
        public void PSQuryPSData()
        {
            // The order matters. The PSDT setter updates PSPTotalCount, PSCalTotal then fills the
            // display totals, and PSbtnFirstPage recomputes the page count and shows page 1.
            this.PSDT = reportCTBusiness.GetPayStatisticsDT(this.PSStartTime, this.PSEndTime, this.PScashid, this.Pspayid);
            this.PSCalTotal();
            this.PSbtnFirstPage();
        }
        /// <summary>
        /// 翻页事件列表显示行数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PSDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers continue numbering across pages. On page 3 the first grid row gets 0 +
            // (3 - 1) * 20 + 1 = 41.
            if (this.PSindexnum == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
            {
                e.Row.Header = e.Row.GetIndex() + (this.PSindexnum - 1) * PSRowCount + 1;
            }
        }
        #endregion

        #region 构造
        /// <summary>
        /// Each command maps to a private handler that calls the matching paging, query, print or
        /// close method. PSInit then loads the filter lists and the default time range.
        /// </summary>
        public PayStatisticsViewModel() : base()
        {
            //命令绑定 
            this.PSPageUpCommand = new DelegateCommand(PSPageUpcommand);//上一页
            this.PSPageDownCommand = new DelegateCommand(PSPageDowncommand);//下一页
            this.PSQueryCommand = new DelegateCommand(PSQuerycommand);//根据条件查询
            this.PSPrintCommand = new DelegateCommand(PSPrintCommandEvent);//打印
            this.CloseCommand = new DelegateCommand(Closecommand);

            //初始化
            this.PSInit();
        }
        #endregion
    }
}
