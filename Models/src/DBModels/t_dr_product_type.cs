/*
 * Holds three category-level names as bindable string properties. Each setter stores its value and
 * then calls RaisePropertyChanged with the property name. All three start as null and are set
 * independently, with no check that they form a consistent hierarchy.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_dr_product_type : NotificationObject
    {
        private string m_dlmc;
        /// <summary>
        /// 大类名称
        /// </summary>
        public string dlmc
        {
            get { return m_dlmc; }
            set { m_dlmc = value; RaisePropertyChanged("dlmc"); }
        }

        private string m_ejlmc;
        /// <summary>
        /// 二类名称
        /// </summary>
        public string ejlmc
        {
            get { return m_ejlmc; }
            set { m_ejlmc = value; RaisePropertyChanged("ejlmc"); }
        }

        private string m_sjlmc;
        /// <summary>
        /// 三类名称
        /// </summary>
        public string sjlmc
        {
            get { return m_sjlmc; }
            set { m_sjlmc = value; RaisePropertyChanged("sjlmc"); }
        }
    }
}
