using System;

namespace Models.DBModels
{
    /// <summary>
    /// A special feature (procode) and whether the server turned it on for the shop (status).
    /// </summary>
    [Serializable]
    public class t_bi_specVer_Model : NotificationObject
    {
        private string m_procode = "";
        public virtual string procode
        {
            get { return m_procode; }
            set
            {
                m_procode = value;
                RaisePropertyChanged("procode");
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
    }
}
