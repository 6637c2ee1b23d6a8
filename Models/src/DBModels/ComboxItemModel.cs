using System;

namespace Models.DBModels
{
    /// <summary>
    /// An entry of a combo box list: the text shown (Name) and the value it stands for (Value,
    /// the text itself when none is given). A combo box without DisplayMemberPath shows Name.
    /// </summary>
    [Serializable]
    public class ComboxItemModel : NotificationObject
    {
        public ComboxItemModel(string name) : this(name, name)
        {
        }
        public ComboxItemModel(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }
        private string m_Name = "";
        public virtual string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                RaisePropertyChanged("Name");
            }
        }
        private string m_Value = "";
        public virtual string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                RaisePropertyChanged("Value");
            }
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
