/*
 * Backs a delivery dialog for a mall order, where the user picks delivery type 0 or 1 and, for
 * type 1, an express company and a tracking number. The constructor restores the last delivery
 * type and express company from two stored parameter records. It then loads the express company
 * list on a background thread, and the callback either replaces expressCompanyList or shows the
 * service's error message. The OK command checks the input, writes back only the parameters that
 * changed, and closes through BaseOkClose.
 */
using System;
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System.Collections.ObjectModel;
namespace TelriVo.ViewModels
{
    public class MallOrderDeliveryViewModel : BaseViewModel
    {
        /// <summary>
        /// Delivery type. The constructor only ever sets 0 or 1, and 1 is the value for which
        /// oKCommand requires express details.
        /// </summary>
        private int m_deliveryType;
        public int deliveryType
        {
            get { return m_deliveryType; }
            set
            {
                m_deliveryType = value;
                RaisePropertyChanged("deliveryType");
            }
        }

        private string m_expressid = "";
        public string expressid
        {
            get { return m_expressid; }
            set
            {
                m_expressid = value;
                RaisePropertyChanged("expressid");
            }
        }

        private string m_expressno = "";
        public string expressno
        {
            get { return m_expressno; }
            set
            {
                m_expressno = value;
                RaisePropertyChanged("expressno");
            }
        }

        private string m_deliveryAddress = "";
        public string deliveryAddress
        {
            get { return m_deliveryAddress; }
            set
            {
                m_deliveryAddress = value;
                RaisePropertyChanged("deliveryAddress");
            }
        }

        /// <summary>
        /// The load callback replaces this collection as a whole, so the setter's change
        /// notification is what refreshes the bound list.
        /// </summary>
        private ObservableCollection<object> m_expressCompanyList = new ObservableCollection<object>();
        public ObservableCollection<object> expressCompanyList
        {
            get { return m_expressCompanyList; }
            set
            {
                m_expressCompanyList = value;
                RaisePropertyChanged("expressCompanyList");
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// OK命令
        /// </summary>
        public Models.Commands.DelegateCommand OKCommand { get; set; }
        public Models.Commands.DelegateCommand ExpressCommand { get; set; }


        /// <summary>
        /// Kept from the constructor so oKCommand can compare against the stored value and update
        /// this same record.
        /// </summary>
        t_bi_parameter_Model deliveryTypeParam;

        t_bi_parameter_Model lastExpressIDParam;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        public MallOrderDeliveryViewModel(Action closeAction, Action OkcloseAction, Action focusAction, string address)
        {
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);

            OKCommand = new Models.Commands.DelegateCommand(oKCommand);

            ExpressCommand = new Models.Commands.DelegateCommand(expressCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _FocuseAction = focusAction;
            this.deliveryAddress = address;


            // Read with a default of "0". Any stored value other than "1" gives type 0, so a
            // stored "2" becomes 0.
            deliveryTypeParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.Constants.MallOrderDeliveryType, "0");
            deliveryType = deliveryTypeParam.value == "1" ? 1 : 0;

            lastExpressIDParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.Constants.MallOrderLastExpressID, "");
            // A blank or whitespace-only stored id leaves no company preselected.
            expressid = !string.IsNullOrWhiteSpace(lastExpressIDParam.value) ? lastExpressIDParam.value : "";

            // BeginInvoke runs getExpress on a thread-pool thread, so the constructor returns
            // without waiting. getExpressCallBack runs when the call finishes.
            GetExpressCompanyHandle invoker = new GetExpressCompanyHandle(getExpress);
            invoker.BeginInvoke(new AsyncCallback(getExpressCallBack), null);
        }

        private void Closecommand(object obj)
        {
            this.BaseClose();
        }

        private void expressCommand(object obj)
        {
            this.BaseFocus();
        }
        private void oKCommand(object obj)
        {
            // For express delivery, both the company and the tracking number must be non-blank. A
            // failed check shows a message and returns without saving or closing.
            if (deliveryType == 1)
            {
                if (string.IsNullOrWhiteSpace(expressid))
                {
                    CommControls.CMessageBox.CMessageBox.Show("请选择快递公司", 0);
                    return;
                }
                if (string.IsNullOrWhiteSpace(expressno))
                {
                    CommControls.CMessageBox.CMessageBox.Show("请输入快递单号", 0);
                    return;
                }
                // The remembered company id is written only when it differs, so the next dialog
                // opens with it selected.
                if (!expressid.Equals(lastExpressIDParam.value))
                {
                    lastExpressIDParam.value = expressid;
                    DBBusiness.ParamBusiness.UpdateParameter(lastExpressIDParam);
                }
            }
            else
            {
                // Any other delivery type clears the express fields, so the caller reads blanks
                // instead of stale input.
                expressid = "";
                expressno = "";
            }
            // The comparison is made as text because the stored value is a string. For example,
            // type 1 against a stored "0" triggers an update.
            if (this.deliveryType.ToString() != deliveryTypeParam.value)
            {
                deliveryTypeParam.value = deliveryType.ToString();
                DBBusiness.ParamBusiness.UpdateParameter(deliveryTypeParam);
            }
            this.BaseOkClose();
        }


        private delegate BusunessResult GetExpressCompanyHandle();
        private BusunessResult getExpress()
        {
            return CommBusiness.mallOrderBusuness.GetExpressInfo();
        }
        void getExpressCallBack(IAsyncResult result)
        {
            // The delegate is recovered from the AsyncResult so that EndInvoke can be called on
            // it. EndInvoke returns getExpress's result, or rethrows its exception.
            GetExpressCompanyHandle handle = ((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate as GetExpressCompanyHandle;

            BusunessResult d = handle.EndInvoke(result);
            if (!d.Success)
            {
                CommControls.CMessageBox.CMessageBox.Show(d.Message, 0);
                return;
            }
            // The cast requires Data to be a List<object>.
            List<object> models = (List<object>)d.Data;
            expressCompanyList = BaseHelper.ToObservableCollection(models);
        }
    }
}
