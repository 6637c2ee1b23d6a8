/*
 * A dialog view model for members' count cards. It finds a member from a typed code, an IC card
 * reader or face detection, loads that member's card rows into CardNumList, and lets the user tick
 * rows and set a count on each. OK then runs either a consumption or a refund, depending on
 * RefundFlag. Each path checks the ticked rows, turns them into string dictionaries, submits them
 * with a new bill number, reloads the member and prints a ticket. Afterwards the dialog either
 * closes or, when CloseFlag is on, clears itself for the next member. CloseFlag is read from and
 * saved to a stored parameter.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Constructed once per dialog with RefundFlag already fixed by the caller, although the refund
    /// toggle command can later reload the rows for the current mode.
    /// </summary>
    public class MemberCardNumPayViewModel : BaseViewModel
    {
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand SelectionChangedCommand { get; set; }
        public DelegateCommand SelectionChangedComand { get; set; }
        public DelegateCommand NumDecCommand { get; set; }
        public DelegateCommand NumAddCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand RePrintCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand RefundFlagCheckCommand { get; set; }
        public DelegateCommand FaceDetectCommand { get; set; }
        public DelegateCommand CloseFlagCommand { get; set; }
        /// <summary>
        /// An empty model whose id is 0 means no member is loaded, and PayCardNum and RefundCardNum
        /// check for exactly that before submitting.
        /// </summary>
        public MemberInfoModel Member
        {
            get
            {
                return m_Member;
            }

            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }
        /// <summary>
        /// 输入的卡号或手机号
        /// </summary> 
        public string InputCode
        {
            get
            {
                return m_InputCode;
            }

            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }
        /// <summary>
        /// 数字键盘显示标志
        /// </summary>
        public bool ShowNumKeyboard
        {
            get
            {
                return m_ShowNumKeyboard;
            }

            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return m_Remark;
            }

            set
            {
                m_Remark = value;
                RaisePropertyChanged("Remark");
            }
        }
        /// <summary>
        /// The setter replaces the whole collection after each server load, so rows and their
        /// entered counts are not kept across reloads; only IsSelected rows with refundnum above 0
        /// take part in OK.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_vip_cardnum_total_Model> CardNumList
        {
            get
            {
                return m_CardNumList;
            }

            set
            {
                m_CardNumList = value;
                RaisePropertyChanged("CardNumList");
            }
        }
        /// <summary>
        /// 退货模式标志
        /// </summary>
        public bool RefundFlag
        {
            get
            {
                return m_RefundFlag;
            }

            // WinTitle and RefundColTitle are also raised because both getters compute their text
            // from this flag.
            set
            {
                m_RefundFlag = value;
                RaisePropertyChanged("RefundFlag");
                RaisePropertyChanged("WinTitle");
                RaisePropertyChanged("RefundColTitle");
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string WinTitle
        {
            // The title comes from RefundFlag alone, so a value given to the setter is stored in
            // m_WinTitle but is not what this getter returns.
            get
            {
                if (RefundFlag)
                {
                    return "次卡退货";
                }
                else
                {
                    return "次卡消费";
                }                
            }

            set
            {
                m_WinTitle = value;
                RaisePropertyChanged("WinTitle");
            }
        }
        /// <summary>
        /// 退货数列头
        /// </summary>
        public string RefundColTitle
        {
            // The column header is chosen from RefundFlag in the same way as WinTitle, independent
            // of m_RefundColTitle.
            get
            {
                if (RefundFlag)
                {
                    return "退货次数";
                }
                else
                {
                    return "本次消费";
                }
            }

            set
            {
                m_RefundColTitle = value;
                RaisePropertyChanged("RefundColTitle");
            }
        }
        /// <summary>
        /// The row that numAddCommand and numDecCommand change; null makes both commands do
        /// nothing.
        /// </summary>
        public t_vip_cardnum_total_Model SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }

            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// 自动关闭标志
        /// </summary>
        public bool CloseFlag
        {
            get
            {
                return m_CloseFlag;
            }

            set
            {
                m_CloseFlag = value;
                RaisePropertyChanged("CloseFlag");
            }
        }
        /// <summary>
        /// 销售员
        /// </summary>
        public ObservableCollection<object> BindSalesClerklist
        {
            get
            {
                return m_BindSalesClerklist;
            }
            set
            {
                m_BindSalesClerklist = value;
                RaisePropertyChanged("BindSalesClerklist");
            }
        }

        private string m_InputCode;
        private bool m_ShowNumKeyboard;
        private string m_Remark;
        private bool m_RefundFlag;
        private t_vip_cardnum_total_Model m_SelectedItem;
        private bool m_CloseFlag;
        /// <summary>
        /// Starting with an empty model rather than null lets the id checks report no member until
        /// a search succeeds.
        /// </summary>
        private MemberInfoModel m_Member = new MemberInfoModel();
        private ObservableCollection<t_vip_cardnum_total_Model> m_CardNumList = new ObservableCollection<t_vip_cardnum_total_Model>();
        /// <summary>
        /// 标题
        /// </summary>
        private string m_WinTitle = "次卡消费";
        /// <summary>
        /// 退货数列头
        /// </summary>
        private string m_RefundColTitle = "本次消费";
        /// <summary>
        /// 销售员列表
        /// </summary>
        ObservableCollection<object> m_BindSalesClerklist = new ObservableCollection<object>();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        /// <param name="refund"></param>
        /// <param name="win"></param>
        public MemberCardNumPayViewModel(Action closeAction, Action OkcloseAction, bool refund, MemberCardNumPay win)
        {
            // The window reference is kept so oKCommand can return focus to its txtInput box when
            // continuing.
            thisWin = win;
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);

            NumDecCommand = new DelegateCommand(numDecCommand);
            NumAddCommand = new DelegateCommand(numAddCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);

            SearchCommand = new DelegateCommand(searchCommand);
            RePrintCommand = new DelegateCommand(rePrintCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            RefundFlagCheckCommand = new DelegateCommand(refundFlagCheckCommand);
            FaceDetectCommand = new DelegateCommand(faceDetectCommand);
            CloseFlagCommand = new DelegateCommand(closeFlagCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // Assigned through the property so the title and column header notifications fire at
            // start.
            RefundFlag = refund;
            // The stored parameter defaults to "0" when absent, and only the exact value "1" turns
            // auto-continue on.
            CloseFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberCardNumPayCloseFlag, "0");
            CloseFlag = CloseFlagParam.value == "1" ? true : false;
            // The clerk list is loaded once here; PayCardNum and RefundCardNum look up saleid
            // values against it.
            SalesClerklist = sysUserBusiness.GetSalesClerklist().ToList();
            // A user with empty id and name is appended so a row can pick no clerk; such a row's
            // blank saleid skips the saleid and salename keys at submit time.
            sys_user_Model nouser = new sys_user_Model();
            nouser.userid = "";
            nouser.name = "";
            SalesClerklist.Add(nouser);
            BindSalesClerklist = SalesClerklist.ToObservableCollection<object>();
        }

        /// <summary>
        /// 系统用户（营业员）列表
        /// </summary>
        List<sys_user_Model> SalesClerklist;
        /// <summary>
        /// 自动关闭标志
        /// </summary>
        t_bi_parameter_Model CloseFlagParam;
        /// <summary>
        /// 连续输入时尽快关闭当前对话框
        /// </summary>
        TelriVo.UI.MemberCardNumPay thisWin;
        /// <summary>
        /// 关闭弹出窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(object obj)
        {
            // A negative result means a check failed, the password prompt was cancelled or the
            // server refused; the dialog then stays open with its rows unchanged.
            if (RefundFlag)
            {
                //退货处理
                if (RefundCardNum() < 0)
                {
                    return;
                }                
            }
            else
            {
                //消费处理
                if (PayCardNum() < 0)
                {
                    return;
                }                
            }
            // With auto-continue off, a successful operation ends the dialog through BaseOkClose.
            if(!CloseFlag)
            {
                BaseOkClose();
                return;
            }
            //继续
            InputCode = "";
            Member = new MemberInfoModel();
            CardNumList.Clear();
            thisWin.txtInput.Focus();
        }

        private void BtClosecommand(object obj)
        {
            // Only Button parameters are handled: keyOk runs a search with the current input,
            // keyClose does nothing extra, and either one hides the numeric keyboard.
            var item = obj as Button;
            if (item != null)
            {
                if (item.Name == "keyClose")
                {
                }
              else if (item.Name == "keyOk")
                {
                    searchCommand(null);
                }
                ShowNumKeyboard = false;
            }
        }
        /// <summary>
        /// 次卡消费处理
        /// </summary>
        private int PayCardNum()
        {
            // With no member loaded, OK first tries a search with the current input and still
            // returns -1, so a second OK is needed after the rows appear.
            if (Member == null || Member.id == 0)
            {
                searchCommand(null);
                return -1;
            }

            //操作数大于0的次卡
            List<t_vip_cardnum_total_Model> cardnumlist = CardNumList.ToList().FindAll(c => c.IsSelected && c.refundnum > 0);
            if (cardnumlist == null || cardnumlist.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberCardNumTotalSelectFirst);
                return -1;
            }
            //判断待操作次卡剩余数
            var modelitem = cardnumlist.FirstOrDefault(c => c.refundnum > c.surplus);
            if (modelitem != null)
            {
                CMessageBox.Show("[" + modelitem.name + "]\r\n剩余次数[" + modelitem.surplus.ToString() + "]不足" + modelitem.refundnum.ToString());
                return -1;
            }
            //判断待操作次卡有效期
            modelitem = cardnumlist.FirstOrDefault(c => c.validdate.HasValue && c.validdate != default(DateTime) && Convert.ToDateTime(c.validdate) < DateTime.Now.Date);
            if (modelitem != null)
            {
                CMessageBox.Show("[" + modelitem.name + "]\r\n已超过有效期[" + modelitem.validdate.Value.ToString("yyyy-MM-dd") + "]");
                return -1;
            }

            //输入密码
            if (Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1
                    && !string.IsNullOrWhiteSpace(Member.password))
            {
                MemberInputPWD passWin = new MemberInputPWD(Member.password);
                if (passWin.ShowDialog() == false)
                {
                    return -1;
                }
            }

            // Each ticked row becomes one dictionary of string values; validdate is written as
            // yyyy-MM-dd or an empty string.
            List<Dictionary<string, string>> jsonlist = new List<Dictionary<string, string>>();
            foreach (t_vip_cardnum_total_Model item in cardnumlist)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("productid", item.productid);
                dic.Add("productname", item.name);
                dic.Add("qty", item.refundnum.ToString());
                //order 已校验，提交时使用的是提取时的剩余次数
                dic.Add("surplus", item.surplus.ToString());
                dic.Add("validdate", !item.validdate.HasValue ? "" : item.validdate.Value.ToString("yyyy-MM-dd"));
                // A saleid not found in SalesClerklist is sent as empty saleid and salename, while
                // a blank saleid adds neither key.
                if (!string.IsNullOrWhiteSpace(item.saleid))
                {
                    var s = SalesClerklist.FirstOrDefault(c => c.userid == item.saleid);
                    if (s != null)
                    {
                        dic.Add("saleid", s.userid);
                        dic.Add("salename", s.name);
                    }
                    else
                    {
                        dic.Add("saleid", "");
                        dic.Add("salename", "");
                    }
                }
                jsonlist.Add(dic);
            }

            // The bill number is taken before submitting, and a failed result leaves Member and
            // CardNumList as they were.
            string billno = memberBusiness.GetMemberBillNo();
            BusunessResult result = memberBusiness.MemberPayNum(Member, jsonlist, billno, Remark);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            // The returned member replaces the current one; if it carries no card list, the old
            // rows stay on screen.
            Member = (MemberInfoModel)result.Data;
            if (Member.CardNumList != null)
            {
                CardNumList = Member.CardNumList.ToObservableCollection();
            }
            // The printed rows are the row objects from before the reload, and Print overwrites
            // their addnum, decnum and Opernum.
            Print(cardnumlist);
            // Only consumption shows a success message; the refund path returns without one.
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            return 1;
        }
        /// <summary>
        /// 次卡退货处理
        /// </summary>
        private int RefundCardNum()
        {
            if (Member == null || Member.id == 0)
            {
                searchCommand(null);
                return -1;
            }

            //退货数大于0的次卡
            List<t_vip_cardnum_total_Model> cardnumlist = CardNumList.ToList().FindAll(c => c.IsSelected && c.refundnum > 0);
            if (cardnumlist == null || cardnumlist.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberCardNumTotalSelectFirst);
                return -1;
            }
            // A refund may not exceed the consumed count: decnum 2 with refundnum 3 is blocked,
            // while refundnum 2 passes despite the message wording.
            var modelitem = cardnumlist.FirstOrDefault(c => c.refundnum > c.decnum);
            if (modelitem != null)
            {
                CMessageBox.Show("[" + modelitem.name + "]\r\n退货次数[" + modelitem.refundnum.ToString() + "]应小于消费次数[" + modelitem.decnum.ToString() + "]");
                return -1;
            }

            List<Dictionary<string, string>> jsonlist = new List<Dictionary<string, string>>();
            foreach (t_vip_cardnum_total_Model item in cardnumlist)
            {
                 Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("productid", item.productid);
                dic.Add("productname", item.name);
                dic.Add("qty", item.refundnum.ToString());
                dic.Add("surplus", item.surplus.ToString());
                dic.Add("validdate", !item.validdate.HasValue ? "" : item.validdate.Value.ToString("yyyy-MM-dd"));
                if (!string.IsNullOrWhiteSpace(item.saleid))
                {
                    var s = SalesClerklist.FirstOrDefault(c => c.userid == item.saleid);
                    if (s != null)
                    {
                        dic.Add("saleid", s.userid);
                        dic.Add("salename", s.name);
                    }
                    else
                    {
                        dic.Add("saleid", "");
                        dic.Add("salename", "");
                    }
                }
                jsonlist.Add(dic);
            }

            string billno = memberBusiness.GetMemberBillNo();
            // Unlike consumption, no password is asked and Remark is not passed to the refund
            // call.
            BusunessResult result = memberBusiness.MemberRefundNum(Member, null, null, jsonlist, 0, billno);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            Member = (MemberInfoModel)result.Data;
            if (Member.CardNumList != null)
            {
                CardNumList = Member.CardNumList.ToObservableCollection();
            }
            Print(cardnumlist);
            return 1;
        }

        /// <summary>
        /// 退货数-1
        /// </summary>
        /// <param name="obj"></param>
        private void numDecCommand(object obj)
        {
            // The count never goes below 0.
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.refundnum > 0)
            {
                SelectedItem.refundnum--;
            }
        }
        /// <summary>
        /// 退货数+1
        /// </summary>
        /// <param name="obj"></param>
        private void numAddCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }
            // The count is capped at the remaining visits when consuming and at the consumed
            // visits when refunding. For example, with surplus 2 it stops at 2 when consuming.
            if (RefundFlag ? SelectedItem.refundnum < SelectedItem.decnum : SelectedItem.refundnum < SelectedItem.surplus)
            {
                SelectedItem.refundnum++;
            }
        }
        /// <summary>
        /// 显示/隐藏数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            // Toggles the keyboard; BtClosecommand hides it again when one of its keys is pressed.
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// 查找次卡信息
        /// </summary>
        /// <param name="obj"></param>
        private void searchCommand(object obj)
        {
            string code = InputCode;
            // The reader is used only when its port setting, compared in upper case, is not NONE,
            // and then an empty code or one of exactly 10 characters is replaced by what
            // ICCard.ReadCard returns.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                if (string.IsNullOrWhiteSpace(code) || code.Length == 10)
                {
                    //从IC卡读取器读取卡号
                    code = ICCard.ReadCard();
                    InputCode = code;
                }
            }
            // Checked after a possible card read, so a failed read with an empty input shows the
            // warning.
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }

            // A separate MemberSearchViewModel does the lookup, and its Member is taken only when
            // it is non-null with a non-zero id.
            MemberSearchViewModel searchVM = new MemberSearchViewModel();
            searchVM.GetMember(code, false);
            if (searchVM.Member != null && searchVM.Member.id != 0)
            {
                Member = searchVM.Member;
                SearchCardNum();
            }
            else
            {
                // A failed lookup clears the previous member and rows so OK cannot act on them.
                Member = new MemberInfoModel();
                CardNumList.Clear();
                CMessageBox.Show(Constants.MemberEmptyWarning);
            }
            // The input is cleared after both success and failure so the next code starts fresh.
            InputCode = "";
        }
        /// <summary>
        /// 查找会员的次卡信息
        /// </summary>
        private void SearchCardNum()
        {
            // Clears Member.CardNumList first; if the id is 0 nothing is fetched and the rows on
            // screen stay.
            if (Member.CardNumList != null)
            {
                Member.CardNumList.Clear();
            }
            if (Member.id == 0)
            {
                return;
            }
            // The fetch passes 1 in refund mode and 0 otherwise, so the rows depend on the mode;
            // that is why refundFlagCheckCommand reloads.
            int refundFlag = 0;
            if (RefundFlag)
            {
                refundFlag = 1;
            }
            BusunessResult result = memberBusiness.GetMemberInfo(Member.vipid, refundFlag);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            MemberInfoModel memberInfo = (MemberInfoModel)result.Data;
            // A null returned list leaves CardNumList with its previous rows.
            if (memberInfo.CardNumList != null)
            {
                CardNumList = memberInfo.CardNumList.ToObservableCollection();
            }
        }
        /// <summary>
        /// 补打小票
        /// </summary>
        /// <param name="obj"></param>
        private void rePrintCommand(object obj)
        {
        }
        /// <summary>
        /// 次卡面值小票打印
        /// </summary>
        /// <param name="refundList">提取大于零的次卡列表，退货时记录操作数（Opernum）</param>
        /// <param name="reprint"></param>
        private void Print(List<t_vip_cardnum_total_Model> refundList, bool reprint = false)
        {
            // The ticket operation type is 9 in refund mode and 8 otherwise.
            int opertype = RefundFlag ? 9 : 8;
            PrnVipOperInfo operModel = new PrnVipOperInfo()
            {                
                VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                VipOperType = opertype,
                VipOperUser = Program.systemParam.SysUserModel.name
            };
            PrnSendModel prnSendModel = new PrnSendModel();
            prnSendModel.TicketRePrint = reprint;//发送打印实体
            // The ticket is built from a DeepClone of Member with its card list set to only the
            // operated rows.
            MemberInfoModel member = Member.DeepClone<MemberInfoModel>();
            //打印只显示提取的次卡
            member.CardNumList = refundList;
            // Each printed row gets Opernum equal to its entered count, and its addnum and decnum
            // are taken from the row with the same id in Member.CardNumList, which after success
            // is the reloaded list; a row with no match prints 0 for both.
            foreach (t_vip_cardnum_total_Model cardnum in refundList)
            {
                cardnum.addnum = 0;
                cardnum.decnum = 0;
                cardnum.Opernum = cardnum.refundnum;
                var memberCard = Member.CardNumList?.FirstOrDefault(c => c.id == cardnum.id);
                if (memberCard != null)
                {
                    cardnum.addnum = memberCard.addnum;
                    cardnum.decnum = memberCard.decnum;
                }
            }
            PrnModelBusiness.PrnVipTickInfo(operModel, member, prnSendModel);
        }

        /// <summary>
        /// 退货模式选项
        /// </summary>
        /// <param name="obj"></param>
        private void refundFlagCheckCommand(object obj)
        {
            // Reloads rows for the mode now in RefundFlag, discarding counts and ticks entered so
            // far.
            SearchCardNum();
        }
        /// <summary>
        /// 刷脸识别
        /// </summary>     
        /// <param name="obj"></param>
        private void faceDetectCommand(object obj)
        {
            // A null result from face detection changes nothing; otherwise the found member is
            // cloned and its card rows loaded.
            MemberInfoModel m = FaceService.MemberFaceDetect();
            if (m == null)
            {
                return;
            }
            Member = m.DeepClone<MemberInfoModel>();
            SearchCardNum();
        }
        /// <summary>
        /// 自动关闭
        /// </summary>
        /// <param name="obj"></param>
        private void closeFlagCommand(object obj)
        {
            //自动关闭标志保存      
            CloseFlagParam.value = CloseFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(CloseFlagParam);
        }
    }
}
