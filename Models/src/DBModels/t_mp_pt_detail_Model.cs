/*
 * Holds one promotion line for data binding. It carries product fields, prices, the dcprice and
 * discount pair, the decimals beginnum, addmoney, presentnum and limitnum, and the presentsp*
 * fields. No property is derived and every setter raises only its own name, so nothing here
 * relates one value to another. Defaults differ from the other models: most strings start empty
 * and stopflag starts at 1.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// Bindable promotion line. Its string fields, except mbillid, start as empty strings, so reads
    /// before assignment give "" rather than null. The setters still accept null.
    /// </summary>
    [Serializable]
    public class t_mp_pt_detail_Model : NotificationObject
    {
        /// <summary>
        /// id is an int here, while the other models in this namespace use long.
        /// </summary>
        private int m_id;

        /// <summary>
        /// mbillid is the one string left null by default.
        /// </summary>
        private string m_mbillid;

        private string m_productid = "";

        private string m_productcode = "";

        private string m_productname = "";

        private decimal m_inprice ;

        private decimal m_sellprice ;

        /// <summary>
        /// dcprice and discount are stored independently; nothing here derives either from the
        /// other or from sellprice.
        /// </summary>
        private decimal m_dcprice ;

        private decimal m_discount ;

        /// <summary>
        /// Quantities and amounts are decimal, so fractional counts such as 0.5 can be represented.
        /// </summary>
        private decimal m_beginnum ;

        private decimal m_addmoney ;

        private decimal m_presentnum ;

        /// <summary>
        /// No check relates limitnum to beginnum or presentnum, and negative values are stored as
        /// given.
        /// </summary>
        private decimal m_limitnum ;

        /// <summary>
        /// The presentsp* texts default to empty strings and presentspprice defaults to 0, so an
        /// unfilled line reads as blanks and 0 rather than null.
        /// </summary>
        private string m_presentspid = "";

        private string m_presentspcode = "";

        private string m_presentspname = "";

        /// <summary>
        /// presentspprice is a decimal and, like the other prices, accepts any value, including
        /// negatives.
        /// </summary>
        private decimal m_presentspprice ;

        /// <summary>
        /// Stored as given; nothing in this class orders lines by it.
        /// </summary>
        private int m_isort ;

        /// <summary>
        /// A new line starts with stopflag 1, not 0, and keeps that value until it is assigned.
        /// </summary>
        private int m_stopflag = 1;

        public int id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                // As in every setter here, the field is stored before the name is raised, so
                // handlers read the new value.
                this.m_id = value;
                this.RaisePropertyChanged("id");
            }
        }

        public string mbillid
        {
            get
            {
                return this.m_mbillid;
            }
            set
            {
                this.m_mbillid = value;
                this.RaisePropertyChanged("mbillid");
            }
        }

        public string productid
        {
            get
            {
                return this.m_productid;
            }
            // Assigning null replaces the empty default, so productid can be null after any write.
            set
            {
                this.m_productid = value;
                this.RaisePropertyChanged("productid");
            }
        }

        public string productcode
        {
            get
            {
                return this.m_productcode;
            }
            set
            {
                this.m_productcode = value;
                this.RaisePropertyChanged("productcode");
            }
        }

        public string productname
        {
            get
            {
                return this.m_productname;
            }
            set
            {
                this.m_productname = value;
                this.RaisePropertyChanged("productname");
            }
        }

        public decimal inprice
        {
            get
            {
                return this.m_inprice;
            }
            set
            {
                this.m_inprice = value;
                this.RaisePropertyChanged("inprice");
            }
        }

        public decimal sellprice
        {
            get
            {
                return this.m_sellprice;
            }
            set
            {
                this.m_sellprice = value;
                this.RaisePropertyChanged("sellprice");
            }
        }

        public decimal dcprice
        {
            get
            {
                return this.m_dcprice;
            }
            set
            {
                this.m_dcprice = value;
                this.RaisePropertyChanged("dcprice");
            }
        }

        public decimal discount
        {
            get
            {
                return this.m_discount;
            }
            set
            {
                this.m_discount = value;
                this.RaisePropertyChanged("discount");
            }
        }

        public decimal beginnum
        {
            get
            {
                return this.m_beginnum;
            }
            set
            {
                this.m_beginnum = value;
                this.RaisePropertyChanged("beginnum");
            }
        }

        public decimal addmoney
        {
            get
            {
                return this.m_addmoney;
            }
            set
            {
                this.m_addmoney = value;
                this.RaisePropertyChanged("addmoney");
            }
        }

        public decimal presentnum
        {
            get
            {
                return this.m_presentnum;
            }
            set
            {
                this.m_presentnum = value;
                this.RaisePropertyChanged("presentnum");
            }
        }

        public decimal limitnum
        {
            get
            {
                return this.m_limitnum;
            }
            set
            {
                this.m_limitnum = value;
                this.RaisePropertyChanged("limitnum");
            }
        }

        public string presentspid
        {
            get
            {
                return this.m_presentspid;
            }
            set
            {
                this.m_presentspid = value;
                this.RaisePropertyChanged("presentspid");
            }
        }

        public string presentspcode
        {
            get
            {
                return this.m_presentspcode;
            }
            set
            {
                this.m_presentspcode = value;
                this.RaisePropertyChanged("presentspcode");
            }
        }

        public string presentspname
        {
            get
            {
                return this.m_presentspname;
            }
            set
            {
                this.m_presentspname = value;
                this.RaisePropertyChanged("presentspname");
            }
        }

        public decimal presentspprice
        {
            get
            {
                return this.m_presentspprice;
            }
            set
            {
                this.m_presentspprice = value;
                this.RaisePropertyChanged("presentspprice");
            }
        }

        public int isort
        {
            get
            {
                return this.m_isort;
            }
            set
            {
                this.m_isort = value;
                this.RaisePropertyChanged("isort");
            }
        }

        public int stopflag
        {
            get
            {
                return this.m_stopflag;
            }
            set
            {
                // Any int is accepted; only the starting value of 1 is fixed by this class.
                this.m_stopflag = value;
                this.RaisePropertyChanged("stopflag");
            }
        }
    }
}
