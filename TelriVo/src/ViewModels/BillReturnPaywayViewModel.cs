/*
 * A dialog for splitting a sale-return refund across payment methods, which only closes with OK
 * once the entered amounts exactly match the refund. The constructor sets the refund, loads the
 * allowed return payment methods, and fills salePaywayList with a cash row for the full amount
 * plus four blank rows. CalcTotalAmt re-sums the rows so SurplusAmt stays current. okCommand
 * checks the total, asks for the member when any member-card row exists, and asks for a final
 * confirmation. getSalePayWayList then gives back the usable rows, with their code, name and point
 * flag refreshed from PayWayList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;

using Models.DBModels;
using TelriVo.UI;

using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
using ComBusinessLayer;

namespace TelriVo.ViewModels
{
    public class BillReturnPaywayViewModel : BaseViewModel
    {
        private decimal m_ReturnAmt;

        private decimal m_InputTotalAmt;

        private decimal m_SurplusAmt;

        public decimal ReturnAmt
        {
            get { return m_ReturnAmt; }
            // SurplusAmt is derived from this value, so its change is raised here too.
            set
            {
                m_ReturnAmt = value;
                RaisePropertyChanged("ReturnAmt");
                RaisePropertyChanged("SurplusAmt");
            }
        }


        public decimal InputTotalAmt
        {
            get { return m_InputTotalAmt; }
            // Raises SurplusAmt as well, because that value is computed from this one.
            set
            {
                m_InputTotalAmt = value;
                RaisePropertyChanged("InputTotalAmt");
                RaisePropertyChanged("SurplusAmt");
            }
        }

        public decimal SurplusAmt
        {
            get
            {
                // Computed on each read, for example ReturnAmt 100 and InputTotalAmt 60 give 40.
                return m_ReturnAmt - m_InputTotalAmt;
            }
            set
            {
                m_SurplusAmt = value;

                RaisePropertyChanged("SurplusAmt");
            }
        }

        public ObservableCollection<t_sale_payway_Model> m_salePaywayList = new ObservableCollection<t_sale_payway_Model>();
        public ObservableCollection<t_sale_payway_Model> salePaywayList
        {
            get { return m_salePaywayList; }
            set
            {
                m_salePaywayList = value;
                RaisePropertyChanged("salePaywayList");
            }
        }

        private ObservableCollection<PaywayinfoModel> m_PayWayList;
        /// <summary>
        /// 币种列表
        /// </summary>
        public ObservableCollection<PaywayinfoModel> PayWayList
        {
            get { return m_PayWayList; }
            set
            {
                m_PayWayList = value;
                RaisePropertyChanged("PayWayList");
            }
        }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public BillReturnPaywayViewModel(Action closeAction, Action OkcloseAction, decimal rtnamt)
        {
            OKCommand = new DelegateCommand(okCommand);
            CloseCommand = new DelegateCommand(closeCommand);

            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            // Set before the cash row is built, because that row copies ReturnAmt into payamt and
            // rramt.
            this.ReturnAmt = rtnamt;
            this.PayWayList = BaseHelper.ToObservableCollection(payBusiness.GetReturnPayWayList());

            PaywayinfoModel cashpayway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(Constants.PAY_CASH);

            // A rate of 0 is treated as 1, so with a refund of 50 and rate 0 the cash row gets
            // payamt 50 and rramt 50.
            salePaywayList.Add(

             new t_sale_payway_Model()
             {
                 payid = cashpayway.payid,
                 paycode = cashpayway.code,
                 payname = cashpayway.name,
                 rate = cashpayway.rate == 0 ? 1 : cashpayway.rate,
                 payamt = ReturnAmt,
                 rramt = ReturnAmt * (cashpayway.rate == 0 ? 1 : cashpayway.rate)
             }
           );

            // Four blank rows give five in all; with no payid they are skipped by every total and
            // by getSalePayWayList.
            for (int i = 1; i <= 4; i++)
            {
                salePaywayList.Add(new t_sale_payway_Model());
            }


        }



        private void closeCommand(object obj)
        {
            BaseClose();
        }

        private void okCommand(object obj)
        {
            // Counts only rows with a payid and a positive rramt, the same filter CalcTotalAmt
            // uses.
            decimal saleTotalAmt = salePaywayList.Where(c => c.rramt > 0 && !string.IsNullOrWhiteSpace(c.payid)).Sum(c => c.rramt);
            // The total must equal ReturnAmt exactly; a shortfall or an excess each shows a
            // message and keeps the dialog open.
            if (saleTotalAmt < ReturnAmt)
            {
                CMessageBox.Show("剩余应退:" + (ReturnAmt - saleTotalAmt).ToString("0.00") + "请继续输入", CMessageBoxButton.OK, "");
                return;
            }
            if (saleTotalAmt > ReturnAmt)
            {
                CMessageBox.Show("输入的退货金额:" + saleTotalAmt.ToString("0.00") + "\r\n超出 退货金额[" + ReturnAmt.ToString("0.00") + "]", CMessageBoxButton.OK, "");
                return;
            }
            PaywayinfoModel memberPay = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(Constants.PAY_MEMBERCARD);
            /*检验是否有退会员卡币种*/
            List<t_sale_payway_Model> memberPayList = salePaywayList.ToList().FindAll(c => c.rramt >= 0 && c.payid == memberPay.payid);
            if (memberPayList.Count() > 0)
            {
              /*  一定弹出会员卡查询，对于没有退会员卡金额的会员卡自动弹出 确保正确性   */
                MemberInfoModel queryMemberInfoVM = null;
                /*人脸会员不需要输入会员卡号*/
                if (Program.systemParam.MemberFace == 1)
                {
                    queryMemberInfoVM = FaceService.MemberFaceDetect();
                }
                else
                {
                    MemberRead Qrymem = new MemberRead(EnumMemberReadType.MemberCardNo, false, 0);
                    // Cancelling the card dialog leaves the rows unchanged and the dialog open.
                    if (Qrymem.ShowDialog() == false)
                        return;
                    MemberReadViewModel qryvm = (MemberReadViewModel)Qrymem.DataContext;
                    queryMemberInfoVM = qryvm.Member;
                }
                // With no member found, the dialog stays open.
                if (queryMemberInfoVM == null)
                {
                    return;
                }



                foreach (var pay in memberPayList)
                {
                    pay.vipid = queryMemberInfoVM.vipid;
                    pay.vipno = queryMemberInfoVM.vipno;
                    pay.vipname = queryMemberInfoVM.vipname;
                    // Stores the member balance plus the refund on this row, for example 20 plus
                    // 30 gives 50.
                    pay.vipnowmoney = queryMemberInfoVM.nowmoney + pay.rramt;
                }
            }


            // Only an explicit Yes proceeds to BaseOkClose; any other answer leaves the dialog
            // open.
            if (CMessageBox.Show("本次退货:" + ReturnAmt.ToString("0.00") + "\r\n请确认是否正确", "商品退货", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            BaseOkClose();  
        }


        public void CalcTotalAmt()
        {
            // Setting InputTotalAmt also raises SurplusAmt, so the remaining amount refreshes
            // after each call.
            InputTotalAmt = salePaywayList.Where(c => c.rramt > 0 && !string.IsNullOrWhiteSpace(c.payid)).Sum(c => c.rramt);
        }

        /// <summary>
        /// 重新修正退币与跟最新币种匹配
        /// </summary>
        /// <returns></returns>
        public List<t_sale_payway_Model> getSalePayWayList()
        {
            // Accepts rramt of 0, unlike the positive-only filter in okCommand, and keeps the same
            // row objects, so the updates below also change salePaywayList.
            List<t_sale_payway_Model> list = salePaywayList.ToList().FindAll(
                    c => c.rramt >= 0 && !string.IsNullOrWhiteSpace(c.payid));
            
            foreach (t_sale_payway_Model pay in list)
            {
                PaywayinfoModel payway =  PayWayList.FirstOrDefault(c => c.payid == pay.payid);
                // Only rows whose payid is found in PayWayList get their code, name and point flag
                // refreshed from it.
                if (payway != null)
                {
                    pay.payid = payway.payid;
                    pay.paycode = payway.code;
                    pay.payname = payway.name;
                    pay.pointflag = payway.pointflag;
                }
                else
                {
                    // An unmatched row is logged but still returned, with the code and name it
                    // already had.
                    Log4NetService.NotesToFile("按单退币种编码[" + pay.paycode + "]在本地无效");
                }
            }
            return list;
        }
    }
}
