using System;
using System.Collections.ObjectModel;

namespace Models.SetModels
{
    /// <summary>
    /// A member type as a node of the member type tree.
    /// </summary>
    [Serializable]
    public class MemberTypeTreeModels : Models.DBModels.t_vip_type_Model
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
        private ObservableCollection<MemberTypeTreeModels> m_Children = new ObservableCollection<MemberTypeTreeModels>();
        public virtual ObservableCollection<MemberTypeTreeModels> Children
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
