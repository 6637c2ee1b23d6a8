/*
 * Loads the VIP type records through the member business layer into an observable list, and binds
 * the window to itself so its XAML can show that list.
 */
using TelriVo.CommControls;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;

namespace TelriVo.UI
{
    public partial class text : BaseWindow
    {
        public ObservableCollection<Object> VIPTypeList
        {
            get
            {
                return m_VIPTypeList;
            }
            set
            {
                m_VIPTypeList = value;
                RaisePropertyChanged("VIPTypeList");
            }
        }
        /// <summary>
        /// Starts as an empty collection, so anything that reads the list during
        /// InitializeComponent, before the constructor loads the records, gets an empty list rather
        /// than null.
        /// </summary>
        ObservableCollection<Object> m_VIPTypeList = new ObservableCollection<object>();

        public IMemberBusiness memberBusiness = new MemberBusiness();

        public text()
        {
            InitializeComponent();

            // The setter raises VIPTypeList change notification. DataContext is set afterwards, so
            // the binding reads the loaded list anyway.
            VIPTypeList = BaseSevice.ToObservableCollection<object>(memberBusiness.QueryVIPTypeList<t_vip_type_Model>());

            this.DataContext = this;
        }
    }
}
