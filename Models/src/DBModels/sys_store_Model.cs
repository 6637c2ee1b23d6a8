using System;

namespace Models.DBModels
{
    /// <summary>
    /// sys_store: the shop this terminal belongs to, with its settings and the face-pay and terminal keys.
    /// </summary>
    [Serializable]
    public class sys_store_Model : NotificationObject
    {
        private int m_id = 0;
        public virtual int id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }
        private int m_spid = 0;
        public virtual int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }
        private string m_code = "";
        public virtual string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                RaisePropertyChanged("code");
            }
        }
        private string m_name = "";
        public virtual string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        private string m_account = "";
        public virtual string account
        {
            get { return m_account; }
            set
            {
                m_account = value;
                RaisePropertyChanged("account");
            }
        }
        private string m_operid = "";
        public virtual string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername = "";
        public virtual string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
            }
        }
        private int m_distprice = 0;
        public virtual int distprice
        {
            get { return m_distprice; }
            set
            {
                m_distprice = value;
                RaisePropertyChanged("distprice");
            }
        }
        private decimal m_distpricerate = 0;
        public virtual decimal distpricerate
        {
            get { return m_distpricerate; }
            set
            {
                m_distpricerate = value;
                RaisePropertyChanged("distpricerate");
            }
        }
        private int m_addproductflag = 0;
        public virtual int addproductflag
        {
            get { return m_addproductflag; }
            set
            {
                m_addproductflag = value;
                RaisePropertyChanged("addproductflag");
            }
        }
        private int m_miniverflag = 0;
        public virtual int miniverflag
        {
            get { return m_miniverflag; }
            set
            {
                m_miniverflag = value;
                RaisePropertyChanged("miniverflag");
            }
        }
        private int m_storestockflag = 0;
        public virtual int storestockflag
        {
            get { return m_storestockflag; }
            set
            {
                m_storestockflag = value;
                RaisePropertyChanged("storestockflag");
            }
        }
        private int m_supflag = 0;
        public virtual int supflag
        {
            get { return m_supflag; }
            set
            {
                m_supflag = value;
                RaisePropertyChanged("supflag");
            }
        }
        private int m_batchflag = 0;
        public virtual int batchflag
        {
            get { return m_batchflag; }
            set
            {
                m_batchflag = value;
                RaisePropertyChanged("batchflag");
            }
        }
        private int m_colorsizeflag;
        public virtual int colorsizeflag
        {
            get { return m_colorsizeflag; }
            set
            {
                m_colorsizeflag = value;
                RaisePropertyChanged("colorsizeflag");
            }
        }
        private int m_custflag = 0;
        public virtual int custflag
        {
            get { return m_custflag; }
            set
            {
                m_custflag = value;
                RaisePropertyChanged("custflag");
            }
        }
        private int m_vipflag = 0;
        public virtual int vipflag
        {
            get { return m_vipflag; }
            set
            {
                m_vipflag = value;
                RaisePropertyChanged("vipflag");
            }
        }
        private int m_batchqty = 0;
        public virtual int batchqty
        {
            get { return m_batchqty; }
            set
            {
                m_batchqty = value;
                RaisePropertyChanged("batchqty");
            }
        }
        private string m_starvalue = "";
        public virtual string starvalue
        {
            get { return m_starvalue; }
            set
            {
                m_starvalue = value;
                RaisePropertyChanged("starvalue");
            }
        }
        private DateTime m_validtime;
        public virtual DateTime validtime
        {
            get { return m_validtime; }
            set
            {
                m_validtime = value;
                RaisePropertyChanged("validtime");
            }
        }
        private DateTime m_clearalltime;
        public virtual DateTime clearalltime
        {
            get { return m_clearalltime; }
            set
            {
                m_clearalltime = value;
                RaisePropertyChanged("clearalltime");
            }
        }
        private string m_terminalsn = "";
        public virtual string terminalsn
        {
            get { return m_terminalsn; }
            set
            {
                m_terminalsn = value;
                RaisePropertyChanged("terminalsn");
            }
        }
        private string m_terminalkey = "";
        public virtual string terminalkey
        {
            get { return m_terminalkey; }
            set
            {
                m_terminalkey = value;
                RaisePropertyChanged("terminalkey");
            }
        }
        private string m_faceappid = "";
        public virtual string faceappid
        {
            get { return m_faceappid; }
            set
            {
                m_faceappid = value;
                RaisePropertyChanged("faceappid");
            }
        }
        private string m_faceapikey = "";
        public virtual string faceapikey
        {
            get { return m_faceapikey; }
            set
            {
                m_faceapikey = value;
                RaisePropertyChanged("faceapikey");
            }
        }
        private string m_facesecretkey = "";
        public virtual string facesecretkey
        {
            get { return m_facesecretkey; }
            set
            {
                m_facesecretkey = value;
                RaisePropertyChanged("facesecretkey");
            }
        }
        private DateTime m_faceenddate;
        public virtual DateTime faceenddate
        {
            get { return m_faceenddate; }
            set
            {
                m_faceenddate = value;
                RaisePropertyChanged("faceenddate");
            }
        }
        private string m_wxfaceaccount = "";
        public virtual string wxfaceaccount
        {
            get { return m_wxfaceaccount; }
            set
            {
                m_wxfaceaccount = value;
                RaisePropertyChanged("wxfaceaccount");
            }
        }
        private string m_wxfaceappid = "";
        public virtual string wxfaceappid
        {
            get { return m_wxfaceappid; }
            set
            {
                m_wxfaceappid = value;
                RaisePropertyChanged("wxfaceappid");
            }
        }
        private string m_wxfacespappid = "";
        public virtual string wxfacespappid
        {
            get { return m_wxfacespappid; }
            set
            {
                m_wxfacespappid = value;
                RaisePropertyChanged("wxfacespappid");
            }
        }
        private string m_wxfacespappkey = "";
        public virtual string wxfacespappkey
        {
            get { return m_wxfacespappkey; }
            set
            {
                m_wxfacespappkey = value;
                RaisePropertyChanged("wxfacespappkey");
            }
        }
        private string m_wxfacespno = "";
        public virtual string wxfacespno
        {
            get { return m_wxfacespno; }
            set
            {
                m_wxfacespno = value;
                RaisePropertyChanged("wxfacespno");
            }
        }
        private int m_status = 0;
        public virtual int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }
        private int m_stopflag = 0;
        public virtual int stopflag
        {
            get { return m_stopflag; }
            set
            {
                m_stopflag = value;
                RaisePropertyChanged("stopflag");
            }
        }
    }
}
