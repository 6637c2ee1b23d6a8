using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_shortcutkey: a keyboard shortcut of the cashier screen (KeyType 1: a payway key, paywaycode names it).
    /// </summary>
    [Serializable]
    public class t_shortcutkey_Model : NotificationObject
    {
        private long m_id = 0;
        public virtual long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }
        private int m_sid = 0;
        public virtual int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }
        private int m_KeyType = 0;
        public virtual int KeyType
        {
            get { return m_KeyType; }
            set
            {
                m_KeyType = value;
                RaisePropertyChanged("KeyType");
            }
        }
        private int m_seq = 0;
        public virtual int seq
        {
            get { return m_seq; }
            set
            {
                m_seq = value;
                RaisePropertyChanged("seq");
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
        private string m_key = "";
        public virtual string key
        {
            get { return m_key; }
            set
            {
                m_key = value;
                RaisePropertyChanged("key");
            }
        }
        private string m_keyshow = "";
        public virtual string keyshow
        {
            get { return m_keyshow; }
            set
            {
                m_keyshow = value;
                RaisePropertyChanged("keyshow");
            }
        }
        private string m_modifierskey = "";
        public virtual string modifierskey
        {
            get { return m_modifierskey; }
            set
            {
                m_modifierskey = value;
                RaisePropertyChanged("modifierskey");
            }
        }
        private string m_modifierskeyshow = "";
        public virtual string modifierskeyshow
        {
            get { return m_modifierskeyshow; }
            set
            {
                m_modifierskeyshow = value;
                RaisePropertyChanged("modifierskeyshow");
            }
        }
        private int m_openflag = 0;
        public virtual int openflag
        {
            get { return m_openflag; }
            set
            {
                m_openflag = value;
                RaisePropertyChanged("openflag");
            }
        }
        private int m_defflag = 0;
        public virtual int defflag
        {
            get { return m_defflag; }
            set
            {
                m_defflag = value;
                RaisePropertyChanged("defflag");
            }
        }
        private string m_paywaycode = "";
        public virtual string paywaycode
        {
            get { return m_paywaycode; }
            set
            {
                m_paywaycode = value;
                RaisePropertyChanged("paywaycode");
            }
        }
        private int m_paywayisort = 0;
        public virtual int paywayisort
        {
            get { return m_paywayisort; }
            set
            {
                m_paywayisort = value;
                RaisePropertyChanged("paywayisort");
            }
        }
        private string m_payid = "";
        public virtual string payid
        {
            get { return m_payid; }
            set
            {
                m_payid = value;
                RaisePropertyChanged("payid");
            }
        }
    }
}
