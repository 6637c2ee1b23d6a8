using NordeTro.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.ObjectModel;

namespace NordeTro.ViewModels
{
    /// <summary>
    /// 支付: BarcodePay charges the shopper's payment code, MemberPay the member's stored value (with
    /// the member password). The bill, its lines and payments are saved before the window closes OK;
    /// the sale screen then reads Master, detailList and SalePaywaylist back.
    /// </summary>
    public class PayViewModel : BaseViewModel
    {
        public t_sale_master_Model Master;
        public ObservableCollection<t_sale_detail_Model> detailList;
        public ObservableCollection<t_sale_payway_Model> SalePaywaylist;
        private PaywayinfoModel Payway;

        /// <summary>
        /// 获取会员密码 (MemberPay's password box)
        /// </summary>
        public event Func<string> GetMemberPwd;

        private string m_InputCode = "";
        public string InputCode
        {
            get { return m_InputCode; }
            set { m_InputCode = value; RaisePropertyChanged("InputCode"); }
        }

        private decimal m_PayAmt;
        public decimal PayAmt
        {
            get { return m_PayAmt; }
            set { m_PayAmt = value; RaisePropertyChanged("PayAmt"); }
        }

        private MemberInfoModel m_Member;
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }

        private string m_MemberPwd = "";
        public string MemberPwd
        {
            get { return m_MemberPwd; }
            set { m_MemberPwd = value; RaisePropertyChanged("MemberPwd"); }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        public PayViewModel(Action closeAction, Action OkcloseAction, t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> DetailList,
            ObservableCollection<t_sale_payway_Model> salePaywaylist, MemberInfoModel member, PaywayinfoModel payway)
        {
            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            Master = master;
            detailList = DetailList;
            SalePaywaylist = salePaywaylist;
            Member = member;
            Payway = payway;
            PayAmt = master.Dueinamt;
        }

        private void okCommand(object obj)
        {
            SearchMember(InputCode);
            InputCode = "";
        }

        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 会员支付: without a member the code is the scanned member code (the password is typed
        /// next); with one, the stored value pays the amount due.
        /// </summary>
        public void SearchMember(string code)
        {
            if (Member == null)
            {
                if (string.IsNullOrWhiteSpace(code)) return;
                MemberLoginViewModel login = new MemberLoginViewModel(null, null);
                if (login.GetMember(code) < 0) return;
                Member = login.Member;
                MemberPwd = "";
                return;
            }

            string pwd = GetMemberPwd == null ? "" : GetMemberPwd();
            if (!string.IsNullOrWhiteSpace(Member.password) && pwd != Member.password)
            {
                CMessageBox.Show("密码不正确，请重新输入", 0);
                return;
            }
            decimal payamt = Master.Dueinamt;
            if (Member.nowmoney < payamt)
            {
                CMessageBox.Show("会员余额不足,请使用扫码支付", 0);
                return;
            }
            BusunessResult result = memberBusiness.MemberPay(Member.vipid, Member.vipno, Payway.payid, Payway.name, payamt, Member.nowmoney, Master.billno);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0);
                return;
            }
            Member.nowmoney -= payamt;
            Payway.payamt = payamt;
            Payway.vipid = Member.vipid;
            Payway.vipno = Member.vipno;
            Payway.vipname = Member.vipname;
            Payway.vipnowmoney = Member.nowmoney;
            SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, Payway, Master.saleid, 0);
            Master.payment += payamt;
            Master.vipid = Member.vipid;
            Master.vipno = Member.vipno;
            Master.vipname = Member.vipname;
            SaveBill();
        }

        /// <summary>
        /// 付款码支付: the scanned WeChat/Alipay code pays the amount due through the payment platform
        /// </summary>
        public void CodePay(string code)
        {
            if (string.IsNullOrWhiteSpace(code)) return;
            object[] ret = payBusiness.OnlinePay(Payway.code, code, Master, 0, "", detailList);
            PaymentResult result = (PaymentResult)ret[0];
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0);
                return;
            }
            foreach (t_sale_payway_Model line in (ObservableCollection<t_sale_payway_Model>)ret[1])
            {
                SalePaywaylist.Add(line);
            }
            Master = (t_sale_master_Model)ret[2];
            SaveBill();
        }

        /// <summary>
        /// 保存账单 then close OK (the sale screen prints and uploads it)
        /// </summary>
        private void SaveBill()
        {
            payBusiness.SavePayInfo(Master, detailList, SalePaywaylist);
            Log4NetService.NotesToFile(Master.billno + "支付完成,金额=" + Master.payment.ToString());
            BaseOkClose();
        }
    }
}
