/*
 * A pair of an integer id and a display name, both raising change notifications. The public field
 * ComboxShowTypeName holds the text "name", which matches the property name, so the two must stay
 * in step if either is renamed.
 */
namespace Models.MainModels
{
    public class ComboxtextModel : NotificationObject
    {
        private int m_id;

        public int id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        private string m_name;

        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        public string ComboxShowTypeName = "name";
    }
}
