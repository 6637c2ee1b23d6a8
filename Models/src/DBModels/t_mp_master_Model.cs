/*
 * Holds the header of a price-change bill for data binding, with its lines carried in DetailList.
 * Each property stores its field and raises its own name. singflag is the only field with a
 * derived text, singflagdesc, which its setter raises as well. Creator and signer are kept as id
 * and name pairs, signtime is nullable, and the md* integers are plain stored values that no
 * member here reads.
 */
using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// Bindable header of a price-change bill; its lines are held in DetailList. The md* integers
    /// are named after the price columns of t_mp_detail_Model, one each: inprice, sellprice,
    /// minsellprice, vip1 to 3, pf1 to 3 and psprice.
    /// </summary>
    [Serializable]
    public class t_mp_master_Model :NotificationObject
    {
        private long m_id;

        private int m_spid ;

        private int m_sid ;

        /// <summary>
        /// billid and billno are separate strings; nothing here derives one from the other.
        /// </summary>
        private string m_billid;

        private string m_billno;

        /// <summary>
        /// Creator id and name are stored separately, so changing one leaves the other as it was.
        /// The signer pair below works the same way.
        /// </summary>
        private string m_createid;

        private string m_createname;

        private string m_signid;

        private string m_signname;

      

        /// <summary>
        /// mdstore is a string, while every other md* field is an int.
        /// </summary>
        private string m_mdstore;

        /// <summary>
        /// The md* ints are stored and raised only, and no range is enforced on them.
        /// </summary>
        private int m_mdinprice ;

        private int m_mdsellprice;

        private int m_mdminsellprice ;

        private int m_mdvip1 ;

        private int m_mdvip2 ;

        private int m_mdvip3 ;

        private int m_mdpf1 ;

        private int m_mdpf2 ;

        private int m_mdpf3 ;

        private int m_mdpsprice ;

        /// <summary>
        /// memo starts as an empty string, while the other strings in this class start as null.
        /// </summary>
        private string m_memo ="";

        /// <summary>
        /// Only 1 reads as audited in singflagdesc. Nothing here links it to signtime, signid or
        /// signname, which are set on their own.
        /// </summary>
        private int m_singflag ;

        private string m_singflagdesc;

        /// <summary>
        /// status is independent of singflag, and no text in this class maps its codes.
        /// </summary>
        private int m_status ;

        /// <summary>
        /// signtime is nullable and stays null until set. createtime and updatetime use
        /// DateTime.MinValue for unset instead.
        /// </summary>
        private DateTime? m_signtime = null;

        private DateTime m_createtime = DateTime.MinValue;

        /// <summary>
        /// No setter here touches updatetime, so it changes only when assigned directly.
        /// </summary>
        private DateTime m_updatetime = DateTime.MinValue;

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

        public string billid
        {
            get
            {
                return this.m_billid;
            }
            set
            {
                this.m_billid = value;
                this.RaisePropertyChanged("billid");
            }
        }

        public string billno
        {
            get
            {
                return this.m_billno;
            }
            set
            {
                this.m_billno = value;
                this.RaisePropertyChanged("billno");
            }
        }

        public string createid
        {
            get
            {
                return this.m_createid;
            }
            set
            {
                this.m_createid = value;
                this.RaisePropertyChanged("createid");
            }
        }

        public string createname
        {
            get
            {
                return this.m_createname;
            }
            set
            {
                this.m_createname = value;
                this.RaisePropertyChanged("createname");
            }
        }

        public string signid
        {
            get
            {
                return this.m_signid;
            }
            set
            {
                this.m_signid = value;
                this.RaisePropertyChanged("signid");
            }
        }

        public string signname
        {
            get
            {
                return this.m_signname;
            }
            set
            {
                this.m_signname = value;
                this.RaisePropertyChanged("signname");
            }
        }

        public string mdstore
        {
            get
            {
                return this.m_mdstore;
            }
            set
            {
                this.m_mdstore = value;
                this.RaisePropertyChanged("mdstore");
            }
        }

        public int mdinprice
        {
            get
            {
                return this.m_mdinprice;
            }
            set
            {
                this.m_mdinprice = value;
                this.RaisePropertyChanged("mdinprice");
            }
        }

        public int mdsellprice
        {
            get
            {
                return this.m_mdsellprice;
            }
            set
            {
                this.m_mdsellprice = value;
                this.RaisePropertyChanged("mdsellprice");
            }
        }

        public int mdminsellprice
        {
            get
            {
                return this.m_mdminsellprice;
            }
            set
            {
                this.m_mdminsellprice = value;
                this.RaisePropertyChanged("mdminsellprice");
            }
        }

        public int mdvip1
        {
            get
            {
                return this.m_mdvip1;
            }
            set
            {
                this.m_mdvip1 = value;
                this.RaisePropertyChanged("mdvip1");
            }
        }

        public int mdvip2
        {
            get
            {
                return this.m_mdvip2;
            }
            set
            {
                this.m_mdvip2 = value;
                this.RaisePropertyChanged("mdvip2");
            }
        }

        public int mdvip3
        {
            get
            {
                return this.m_mdvip3;
            }
            set
            {
                this.m_mdvip3 = value;
                this.RaisePropertyChanged("mdvip3");
            }
        }

        public int mdpf1
        {
            get
            {
                return this.m_mdpf1;
            }
            set
            {
                this.m_mdpf1 = value;
                this.RaisePropertyChanged("mdpf1");
            }
        }

        public int mdpf2
        {
            get
            {
                return this.m_mdpf2;
            }
            set
            {
                this.m_mdpf2 = value;
                this.RaisePropertyChanged("mdpf2");
            }
        }

        public int mdpf3
        {
            get
            {
                return this.m_mdpf3;
            }
            set
            {
                this.m_mdpf3 = value;
                this.RaisePropertyChanged("mdpf3");
            }
        }

        public int mdpsprice
        {
            get
            {
                return this.m_mdpsprice;
            }
            set
            {
                this.m_mdpsprice = value;
                this.RaisePropertyChanged("mdpsprice");
            }
        }

        public string memo
        {
            get
            {
                return this.m_memo;
            }
            set
            {
                this.m_memo = value;
                this.RaisePropertyChanged("memo");
            }
        }

        public int singflag
        {
            get
            {
                return this.m_singflag;
            }
            set
            {
                // The field is stored before both names are raised, so a handler reading
                // singflagdesc already sees the new text.
                this.m_singflag = value;
                this.RaisePropertyChanged("singflag");
                // singflagdesc derives from singflag, so this setter raises it too.
                this.RaisePropertyChanged("singflagdesc");
            }
        }

        /// <summary>
        /// Example: singflag 1 gives 已审核, while 0, 2 or -1 give 未审核.
        /// </summary>
        public string singflagdesc
        {
            get
            {
                // Only 1 gives the audited text; 0 and every other value give the unaudited text.
                switch (this.m_singflag)
                {
                    case 1:
                        {
                            return "已审核";
                        }
                    default:
                        {
                            return "未审核";
                        }
                }
            }
            // The value stored here is never returned by get, which always derives from singflag;
            // setting it only raises the notification.
            set
            {
                this.m_singflagdesc = value;
                this.RaisePropertyChanged("singflagdesc");
            }
        }

        public int status
        {
            get
            {
                return this.m_status;
            }
            set
            {
                this.m_status = value;
                this.RaisePropertyChanged("status");
            }
        }

        /// <summary>
        /// Setting signtime raises only its own name; singflagdesc keeps following singflag alone.
        /// </summary>
        public DateTime? signtime
        {
            get
            {
                return this.m_signtime;
            }
            set
            {
                this.m_signtime = value;
                this.RaisePropertyChanged("signtime");
            }
        }

        public DateTime createtime
        {
            get
            {
                return this.m_createtime;
            }
            set
            {
                this.m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }

        public DateTime updatetime
        {
            get
            {
                return this.m_updatetime;
            }
            set
            {
                this.m_updatetime = value;
                this.RaisePropertyChanged("updatetime");
            }
        }

        /// <summary>
        /// Null until assigned. Only replacing the whole list notifies bound screens; adding or
        /// removing items on a List&lt;T&gt; raises nothing.
        /// </summary>
        private List<t_mp_detail_Model> m_DetailList;
        /// <summary>
        /// The getter hands out the stored list itself, not a copy, so items changed through it
        /// change this header's lines.
        /// </summary>
        public List<t_mp_detail_Model> DetailList
        {
            get
            {
                return this.m_DetailList;
            }
            set
            {
                // Null is accepted here, and readers then get null back from the getter.
                this.m_DetailList = value;
                this.RaisePropertyChanged("DetailList");
            }
        }

    }
}
