/*
 * Code-behind for a product weighing dialog. The constructor builds a GetProdWeightViewModel from
 * the product, weight data, bill amount and sale detail, and gives it two callbacks: plain Close
 * for cancelling and OkClose for confirming.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using ComBusinessLayer;
using ElecGetWeight;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriVo.UI
{
    /// <summary>
    /// GetProdWeight.xaml 的交互逻辑
    /// </summary>
    public partial class GetProdWeight : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="SelProduct"></param>
        /// <param name="TmpWeightData"></param>
        /// <param name="billamt"></param>
        /// <param name="TmpSelDetailMode"></param>
        public GetProdWeight(t_bi_product_Model SelProduct, WeightData TmpWeightData, decimal billamt, t_sale_detail_Model TmpSelDetailMode)
        {
            this.InitializeComponent();
            GetProdWeightViewModel SelfViewModel = new GetProdWeightViewModel(SelProduct, TmpWeightData, new Action(this.Close), 
                new Action(this.OkClose), billamt, TmpSelDetailMode);
            this.DataContext = SelfViewModel;
        }

        /// <summary>
        /// The view model calls this to confirm. Setting DialogResult to true lets the ShowDialog
        /// caller tell a confirmed weighing from a plain close.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
