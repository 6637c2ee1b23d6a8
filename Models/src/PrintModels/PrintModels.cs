/*
 * Holds the text printed on three ticket layouts, a static table of receipt item positions, and
 * one row of per-item layout settings. PrnCDDItem, PrnBQDItem and PrnJZDItem are flat sets of
 * string properties; each setter stores the value and then calls RaisePropertyChanged with the
 * property's own name, so listeners hear about every assignment. PrnItemSet uses the same setter
 * pattern for one layout row, mixing strings with nullable integers that all start non-null.
 * PrnItemDetailSet keeps no instances, only process-wide static integers giving order, line flag
 * and width. None of these types calls another, and nothing here formats values, checks totals or
 * reads the layout numbers.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;


namespace Models.PrintModels
{
    #region 小票类
    /// <summary>
    ///  厨打小票类
    /// </summary>
    [Serializable]
    public class PrnCDDItem : NotificationObject
    {

        #region "属性定义"


        #region 小票抬头相关
        /// <summary>
        /// Every text field of this ticket starts as an empty string rather than null, so reading
        /// an unset property yields "". The only exceptions in this class are TableNo and
        /// PersonNum, which start as "0".
        /// </summary>
        private string m_TicketTitle = "";
        /// <summary>
        /// 小票标题（在基本信息中定义）
        /// </summary>
        public virtual string TicketTitle
        {
            get { return m_TicketTitle; }
            // The setter stores whatever it is given, null included. Nothing swaps null back to
            // "", so assigning null overrides the empty default and readers then see null.
            set
            {
                // The field is written before the notification, so it already holds the new value
                // when RaisePropertyChanged runs. There is no equality check, so assigning the
                // same title again still raises the notification.
                m_TicketTitle = value;
                // The name is passed as a literal string. Renaming the property without also
                // changing this string leaves listeners keyed to the new name without a
                // notification. The same rule holds for every setter in this document.
                RaisePropertyChanged("TicketTitle");
            }
        }

        /// <summary>
        /// Only this ticket type has SaoMaTitle. PrnBQDItem has TicketTitle but no counterpart, so
        /// code that copies values between the two classes must skip this field.
        /// </summary>
        private string m_SaoMaTitle = "";



        /// <summary>
        /// 扫描单头（在基本信息中定义）
        /// </summary>
        public virtual string SaoMaTitle
        {
            get { return m_SaoMaTitle; }
            set
            {
                m_SaoMaTitle = value;
                RaisePropertyChanged("SaoMaTitle");
            }
        }

        /// <summary>
        /// The table number is kept as text with a "0" default, the same default PrnBQDItem.TableNo
        /// uses. Any numeric comparison has to parse it first, and nothing here rejects non-digit
        /// input.
        /// </summary>
        private string m_TableNo = "0";
        /// <summary>
        /// 当前的餐台号
        /// </summary>
        public virtual string TableNo
        {
            get { return m_TableNo; }
            set
            {
                m_TableNo = value;
                RaisePropertyChanged("TableNo");
            }
        }

        private string m_TableName = "";
        /// <summary>
        /// 当前餐台名称
        /// </summary>
        public virtual string TableName
        {
            get { return m_TableName; }
            set
            {
                m_TableName = value;
                RaisePropertyChanged("TableName");
            }
        }


        /// <summary>
        /// The head count is also text defaulting to "0". A party of 4 is stored as "4", and a
        /// value such as "four" is accepted unchanged because the setter does no parsing.
        /// </summary>
        private string m_PersonNum = "0";
        /// <summary>
        /// 就餐人数
        /// </summary>
        public virtual string PersonNum
        {
            get { return m_PersonNum; }
            set
            {
                m_PersonNum = value;
                RaisePropertyChanged("PersonNum");
            }
        }

        /// <summary>
        /// OldTableNo and OldTableName stay "" unless assigned, so an empty code means no previous
        /// table was recorded. The class does not require both to be set together, so one can be
        /// filled while the other stays empty.
        /// </summary>
        private string m_OldTableNo = "";
        /// <summary>
        /// 原餐台号（换台时填写）编码
        /// </summary>
        public virtual string OldTableNo
        {
            get { return m_OldTableNo; }
            set
            {
                m_OldTableNo = value;
                RaisePropertyChanged("OldTableNo");
            }
        }

        private string m_OldTableName = "";
        /// <summary>
        /// 原餐台号（换台时填写）名称
        /// </summary>
        public virtual string OldTableName
        {
            get { return m_OldTableName; }
            set
            {
                m_OldTableName = value;
                RaisePropertyChanged("OldTableName");
            }
        }
        #endregion

        #region 营业单据相关
        /// <summary>
        /// The order fields are plain strings. The person, time and bill values carry whatever text
        /// the assigning code produced, because no conversion or validation happens here.
        /// </summary>
        private string m_DianCaiRen = "";
        /// <summary>
        /// 点菜人（收银账号）
        /// </summary>
        public virtual string DianCaiRen
        {
            get { return m_DianCaiRen; }
            set
            {
                m_DianCaiRen = value;
                RaisePropertyChanged("DianCaiRen");
            }
        }

        /// <summary>
        /// The order time is stored as already-formatted text rather than a DateTime. The printed
        /// format is therefore fixed by whoever assigns it, and two tickets can show different
        /// formats if they were filled differently.
        /// </summary>
        private string m_DianCaiSJ = "";
        /// <summary>
        /// 点菜时间
        /// </summary>
        public virtual string DianCaiSJ
        {
            get { return m_DianCaiSJ; }
            set
            {
                m_DianCaiSJ = value;
                RaisePropertyChanged("DianCaiSJ");
            }
        }

        /// <summary>
        /// KaiTaiSJ also exists in PrnBQDItem with the same name and "" default, so this value can
        /// be copied across by name.
        /// </summary>
        private string m_KaiTaiSJ = "";
        /// <summary>
        /// 开台时间
        /// </summary>
        public virtual string KaiTaiSJ
        {
            get { return m_KaiTaiSJ; }
            set
            {
                m_KaiTaiSJ = value;
                RaisePropertyChanged("KaiTaiSJ");
            }
        }

        /// <summary>
        /// BillNo and ShortBillNo are independent. Setting one neither derives nor updates the
        /// other, so a ticket showing both needs both assigned.
        /// </summary>
        private string m_BillNo = "";
        /// <summary>
        /// 当前单据号
        /// </summary>
        public virtual string BillNo
        {
            get { return m_BillNo; }
            set
            {
                m_BillNo = value;
                RaisePropertyChanged("BillNo");
            }
        }

        /// <summary>
        /// The short number is text, so any leading zeros it is given are kept as they are.
        /// </summary>
        private string m_ShortBillNo = "";
        /// <summary>
        /// 当前单据的简短号
        /// </summary>
        public virtual string ShortBillNo
        {
            get { return m_ShortBillNo; }
            set
            {
                m_ShortBillNo = value;
                RaisePropertyChanged("ShortBillNo");
            }
        }


        /// <summary>
        /// JiaoWmr, WaiMaiDh, WaiMaiDz and SongCanRen behave alike: "" by default and stored
        /// without checks. The phone and address fields accept any text.
        /// </summary>
        private string m_JiaoWmr = "";
        /// <summary>
        /// 取餐人
        /// </summary>
        public virtual string JiaoWmr
        {
            get { return m_JiaoWmr; }
            set
            {
                m_JiaoWmr = value;
                RaisePropertyChanged("JiaoWmr");
            }
        }

        private string m_WaiMaiDh = "";
        /// <summary>
        /// 取餐人电话
        /// </summary>
        public virtual string WaiMaiDh
        {
            get { return m_WaiMaiDh; }
            set
            {
                m_WaiMaiDh = value;
                RaisePropertyChanged("WaiMaiDh");
            }
        }


        /// <summary>
        /// The address can be of any length, and nothing here splits it to fit a ticket width.
        /// </summary>
        private string m_WaiMaiDz = "";
        /// <summary>
        /// 取餐人地址
        /// </summary>
        public virtual string WaiMaiDz
        {
            get { return m_WaiMaiDz; }
            set
            {
                m_WaiMaiDz = value;
                RaisePropertyChanged("WaiMaiDz");
            }
        }

        private string m_SongCanRen = "";
        /// <summary>
        /// 送餐人
        /// </summary>
        public virtual string SongCanRen
        {
            get { return m_SongCanRen; }
            set
            {
                m_SongCanRen = value;
                RaisePropertyChanged("SongCanRen");
            }
        }


        /// <summary>
        /// The memo is stored whole. No trimming, wrapping or line-break handling happens in this
        /// class, so long text reaches readers unchanged.
        /// </summary>
        private string m_BillMemo = "";
        /// <summary>
        /// 单据备注
        /// </summary>
        public virtual string BillMemo
        {
            get { return m_BillMemo; }
            set
            {
                m_BillMemo = value;
                RaisePropertyChanged("BillMemo");
            }
        }

        private string m_BillWaitor = "";
        /// <summary>
        /// 服务员
        /// </summary>
        public virtual string BillWaitor
        {
            get { return m_BillWaitor; }
            set
            {
                m_BillWaitor = value;
                RaisePropertyChanged("BillWaitor");
            }
        }

        /// <summary>
        /// UserDefineH1 to H6 are six independent slots with identical behaviour. PrnBQDItem
        /// declares the same six names as strings, so these slots can be copied between the two
        /// classes name for name.
        /// </summary>
        private string m_UserDefineH1 = "";
        /// <summary>
        /// 自定义输出项H1
        /// </summary>
        public virtual string UserDefineH1
        {
            get { return m_UserDefineH1; }
            set
            {
                m_UserDefineH1 = value;
                RaisePropertyChanged("UserDefineH1");
            }
        }

        private string m_UserDefineH2 = "";
        /// <summary>
        /// 自定义输出项H2
        /// </summary>
        public virtual string UserDefineH2
        {
            get { return m_UserDefineH2; }
            set
            {
                m_UserDefineH2 = value;
                RaisePropertyChanged("UserDefineH2");
            }
        }

        private string m_UserDefineH3 = "";
        /// <summary>
        /// 自定义输出项H3
        /// </summary>
        public virtual string UserDefineH3
        {
            get { return m_UserDefineH3; }
            set
            {
                m_UserDefineH3 = value;
                RaisePropertyChanged("UserDefineH3");
            }
        }

        private string m_UserDefineH4 = "";
        /// <summary>
        /// 自定义输出项H4
        /// </summary>
        public virtual string UserDefineH4
        {
            get { return m_UserDefineH4; }
            set
            {
                m_UserDefineH4 = value;
                RaisePropertyChanged("UserDefineH4");
            }
        }

        private string m_UserDefineH5 = "";
        /// <summary>
        /// 自定义输出项H5
        /// </summary>
        public virtual string UserDefineH5
        {
            get { return m_UserDefineH5; }
            set
            {
                m_UserDefineH5 = value;
                RaisePropertyChanged("UserDefineH5");
            }
        }

        private string m_UserDefineH6 = "";
        /// <summary>
        /// 自定义输出项H6
        /// </summary>
        public virtual string UserDefineH6
        {
            get { return m_UserDefineH6; }
            set
            {
                m_UserDefineH6 = value;
                RaisePropertyChanged("UserDefineH6");
            }
        }


        #endregion

        #region  打印机相关
        /// <summary>
        /// PrinterName and PrinterIP are separate fields, both "" by default. The class neither
        /// validates the IP text nor chooses between the two, so both can be set at once.
        /// </summary>
        private string m_PrinterName = "";
        /// <summary>
        /// 打印机名称或端口
        /// </summary>
        public virtual string PrinterName
        {
            get { return m_PrinterName; }
            set
            {
                m_PrinterName = value;
                RaisePropertyChanged("PrinterName");
            }
        }

        /// <summary>
        /// The IP is stored as plain text. No parsing as an address happens here, so a malformed
        /// value is kept as given.
        /// </summary>
        private string m_PrinterIP = "";
        /// <summary>
        /// 打印机的IP地址（如果要打印到指定的IP打印机）
        /// </summary>
        public virtual string PrinterIP
        {
            get { return m_PrinterIP; }
            set
            {
                m_PrinterIP = value;
                RaisePropertyChanged("PrinterIP");
            }
        }


        #endregion

        #region 菜品输出相关
        /// <summary>
        /// BiaoTou is independent of the dish fields below. Changing a dish does not reset it.
        /// </summary>
        private string m_BiaoTou = "";
        /// <summary>
        /// 菜品区域标头
        /// </summary>
        public virtual string BiaoTou
        {
            get { return m_BiaoTou; }
            set
            {
                m_BiaoTou = value;
                RaisePropertyChanged("BiaoTou");
            }
        }

        /// <summary>
        /// The dish fields are single strings, not lists, so one instance describes one dish at a
        /// time. Listing several dishes needs either several instances or reassignment, and each
        /// reassignment raises its notification again.
        /// </summary>
        private string m_DishName = "";
        /// <summary>
        /// 当前菜品名称
        /// </summary>
        public virtual string DishName
        {
            get { return m_DishName; }
            set
            {
                m_DishName = value;
                RaisePropertyChanged("DishName");
            }
        }

        /// <summary>
        /// DishNums, DishPrice and DishAmount are independent text. For example, setting DishNums
        /// to "2" and DishPrice to "18.00" leaves DishAmount at "" until something assigns "36.00".
        /// </summary>
        private string m_DishNums = "";
        /// <summary>
        /// 当前菜品数量
        /// </summary>
        public virtual string DishNums
        {
            get { return m_DishNums; }
            set
            {
                m_DishNums = value;
                RaisePropertyChanged("DishNums");
            }
        }

        private string m_DishUnit = "";
        /// <summary>
        /// 菜品单位
        /// </summary>
        public virtual string DishUnit
        {
            get { return m_DishUnit; }
            set
            {
                m_DishUnit = value;
                RaisePropertyChanged("DishUnit");
            }
        }

        private string m_DishAmount = "";
        /// <summary>
        /// 菜品总额
        /// </summary>
        public virtual string DishAmount
        {
            get { return m_DishAmount; }
            set
            {
                m_DishAmount = value;
                RaisePropertyChanged("DishAmount");
            }
        }


        /// <summary>
        /// The unit price is kept as the caller's text. Its decimal places and currency marks are
        /// whatever was assigned.
        /// </summary>
        private string m_DishPrice = "";
        /// <summary>
        /// 菜品单价
        /// </summary>
        public virtual string DishPrice
        {
            get { return m_DishPrice; }
            set
            {
                m_DishPrice = value;
                RaisePropertyChanged("DishPrice");
            }
        }

        private string m_DishMemo = "";
        /// <summary>
        /// 菜品备注
        /// </summary>
        public virtual string DishMemo
        {
            get { return m_DishMemo; }
            set
            {
                m_DishMemo = value;
                RaisePropertyChanged("DishMemo");
            }
        }
        #endregion

        #region 底部汇总输出相关
        /// <summary>
        /// SumAmount, SumQty, ZengSongJe and YingShouJe are totals held as formatted text. None is
        /// recalculated when a dish field changes, so they stay as last assigned.
        /// </summary>
        private string m_SumAmount = "";
        /// <summary>
        /// 总额
        /// </summary>
        public virtual string SumAmount
        {
            get { return m_SumAmount; }
            set
            {
                m_SumAmount = value;
                RaisePropertyChanged("SumAmount");
            }
        }

        private string m_SumQty = "";
        /// <summary>
        /// 数量
        /// </summary>
        public virtual string SumQty
        {
            get { return m_SumQty; }
            set
            {
                m_SumQty = value;
                RaisePropertyChanged("SumQty");
            }
        }

        /// <summary>
        /// The gift total is not derived from the dish fields. It stays "" until assigned, even if
        /// the dishes shown include gifts.
        /// </summary>
        private string m_ZengSongJe = "";
        /// <summary>
        /// 赠送菜品总金额
        /// </summary>
        public virtual string ZengSongJe
        {
            get { return m_ZengSongJe; }
            set
            {
                m_ZengSongJe = value;
                RaisePropertyChanged("ZengSongJe");
            }
        }

        /// <summary>
        /// YingShouJe is not computed from SumAmount minus ZengSongJe. With "100.00" and "20.00"
        /// set, it still reads "" until "80.00" is assigned explicitly.
        /// </summary>
        private string m_YingShouJe = "";
        /// <summary>
        /// 应收总额
        /// </summary>
        public virtual string YingShouJe
        {
            get { return m_YingShouJe; }
            set
            {
                m_YingShouJe = value;
                RaisePropertyChanged("YingShouJe");
            }
        }
        #endregion

        #region 尾部相关
        /// <summary>
        /// UserDefineE1 to E6 mirror the H slots but exist only in this class. PrnBQDItem has no E
        /// slots, so these values have no target when copying to that type.
        /// </summary>
        private string m_UserDefineE1 = "";
        /// <summary>
        /// 自定义输出项E1
        /// </summary>
        public virtual string UserDefineE1
        {
            get { return m_UserDefineE1; }
            set
            {
                m_UserDefineE1 = value;
                RaisePropertyChanged("UserDefineE1");
            }
        }

        private string m_UserDefineE2 = "";
        /// <summary>
        /// 自定义输出项E2
        /// </summary>
        public virtual string UserDefineE2
        {
            get { return m_UserDefineE2; }
            set
            {
                m_UserDefineE2 = value;
                RaisePropertyChanged("UserDefineE2");
            }
        }

        private string m_UserDefineE3 = "";
        /// <summary>
        /// 自定义输出项E3
        /// </summary>
        public virtual string UserDefineE3
        {
            get { return m_UserDefineE3; }
            set
            {
                m_UserDefineE3 = value;
                RaisePropertyChanged("UserDefineE3");
            }
        }

        private string m_UserDefineE4 = "";
        /// <summary>
        /// 自定义输出项E4
        /// </summary>
        public virtual string UserDefineE4
        {
            get { return m_UserDefineE4; }
            set
            {
                m_UserDefineE4 = value;
                RaisePropertyChanged("UserDefineE4");
            }
        }

        private string m_UserDefineE5 = "";
        /// <summary>
        /// 自定义输出项E5
        /// </summary>
        public virtual string UserDefineE5
        {
            get { return m_UserDefineE5; }
            set
            {
                m_UserDefineE5 = value;
                RaisePropertyChanged("UserDefineE5");
            }
        }

        private string m_UserDefineE6 = "";
        /// <summary>
        /// 自定义输出项E6
        /// </summary>
        public virtual string UserDefineE6
        {
            get { return m_UserDefineE6; }
            set
            {
                m_UserDefineE6 = value;
                RaisePropertyChanged("UserDefineE6");
            }
        }

        /// <summary>
        /// The sequence number is text, so ordering by it compares strings. For example, "10" sorts
        /// before "9" unless the values are padded or parsed first.
        /// </summary>
        private string m_WaiMaiSort = "";
        /// <summary>
        /// 外卖序号
        /// </summary>
        public virtual string WaiMaiSort
        {
            get { return m_WaiMaiSort; }
            set
            {
                m_WaiMaiSort = value;
                RaisePropertyChanged("WaiMaiSort");
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// This second ticket type holds a subset of PrnCDDItem's fields plus Amount, BillLabelMemo and
    /// TicketSerialNo. The two classes share only NotificationObject as a base, so neither can be
    /// used where the other is expected, and values move between them property by property.
    /// </summary>
    [Serializable]
    public class PrnBQDItem : NotificationObject
    {

        #region "属性定义"


        #region 小票抬头相关
        /// <summary>
        /// Defaults match PrnCDDItem: "" for text, and "0" for TableNo below.
        /// </summary>
        private string m_TicketTitle = "";
        /// <summary>
        /// 小票标题（在基本信息中定义）
        /// </summary>
        public virtual string TicketTitle
        {
            get { return m_TicketTitle; }
            set
            {
                m_TicketTitle = value;
                RaisePropertyChanged("TicketTitle");
            }
        }

        /// <summary>
        /// Same "0" text default as the other ticket's table number. Values copied between the two
        /// keep their exact text.
        /// </summary>
        private string m_TableNo = "0";
        /// <summary>
        /// 当前的餐台号
        /// </summary>
        public virtual string TableNo
        {
            get { return m_TableNo; }
            set
            {
                m_TableNo = value;
                RaisePropertyChanged("TableNo");
            }
        }

        private string m_TableName = "";
        /// <summary>
        /// 当前餐台名称
        /// </summary>
        public virtual string TableName
        {
            get { return m_TableName; }
            set
            {
                m_TableName = value;
                RaisePropertyChanged("TableName");
            }
        }




        #endregion

        #region 菜品输出相关


        /// <summary>
        /// As in PrnCDDItem, one instance carries one dish at a time because these are single
        /// strings.
        /// </summary>
        private string m_DishName = "";
        /// <summary>
        /// 当前菜品名称
        /// </summary>
        public virtual string DishName
        {
            get { return m_DishName; }
            set
            {
                m_DishName = value;
                RaisePropertyChanged("DishName");
            }
        }

        private string m_DishNums = "";
        /// <summary>
        /// 当前菜品数量
        /// </summary>
        public virtual string DishNums
        {
            get { return m_DishNums; }
            set
            {
                m_DishNums = value;
                RaisePropertyChanged("DishNums");
            }
        }

        private string m_DishUnit = "";
        /// <summary>
        /// 菜品单位
        /// </summary>
        public virtual string DishUnit
        {
            get { return m_DishUnit; }
            set
            {
                m_DishUnit = value;
                RaisePropertyChanged("DishUnit");
            }
        }




        private string m_DishPrice = "";
        /// <summary>
        /// 菜品单价
        /// </summary>
        public virtual string DishPrice
        {
            get { return m_DishPrice; }
            set
            {
                m_DishPrice = value;
                RaisePropertyChanged("DishPrice");
            }
        }

        /// <summary>
        /// Amount takes the place of PrnCDDItem's DishAmount. Code filling both ticket types has to
        /// map DishAmount to Amount by hand, since the names differ.
        /// </summary>
        private string m_Amount = "";
        /// <summary>
        /// 消费总金额
        /// </summary>
        public virtual string Amount
        {
            get { return m_Amount; }
            set
            {
                m_Amount = value;
                RaisePropertyChanged("Amount");
            }
        }

        private string m_DishMemo = "";
        /// <summary>
        /// 菜品备注
        /// </summary>
        public virtual string DishMemo
        {
            get { return m_DishMemo; }
            set
            {
                m_DishMemo = value;
                RaisePropertyChanged("DishMemo");
            }
        }



        /// <summary>
        /// This bill number is a separate field from PrnCDDItem.BillNo. Matching the two is up to
        /// the code that fills them.
        /// </summary>
        private string m_BillNo = "";
        /// <summary>
        /// 单据编号
        /// </summary>
        public virtual string BillNo
        {
            get { return m_BillNo; }
            set
            {
                m_BillNo = value;
                RaisePropertyChanged("BillNo");
            }
        }
        /// <summary>
        /// BillLabelMemo and DishMemo are separate fields. Setting one leaves the other untouched.
        /// </summary>
        private string m_BillLabelMemo = "";
        /// <summary>
        /// 标签备注
        /// </summary>
        public virtual string BillLabelMemo
        {
            get { return m_BillLabelMemo; }
            set
            {
                m_BillLabelMemo = value;
                RaisePropertyChanged("BillLabelMemo");
            }
        }


        private string m_KaiTaiSJ = "";
        /// <summary>
        /// 开台时间
        /// </summary>
        public virtual string KaiTaiSJ
        {
            get { return m_KaiTaiSJ; }
            set
            {
                m_KaiTaiSJ = value;
                RaisePropertyChanged("KaiTaiSJ");
            }
        }


        /// <summary>
        /// The six H slots repeat PrnCDDItem's names and "" defaults exactly.
        /// </summary>
        private string m_UserDefineH1 = "";
        /// <summary>
        /// 自定义输出项H1
        /// </summary>
        public virtual string UserDefineH1
        {
            get { return m_UserDefineH1; }
            set
            {
                m_UserDefineH1 = value;
                RaisePropertyChanged("UserDefineH1");
            }
        }

        private string m_UserDefineH2 = "";
        /// <summary>
        /// 自定义输出项H2
        /// </summary>
        public virtual string UserDefineH2
        {
            get { return m_UserDefineH2; }
            set
            {
                m_UserDefineH2 = value;
                RaisePropertyChanged("UserDefineH2");
            }
        }

        private string m_UserDefineH3 = "";
        /// <summary>
        /// 自定义输出项H3
        /// </summary>
        public virtual string UserDefineH3
        {
            get { return m_UserDefineH3; }
            set
            {
                m_UserDefineH3 = value;
                RaisePropertyChanged("UserDefineH3");
            }
        }

        private string m_UserDefineH4 = "";
        /// <summary>
        /// 自定义输出项H4
        /// </summary>
        public virtual string UserDefineH4
        {
            get { return m_UserDefineH4; }
            set
            {
                m_UserDefineH4 = value;
                RaisePropertyChanged("UserDefineH4");
            }
        }

        private string m_UserDefineH5 = "";
        /// <summary>
        /// 自定义输出项H5
        /// </summary>
        public virtual string UserDefineH5
        {
            get { return m_UserDefineH5; }
            set
            {
                m_UserDefineH5 = value;
                RaisePropertyChanged("UserDefineH5");
            }
        }

        private string m_UserDefineH6 = "";
        /// <summary>
        /// 自定义输出项H6
        /// </summary>
        public virtual string UserDefineH6
        {
            get { return m_UserDefineH6; }
            set
            {
                m_UserDefineH6 = value;
                RaisePropertyChanged("UserDefineH6");
            }
        }


        /// <summary>
        /// The serial number is text, so a value like "0012" keeps its leading zeros instead of
        /// becoming 12.
        /// </summary>
        private string m_TicketSerialNo = "";
        /// <summary>
        /// 流水号
        /// </summary>
        public virtual string TicketSerialNo
        {
            get { return m_TicketSerialNo; }
            set
            {
                m_TicketSerialNo = value;
                RaisePropertyChanged("TicketSerialNo");
            }
        }


        #endregion

        #endregion
    }

    /// <summary>
    /// One goods row: barcode, name, price, quantity, subtotal, unit, size, original price and
    /// discount, all strings defaulting to "". No field is computed from another, and this class
    /// has no ticket-level fields such as bill number or totals.
    /// </summary>
    [Serializable]
    public class PrnJZDItem : NotificationObject
    {

        #region "属性定义"
        /// <summary>
        /// The row number is text. Like WaiMaiSort, it compares as a string, so "10" precedes "2"
        /// unless parsed.
        /// </summary>
        private string m_XuHao = "";
        /// <summary>
        /// 序号
        /// </summary>
        public virtual string XuHao
        {
            get { return m_XuHao; }
            set
            {
                m_XuHao = value;
                RaisePropertyChanged("XuHao");
            }
        }

        /// <summary>
        /// Barcodes kept as text retain leading zeros and any length. No check-digit or format test
        /// is made.
        /// </summary>
        private string m_ProductBarCode = "";
        /// <summary>
        /// 货品条码
        /// </summary>
        public virtual string ProductBarCode
        {
            get { return m_ProductBarCode; }
            set
            {
                m_ProductBarCode = value;
                RaisePropertyChanged("ProductBarCode");
            }
        }

        private string m_ProductName = "";
        /// <summary>
        /// 货品名称
        /// </summary>
        public virtual string ProductName
        {
            get { return m_ProductName; }
            set
            {
                m_ProductName = value;
                RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// ProductPrice, ProductNums and ProductAmount are independent. With nums "3" and price
        /// "2.50", ProductAmount stays "" until "7.50" is assigned.
        /// </summary>
        private string m_ProductPrice = "";
        /// <summary>
        /// 单价
        /// </summary>
        public virtual string ProductPrice
        {
            get { return m_ProductPrice; }
            set
            {
                m_ProductPrice = value;
                RaisePropertyChanged("ProductPrice");
            }
        }

        private string m_ProductNums = "";
        /// <summary>
        /// 数量
        /// </summary>
        public virtual string ProductNums
        {
            get { return m_ProductNums; }
            set
            {
                m_ProductNums = value;
                RaisePropertyChanged("ProductNums");
            }
        }

        /// <summary>
        /// The subtotal is whatever text was assigned. It is not updated if price or quantity
        /// change afterwards.
        /// </summary>
        private string m_ProductAmount = "";
        /// <summary>
        /// 金额小计
        /// </summary>
        public virtual string ProductAmount
        {
            get { return m_ProductAmount; }
            set
            {
                m_ProductAmount = value;
                RaisePropertyChanged("ProductAmount");
            }
        }

        private string m_ProductUnit = "";
        /// <summary>
        /// 单位
        /// </summary>
        public virtual string ProductUnit
        {
            get { return m_ProductUnit; }
            set
            {
                m_ProductUnit = value;
                RaisePropertyChanged("ProductUnit");
            }
        }

        /// <summary>
        /// Size and unit are separate fields with "" defaults. Neither is filled from the other.
        /// </summary>
        private string m_ProductSize = "";
        /// <summary>
        /// 规格
        /// </summary>
        public virtual string ProductSize
        {
            get { return m_ProductSize; }
            set
            {
                m_ProductSize = value;
                RaisePropertyChanged("ProductSize");
            }
        }

        /// <summary>
        /// The original price is kept alongside ProductPrice. Nothing here checks that the
        /// discounted price matches the original after ProductDisCount is applied.
        /// </summary>
        private string m_ProductOrgPrice = "";
        /// <summary>
        /// 原价
        /// </summary>
        public virtual string ProductOrgPrice
        {
            get { return m_ProductOrgPrice; }
            set
            {
                m_ProductOrgPrice = value;
                RaisePropertyChanged("ProductOrgPrice");
            }
        }

        /// <summary>
        /// The discount is stored as given text, so its form is set by whoever fills it. No
        /// arithmetic uses it in this class.
        /// </summary>
        private string m_ProductDisCount = "";
        /// <summary>
        /// 折扣
        /// </summary>
        public virtual string ProductDisCount
        {
            get { return m_ProductDisCount; }
            set
            {
                m_ProductDisCount = value;
                RaisePropertyChanged("ProductDisCount");
            }
        }
        #endregion
    }

    /// <summary>
    /// 小票明细设定，附小票明细输出序列，由小票明细设定自动付初值
    /// </summary>
    public static class PrnItemDetailSet
    {

        //小票标题
        public static int TicketTitleSortNo = 1;
        /// <summary>
        /// Every setting in this static class is a public, non-readonly int. An assignment anywhere
        /// changes the value for every later reader in the process, and there is no locking around
        /// reads or writes. The header items from TicketTitle to TicketHeadNote3 have SortNo and
        /// Line but no Width field.
        /// </summary>
        public static int TicketTitleLine = 1;

        //门店名称
        public static int StoreNameSortNo = 2;
        public static int StoreNameLine = 1;

        //小票头部输出备注1
        public static int TicketHeadNote1SortNo = 3;
        public static int TicketHeadNote1Line = 1;

        //小票头部输出备注2
        public static int TicketHeadNote2SortNo = 4;
        public static int TicketHeadNote2Line = 1;

        //小票头部输出备注3
        public static int TicketHeadNote3SortNo = 5;
        public static int TicketHeadNote3Line = 1;

        //单据号
        public static int BillNoSortNo = 6;
        public static int BillNoLine = 0;
        public static int BillNoWidth = 18;

        //收银员
        public static int CashierNoSortNo = 7;
        public static int CashierNoLine = 0;
        public static int CashierNoWidth = 16;

        //收款机号
        public static int MachineNoSortNo = 8;
        public static int MachineNoLine = 0;
        public static int MachineNoWidth = 8;


        //    交易指示行 == EndLine
        public static int EndLineSortNo = 1;
        /// <summary>
        /// Sort numbers restart at 1 here, so values repeat between the first run of eight and this
        /// run of twenty-four. For example, StoreNameSortNo and TradeAssistantSortNo are both 2, so
        /// SortNo alone orders items only within one run. EndLine has no Width field.
        /// </summary>
        public static int EndLineLine = 1;

        //    促销员 == TradeAssistant
        public static int TradeAssistantSortNo = 2;
        public static int TradeAssistantLine = 0;
        public static int TradeAssistantWidth = 16;

        //    会员卡号 == VipCardNo
        public static int VipCardNoSortNo = 3;
        public static int VipCardNoLine = 1;
        public static int VipCardNoWidth = 32;

        //    会员姓名 == VipName
        public static int VipNameSortNo = 4;
        public static int VipNameLine = 1;
        public static int VipNameWidth = 32;

        //    会员电话 == VipTel
        public static int VipTelSortNo = 5;
        public static int VipTelLine = 1;
        public static int VipTelWidth = 32;

        //    会员地址 == VipAddress
        public static int VipAddressSortNo = 6;
        public static int VipAddressLine = 1;
        public static int VipAddressWidth = 32;

        //    会员卡余额 == VipCardYe
        public static int VipCardYeSortNo = 7;
        public static int VipCardYeLine = 1;
        public static int VipCardYeWidth = 32;

        //    会员本次积分 == VipBCJiFen
        public static int VipBCJiFenSortNo = 8;
        public static int VipBCJiFenLine = 1;
        public static int VipBCJiFenWidth = 32;

        //    会员累计积分 == VipLJJiFen
        public static int VipLJJiFenSortNo = 9;
        public static int VipLJJiFenLine = 1;
        public static int VipLJJiFenWidth = 32;

        //    会员累计消费金额 == VipSaleTotal
        public static int VipSaleTotalSortNo = 10;
        public static int VipSaleTotalLine = 1;
        public static int VipSaleTotalWidth = 32;

        //    会员线下绑定状态 == VipChange
        public static int VipChangeSortNo = 11;
        public static int VipChangeLine = 1;
        public static int VipChangeWidth = 32;

        //    会员线上绑定状态 == VipItemTimes
        public static int VipItemTimesSortNo = 12;
        public static int VipItemTimesLine = 1;
        public static int VipItemTimesWidth = 32;

        //    商品品种 == TotalNums
        public static int TotalNumsSortNo = 13;
        /// <summary>
        /// TotalNums and TotalPackageNums sit at 13 and 14. Changing one sort number without
        /// shifting its neighbours produces a duplicate within the run.
        /// </summary>
        public static int TotalNumsLine = 1;
        public static int TotalNumsWidth = 32;

        //    商品总件数 == TotalPackageNums
        public static int TotalPackageNumsSortNo = 14;
        public static int TotalPackageNumsLine = 1;
        public static int TotalPackageNumsWidth = 32;

        //    折扣后金额 最终应收款金额 == TotalAmount
        public static int TotalAmountSortNo = 15;
        /// <summary>
        /// TotalAmount, ProductOrgAmount and TotalYh are adjacent at 15, 16 and 17. Swapping two of
        /// them means exchanging both values to keep the run without duplicates.
        /// </summary>
        public static int TotalAmountLine = 1;
        public static int TotalAmountWidth = 32;

        //    原价金额 == ProductOrgAmount
        public static int ProductOrgAmountSortNo = 16;
        public static int ProductOrgAmountLine = 1;
        public static int ProductOrgAmountWidth = 32;

        //    折扣金额总计 == TotalYh
        public static int TotalYhSortNo = 17;
        public static int TotalYhLine = 1;
        public static int TotalYhWidth = 32;

        //    各种付款方式金额 == PayTypeInfo
        public static int PayTypeInfoSortNo = 18;
        public static int PayTypeInfoLine = 1;
        public static int PayTypeInfoWidth = 32;

        //    会员付款情况 == VipPayInfo
        public static int VipPayInfoSortNo = 19;
        public static int VipPayInfoLine = 1;
        public static int VipPayInfoWidth = 32;

        //    找零 == RetPay
        public static int RetPaySortNo = 20;
        public static int RetPayLine = 1;
        public static int RetPayWidth = 32;

        //    销售交易时间 == SettleTime
        public static int SettleTimeSortNo = 21;
        public static int SettleTimeLine = 1;
        public static int SettleTimeWidth = 32;

        //    小票尾部备注1 == TicketEndNote1
        public static int TicketEndNote1SortNo = 22;
        public static int TicketEndNote1Line = 1;
        public static int TicketEndNote1Width = 32;

        //    小票尾部备注2 == TicketEndNote2
        public static int TicketEndNote2SortNo = 23;
        public static int TicketEndNote2Line = 1;
        public static int TicketEndNote2Width = 32;

        // 小票尾部备注3 == TicketEndNote3
        public static int TicketEndNote3SortNo = 24;
        public static int TicketEndNote3Line = 1;
        /// <summary>
        /// TicketEndNote3 closes the run at 24, so an item added after it would take 25 to keep the
        /// sequence unbroken.
        /// </summary>
        public static int TicketEndNote3Width = 32;






    }


    /// <summary>
    /// One row of layout settings for a named report item. sRepName and sItemName pick the item,
    /// sItemValue holds its value, and the integers give placement, size and style. Most integers
    /// are Nullable&lt;int&gt; with non-null defaults, so a fresh row contains no nulls until one
    /// is assigned.
    /// </summary>
    [Serializable]
    public class PrnItemSet : NotificationObject
    {

        #region "属性定义"
        /// <summary>
        /// This key has no initializer, so a new row starts at 0. As a long, it is the only
        /// non-nullable numeric property in the class.
        /// </summary>
        private long m_iPrintItemSetID;
        /// <summary>
        /// 输出项目设定主键
        /// </summary>
        public virtual long iPrintItemSetID
        {
            get { return m_iPrintItemSetID; }
            set
            {
                m_iPrintItemSetID = value;
                RaisePropertyChanged("iPrintItemSetID");
            }
        }

        /// <summary>
        /// sStoreID and sTerminalNo default to "0" rather than "", matching the table-number
        /// defaults in the ticket classes.
        /// </summary>
        private string m_sStoreID = "0";
        /// <summary>
        /// 门店编码
        /// </summary>
        public virtual string sStoreID
        {
            get { return m_sStoreID; }
            set
            {
                m_sStoreID = value;
                RaisePropertyChanged("sStoreID");
            }
        }

        private string m_sTerminalNo = "0";
        /// <summary>
        /// 收款机号
        /// </summary>
        public virtual string sTerminalNo
        {
            get { return m_sTerminalNo; }
            set
            {
                m_sTerminalNo = value;
                RaisePropertyChanged("sTerminalNo");
            }
        }

        /// <summary>
        /// sRepName and sItemName both start as "", so a fresh row names no report or item until
        /// both are set.
        /// </summary>
        private string m_sRepName = "";
        /// <summary>
        /// 报表名 英文代码值对应
        /// </summary>
        public virtual string sRepName
        {
            get { return m_sRepName; }
            set
            {
                m_sRepName = value;
                RaisePropertyChanged("sRepName");
            }
        }

        private string m_sItemName = "";
        /// <summary>
        /// 报表项目名称 英文代码值对应
        /// </summary>
        public virtual string sItemName
        {
            get { return m_sItemName; }
            set
            {
                m_sItemName = value;
                RaisePropertyChanged("sItemName");
            }
        }

        /// <summary>
        /// The value is text even when iItemValueType marks it as a number or date. This class
        /// performs no conversion between the two.
        /// </summary>
        private string m_sItemValue = "";
        /// <summary>
        /// 项目值
        /// </summary>
        public virtual string sItemValue
        {
            get { return m_sItemValue; }
            set
            {
                m_sItemValue = value;
                RaisePropertyChanged("sItemValue");
            }
        }

        /// <summary>
        /// Defaults to 2 decimal places. The number is only stored; no rounding is applied here.
        /// </summary>
        private Nullable<int> m_iItemDigits = 2;
        /// <summary>
        /// 项目值为数字时，输出的小数位
        /// </summary>
        public virtual Nullable<int> iItemDigits
        {
            get { return m_iItemDigits; }
            set
            {
                m_iItemDigits = value;
                RaisePropertyChanged("iItemDigits");
            }
        }

        /// <summary>
        /// The default 0 is the automatic-conversion code in the listed values. A fresh row
        /// therefore makes no explicit number, date or string choice.
        /// </summary>
        private Nullable<int> m_iItemValueType = 0;
        /// <summary>
        /// 项目值的类型：0默认类型（由系统自动转换）1数字 2日期 3字符串，用于对输出方式进行控制转换。目前先只做金额输出时header处理。
        /// </summary>
        public virtual Nullable<int> iItemValueType
        {
            get { return m_iItemValueType; }
            set
            {
                m_iItemValueType = value;
                RaisePropertyChanged("iItemValueType");
            }
        }

        /// <summary>
        /// Defaults to 0. The flag is an int, and the setter accepts values other than 0 and 1.
        /// </summary>
        private Nullable<int> m_iItemNamePrnYN = 0;
        /// <summary>
        /// 是否输出项目名 =0 =1 只有报表项目名称为（TicketHeadRow1-10）打印机时才有效
        /// </summary>
        public virtual Nullable<int> iItemNamePrnYN
        {
            get { return m_iItemNamePrnYN; }
            set
            {
                m_iItemNamePrnYN = value;
                RaisePropertyChanged("iItemNamePrnYN");
            }
        }

        private string m_sItemOtherName = "";
        /// <summary>
        /// 项目中文名，可自定义中文名 如果输出名称为空，则取项目本名，如果自定义名称值为空, 取系统设定值，如果系统项目名也为空，则不输出项目名
        /// </summary>
        public virtual string sItemOtherName
        {
            get { return m_sItemOtherName; }
            set
            {
                m_sItemOtherName = value;
                RaisePropertyChanged("sItemOtherName");
            }
        }

        private string m_sUserDefStr = "";
        /// <summary>
        /// 此项作保留
        /// </summary>
        public virtual string sUserDefStr
        {
            get { return m_sUserDefStr; }
            set
            {
                m_sUserDefStr = value;
                RaisePropertyChanged("sUserDefStr");
            }
        }

        /// <summary>
        /// The default of 3 is the QR code type in the listed codes, not 1 for a plain ticket. A
        /// row built for ordinary text keeps 3 unless it is changed.
        /// </summary>
        private Nullable<int> m_iRepType = 3;
        /// <summary>
        /// 报表类型：1小票 2条形码 3二维码 4标签 5图片  6清单
        /// </summary>
        public virtual Nullable<int> iRepType
        {
            get { return m_iRepType; }
            set
            {
                m_iRepType = value;
                RaisePropertyChanged("iRepType");
            }
        }

        /// <summary>
        /// Defaults to 1, the local-print code in the listed values.
        /// </summary>
        private Nullable<int> m_iPrnType = 1;
        /// <summary>
        /// 输出类型：1本地打印 0 只报表显示
        /// </summary>
        public virtual Nullable<int> iPrnType
        {
            get { return m_iPrnType; }
            set
            {
                m_iPrnType = value;
                RaisePropertyChanged("iPrnType");
            }
        }

        /// <summary>
        /// The ticket width defaults to 30 and item widths to 8, and nothing here checks that items
        /// fit. For example, four items at width 8 total 32, which exceeds 30.
        /// </summary>
        private Nullable<int> m_iSumWidth = 30;
        /// <summary>
        /// 小票宽度
        /// </summary>
        public virtual Nullable<int> iSumWidth
        {
            get { return m_iSumWidth; }
            set
            {
                m_iSumWidth = value;
                RaisePropertyChanged("iSumWidth");
            }
        }

        /// <summary>
        /// Barcode and QR dimensions default to 40 wide and 30 high. Both are stored without range
        /// checks.
        /// </summary>
        private Nullable<int> m_iRepWidth = 40;
        /// <summary>
        /// 二维码或条形码宽度
        /// </summary>
        public virtual Nullable<int> iRepWidth
        {
            get { return m_iRepWidth; }
            set
            {
                m_iRepWidth = value;
                RaisePropertyChanged("iRepWidth");
            }
        }

        private Nullable<int> m_iRepHeight = 30;
        /// <summary>
        /// 二维码或条形码高度
        /// </summary>
        public virtual Nullable<int> iRepHeight
        {
            get { return m_iRepHeight; }
            set
            {
                m_iRepHeight = value;
                RaisePropertyChanged("iRepHeight");
            }
        }

        /// <summary>
        /// Every new row starts at sort number 1, so rows created without setting it share the same
        /// sequence value.
        /// </summary>
        private Nullable<int> m_iPrnSortNo = 1;
        /// <summary>
        /// 输出序列 从1开始
        /// </summary>
        public virtual Nullable<int> iPrnSortNo
        {
            get { return m_iPrnSortNo; }
            set
            {
                m_iPrnSortNo = value;
                RaisePropertyChanged("iPrnSortNo");
            }
        }

        /// <summary>
        /// Line and item counts both default to 1. Neither setter ties the two together.
        /// </summary>
        private Nullable<int> m_iPrnSumLines = 1;
        /// <summary>
        /// 该输出项占的行数
        /// </summary>
        public virtual Nullable<int> iPrnSumLines
        {
            get { return m_iPrnSumLines; }
            set
            {
                m_iPrnSumLines = value;
                RaisePropertyChanged("iPrnSumLines");
            }
        }

        private Nullable<int> m_iPrnSumItems = 1;
        /// <summary>
        /// 该输出项中的数据项个数
        /// </summary>
        public virtual Nullable<int> iPrnSumItems
        {
            get { return m_iPrnSumItems; }
            set
            {
                m_iPrnSumItems = value;
                RaisePropertyChanged("iPrnSumItems");
            }
        }

        /// <summary>
        /// A new row starts at the explicit row 1, not the -1 value the comment reserves for
        /// automatic placement.
        /// </summary>
        private Nullable<int> m_iPrnItemRow = 1;
        /// <summary>
        /// 输出项目所在行（-1 自动顺序确定）
        /// </summary>
        public virtual Nullable<int> iPrnItemRow
        {
            get { return m_iPrnItemRow; }
            set
            {
                m_iPrnItemRow = value;
                RaisePropertyChanged("iPrnItemRow");
            }
        }

        private Nullable<int> m_iPrnItemCol = 1;
        /// <summary>
        /// 输出项目所在列  
        /// </summary>
        public virtual Nullable<int> iPrnItemCol
        {
            get { return m_iPrnItemCol; }
            set
            {
                m_iPrnItemCol = value;
                RaisePropertyChanged("iPrnItemCol");
            }
        }

        private Nullable<int> m_iLinePosY = 1;
        /// <summary>
        /// 该行开始Y坐标
        /// </summary>
        public virtual Nullable<int> iLinePosY
        {
            get { return m_iLinePosY; }
            set
            {
                m_iLinePosY = value;
                RaisePropertyChanged("iLinePosY");
            }
        }

        /// <summary>
        /// The default of 30 forces a height. To use the printer's own line height, -1 has to be
        /// assigned.
        /// </summary>
        private Nullable<int> m_iLineHeight = 30;
        /// <summary>
        /// 强制该行高度（为-1 表示使用系统默认行高度，值沿用打印机设定值）
        /// </summary>
        public virtual Nullable<int> iLineHeight
        {
            get { return m_iLineHeight; }
            set
            {
                m_iLineHeight = value;
                RaisePropertyChanged("iLineHeight");
            }
        }

        /// <summary>
        /// The font number defaults to 8 and is stored without checks against any list of fonts.
        /// </summary>
        private Nullable<int> m_iPrnFontNo = 8;
        /// <summary>
        /// 该行列字体号 
        /// </summary>
        public virtual Nullable<int> iPrnFontNo
        {
            get { return m_iPrnFontNo; }
            set
            {
                m_iPrnFontNo = value;
                RaisePropertyChanged("iPrnFontNo");
            }
        }

        private Nullable<int> m_iSolid = 0;
        /// <summary>
        /// 是否加粗 =1 加粗 =0 不加粗 （使用上适用于横向可变参数列、无列定义列）可以根据输出参数进行个性化输出定义
        /// </summary>
        public virtual Nullable<int> iSolid
        {
            get { return m_iSolid; }
            set
            {
                m_iSolid = value;
                RaisePropertyChanged("iSolid");
            }
        }

        /// <summary>
        /// The two multipliers start differently: height at 0 and width at 1. A fresh row therefore
        /// carries a non-zero width multiplier but a zero height multiplier.
        /// </summary>
        private Nullable<int> m_iHeigtTimes = 0;
        /// <summary>
        /// 高度倍数  当为非0时表示 参数个数
        /// </summary>
        public virtual Nullable<int> iHeigtTimes
        {
            get { return m_iHeigtTimes; }
            set
            {
                m_iHeigtTimes = value;
                RaisePropertyChanged("iHeigtTimes");
            }
        }

        private Nullable<int> m_iWidthTimes = 1;
        /// <summary>
        /// 宽度倍数 当为非0时表示 参数个数
        /// </summary>
        public virtual Nullable<int> iWidthTimes
        {
            get { return m_iWidthTimes; }
            set
            {
                m_iWidthTimes = value;
                RaisePropertyChanged("iWidthTimes");
            }
        }

        /// <summary>
        /// Defaults to 0, left alignment in the listed codes. The setter does not reject values
        /// outside 1, 0 and -1.
        /// </summary>
        private Nullable<int> m_iPrnAlign = 0;
        /// <summary>
        /// 输出数据区对齐方式 1 居中 0 左对齐 -1 右对齐
        /// </summary>
        public virtual Nullable<int> iPrnAlign
        {
            get { return m_iPrnAlign; }
            set
            {
                m_iPrnAlign = value;
                RaisePropertyChanged("iPrnAlign");
            }
        }

        /// <summary>
        /// The setter stores any value, so the stated minimum of 1 is not enforced in this class,
        /// and 0 or negative widths pass through.
        /// </summary>
        private Nullable<int> m_iItemWidth = 8;
        /// <summary>
        /// 区域宽度 最小为1 （可以通过增加打印同名报表项的同名项加宽要输出的小票宽度，通过错行程序得到所有项目输出 ）
        /// </summary>
        public virtual Nullable<int> iItemWidth
        {
            get { return m_iItemWidth; }
            set
            {
                m_iItemWidth = value;
                RaisePropertyChanged("iItemWidth");
            }
        }

        /// <summary>
        /// Defaults to 1, the "start a new line" choice in the listed values.
        /// </summary>
        private Nullable<int> m_iOverWidth = 1;
        /// <summary>
        /// 当所占宽度超过区域宽度时是否另起一行 1 是 0 否 如果为超长的则自动加行
        /// </summary>
        public virtual Nullable<int> iOverWidth
        {
            get { return m_iOverWidth; }
            set
            {
                m_iOverWidth = value;
                RaisePropertyChanged("iOverWidth");
            }
        }

        /// <summary>
        /// Every row starts with priority 1, so rows left at the default tie with each other.
        /// </summary>
        private Nullable<int> m_iAreaSort = 1;
        /// <summary>
        /// 该项截取时的优先顺序
        /// </summary>
        public virtual Nullable<int> iAreaSort
        {
            get { return m_iAreaSort; }
            set
            {
                m_iAreaSort = value;
                RaisePropertyChanged("iAreaSort");
            }
        }

        /// <summary>
        /// This is an int flag, not a bool. It defaults to 0, and any integer can be stored.
        /// </summary>
        private Nullable<int> m_iAutoWordrap = 0;
        /// <summary>
        /// 是否自动换行
        /// </summary>
        public virtual Nullable<int> iAutoWordrap
        {
            get { return m_iAutoWordrap; }
            set
            {
                m_iAutoWordrap = value;
                RaisePropertyChanged("iAutoWordrap");
            }
        }

        /// <summary>
        /// The receipt footer lays out only items at 0; 1 keeps an item off the footer (原价 and 优惠
        /// of a discounted sale).
        /// </summary>
        private Nullable<int> m_iPrnCurrentItem = 0;
        /// <summary>
        /// 0 尾部输出，1 不在尾部输出
        /// </summary>
        public virtual Nullable<int> iPrnCurrentItem
        {
            get { return m_iPrnCurrentItem; }
            set
            {
                // The setter does not restrict the value to the documented 0 and 1.
                m_iPrnCurrentItem = value;
                RaisePropertyChanged("iPrnCurrentItem");
            }
        }

        /// <summary>
        /// The free-text memo defaults to "". No other property reads it.
        /// </summary>
        private string m_sMemo = "";
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string sMemo
        {
            get { return m_sMemo; }
            set
            {
                m_sMemo = value;
                RaisePropertyChanged("sMemo");
            }
        }



        #endregion
    }


    #endregion
}
