/*
 * Holds one stock batch row as bindable properties: product and batch, two optional dates, in and
 * out quantities and amounts, color and size, and an update time. Setters store their value and
 * call RaisePropertyChanged with the property name. The inqty and outqty setters also raise it for
 * qty. qty itself is a stored field with its own setter, not a value computed from inqty and
 * outqty.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_kc_batch_total_Model : NotificationObject
    {
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }

        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }

        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }

        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }

        private string m_batchno;
        public string batchno
        {
            get { return m_batchno; }
            set { m_batchno = value; RaisePropertyChanged("batchno"); }
        }

        /// <summary>
        /// Nullable, so null stands for no date. This differs from updatetime, which cannot be null
        /// and reads 0001-01-01 when it is unset.
        /// </summary>
        private DateTime? m_birthdate;
        public DateTime? birthdate
        {
            get { return m_birthdate; }
            set { m_birthdate = value; RaisePropertyChanged("birthdate"); }
        }

        private DateTime? m_validdate;
        public DateTime? validdate
        {
            get { return m_validdate; }
            set { m_validdate = value; RaisePropertyChanged("validdate"); }
        }

        /// <summary>
        /// Also raises the qty notification, but the qty getter returns m_qty, which this setter
        /// leaves unchanged. For example, inqty 10 and outqty 3 do not make qty 7 unless qty is
        /// also assigned 7.
        /// </summary>
        private decimal m_inqty;
        public decimal inqty
        {
            get { return m_inqty; }
            set { m_inqty = value; RaisePropertyChanged("inqty"); RaisePropertyChanged("qty"); }
        }

        /// <summary>
        /// inamt and outamt are stored as given; the class holds no price from which to compute
        /// them.
        /// </summary>
        private decimal m_inamt;
        public decimal inamt
        {
            get { return m_inamt; }
            set { m_inamt = value; RaisePropertyChanged("inamt"); }
        }

        /// <summary>
        /// Follows the same pattern as inqty: it notifies qty without changing qty's stored value.
        /// </summary>
        private decimal m_outqty;
        public decimal outqty
        {
            get { return m_outqty; }
            set { m_outqty = value; RaisePropertyChanged("outqty"); RaisePropertyChanged("qty"); }
        }

        private decimal m_outamt;
        public decimal outamt
        {
            get { return m_outamt; }
            set { m_outamt = value; RaisePropertyChanged("outamt"); }
        }

        /// <summary>
        /// Starts as null here, whereas t_kc_modify_detail_Model starts its colorid and sizeid at
        /// "00". Comparing rows from the two models by these ids therefore sees null against "00"
        /// when neither is set.
        /// </summary>
        private string m_colorid;
        public string colorid
        {
            get { return m_colorid; }
            set { m_colorid = value; RaisePropertyChanged("colorid"); }
        }

        private string m_color;
        public string color
        {
            get { return m_color; }
            set { m_color = value; RaisePropertyChanged("color"); }
        }

        private string m_sizeid;
        public string sizeid
        {
            get { return m_sizeid; }
            set { m_sizeid = value; RaisePropertyChanged("sizeid"); }
        }

        private string m_size;
        public string size
        {
            get { return m_size; }
            set { m_size = value; RaisePropertyChanged("size"); }
        }

        private DateTime m_updatetime;
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; RaisePropertyChanged("updatetime"); }
        }

        /// <summary>
        /// Setting qty raises only its own notification and leaves inqty and outqty unchanged.
        /// </summary>
        private decimal m_qty;
        public decimal qty
        {
            get { return m_qty; }
            set { m_qty = value; RaisePropertyChanged("qty"); }
        }
    }
}
