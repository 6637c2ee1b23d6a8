/*
 * Payment-method dialog whose logic sits in SelectPaywayViewModel. The window passes in its Close
 * and OkClose callbacks together with the member, the total amount and the quantity, and binds to
 * that view model.
 */
using System.Windows;
using System.Windows.Controls;
using NordeTro.ViewModels;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace NordeTro.UI
{
    /// <summary>
    /// 选择支付方式
    /// </summary>
    public partial class SelectPayway : BaseWindow
    {
        /// <summary>
        /// 支付方式选择
        /// </summary>
        /// <param name="member">会员信息</param>
        /// <param name="amt">购买总价</param>
        /// <param name="qty">购买数量</param>
        public SelectPayway(MemberInfoModel member, decimal amt, decimal qty)
        {
            InitializeComponent();

            this.DataContext = new SelectPaywayViewModel(Close, OkClose, member, amt, qty);
        }
    }
}
