using System;

namespace Models.DBModels
{
    /// <summary>
    /// Label-printer settings, stored as rows of t_bi_parameter (type "ElecPrnParam") under the property names.
    /// </summary>
    [Serializable]
    public class ElecPrnParam : NotificationObject
    {
        private string m_PrnName = "";
        public virtual string PrnName
        {
            get { return m_PrnName; }
            set
            {
                m_PrnName = value;
                RaisePropertyChanged("PrnName");
            }
        }
        private string m_PrnLabelRepName = "";
        public virtual string PrnLabelRepName
        {
            get { return m_PrnLabelRepName; }
            set
            {
                m_PrnLabelRepName = value;
                RaisePropertyChanged("PrnLabelRepName");
            }
        }
    }
}
