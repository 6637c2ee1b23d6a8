/*
 * Lists the pay ways from payBusiness, filtered by the Type passed in, and preselects the first
 * one. Selectcommand keeps the IsSelected flag on CurrentPayway as the user changes the choice.
 * OKcommand requires a choice and a confirmation before calling BaseOkClose.
 */
using Models.Commands;
using System;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using TelriVo.CommControls.CMessageBox;
using System.Collections.ObjectModel;


namespace TelriVo.ViewModels
{
    public class SelectPaywayViewModel : BaseViewModel
    {
        private ObservableCollection<PaywayinfoModel> m_PaywayList;
        public ObservableCollection<PaywayinfoModel> PaywayList { get { return m_PaywayList; } set { m_PaywayList = value; this.RaisePropertyChanged("PaywayList"); } }
        private decimal m_PayAmount;
        public decimal PayAmount { get { return m_PayAmount; } set { m_PayAmount = value; this.RaisePropertyChanged("PayAmount"); } }
        /// <summary>
        /// This is a public field, not a property, so assigning it raises no change notification;
        /// its IsSelected flag is what marks the choice.
        /// </summary>
        public PaywayinfoModel CurrentPayway;
        private int Type = 0; //0:外币 1:聚合
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand SelectCommand { get; set; }
        public SelectPaywayViewModel(Action close, Action okclose, decimal payamt, int type = 0)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            this.SelectCommand = new DelegateCommand(Selectcommand);
            this._closeAction = close;
            this._OkcloseAction = okclose;
            this.Type = type;

            System.Collections.Generic.List<PaywayinfoModel> data = payBusiness.GetPayWayList<PaywayinfoModel>();
            // Type 1 drops the listed codes; any other Type keeps only codes "01" and "06" and
            // entries with paytype 2.
            if (Type == 1)
            {
                data.RemoveAll(c => c.code == "05" || c.code == "07" || c.code == "08" || c.code == "09" || c.code == "10" || c.code == "11");
            }
            else
            {
                data.RemoveAll(c => c.code != "01" && c.code != "06" && c.paytype != 2);
            }
            if (data != null)
            {
                PaywayList = BaseHelper.ToObservableCollection<PaywayinfoModel>(data);
                if (PaywayList.Count > 0)
                {
                    // The first remaining pay way is preselected, so OK works without a click;
                    // with an empty list CurrentPayway stays null and OK shows a prompt.
                    CurrentPayway = PaywayList[0];
                    CurrentPayway.IsSelected = true;
                }
            }
            this.PayAmount = payamt;
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        private void OKcommand(object obj)
        {
            if (CurrentPayway == null)
            {
                CMessageBox.Show("请选择币种");
                return;
            }

            // Only a Cancel result stops here; any other result goes on to close with OK.
            if (CMessageBox.Show("请确认使用[" + CurrentPayway.name + "]结算？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }

            BaseOkClose();
        }
        private void Selectcommand(object obj)
        {
            // The old flag is cleared first, so clicking the item already selected clears it and
            // then toggles it back to true, and it stays selected. A null argument only clears the
            // flag and keeps CurrentPayway.
            if (CurrentPayway != null)
            {
                CurrentPayway.IsSelected = false;
            }

            if (obj != null)
            {
                CurrentPayway = (PaywayinfoModel)obj;
                CurrentPayway.IsSelected = !CurrentPayway.IsSelected;
            }
        }

    }
}
