/*
 * Recharge dialog whose MemberRechargeViewModel gets Close, OkClose and the lookup mode. On load
 * it enables the view model's send option when MemberBusiness returns a negative check result. It
 * matches typed salesman names against the view model's list. It forwards key presses to the
 * pay-way control.
 */
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// 会员充值窗体
    /// </summary>
    public partial class MemberRecharge : BaseWindow
    {
        MemberRechargeViewModel mvm;
        public MemberRecharge(EnumMemberReadType enumType = EnumMemberReadType.OnlyFindMember)
        {
            InitializeComponent();
            mvm = new MemberRechargeViewModel(Close, OkClose, enumType);
            this.DataContext = mvm;

            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        { 
            this.txtInput.Focus();
            //充值赠送
            IMemberBusiness m = new MemberBusiness();
            // Only a negative result turns SendEnabled on; zero or positive leave it unchanged.
            int res = m.CheckReChageSendFunc(mvm.Member);
            if (res < 0)
            {
                mvm.SendEnabled = true;
            }
        }

        private void OkClose()
        {
            // WPF throws when DialogResult is set on a window not opened with ShowDialog; the
            // catch lets Close still run in that case.
            try
            {
                this.DialogResult = true;
            }
            catch
            {


            }
           
            this.Close();
        }
        /// <summary>
        /// 销售人员选择框 焦点消失后
        /// </summary>
        private void comboxUser_LableCbTextLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = (TextBox)e.OriginalSource;
            // The first user whose name equals the typed text becomes SalesMan; no match, an empty
            // list or a null list clears SalesMan to null.
            if (mvm.SalesManList != null && mvm.SalesManList.Count>0 && mvm.SalesManList.Where(a => ((sys_user_Model)a).name == txtbox.Text).FirstOrDefault() != null)
                mvm.SalesMan = mvm.SalesManList.Where(a => ((sys_user_Model)a).name == txtbox.Text).FirstOrDefault() as sys_user_Model;
            else
                mvm.SalesMan = null;
            return;
        }

        private void BaseWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key press is passed on to the pay-way control's own handler.
            paywaycontrol.BaseUserControl_KeyDown(sender, e);
        }
    }
}
