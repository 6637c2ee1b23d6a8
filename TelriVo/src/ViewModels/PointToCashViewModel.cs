#region
/***************************************************
 * 功能描述：订单积分抵现处理                      *
 **************************************************
*/
#endregion
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Dialog view model that turns a member's points into a cash amount for the current bill; on
    /// OK, the validated amounts are left in retPointAmt and retUsePoint for the caller to read.
    /// </summary>
    public class PointToCashViewModel : BaseViewModel
    {
        #region//属性声明
        private MemberInfoModel m_Member;//会员
        private string m_usePoint;
        private string m_pointAmt;
        /// <summary>
        /// Sale lines passed to both memberBusiness point queries, so the point cost can depend on
        /// what is being bought.
        /// </summary>
        private List<t_sale_detail_Model> detailList;
        #region//界面绑定变量声明
        /// <summary>
        /// 会员
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }

        public string usePoint
        {
            get { return m_usePoint; }
            set
            {
                m_usePoint = value;
                RaisePropertyChanged("usePoint");
            }
        }

        public string pointAmt
        {
            get { return m_pointAmt; }
            set
            {
                m_pointAmt = value;
                RaisePropertyChanged("pointAmt");
            }
        }
        #endregion
        #region //内部变量
        /// <summary>
        /// Set only when GetMemberPointAmt succeeds; otherwise it stays 0, so any positive amount
        /// the user enters is clamped to 0 and later rejected by checkPoint.
        /// </summary>
        private decimal maxPointAmt;//可用积分对应的最大抵现金额
        private decimal maxUsePoint;//最大积分
        #endregion
        #region//返回值变量
        /// <summary>
        /// Filled by checkPoint just before BaseOkClose, so they hold meaningful values only after
        /// an OK close.
        /// </summary>
        public decimal retUsePoint;
        public decimal retPointAmt;
        /// <summary>
        /// Amount still due on the bill; checkPoint asks for confirmation when the cash amount is
        /// above it.
        /// </summary>
        private decimal billDueinAmt;
        #endregion
        #endregion
        #region//命令变量声明
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand TagTextChangedCommand { get; set; }


        #endregion
        public PointToCashViewModel(Action closeAction, Action OkcloseAction, MemberInfoModel member, t_vip_type_Model memberType, List<t_sale_detail_Model> list, decimal dueinamt)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TagTextChangedCommand = new DelegateCommand(tagTextChangedCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            Member = member.DeepClone();
            detailList = list.DeepClone();

            var ret = memberBusiness.GetMemberPointAmt(Member, memberType, detailList);
            if (ret.Success)
            {
                // 可用积分,抵现金额
                object[] objs = ret.ArrayData;

                usePoint = objs[0].ToString();
                pointAmt = objs[1].ToString();

                // 记录最大积分及最大抵现金额
                maxPointAmt = Convert.ToDecimal(pointAmt);
                maxUsePoint = Convert.ToDecimal(usePoint);
            }
            // The due amount replaces the computed maximum as the starting input, and
            // tagTextChangedCommand then clamps it: with a maximum of 30 and 50 due, the field
            // becomes 30 and usePoint becomes all available points; with 20 due, the points for 20
            // are looked up.
            billDueinAmt = dueinamt;
            pointAmt = dueinamt.ToString();
            tagTextChangedCommand(null);
        }

        # region//委托
        delegate BusunessResult SearchPointAmtHandler();
        #endregion

        #region//命令事件函数
        //关闭按钮
        private void Closecommand(object obj)
        {
            this.BaseClose();
        }
        /// <summary>
        /// 点击小键盘事件
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            Button btClick = obj as Button;
            if (btClick != null)
            {
                if (btClick.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (btClick.Name == "keyOk")
                {
                    // A negative result keeps the dialog open so the user can correct the amounts.
                    if (checkPoint() < 0)
                        return;
                    this.BaseOkClose();
                }
            }
        }

        int checkPoint()
        {
            // If parsing fails, retPointAmt is 0, so text that is not a number is rejected by the
            // check below.
            decimal.TryParse(pointAmt, out retPointAmt);
            if (retPointAmt <= 0)
            {
                CMessageBox.Show("抵现金额无效", (int)CMessageBoxImage.None, "");
                return -1;
            }
            // Going over the due amount is allowed, but only after the user answers Yes.
            if (retPointAmt > billDueinAmt)
            {
                var ret = CMessageBox.Show("抵现金额【" + pointAmt + "】\r\n超过账单待收金额【" + billDueinAmt.ToString("##0.00") + "】\r\n是否继续？", CMessageBoxButton.YesNO);
                if (ret != CMessageBoxResult.Yes)
                    return -1;
            }
            // usePoint is empty when the point lookup failed; it then parses to 0 and is rejected.
            decimal.TryParse(usePoint, out retUsePoint);
            if (retUsePoint <= 0)
            {
                CMessageBox.Show("消耗积分无效", (int)CMessageBoxImage.None, "");
                return -1;
            }

            return 1;
        }

        // 抵现积分变更,重新计算消耗积分
        void tagTextChangedCommand(object obj)
        {
            // Cleared first so that a failed lookup or a non-positive amount leaves no stale point
            // count behind.
            usePoint = "";
            decimal val = 0;
            decimal.TryParse(pointAmt, out val);
            if (val > 0)
            {
                // Any amount at or above the maximum uses all points at once, without calling the
                // business layer.
                if (val >= maxPointAmt)       // 全部积分
                {
                    val = maxPointAmt;
                    pointAmt = (val).ToString();
                    usePoint = maxUsePoint.ToString();
                    return;
                }

                // 按指定抵现金额计算消耗积分
                var ret = memberBusiness.GetUsePointByMoney(Member, val, detailList);
                if (ret.Success)
                {
                    // 消耗积分
                    object[] objs = ret.ArrayData;
                    usePoint = objs[0].ToString();
                }
            }
        }

        #endregion
    }
}
