/*
 * Backs the dialog that opens a cashier duty: it fills the duty user from the current system user
 * and loads the sales clerk list with a blank first entry. The view fires BtCloseCommand with the
 * clicked Button, and that button's Name picks between closing and confirming. SelectSalesCommand
 * opens a picker that sets SalesUser. The OK path then checks the amount and checks SalesUser
 * against the full clerk list kept at construction before calling BaseOkClose.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace TelriVo.ViewModels
{
    public class DutyViewModel : BaseViewModel
    {
        private string m_TxtDutyAmount;
        public string TxtDutyAmount
        {
            get { return m_TxtDutyAmount; }
            set { m_TxtDutyAmount = value; RaisePropertyChanged("TxtDutyAmount"); }
        }

        private sys_user_Model m_DutyUser = new sys_user_Model();
        public sys_user_Model DutyUser
        {
            get { return m_DutyUser; }
            set { m_DutyUser = value; RaisePropertyChanged("DutyUser"); }
        }

        /// <summary>
        /// Typed as Object so the blank placeholder model can sit alongside the loaded clerks.
        /// </summary>
        private ObservableCollection<Object> m_SalesClerklist = new ObservableCollection<Object>();
        public ObservableCollection<Object> SalesClerklist
        {
            get { return m_SalesClerklist; }
            set { m_SalesClerklist = value; RaisePropertyChanged("SalesClerklist"); }
        }

        /// <summary>
        /// Set only by the OK path; once OK passes, it holds the parsed duty amount, from 0 up to
        /// 999999.
        /// </summary>
        public decimal Nums;

        private sys_user_Model m_SalesUser = new sys_user_Model();
        public sys_user_Model SalesUser
        {
            get { return m_SalesUser; }
            set { m_SalesUser = value; RaisePropertyChanged("SalesUser"); }
        }

        //全部导购员记录
        List<sys_user_Model> orgSalesClerkList;

        public DutyViewModel(Action closeAction, Action OkcloseAction)
        {
            this.CloseCommand = new Models.Commands.DelegateCommand(this.Closecommand);
            this.BtCloseCommand = new Models.Commands.DelegateCommand(this.BtClosecommand);
            this.SelectSalesCommand = new Models.Commands.DelegateCommand(this.selectSalesCommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            DutyUser.code = CommBusiness.systemParam.SysUserModel.code;
            DutyUser.name = CommBusiness.systemParam.SysUserModel.name;


            //获取导购员
            orgSalesClerkList = sysUserBusiness.GetSalesClerklist().ToList();
            // orgSalesClerkList stays unchanged for validation, while this display copy gets the
            // extra blank entry below.
            SalesClerklist = BaseHelper.ToObservableCollection<object>(orgSalesClerkList);
            // The blank entry at index 0 stands for no clerk; because its userid is empty, the OK
            // check skips clerk validation when it is chosen.
            sys_user_Model salesClerk = new sys_user_Model();
            salesClerk.userid = "";
            salesClerk.name = "";
            SalesClerklist.Insert(0, salesClerk);

        }

        /// <summary>
        /// 关闭当班界面按钮
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 当班界面点击相关按钮
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {

            // The command parameter is the clicked button; any other argument, or null, does
            // nothing.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    //判断金额是否输入正确
                    Nums = 0;
                    // If parsing fails, TryParse leaves Nums at 0, so non-numeric text goes to the
                    // zero-amount confirmation instead of the error branch.
                    decimal.TryParse(TxtDutyAmount, out Nums);
                    // Example amounts: "-5" shows an error and clears the text; "0" or "abc" asks
                    // yes/no and clears the text on no; "1000000" warns but keeps the text;
                    // "999999" passes.
                    if (Nums < 0)
                    {
                        TelriVo.CommControls.CMessageBox.CMessageBox.Show(Constants.InputErrorNumWarning, TelriVo.CommControls.CMessageBox.CMessageBoxButton.OK);
                        TxtDutyAmount = "";
                        return;
                    }
                    else if(Nums==0)
                    {
                        if (TelriVo.CommControls.CMessageBox.CMessageBox.Show("当班金额为0，是否继续？", "当班收银", TelriVo.CommControls.CMessageBox.CMessageBoxButton.YesNO) != TelriVo.CommControls.CMessageBox.CMessageBoxResult.Yes)
                        {
                            TxtDutyAmount = "";
                            return;
                        }
                     }
                    else if (Nums > 999999)
                    {
                        TelriVo.CommControls.CMessageBox.CMessageBox.Show("当班金额输入过大！", TelriVo.CommControls.CMessageBox.CMessageBoxButton.OK);
                        return;
                    }


                    //判断导购员是否存在，并赋值user名字
                    if (SalesUser != null && !string.IsNullOrWhiteSpace(SalesUser.userid))
                    {
                        // Looks the id up in the original list, not the display list, so the blank
                        // placeholder can never count as a valid clerk.
                        if (orgSalesClerkList.Where(c => c.userid == SalesUser.userid).Count() <= 0)
                        {
                            TelriVo.CommControls.CMessageBox.CMessageBox.Show("营业员无效", TelriVo.CommControls.CMessageBox.CMessageBoxButton.OK);
                            return;
                        }
                        // Swaps in the list's own instance, so the name and other fields come from
                        // the loaded record and not from whatever object was selected.
                        SalesUser = orgSalesClerkList.Where(c => c.userid == SalesUser.userid).FirstOrDefault();
                    }

                    BaseOkClose();
                }
            }
        }

        public Models.Commands.DelegateCommand CloseCommand
        {
            get;
            set;
        }

        public Models.Commands.DelegateCommand BtCloseCommand
        {
            get;
            set;
        }

        public Models.Commands.DelegateCommand SelectSalesCommand
        {
            get;
            set;
        }

        //选择导购员
        private void selectSalesCommand(object obj)
        {
            TelriVo.UI.SalesClerkSelect window = new TelriVo.UI.SalesClerkSelect("营业员");
            if (window.ShowDialog() == true)
            {
                // The cast expects the picker's DataContext to be a SalesClerkSelectViewModel, and
                // SalesUser changes only when the dialog returns true.
                SalesClerkSelectViewModel vm = (SalesClerkSelectViewModel)window.DataContext;
                SalesUser = vm.selectSalesClerk;
            }
        }

    }
}
