/*
 * Holds one kitchen order ticket line as a flat set of text fields: header data (title, table
 * number and name, guest count, opening time, waiter, bill number, order-taker number and name),
 * dish data (sequence, name, quantity, unit, price, amount, memo), totals for this round and for
 * the whole bill, and eight free fields in two groups of four. Every value is a string, so numbers
 * and times arrive already formatted, and the class does no arithmetic or validation. Each
 * property is a virtual wrapper over a private field. Its setter stores the value and then calls
 * RaisePropertyChanged with the property's name. Nothing ties the fields to each other, so the
 * caller must fill them consistently.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印厨打单单项                   
    /// </summary>
    [Serializable]
    public class PrnKTDItem : NotificationObject
    {
        /// <summary>
        /// 标题
        /// </summary>
        private string m_TicketTitle = "";
        /// <summary>
        /// Starts as an empty string rather than null, as most fields here do, so a template can
        /// use it before anything is assigned without a null check.
        /// </summary>
        public virtual string TicketTitle
        {
            get { return m_TicketTitle; }
            set
            {
                m_TicketTitle = value;
                // The property name is passed as a string literal, so renaming TicketTitle also
                // needs this literal changed, or listeners stop seeing updates.
                this.RaisePropertyChanged("TicketTitle");
            }
        }

        /// <summary>
        /// 餐台号
        /// </summary>
        private string m_TableNo = "0";
        /// <summary>
        /// Unlike most fields, the table number starts as "0", so an unfilled ticket carries table
        /// 0 rather than a blank.
        /// </summary>
        public virtual string TableNo
        {
            get { return m_TableNo; }
            set
            {
                // The setter does not compare old and new values, so assigning the same text again
                // still raises a change notification.
                m_TableNo = value;
                this.RaisePropertyChanged("TableNo");
            }
        }

        /// <summary>
        /// 餐台名
        /// </summary>
        private string m_TableName = "";
        /// <summary>
        /// Properties are virtual, so an override that does not call the base setter also drops the
        /// change notification.
        /// </summary>
        public virtual string TableName
        {
            get { return m_TableName; }
            set
            {
                m_TableName = value;
                this.RaisePropertyChanged("TableName");
            }
        }

        /// <summary>
        /// 就餐人数
        /// </summary>
        private string m_PersonNum = "0";
        /// <summary>
        /// The guest count is held as text with the default "0"; a caller that needs a number must
        /// parse it, and nothing here rejects non-digit text.
        /// </summary>
        public virtual string PersonNum
        {
            get { return m_PersonNum; }
            set
            {
                m_PersonNum = value;
                this.RaisePropertyChanged("PersonNum");
            }
        }

        /// <summary>
        /// 开单时间
        /// </summary>
        private string m_RegTime = "";
        /// <summary>
        /// The opening time is stored as a preformatted string, so its format is whatever the
        /// caller produced.
        /// </summary>
        public virtual string RegTime
        {
            get { return m_RegTime; }
            set
            {
                m_RegTime = value;
                this.RaisePropertyChanged("RegTime");
            }
        }

        /// <summary>
        /// 服务员
        /// </summary>
        private string m_WaiterName = "";
        public virtual string WaiterName
        {
            get { return m_WaiterName; }
            set
            {
                m_WaiterName = value;
                this.RaisePropertyChanged("WaiterName");
            }
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        private string m_BillNo = "";
        /// <summary>
        /// The bill number is plain text with no uniqueness or format enforced.
        /// </summary>
        public virtual string BillNo
        {
            get { return m_BillNo; }
            set
            {
                m_BillNo = value;
                this.RaisePropertyChanged("BillNo");
            }
        }

        /// <summary>
        /// 点菜员编号
        /// </summary>
        private string m_DianCaiYuanNo = "";
        /// <summary>
        /// The order-taker number and name are separate fields, and setting one never updates the
        /// other.
        /// </summary>
        public virtual string DianCaiYuanNo
        {
            get { return m_DianCaiYuanNo; }
            set
            {
                m_DianCaiYuanNo = value;
                this.RaisePropertyChanged("DianCaiYuanNo");
            }
        }

        /// <summary>
        /// 点菜员名
        /// </summary>
        private string m_DianCaiYuanName = "";
        public virtual string DianCaiYuanName
        {
            get { return m_DianCaiYuanName; }
            set
            {
                m_DianCaiYuanName = value;
                this.RaisePropertyChanged("DianCaiYuanName");
            }
        }

        /// <summary>
        /// 备用栏位1
        /// </summary>
        private string m_UserDefineH1 = "";
        /// <summary>
        /// H1 to H4 carry no fixed meaning in this class; whatever text a caller assigns is stored
        /// unchanged.
        /// </summary>
        public virtual string UserDefineH1
        {
            get { return m_UserDefineH1; }
            set
            {
                m_UserDefineH1 = value;
                this.RaisePropertyChanged("UserDefineH1");
            }
        }

        /// <summary>
        /// 备用栏位2
        /// </summary>
        private string m_UserDefineH2 = "";
        public virtual string UserDefineH2
        {
            get { return m_UserDefineH2; }
            set
            {
                m_UserDefineH2 = value;
                this.RaisePropertyChanged("UserDefineH2");
            }
        }

        /// <summary>
        /// 备用栏位3
        /// </summary>
        private string m_UserDefineH3 = "";
        public virtual string UserDefineH3
        {
            get { return m_UserDefineH3; }
            set
            {
                m_UserDefineH3 = value;
                this.RaisePropertyChanged("UserDefineH3");
            }
        }

        /// <summary>
        /// 备用栏位4
        /// </summary>
        private string m_UserDefineH4 = "";
        public virtual string UserDefineH4
        {
            get { return m_UserDefineH4; }
            set
            {
                m_UserDefineH4 = value;
                this.RaisePropertyChanged("UserDefineH4");
            }
        }

        /// <summary>
        /// 表头
        /// </summary>
        private string m_BiaoTou = "";
        /// <summary>
        /// BiaoTou is independent of TicketTitle: both exist, and neither is derived from the
        /// other.
        /// </summary>
        public virtual string BiaoTou
        {
            get { return m_BiaoTou; }
            set
            {
                m_BiaoTou = value;
                this.RaisePropertyChanged("BiaoTou");
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        private string m_XuHao = "";
        /// <summary>
        /// The sequence is text, so any ordering by this value compares strings, where "10" sorts
        /// before "9".
        /// </summary>
        public virtual string XuHao
        {
            get { return m_XuHao; }
            set
            {
                m_XuHao = value;
                this.RaisePropertyChanged("XuHao");
            }
        }

        /// <summary>
        /// 菜品名称
        /// </summary>
        private string m_DishName = "";
        public virtual string DishName
        {
            get { return m_DishName; }
            set
            {
                m_DishName = value;
                this.RaisePropertyChanged("DishName");
            }
        }

        /// <summary>
        /// 菜品数量
        /// </summary>
        private string m_DishNums = "";
        /// <summary>
        /// Quantity, unit price and amount are all text, and DishAmount is not computed from
        /// DishNums and DishPrice. A caller must keep them consistent, for example writing "36.00"
        /// itself for 2 at 18.00.
        /// </summary>
        public virtual string DishNums
        {
            get { return m_DishNums; }
            set
            {
                m_DishNums = value;
                this.RaisePropertyChanged("DishNums");
            }
        }

        /// <summary>
        /// 菜品单位
        /// </summary>
        private string m_DishUnit = "";
        public virtual string DishUnit
        {
            get { return m_DishUnit; }
            set
            {
                m_DishUnit = value;
                this.RaisePropertyChanged("DishUnit");
            }
        }

        /// <summary>
        /// 菜品单价
        /// </summary>
        private string m_DishPrice = "";
        public virtual string DishPrice
        {
            get { return m_DishPrice; }
            set
            {
                m_DishPrice = value;
                this.RaisePropertyChanged("DishPrice");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private string m_DishAmount = "";
        public virtual string DishAmount
        {
            get { return m_DishAmount; }
            set
            {
                m_DishAmount = value;
                this.RaisePropertyChanged("DishAmount");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string m_DishMemo = "";
        /// <summary>
        /// The memo is stored as given, with no trimming or length limit.
        /// </summary>
        public virtual string DishMemo
        {
            get { return m_DishMemo; }
            set
            {
                m_DishMemo = value;
                this.RaisePropertyChanged("DishMemo");
            }
        }

        /// <summary>
        /// 本次合计数量
        /// </summary>
        private string m_CurrNums = "";
        /// <summary>
        /// Round totals (CurrNums, CurrAmount) and whole-bill totals (SumNums, SumAmount) are
        /// separate inputs, and none of them is summed from the dish fields here.
        /// </summary>
        public virtual string CurrNums
        {
            get { return m_CurrNums; }
            set
            {
                m_CurrNums = value;
                this.RaisePropertyChanged("CurrNums");
            }
        }

        /// <summary>
        /// 本次合计金额
        /// </summary>
        private string m_CurrAmount = "";
        public virtual string CurrAmount
        {
            get { return m_CurrAmount; }
            set
            {
                m_CurrAmount = value;
                this.RaisePropertyChanged("CurrAmount");
            }
        }

        /// <summary>
        /// 总合计数量
        /// </summary>
        private string m_SumNums = "";
        public virtual string SumNums
        {
            get { return m_SumNums; }
            set
            {
                m_SumNums = value;
                this.RaisePropertyChanged("SumNums");
            }
        }

        /// <summary>
        /// 总合计金额
        /// </summary>
        private string m_SumAmount = "";
        public virtual string SumAmount
        {
            get { return m_SumAmount; }
            set
            {
                m_SumAmount = value;
                this.RaisePropertyChanged("SumAmount");
            }
        }

        /// <summary>
        /// 备用栏位9
        /// </summary>
        private string m_UserDefineE1 = "";
        /// <summary>
        /// E1 to E4 are a second set of free text fields alongside H1 to H4, also without a fixed
        /// meaning in this class.
        /// </summary>
        public virtual string UserDefineE1
        {
            get { return m_UserDefineE1; }
            set
            {
                m_UserDefineE1 = value;
                this.RaisePropertyChanged("UserDefineE1");
            }
        }

        /// <summary>
        /// 备用栏位10
        /// </summary>
        private string m_UserDefineE2 = "";
        public virtual string UserDefineE2
        {
            get { return m_UserDefineE2; }
            set
            {
                m_UserDefineE2 = value;
                this.RaisePropertyChanged("UserDefineE2");
            }
        }

        /// <summary>
        /// 备用栏位11
        /// </summary>
        private string m_UserDefineE3 = "";
        public virtual string UserDefineE3
        {
            get { return m_UserDefineE3; }
            set
            {
                m_UserDefineE3 = value;
                this.RaisePropertyChanged("UserDefineE3");
            }
        }

        /// <summary>
        /// 备用栏位12
        /// </summary>
        private string m_UserDefineE4 = "";
        public virtual string UserDefineE4
        {
            get { return m_UserDefineE4; }
            set
            {
                m_UserDefineE4 = value;
                this.RaisePropertyChanged("UserDefineE4");
            }
        }
    
    }
}
