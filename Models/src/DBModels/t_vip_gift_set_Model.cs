using System;

namespace Models.DBModels
{
    /// <summary>
    /// A gift members can take for points (point each); qty is the number chosen.
    /// </summary>
    [Serializable]
    public class t_vip_gift_set_Model : NotificationObject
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
        private string m_productcode = "";
        public virtual string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
            }
        }
        private string m_productname = "";
        public virtual string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }
        private decimal m_point = 0;
        public virtual decimal point
        {
            get { return m_point; }
            set
            {
                m_point = value;
                RaisePropertyChanged("point");
            }
        }
        private decimal m_qty = 0;
        public virtual decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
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
