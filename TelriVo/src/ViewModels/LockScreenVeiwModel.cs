/*
 * Locks the screen until the signed-in user enters their password again, with an on-screen keypad
 * and an option to exit the program. The got-focus commands set FucsType, and
 * buttonBaseClickCommand uses it to decide whether a keypad press edits UserNameText or
 * Passwordtext. After each edit the matching view callback is queued on the dispatcher to give
 * that box focus again. Login, from the button or the Return key, needs a non-blank password and
 * an offline check through loginBusiness before BaseClose runs. Exit asks for confirmation,
 * deletes the current sale's records and then calls Program.Exit.
 */
using Models.Commands;
using Models.DBModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.ViewModels
{
    public class LockScreenVeiwModel : BaseViewModel
    {

        // 1 密码框获取焦点  0 用户名文本框获取焦点
        private int m_FucsType = 1;
        public virtual int FucsType
        {
            get { return m_FucsType; }
            set
            {
                m_FucsType = value;
                RaisePropertyChanged("FucsType");
            }
        }

        private string m_CopyRightDesc = "版权所有 某某示例企业";
        public virtual string CopyRightDesc
        {
            get { return m_CopyRightDesc; }
            set
            {
                m_CopyRightDesc = value;
                RaisePropertyChanged("CopyRightDesc");
            }
        }

        private bool m_UserTextFocusable;

        public virtual bool UserTextFocusable
        {
            get { return m_UserTextFocusable; }
            set { m_UserTextFocusable = value; RaisePropertyChanged("UserTextFocusable"); }
        }

        private string m_UserNameText;

        public virtual string UserNameText
        {
            get { return m_UserNameText; }
            set { m_UserNameText = value; RaisePropertyChanged("UserNameText"); }
        }
        /// <summary>
        /// The signed-in user's name, captured in the constructor; LostFocuscommand puts it back
        /// when the name box is left blank.
        /// </summary>
        private string OldUserNameText { get; set; }

        private string m_Passwordtext;

        /// <summary>
        /// 密码
        /// </summary>
        public virtual string Passwordtext
        {
            get { return m_Passwordtext; }
            set
            {
                m_Passwordtext = value;
                RaisePropertyChanged("Passwordtext");
            }
        }

        public DelegateCommand ButtonLoginCommand { get; set; }

        public DelegateCommand ButtonExitCommand { get; set; }
        public DelegateCommand ButtonBaseClickCommand { get; set; }
        public DelegateCommand UtGotFocusCommand { get; set; }
        public DelegateCommand PwGotFocusCommand { get; set; }

        public DelegateCommand ChangeUserCommand { get; set; }


        public DelegateCommand LostFocusCommand { get; set; }

        /// <summary>
        /// Callbacks supplied by the view that give keyboard focus to the user-name box and the
        /// password box. They are only called through UstextFocus/PwFoucs, which queue them on the
        /// dispatcher.
        /// </summary>
        public Action ustextFucs;
        public Action pwFoucs;

        public LockScreenVeiwModel(Action _close, Action _ustextFucs, Action _pwFoucs)
        {
            ButtonLoginCommand = new DelegateCommand(buttonLoginCommand);
            ButtonExitCommand = new DelegateCommand(buttonExitCommand);
            ButtonBaseClickCommand = new DelegateCommand(buttonBaseClickCommand);
            UtGotFocusCommand = new DelegateCommand(UtGotFocuscommand);
            PwGotFocusCommand = new DelegateCommand(PwGotFocuscommand);
            ChangeUserCommand = new DelegateCommand(ChangeUsercommand);
            LostFocusCommand = new DelegateCommand(LostFocuscommand);
            // The name comes from the current session, so the screen opens already filled with the
            // user who locked it.
            OldUserNameText = Program.systemParam.SysUserModel.name;
            if (OEMService.OEMID > 0 )
            {
                CopyRightDesc = OEMService.CopyRight;
            }
            UserNameText = OldUserNameText;
            ustextFucs = _ustextFucs;
            pwFoucs = _pwFoucs;
            _closeAction = _close;
        }

        private void LostFocuscommand(object obj)
        {
            // A blank or whitespace-only name is never kept; leaving the box restores the captured
            // name.
            if (string.IsNullOrWhiteSpace(UserNameText))
            {
                UserNameText = OldUserNameText;
            }
        }

        private void ChangeUsercommand(object obj)
        {
            // Sets UserTextFocusable first and then queues the focus move to the user-name box.
            UserTextFocusable = true;
            UstextFucs();
        }

        /// <summary>
        /// 密码框获取焦点命令
        /// </summary>
        /// <param name="obj"></param>
        private void PwGotFocuscommand(object obj)
        {
            FucsType = 1;
        }


        /// <summary>
        /// 用户名文本框获取焦点命令
        /// </summary>
        /// <param name="obj"></param>
        private void UtGotFocuscommand(object obj)
        {
            FucsType = 0;
        }
        /// <summary>
        /// 用户名文本框获取焦点事件
        /// </summary>
        public void UstextFucs()
        {
            // BeginInvoke returns at once and runs the callback later on the UI thread, so focus
            // moves after the current command, including its text change, has finished.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ustextFucs();
            }));
        }
        /// <summary>
        /// 获取密码框焦点事件
        /// </summary>
        public void PwFoucs()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                pwFoucs();
            }));
        }
        /// <summary>
        /// 预览键盘按下事件，用来判断回车键扫描枪触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return, for example from a scanner or keyboard, takes the same path as the login
            // button, with a null argument.
            if (e.Key == Key.Return)
            {
                buttonLoginCommand(null);
            }
        }
        /// <summary>
        /// 按键命令
        /// </summary>
        /// <param name="obj"></param>
        private void buttonBaseClickCommand(object obj)
        {
            // The command argument must be the pressed Button; any other value is ignored. Its
            // Name chooses backspace or clear, and any other button types its Content.
            var btn = obj as Button;
            if (btn != null)
            {
                // Backspace removes the last character: "abc" becomes "ab", and a one-character
                // value becomes empty. For the password, a null value also becomes empty.
                if (btn.Name == "keyBackspace") //退格
                {
                    if (FucsType == 0)
                    {
                        if (UserNameText.Length > 1)
                            UserNameText = UserNameText.Substring(0, UserNameText.Length - 1);
                        else
                            UserNameText = string.Empty;
                    }
                    else if (FucsType == 1)
                    {
                        if (Passwordtext != null && Passwordtext.Length > 1)
                            Passwordtext = Passwordtext.Substring(0, Passwordtext.Length - 1);
                        else
                            Passwordtext = string.Empty;
                    }
                    // Focus goes back to the edited box so that further keys and the Return key
                    // still reach this screen.
                    if (FucsType == 0)
                        UstextFucs();
                    else if (FucsType == 1)
                        PwFoucs();
                }
                else if (btn.Name == "keyDelete") //删除
                {
                    if (FucsType == 0)
                    {
                        UserNameText = string.Empty;
                        UstextFucs();
                    }
                    else if (FucsType == 1)
                    {
                        Passwordtext = string.Empty;
                        PwFoucs();
                    }
                }
                else
                {
                    if (FucsType == 0)
                    {
                        // Appends the button's label text, so pressing "7" after "12" gives "127".
                        UserNameText += btn.Content.ToString();
                        UstextFucs();
                    }
                    else if (FucsType == 1)
                    {
                        Passwordtext += btn.Content.ToString();
                        PwFoucs();
                    }

                }
            }
        }



        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="obj"></param>
        private void buttonExitCommand(object obj)
        {

            // The current sale is only cleared after the user confirms the exit.
            if (CMessageBox.Show("是否退出软件", "", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                // When the current sale has detail rows, a second warning must be accepted. If it
                // is declined, nothing is deleted and the program keeps running.
                if (Program.zmmainVeiwModel.detailList.Count() != 0)
                {
                    if (CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ExitProgramBillWarning, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        //先删明细，再删表头
                        detailBusiness.deltdetails(Program.zmmainVeiwModel.Master.saleid);
                        // Details are deleted by Master.saleid and the header by Master.id, in
                        // that order.
                        masterDB.delMaster(Program.zmmainVeiwModel.Master.id);
                        Program.Exit();
                    }
                }
                else
                {
                    // When there are no detail rows, the header is deleted and the program exits
                    // without a second prompt.
                    masterDB.delMaster(Program.zmmainVeiwModel.Master.id);
                    Program.Exit();
                }
            }
        }
        /// <summary>
        /// 登录系统
        /// </summary>
        /// <param name="obj"></param>
        private void buttonLoginCommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(this.Passwordtext))
            {
                CMessageBox.Show("请输入密码");
                return;
            }
            // NormalLogin has already shown the failure message, so the screen stays locked for
            // another try.
            if (NormalLogin() < 0) return;
            BaseClose();
        }


        private int NormalLogin()
        {
            // The check uses the store account and the session user's code, not the text typed in
            // UserNameText.
            var result = loginBusiness.OffLineLoginData(Program.systemParam.StoreInfo.account, Program.systemParam.SysUserModel.code, Passwordtext);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return -1;
            }
            return 1;
        }

    }
}
