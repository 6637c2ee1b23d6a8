using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// A promotion that fits the current sale: the gifts to choose from (FreeList), the sale lines it covers (Full2MoneyDetailList) and the amount it is reckoned on.
    /// </summary>
    [Serializable]
    public class PromotionInfo : t_mp_pt_master_Model
    {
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
        private decimal m_CalcAmount = 0;
        public virtual decimal CalcAmount
        {
            get { return m_CalcAmount; }
            set
            {
                m_CalcAmount = value;
                RaisePropertyChanged("CalcAmount");
            }
        }
        private List<t_mp_pt_free_Model> m_FreeList;
        public virtual List<t_mp_pt_free_Model> FreeList
        {
            get { return m_FreeList; }
            set
            {
                m_FreeList = value;
                RaisePropertyChanged("FreeList");
            }
        }
        private List<t_sale_detail_Model> m_Full2MoneyDetailList;
        public virtual List<t_sale_detail_Model> Full2MoneyDetailList
        {
            get { return m_Full2MoneyDetailList; }
            set
            {
                m_Full2MoneyDetailList = value;
                RaisePropertyChanged("Full2MoneyDetailList");
            }
        }
    }
}
