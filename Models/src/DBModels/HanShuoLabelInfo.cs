using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// A batch of products sent to the electronic shelf label service.
    /// </summary>
    [Serializable]
    public class HanShuoLabelInfo : NotificationObject
    {
        private string m_storeCode = "";
        public virtual string storeCode
        {
            get { return m_storeCode; }
            set
            {
                m_storeCode = value;
                RaisePropertyChanged("storeCode");
            }
        }
        private string m_customerStoreCode = "";
        public virtual string customerStoreCode
        {
            get { return m_customerStoreCode; }
            set
            {
                m_customerStoreCode = value;
                RaisePropertyChanged("customerStoreCode");
            }
        }
        private string m_batchNo = "";
        public virtual string batchNo
        {
            get { return m_batchNo; }
            set
            {
                m_batchNo = value;
                RaisePropertyChanged("batchNo");
            }
        }
        private string m_batchSize = "";
        public virtual string batchSize
        {
            get { return m_batchSize; }
            set
            {
                m_batchSize = value;
                RaisePropertyChanged("batchSize");
            }
        }
        private List<HanShuoLabelDetailInfo> m_items = new List<HanShuoLabelDetailInfo>();
        public virtual List<HanShuoLabelDetailInfo> items
        {
            get { return m_items; }
            set
            {
                m_items = value;
                RaisePropertyChanged("items");
            }
        }
    }
}
