using System;
using System.Collections.ObjectModel;

namespace Models.SetModels
{
    /// <summary>
    /// A product category as a node of the category tree; appupdateflag tells the server sync what changed (1 new, 2 deleted, 3 edited).
    /// </summary>
    [Serializable]
    public class ProductTypeModels : Models.DBModels.t_bi_type_Model
    {
        private string m_Showname = "";
        public virtual string Showname
        {
            get { return m_Showname; }
            set
            {
                m_Showname = value;
                RaisePropertyChanged("Showname");
            }
        }
        private bool m_IsExpanded = false;
        public virtual bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                m_IsExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }
        private int m_appupdateflag = 0;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set
            {
                m_appupdateflag = value;
                RaisePropertyChanged("appupdateflag");
            }
        }
        private ObservableCollection<ProductTypeModels> m_Children = new ObservableCollection<ProductTypeModels>();
        public virtual ObservableCollection<ProductTypeModels> Children
        {
            get { return m_Children; }
            set
            {
                m_Children = value;
                RaisePropertyChanged("Children");
            }
        }
    }
}
