/*
 * Bundles one sale for upload as three lists named after tables, with id taken from the master
 * row; unlike the other models it raises no change notifications.
 */
using System.Collections.Generic;
namespace Models.DBModels
{
    public class UploadSaleBillModel
    {
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        private List<t_sale_master_Model> m_t_sale_master;
        public List<t_sale_master_Model> t_sale_master
        {
            get { return m_t_sale_master; }
            set { m_t_sale_master = value; }
        }
        private List<t_sale_detail_Model> m_t_sale_detail;
        public List<t_sale_detail_Model> t_sale_detail
        {
            get { return m_t_sale_detail; }
            set { m_t_sale_detail = value; }
        }
        private List<t_sale_payway_Model> m_t_sale_payway;
        public List<t_sale_payway_Model> t_sale_payway
        {
            get { return m_t_sale_payway; }
            set { m_t_sale_payway = value; }
        }

        /// <summary>
        /// Leaves id at 0 and all three lists null, so a caller that uses this overload must fill
        /// every list before reading it.
        /// </summary>
        public UploadSaleBillModel() { }
        /// <summary>
        /// Wraps master in a new one-element list and copies its id. A null master is added first
        /// and then throws NullReferenceException at master.id. detailList and paywayList are
        /// stored by reference, not copied.
        /// </summary>
        public UploadSaleBillModel(t_sale_master_Model master, List<t_sale_detail_Model> detailList, List<t_sale_payway_Model> paywayList)
        {
            this.t_sale_master = new List<t_sale_master_Model>();
            this.t_sale_master.Add(master);
            this.id = master.id;
            this.t_sale_detail = detailList;
            this.t_sale_payway = paywayList;
        }
    }
}
