/*
 * Binds physical IC cards to a run of sequential membership card numbers, one card per pass of a
 * background loop that pauses a second between passes. The constructor seeds the current number
 * from the caller's starting number and starts a BackgroundWorker. Each pass reads a card and
 * looks up the member filed under the current number. It then either attaches the card's RFID to
 * that member or, when automatic creation was requested, adds a new member of the given type. A
 * successful write advances the number, and the Close and OK commands set a shared flag that ends
 * the loop.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using Models.Commands;
using System.ComponentModel;
using System.Threading;
using Models;
using System.Windows;
using Models.DBModels;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 批量贴卡卡号操作界面
    /// </summary>
    public class BatchMakeCardViewModel : BaseViewModel//所有视图模型的基类
    {
        /// <summary>
        /// Template for auto-created members: only typeid is set up front, and each creation fills
        /// in the card fields before a deep copy is saved.
        /// </summary>
        private MemberInfoModel m_Member;//会员信息 Model

        /// <summary>
        /// 卡号
        /// </summary>
        private string m_VipCardNo = "";

        /// <summary>
        /// 其他属性
        /// </summary>
        private int m_VipCardNoLen = 5;
        /// <summary>
        /// Status text naming the number the next card will be written to.
        /// </summary>
        private string m_CurrVipCardInfo = "";
        /// <summary>
        /// Result of the latest pass: a success message, an error, or the reason the card was
        /// skipped.
        /// </summary>
        private string m_ShowWriteInfo = "";
        private TelriVo.UI.BatchMakeCard thisWin; //批量贴卡

        /// <summary>
        /// 卡号
        /// </summary>
        public string VipCardNo
        {
            get { return m_VipCardNo; }
            set
            {
                m_VipCardNo = value;
                RaisePropertyChanged("VipCardNo");
            }
        }
        /// <summary>
        /// 其他属性
        /// </summary>
        public int VipCardNoLen
        {
            get { return m_VipCardNoLen; }
            set
            {
                m_VipCardNoLen = value;
                RaisePropertyChanged("VipCardNoLen");
            }
        }
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }
        public string CurrVipCardInfo
        {
            get { return m_CurrVipCardInfo; }
            set
            {
                m_CurrVipCardInfo = value;
                RaisePropertyChanged("CurrVipCardInfo");
            }
        }
        public string ShowWriteInfo
        {
            get { return m_ShowWriteInfo; }
            set
            {
                m_ShowWriteInfo = value;
                RaisePropertyChanged("ShowWriteInfo");
            }
        }

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        //后台处理多线程
        public BackgroundWorker bwAsyn = new BackgroundWorker();

        private string sTmpVipTypeID = "0";
        /// <summary>
        /// When true, a missing member record under the current number is created instead of being
        /// reported as missing.
        /// </summary>
        private bool bTmpVipInfoFlag = false;

        /// <summary>
        /// bMakeVipInfoFlag enables automatic creation, vipTypeID is the type given to created
        /// members, and sBeginCardNo is the first number to write; its length fixes the width used
        /// for every later number.
        /// </summary>
        public BatchMakeCardViewModel(Action close, Action okclose, TelriVo.UI.BatchMakeCard win, bool bMakeVipInfoFlag, string vipTypeID, string sBeginCardNo)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(oKCommand); 
            _closeAction = close;
            _OkcloseAction = okclose;
            this.thisWin = win;
            // Offline, the dialog closes before Member is created or the worker is started, so no
            // card is ever read.
            if (!Program.systemParam.IsOnline)
            {
                CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning);
                this.BaseClose();
                return;
            }
            Member = new MemberInfoModel();

            bTmpVipInfoFlag = bMakeVipInfoFlag;
            sTmpVipTypeID = vipTypeID;
            Member.typeid = vipTypeID;
            VipCardNo = sBeginCardNo;
            // For example, a start of "00100" gives a width of 5, which stays fixed while the
            // number advances.
            VipCardNoLen = VipCardNo.Length;
            CurrVipCardInfo = "当前写卡卡号：" + VipCardNo;

            bwAsyn.DoWork += new DoWorkEventHandler(BWAsyn_DoWork);
            bwAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);
            bwAsyn.WorkerSupportsCancellation = true;
            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync();
            }
        }

        /// <summary>
        /// An exception thrown in DoWork ends the loop and arrives here as e.Error; its message
        /// becomes the status text and no new loop is started.
        /// </summary>
        private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ShowWriteInfo = e.Error.Message;
            }
        }

        /// <summary>
        /// Runs on the worker thread, so the property setters used here raise their change
        /// notifications from that thread.
        /// </summary>
        private void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            do
            {
                string sVipCardRFID = "";
                //修改读卡方式
                sVipCardRFID = Lierda.WPFHelper.ICCard.ReadCard();
                if (!string.IsNullOrWhiteSpace(sVipCardRFID))
                {
                    //根据卡号显示会员信息
                    MemberSearchViewModel msearch = new MemberSearchViewModel();
                    // The member is looked up by the current sequential number, not by the RFID
                    // just read; the RFID is only checked for prior use.
                    msearch.GetMemberNoTip(this.VipCardNo, false, true);
                    if (msearch.Member != null && msearch.Member.id != 0)//找到卡档案
                    {
                        MemberInfoModel foundMember = msearch.Member;
                        BusunessResult chkrfcard = memberBusiness.PubMemberExists(sVipCardRFID, true);
                        // A return value of 1 counts the RFID as already in use, so the card is
                        // skipped with HasWriteCard instead of being bound a second time.
                        if (chkrfcard.iRetValue != 1)
                        {
                            
                            foundMember.rfcardid = sVipCardRFID;
                            BusunessResult upd = memberBusiness.MemberEdit(foundMember);
                            if (upd.Success == false)
                            {
                                ShowWriteInfo = upd.Message;
                            }
                            else
                            {
                                ShowWriteInfo = "卡号：" + VipCardNo + " " + Constants.WriteCardSuccess;
                                // Advances only after a successful save. For example, "00099"
                                // parses to 99, plus 1 gives "100", which is then passed to
                                // SubStringByCharLeft with width 5 and "0". int.Parse throws on a
                                // non-numeric value or one beyond int range, which ends the loop
                                // through the completed handler.
                                VipCardNo = (int.Parse(VipCardNo) + 1).ToString().SubStringByCharLeft(VipCardNoLen, "0");
                                CurrVipCardInfo = "当前写卡卡号：" + VipCardNo;
                            }
                        }
                        else
                        {
                            ShowWriteInfo = Constants.HasWriteCard;
                        }
                    }
                    else
                    {
                        if (bTmpVipInfoFlag)//批量发卡 自动创建卡档案
                        {
                            BusunessResult chkrfcard = memberBusiness.PubMemberExists(sVipCardRFID, true);
                            if (chkrfcard.iRetValue != 1)
                            {
                                // The type is validated before any record is built, so an invalid
                                // type is reported on each pass without adding anything.
                                t_vip_type_Model vip_typechk = memberBusiness.QueryVipType<t_vip_type_Model>(Member.typeid);
                                if (vip_typechk == null)
                                {
                                    ShowWriteInfo = Constants.MemberTypeInvalidWarning;
                                }
                                else
                                {
                                    Member.rfcardid = sVipCardRFID;
                                    Member.vipno = VipCardNo;
                                    Member.vipname = VipCardNo;

                                    // A deep copy with cardstatus 1 is what gets saved, so the
                                    // Member template itself is not the object handed to
                                    // MemberAdd.
                                    var memberInfo = Member.DeepClone();
                                    memberInfo.cardstatus = 1;
                                    var result = memberBusiness.MemberAdd(memberInfo, null
                                    , null, 0, 0, memberBusiness.GetMemberBillNo(), Member.jscardid);
                                    if (result.Success == false)
                                    {
                                        ShowWriteInfo = result.Message;
                                    }
                                    else
                                    {
                                        ShowWriteInfo = "卡号：" + VipCardNo + " " + Constants.WriteCardSuccess;
                                        VipCardNo = (int.Parse(VipCardNo) + 1).ToString().SubStringByCharLeft(VipCardNoLen, "0");
                                        CurrVipCardInfo = "当前写卡卡号：" + VipCardNo;
                                    }
                                }
                            }
                            else
                            {
                                //这里返回卡已存在
                                ShowWriteInfo = Constants.HasWriteCard; 
                            }
                        }
                        else
                            ShowWriteInfo = "卡号：" + VipCardNo + " 档案不存在！";
                    }
                }
                else
                {
                    // An empty read, whether no card is present or the read failed, is only
                    // reported; the loop retries after the pause.
                    ShowWriteInfo = Constants.ReadICCardError; 
                }
                // The pause paces card reads and also sets how quickly the stop flag is noticed,
                // up to about one second after a command.
                Thread.Sleep(1000);//延迟1秒钟

            } while (!bPressOk);
            // Reached only after bPressOk is set, by which time the loop has already ended.
            bwAsyn.CancelAsync();
        }

        /// <summary>
        /// Set on the UI thread by either command and read by the worker loop after each pass.
        /// </summary>
        private bool bPressOk = false; //按下确定，或取消按钮
        /// <summary>
        /// Close and OK both stop the loop; they differ only in calling BaseClose versus
        /// BaseOkClose.
        /// </summary>
        private void Closecommand(object obj)
        {
            bPressOk = true;
            this.BaseClose();
        }

        private void oKCommand(object obj)
        {
            bPressOk = true;
            this.BaseOkClose();
        }
    }
}
