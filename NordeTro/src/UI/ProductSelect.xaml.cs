/*
 * Dialog for choosing among several products that share one barcode. Its logic lives in
 * ProductSelectViewModel, which receives the candidate list and the window's Close and OkClose
 * methods.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NordeTro.ViewModels;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;

namespace NordeTro.UI
{
    /// <summary>
    /// 一条码多商品选择
    /// </summary>
    public partial class ProductSelect : BaseWindow
    {
        public ProductSelect( List<t_bi_product_Model> list)
        {
            InitializeComponent();

            this.DataContext = new ProductSelectViewModel(Close,OkClose, list);
        }
    }
}
