/*
 * Lets the user pick one product from a list that the caller supplies. The first item is
 * preselected when the list is not empty. The OK command closes through BaseOkClose only when a
 * product is selected, and the close command closes through BaseClose without that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Models.Commands;
using Models.DBModels;
using System.Windows;
using NordeTro.CommControls.CMessageBox;

namespace NordeTro.ViewModels
{
    public class ProductSelectViewModel:BaseViewModel
    {
        public ObservableCollection<t_bi_product_Model> ProductList
        {
            get { return m_ProductList; }
            set { m_ProductList = value; RaisePropertyChanged("ProductList"); }
        }
        ObservableCollection<t_bi_product_Model> m_ProductList = new ObservableCollection<t_bi_product_Model>();

        /// <summary>
        /// The chosen product; it holds the selection when OK completes.
        /// </summary>
        public t_bi_product_Model selectProduct
        {
            get { return m_selectProduct; }
            set { m_selectProduct = value; RaisePropertyChanged("selectProduct"); }
        }
        t_bi_product_Model m_selectProduct;
 
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public ProductSelectViewModel(Action closeAction, Action OkcloseAction, List<t_bi_product_Model> list)
        {
            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // The incoming list is copied into an observable collection so that it can be bound.
            ProductList = list.ToObservableCollection();
            // Preselects index 0 only when there is at least one product; an empty list leaves
            // selectProduct null.
            if (ProductList != null && ProductList.Count() > 0)
            {
                selectProduct = ProductList[0];
            }
        }

        private void okCommand(object objpara)
        {
            // Stops OK with a message box while nothing is selected, so the dialog stays open.
            if (selectProduct == null)
            {
                CMessageBox.Show("请选择商品", CMessageBoxButton.OK);
                return;
            }           
            BaseOkClose();
        }

        private void closeCommand(object obj)
        {         
            BaseClose();
        }
    }
}
