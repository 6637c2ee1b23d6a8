/*
 * Dialog for a mid-shift cash withdrawal. On OK it checks the amount, looks up the employee by the
 * typed code, stores a withdrawal record and starts the upload worker. If PrnFlag is set it prints
 * a voucher, and then it adds system and display log entries, sends them, and closes with the OK
 * action. An unknown employee code shows a message and leaves the dialog open. Only the
 * four-argument constructor turns printing on and sets the OK close action.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace TelriVo.ViewModels
{
    public class WorkInTurnMoneyViewModel : BaseViewModel
    {
        string m_WorkNo;
        /// <summary>
        /// 员工工号
        /// </summary>
        public string WorkNo
        {
            get { return m_WorkNo; }
            set { m_WorkNo = value; RaisePropertyChanged("WorkNo"); }
        }


        string m_WorkMoney;
        /// <summary>
        /// 提款金额
        /// </summary>
        public string WorkMoney
        {
            get { return m_WorkMoney; }
            set { m_WorkMoney = value; RaisePropertyChanged("WorkMoney"); }
        }

        string m_WorkMemo;
        /// <summary>
        /// 提款备注
        /// </summary>
        public string WorkMemo
        {
            get { return m_WorkMemo; }
            set { m_WorkMemo = value; RaisePropertyChanged("WorkMemo"); }
        }

        string m_CurrShowText;
        /// <summary>
        /// 当前状态显示文字
        /// </summary>
        public string CurrShowText
        {
            get { return m_CurrShowText; }
            set { m_CurrShowText = value; RaisePropertyChanged("CurrShowText"); }
        }


        bool m_PrnFlag;
        public bool PrnFlag
        {
            get { return m_PrnFlag; }
            set { m_PrnFlag = value; RaisePropertyChanged("PrnFlag"); }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 重写关闭命令
        /// </summary>
        public DelegateCommand BtCloseCommand { get; set; }
        /// <summary>
        /// This constructor leaves PrnFlag false and sets no OK close action, so a successful
        /// withdrawal made through it prints nothing.
        /// </summary>
        public WorkInTurnMoneyViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(this.Closecommand);
            BtCloseCommand = new DelegateCommand(this.BtClosecommand);
            this._closeAction = closeAction;
        }


        public WorkInTurnMoneyViewModel(string TmpShowText,string TmpShowWater ,Action closeAction, Action OkcloseAction)
        {
            PrnFlag = true;
            CloseCommand = new DelegateCommand(this.Closecommand);
            BtCloseCommand = new DelegateCommand(this.BtClosecommand);
            // The caption is fixed here; the two text arguments of this constructor are not read.
            CurrShowText = "中途提款";
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
        }


        private void Closecommand(object obj)
        {
            BaseClose();
        }
        private void BtClosecommand(object obj)
        {
            if (obj is System.Windows.Controls.Button)
            {
                System.Windows.Controls.Button currKey = (System.Windows.Controls.Button)obj;
                if (currKey.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (currKey.Name == "keyOk")
                {
                    sys_user_Model MineUser = new sys_user_Model();
                    // The amount must be above 0 and at most Constants.MaxPriceNumber. Text that
                    // is not numeric is rejected with the same warning.
                    decimal tmpWorkMoney;
                    if (string.IsNullOrWhiteSpace(WorkMoney) || !decimal.TryParse(WorkMoney, out tmpWorkMoney) || tmpWorkMoney <= 0)
                    {
                        CMessageBox.Show("提款金额必须大于0！", (int)CMessageBoxImage.None);
                        return;
                    }
                    if (decimal.Parse(WorkMoney) > Constants.MaxPriceNumber)
                    {
                        CMessageBox.Show("提款金额不能超过" + Constants.MaxPriceNumber, (int)CMessageBoxImage.None);
                        return;
                    }
                    // The employee who takes the money is looked up by the typed code. The
                    // logged-in cashier is recorded apart from them in cashid and cashname.
                    MineUser = sysUserBusiness.GetSysUserModelByCode(WorkNo);
                    if (MineUser != null)
                    {
                        t_halfdraw_flow_Model model = new t_halfdraw_flow_Model();
                        model.machno = CommBusiness.GetMachNo();
                        model.sid = Program.systemParam.sid;
                        model.spid = Program.systemParam.spid;
                        // The withdrawing employee's id and name go into the operator fields of
                        // the record.
                        model.operid = MineUser.userid.ToString();
                        model.opername = MineUser.name;
                        model.createtime = CommBusiness.GetDateTimeNow();
                        model.amt = decimal.Parse(WorkMoney);
                        // A cashier with no user id is stored as an empty string.
                        model.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
                        model.cashname = CommBusiness.systemParam.SysUserModel.name;
                        model.memo = WorkMemo;

                        // The record is stored before the upload worker starts, so the upload can
                        // pick up this withdrawal.
                        turnWorkBusiness.InsertGetMoneyRec(model);
                        Program.zmmainVeiwModel.RunUpLoadBWorker();
                        if (PrnFlag)
                        {
                            List<string> MPrintDataList = new List<string>();
                            // Every voucher line is laid out to the printer's PrnWordWidth setting
                            // minus 2. For example, a width of 32 gives 30 characters. Divider
                            // lines use '-' as filler.
                            MPrintDataList.Add(OEMService.TicketTitle.SubStringByCharCenter(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, " "));
                            MPrintDataList.Add("中途提款凭证".SubStringByCharCenter(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, " "));
                            MPrintDataList.Add(string.Empty.SubStringByCharRight(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, "-"));
                            MPrintDataList.Add("设 备 号：" + CommBusiness.GetMachNo());
                            MPrintDataList.Add("提款金额：" + WorkMoney);
                            // The timestamp printed is the one stored in the record, so the
                            // voucher and the stored row agree.
                            MPrintDataList.Add("提款日期：" + model.createtime);
                            MPrintDataList.Add("操 作 员：" + model.cashname);
                            MPrintDataList.Add("提 款 人：" + MineUser.name);
                            // The memo line is printed only when a memo was entered.
                            if (!string.IsNullOrWhiteSpace(WorkMemo))
                            {
                                MPrintDataList.Add("备    注：" + WorkMemo);
                            }
                            MPrintDataList.Add(string.Empty.SubStringByCharRight(int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 2, "-"));
                            PrnSendModel printModel = new PrnSendModel();
                            // One copy, not marked as a reprint.
                            printModel.PrnTicketNums = 1;
                            printModel.TicketRePrint = false;
                            PrnModelBusiness.PrnWorkInTurnMoneyInfo(MPrintDataList, Program.sysPrnParam, printModel);
                        }

                        SysLog MSysLog = new SysLog();
                        MSysLog.menuname = "PC中途提款";
                        // The logs keep the typed code and amount text as entered, not the parsed
                        // values.
                        MSysLog.operate = "提款人:" + WorkNo + " 提款金额:" + WorkMoney + " 操作人:" + Program.systemParam.SysUserModel.name;
                        Program.zmmainVeiwModel.MSysloglist.Add(MSysLog);
                        Program.zmmainVeiwModel.MVDMloglist.Add("中途提款".SubStringByCharRight(30, " "));
                        Program.zmmainVeiwModel.MVDMloglist.Add("提款人:" + WorkNo + " 提款金额:" + WorkMoney + " 操作人:" + Program.systemParam.SysUserModel.name);
                        // Entries are added to the display log first and then sent.
                        Program.zmmainVeiwModel.SendVDMInfo();
                        BaseOkClose();
                    }
                    else
                    {
                        CMessageBox.Show("此工号不存在！", (int)CMessageBoxImage.None);
                    }
                }
            }
        }
    }
}
