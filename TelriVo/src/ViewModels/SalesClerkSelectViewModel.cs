/*
 * Lets the user pick a sales clerk, either by clicking a clerk's button or by typing a clerk code.
 * It also stores whether the dialog is in single or whole mode in a parameter. The constructor
 * fills SalesClerklist from sysUserBusiness, giving each record SalesClerkbtcommand as its click
 * handler. It then loads the SingleSalesClerk parameter and switches to single mode when that
 * parameter's value is "1". Both selection paths end the same way: set selectSalesClerk, write the
 * current mode back into the parameter, then call BaseOkClose.
 */
using Models.Commands;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.ViewModels
{
    public class SalesClerkSelectViewModel : BaseViewModel
    {
        public ObservableCollection<sys_user_Model> SalesClerklist { get { return m_SalesClerklist; } set { m_SalesClerklist = value; this.RaisePropertyChanged("SalesClerklist"); } }
        private sys_user_Model m_selectSalesClerk;
        public sys_user_Model selectSalesClerk { get { return m_selectSalesClerk; } set { m_selectSalesClerk = value; this.RaisePropertyChanged("selectSalesClerk"); } }
        private string m_CodeText;
        public string CodeText { get { return m_CodeText; } set { m_CodeText = value; this.RaisePropertyChanged("CodeText"); } }
        private string m_Toptext;
        public string Toptext { get { return m_Toptext; } set { m_Toptext = value; this.RaisePropertyChanged("Toptext"); } }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand EnterCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand WholeClickCommand { get; set; }
        public DelegateCommand IsSingleClickCommand { get; set; }
        public bool IsWholeSalesClerk { get { return m_IsWholeSalesClerk; } set { m_IsWholeSalesClerk = value; this.RaisePropertyChanged("IsWholeSalesClerk"); } }
        /// <summary>
        /// Defaults to whole mode; the two click handlers always set IsWholeSalesClerk and
        /// IsSingleSalesClerk to opposite values.
        /// </summary>
        private bool m_IsWholeSalesClerk = true;
        public bool IsSingleSalesClerk { get { return m_IsSingleSalesClerk; } set{ m_IsSingleSalesClerk = value;this.RaisePropertyChanged("IsSingleSalesClerk"); } }
        private bool m_IsSingleSalesClerk;
        private ObservableCollection<sys_user_Model> m_SalesClerklist = new ObservableCollection<sys_user_Model>();
        /// <summary>
        /// Every selection path writes the current mode into this value and saves it, so it must be
        /// loaded before a clerk can be chosen; the constructor loads it right after the clerk
        /// list.
        /// </summary>
        t_bi_parameter_Model SingleSalesClerkParam;
        public SalesClerkSelectViewModel(string toptext, Action closeAction, Action OkcloseAction, Action ActionDo)
        {
            Toptext = toptext;
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            EnterCommand = new DelegateCommand(Entercommand);
            CloseCommand = new DelegateCommand(Closecommand);
            WholeClickCommand = new DelegateCommand(WholeClickcommand);
            IsSingleClickCommand = new DelegateCommand(IsSingleClickcommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _ActionDo = ActionDo;
            AddSalesClerkbutton();

            // Reads the SingleSalesClerk parameter for the current SID, passing "0" as the
            // default; only a value of exactly "1" switches the dialog to single mode.
            SingleSalesClerkParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.SingleSalesClerk, "0");
            if(SingleSalesClerkParam.value=="1")
            {
                IsSingleClickcommand(null);
            }
        }

        private void IsSingleClickcommand(object obj)
        {
            IsWholeSalesClerk = false;
            IsSingleSalesClerk = true;
        }


        private void WholeClickcommand(object obj)
        {
            IsWholeSalesClerk = true;
            IsSingleSalesClerk = false;
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        public void AddSalesClerkbutton()
        {
            ObservableCollection<sys_user_Model> slist = sysUserBusiness.GetSalesClerklist();
            if (slist.Count() > 0)
            {
                foreach (sys_user_Model m in slist)
                {
                    // Each record is wrapped in a new model that carries SalesClerkbtcommand, so
                    // clicking that clerk's button calls back here with the wrapped model as the
                    // argument.
                    sys_user_Model userinfo = new sys_user_Model(SalesClerkbtcommand, m);
                    SalesClerklist.Add(userinfo);
                }
                if (SalesClerklist.Count() > 0)
                {
                    // BaseDo runs once, and only when at least one clerk was loaded; with an empty
                    // result the list stays empty and BaseDo is skipped.
                    BaseDo();
                }
            }
        }
        public void SalesClerkbtcommand(object obj)
        {
            // The clicked model is one built in AddSalesClerkbutton, so selectSalesClerk ends up
            // as an entry of SalesClerklist.
            selectSalesClerk = (sys_user_Model)obj;

            // Saves the mode shown when the clerk was picked, "1" for single and "0" for whole,
            // before closing.
            SingleSalesClerkParam.value = IsSingleSalesClerk ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(SingleSalesClerkParam);
            BaseOkClose();
        }
        private void Entercommand(object obj)
        {
            OkClose();
        }
        public void OkClose()
        {
            // Only a null CodeText gets the enter-a-code prompt; any other text, including an
            // empty string, is compared exactly against each clerk's code.
            if (CodeText == null)
            {
                CMessageBox.Show("请输入营业员编号或选择营业员", "", CMessageBoxButton.OK, CMessageBoxImage.None);
            }
            else if (SalesClerklist.Where(a => a.code == CodeText).Count() == 0)
            {
                CMessageBox.Show("无效营业员编号", "", CMessageBoxButton.OK, CMessageBoxImage.None);
            }
            else
            {
                // If several clerks share the typed code, the first one in list order is taken.
                selectSalesClerk = SalesClerklist.Where(a => a.code == CodeText).First();
                SingleSalesClerkParam.value = IsSingleSalesClerk ? "1" : "0";
                DBBusiness.ParamBusiness.UpdateParameter(SingleSalesClerkParam);
                BaseOkClose();
            }
        }

        private void BtClosecommand(object obj)
        {
            Button btn = obj as Button;
            if (btn != null)
            {
                // The key is told apart by its button Name; an argument that is not a Button, or a
                // Button with any other name, does nothing.
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    OkClose();
                }
            }
        }
    }
}
