/*
 * Backs a dialog that edits the quantity of one sale line. It shows the product name and the
 * quantity text, and on confirm validates the new quantity against the original before closing.
 * CheckData checks a permission when the absolute quantity shrinks or grows. It then applies sign
 * rules that depend on the main view model's trade type and the current line's presentflag, and
 * finally an upper limit. The Enter command and the on-screen keyOk button run the same check.
 */
using System;
using Models.DBModels;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class ChangeCountViewModel : BaseViewModel
    {




        private string m_productname;
        public string productname
        {
            get
            {
                return m_productname;
            }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }

        private string m_sl;

        public string sl
        {
            get
            {
                return m_sl;
            }
            set
            {
                m_sl = value;
                RaisePropertyChanged("sl");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand EnterCommand { get; set; }

        /// <summary>
        /// Quantity before editing, compared by absolute value, so a change from -3 to -2 counts as
        /// a decrease.
        /// </summary>
        decimal orgNums;//原始数量

        /// <summary>
        /// The two close actions are stored in fields the class does not declare itself, alongside
        /// the original quantity.
        /// </summary>
        public ChangeCountViewModel(string _productname, string _sl, Action closeAction, Action OkcloseAction, decimal nums)
        {
            productname = _productname;
            sl = _sl;
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            EnterCommand = new DelegateCommand(Entercommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            orgNums = nums;
        }



        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void Entercommand(object obj)
        {
            if (CheckData()<0)
            {
                return;
            }

            BaseOkClose();
        }

        /// <summary>
        /// Handles on-screen keypad buttons by their Name. keyClose cancels and keyOk validates;
        /// any other sender does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            var a = obj as Button;
            if (a != null)
            {
                if (a.Name == "keyClose") { BaseClose(); return; }
                if (a.Name == "keyOk")
                {
                    if (CheckData() < 0)
                    {
                        return;
                    }

                    BaseOkClose();
                }
            }
        }

        /// <summary>
        /// Returns -1 to keep the dialog open and 1 to allow closing.
        /// </summary>
        private int CheckData()
        {
            if (string.IsNullOrWhiteSpace(sl))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputNumsWarning);
                return -1;
            }
            decimal nums = 0;
            // Text that does not parse leaves nums at 0, so it is judged as quantity 0.
            decimal.TryParse(sl, out nums);

            //数量减少，校验退货权限
            if (Math.Abs(nums) < Math.Abs(orgNums))
            {
                // A decrease, such as 5 to 3, needs the return product permission. A refusal
                // returns without a message here and keeps sl.
                PermissionResult per = CommViewModel.CheckPermission(EnumPermission.ReturnProduct);
                if (per.permission==false)
                {
                    return -1;
                }
            }
            //数量增加，校验数量变更折扣权限
            else if(Math.Abs(nums) > Math.Abs(orgNums))
            {
                // An increase, such as 3 to 5, needs the quantity discount permission; equal
                // absolute values skip both checks.
                PermissionResult per1 = CommViewModel.CheckPermission(EnumPermission.ProductCountDiscount);
                if (per1.permission == false)
                {
                    return -1;
                }
            }

            // Outside return trades, lines not marked Changed must be above zero; 0 and negatives
            // are rejected and the input is cleared.
            if (Program.zmmainVeiwModel.EnumTradeType != tradetype.ReturnGoods && Program.zmmainVeiwModel.CurrentDetail.presentflag!=(int)SaleDetailType.Changed && nums<=0)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.NumsMustBeLargeThanZero);
                sl = "";
                return -1;
            }
            // Lines marked Changed must stay below zero, whatever the trade type.
            if (Program.zmmainVeiwModel.CurrentDetail.presentflag == (int)SaleDetailType.Changed && nums >= 0)
            {
                CMessageBox.Show("被换货的商品，数量必须小于0");
                sl = "";
                return -1;
            }
            // Only an upper bound of 99999 applies; negative values are not limited here.
            if (nums > 99999)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputErrorNumWarning);
                sl = "";
                return -1;
            }
            return 1;
        }


        





    }
}
