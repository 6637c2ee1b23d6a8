using System;

namespace Models.DBModels
{
    /// <summary>
    /// A member's deposited item (goods left at the shop), with the count to take out.
    /// </summary>
    [Serializable]
    public class t_vip_leave_item_Model : NotificationObject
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
        private string m_productid = "";
        public virtual string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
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
        private int m_num = 0;
        public virtual int num
        {
            get { return m_num; }
            set
            {
                m_num = value;
                RaisePropertyChanged("num");
            }
        }
        private int m_inputnum = 0;
        public virtual int inputnum
        {
            get { return m_inputnum; }
            set
            {
                m_inputnum = value;
                RaisePropertyChanged("inputnum");
            }
        }
        private bool m_IsSelected = false;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
