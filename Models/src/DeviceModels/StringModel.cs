/*
 * Wraps a single string in an object that raises a change notification on name, so plain text can
 * be held as items with observable values.
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class StringModel : NotificationObject
    {
        private string m_name;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }

        public StringModel()
        {

        }

        public StringModel(string Name)
        {
            this.name = Name;
        }

    }
}
