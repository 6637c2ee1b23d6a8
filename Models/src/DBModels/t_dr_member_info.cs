/*
 * Holds one member's basic record as bindable properties. Each setter writes its backing field
 * first and then passes the property's own name to the inherited RaisePropertyChanged, so anything
 * that reads the property in response already sees the new value. No setter compares with the old
 * value, so assigning the same value again still makes the call. No setter validates, trims or
 * converts its input.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 会员数据字典：基础信息
    /// </summary>
    [Serializable]
    public class t_dr_member_info : NotificationObject
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        private int m_id;
        /// <summary>
        /// Starts at 0 and stays there until a caller assigns it; nothing in this class generates
        /// or checks the number.
        /// </summary>
        public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }

        /// <summary>
        /// The string properties in this class have no initializer, so code, name, mobile and the
        /// others read as null until they are assigned.
        /// </summary>
        private string m_code;
        public string code
        {
            get { return m_code; }
            set { m_code = value;RaisePropertyChanged("code"); }

        }

        private string m_name;
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }

        /// <summary>
        /// new DateTime() equals DateTime.MinValue (0001-01-01 00:00:00), so an unassigned birthday
        /// reads as that date rather than as absent; the type cannot hold null.
        /// </summary>
        private DateTime m_birthday = new DateTime();
        public DateTime birthday
        {
            get { return m_birthday; }
            set { m_birthday = value; RaisePropertyChanged("birthday"); }
        }

        /// <summary>
        /// 会员等级
        /// </summary>
        private int m_level;
        public int level
        {
            get { return m_level; }
            set { m_level = value;RaisePropertyChanged("level"); }
        }

        private int m_paycount;
        public int paycount
        {
            get { return m_paycount; }
            set { m_paycount = value; RaisePropertyChanged("paycount"); }
        }

        /// <summary>
        /// 性别 0女 1男
        /// </summary>
        private string m_sex;
        /// <summary>
        /// The value is a string, so the codes in the summary are held as text such as "1", not as
        /// numbers, and any other text is accepted unchanged.
        /// </summary>
        public string sex
        {
            get { return m_sex; }
            set { m_sex = value; RaisePropertyChanged("sex"); }
        }

        private string m_mobile;
        public string mobile
        {
            get { return m_mobile; }
            set { m_mobile = value; RaisePropertyChanged("mobile"); }
        }

        /// <summary>
        /// levelName is stored separately from level; setting level to 2 does not update levelName,
        /// and setting levelName does not change level.
        /// </summary>
        private string m_levelName;
        public string levelName
        {
            get { return m_levelName; }
            set { m_levelName = value; RaisePropertyChanged("levelName"); }
        }

        private string m_storename;
        public string storename
        {
            get { return m_storename; }
            set { m_storename = value; RaisePropertyChanged("storename"); }
        }

        private string m_bak;
        public string bak
        {
            get { return m_bak; }
            set { m_bak = value; RaisePropertyChanged("bak"); }
        }

        /// <summary>
        /// totalpoint and useablepoint are separate stored decimals, both 0 on a new instance;
        /// neither setter touches the other, and nothing relates either one to paymoney or
        /// nowmoney.
        /// </summary>
        private decimal m_totalpoint;
        public decimal totalpoint
        {
            get { return m_totalpoint; }
            set { m_totalpoint = value; RaisePropertyChanged("totalpoint"); }
        }

        private decimal m_useablepoint;
        /// <summary>
        /// 系统当前积分
        /// </summary>
        public decimal useablepoint
        {
            get { return m_useablepoint; }
            set { m_useablepoint = value; RaisePropertyChanged("useablepoint"); }
        }

        private decimal m_nowmoney;
        public decimal nowmoney
        {
            get { return m_nowmoney; }
            set { m_nowmoney = value; RaisePropertyChanged("nowmoney"); }
        }

        private decimal m_paymoney;
        public decimal paymoney
        {
            get { return m_paymoney; }
            set { m_paymoney = value; RaisePropertyChanged("paymoney"); }
        }
    }
}
