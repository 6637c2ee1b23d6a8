/*
 * Holds one line of a price-change bill for data binding: product identity and descriptive fields,
 * then each price as a current value followed by its proposed new* value. Every property stores
 * its field and raises its own name. Only the inprice and sellprice setters also raise grossrate,
 * the one derived value, which recomputes the margin from those two fields on each read. The new*
 * prices are stored and raised but feed nothing here, and IsSelected holds selection state beside
 * the data.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// Bindable line of a price-change bill. Each price appears twice, as the current value and a
    /// new* counterpart. Only the current sellprice and inprice feed grossrate.
    /// </summary>
    [Serializable]
    public class t_mp_detail_Model :NotificationObject
    {
        private long m_id;

        private int m_spid ;

        private int m_sid ;

        private string m_mbillid;

        private string m_productid;

        /// <summary>
        /// Current cost price; together with m_sellprice it is the only input to grossrate.
        /// </summary>
        private decimal m_inprice;

        /// <summary>
        /// Proposed cost price; it is stored and raised only, and nothing in this class reads it.
        /// </summary>
        private decimal m_newinprice;

        private decimal m_sellprice ;

        /// <summary>
        /// Proposed selling price; grossrate keeps using m_sellprice until sellprice itself is
        /// assigned.
        /// </summary>
        private decimal m_newsellprice ;

        /// <summary>
        /// The minimum, vip, pf and ps prices below, current and new, are stored and raised only;
        /// none of them affects grossrate.
        /// </summary>
        private decimal m_minsellprice ;

        private decimal m_newminsellprice ;

        private decimal m_vipprice1 ;

        private decimal m_newvipprice1 ;

        private decimal m_vipprice2 ;

        private decimal m_newvipprice2 ;

        private decimal m_vipprice3 ;

        private decimal m_newvipprice3 ;

        private decimal m_pfprice1 ;

        private decimal m_newpfprice1 ;

        private decimal m_pfprice2 ;

        private decimal m_newpfprice2 ;

        private decimal m_pfprice3 ;

        private decimal m_newpfprice3 ;

        private decimal m_psprice ;

        private decimal m_newpsprice ;

        /// <summary>
        /// Stored as given; nothing in this class orders lines by it.
        /// </summary>
        private int m_isort ;

        /// <summary>
        /// Descriptive product fields with no derived texts; their setters raise only their own
        /// names.
        /// </summary>
        private string m_productcode;

        private string m_productname;

        private string m_productunit;

        private string m_productsize;

        public long id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
                this.RaisePropertyChanged("id");
            }
        }

        public int spid
        {
            get
            {
                return this.m_spid;
            }
            set
            {
                this.m_spid = value;
                this.RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get
            {
                return this.m_sid;
            }
            set
            {
                this.m_sid = value;
                this.RaisePropertyChanged("sid");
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
            set
            {
                this.m_productid = value;
                this.RaisePropertyChanged("productid");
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
                // The field is stored before grossrate is raised, so a handler reading grossrate
                // gets the rate for the new cost.
                this.RaisePropertyChanged("inprice");
                // grossrate is computed from inprice and sellprice, so both setters raise it. The
                // new* setters do not, because grossrate does not read the new prices.
                this.RaisePropertyChanged("grossrate");
            }
        }

        public decimal newinprice
        {
            get
            {
                return this.m_newinprice;
            }
            set
            {
                this.m_newinprice = value;
                this.RaisePropertyChanged("newinprice");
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
                this.RaisePropertyChanged("grossrate");
            }
        }

        /// <summary>
        /// Example: setting newsellprice to 15 while sellprice stays 12.50 leaves grossrate at the
        /// rate for 12.50.
        /// </summary>
        public decimal newsellprice
        {
            get
            {
                return this.m_newsellprice;
            }
            set
            {
                this.m_newsellprice = value;
                this.RaisePropertyChanged("newsellprice");
            }
        }

        public decimal minsellprice
        {
            get
            {
                return this.m_minsellprice;
            }
            set
            {
                // No check ties minsellprice to sellprice, so a minimum above the selling price is
                // stored as given.
                this.m_minsellprice = value;
                this.RaisePropertyChanged("minsellprice");
            }
        }

        public decimal newminsellprice
        {
            get
            {
                return this.m_newminsellprice;
            }
            set
            {
                this.m_newminsellprice = value;
                this.RaisePropertyChanged("newminsellprice");
            }
        }

        public decimal vipprice1
        {
            get
            {
                return this.m_vipprice1;
            }
            set
            {
                this.m_vipprice1 = value;
                this.RaisePropertyChanged("vipprice1");
            }
        }

        public decimal newvipprice1
        {
            get
            {
                return this.m_newvipprice1;
            }
            set
            {
                this.m_newvipprice1 = value;
                this.RaisePropertyChanged("newvipprice1");
            }
        }

        public decimal vipprice2
        {
            get
            {
                return this.m_vipprice2;
            }
            set
            {
                this.m_vipprice2 = value;
                this.RaisePropertyChanged("vipprice2");
            }
        }

        public decimal newvipprice2
        {
            get
            {
                return this.m_newvipprice2;
            }
            set
            {
                this.m_newvipprice2 = value;
                this.RaisePropertyChanged("newvipprice2");
            }
        }

        public decimal vipprice3
        {
            get
            {
                return this.m_vipprice3;
            }
            set
            {
                this.m_vipprice3 = value;
                this.RaisePropertyChanged("vipprice3");
            }
        }

        public decimal newvipprice3
        {
            get
            {
                return this.m_newvipprice3;
            }
            set
            {
                this.m_newvipprice3 = value;
                this.RaisePropertyChanged("newvipprice3");
            }
        }

        public decimal pfprice1
        {
            get
            {
                return this.m_pfprice1;
            }
            set
            {
                this.m_pfprice1 = value;
                this.RaisePropertyChanged("pfprice1");
            }
        }

        public decimal newpfprice1
        {
            get
            {
                return this.m_newpfprice1;
            }
            set
            {
                this.m_newpfprice1 = value;
                this.RaisePropertyChanged("newpfprice1");
            }
        }

        public decimal pfprice2
        {
            get
            {
                return this.m_pfprice2;
            }
            set
            {
                this.m_pfprice2 = value;
                this.RaisePropertyChanged("pfprice2");
            }
        }

        public decimal newpfprice2
        {
            get
            {
                return this.m_newpfprice2;
            }
            set
            {
                this.m_newpfprice2 = value;
                this.RaisePropertyChanged("newpfprice2");
            }
        }

        public decimal pfprice3
        {
            get
            {
                return this.m_pfprice3;
            }
            set
            {
                this.m_pfprice3 = value;
                this.RaisePropertyChanged("pfprice3");
            }
        }

        public decimal newpfprice3
        {
            get
            {
                return this.m_newpfprice3;
            }
            set
            {
                this.m_newpfprice3 = value;
                this.RaisePropertyChanged("newpfprice3");
            }
        }

        public decimal psprice
        {
            get
            {
                return this.m_psprice;
            }
            set
            {
                this.m_psprice = value;
                this.RaisePropertyChanged("psprice");
            }
        }

        public decimal newpsprice
        {
            get
            {
                return this.m_newpsprice;
            }
            set
            {
                this.m_newpsprice = value;
                this.RaisePropertyChanged("newpsprice");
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

        public string productunit
        {
            get
            {
                return this.m_productunit;
            }
            set
            {
                this.m_productunit = value;
                this.RaisePropertyChanged("productunit");
            }
        }

        public string productsize
        {
            get
            {
                return this.m_productsize;
            }
            set
            {
                this.m_productsize = value;
                this.RaisePropertyChanged("productsize");
            }
        }

        /// <summary>
        /// Selection state placed after the data properties; no other member reads it.
        /// </summary>
        private bool m_IsSelected;
        public virtual bool IsSelected
        {
            get
            {
                return this.m_IsSelected;
            }
            set
            {
                this.m_IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        private decimal m_grossrate;

        /// <summary>
        /// Every get recomputes from the current prices, so an assigned value does not change what
        /// get returns; the setter only raises the notification.
        /// </summary>
        public decimal grossrate
        {
            get
            {
                // A zero sellprice would throw DivideByZeroException in decimal division. A zero
                // inprice also returns 0, rather than 100.
                if (this.m_sellprice == 0 || this.m_inprice == 0)
                {
                    return 0;
                }
                // This is the margin as a percent of the selling price, rounded to two places with
                // Math.Round's default round-half-to-even rule. Examples: sell 12.50 and cost 10
                // gives 20.00; sell 3 and cost 2 gives 33.33; sell 8 and cost 10 gives -25.00.
                return Math.Round(((m_sellprice - m_inprice) / m_sellprice * 100), 2);
            }
            set
            {
                this.m_grossrate = value;
                this.RaisePropertyChanged("grossrate");
            }
        }
    }
}
