using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// The stock check query result: its rows.
    /// </summary>
    [Serializable]
    public class queryStockCheckSummaryInfo : NotificationObject
    {
        private List<queryStockCheckInfo> m_detailList;
        public virtual List<queryStockCheckInfo> detailList
        {
            get { return m_detailList; }
            set
            {
                m_detailList = value;
                RaisePropertyChanged("detailList");
            }
        }
    }
}
