/*
 * Dialog that passes its lookup mode, showAddMoney flag and chkPayAmt amount into a new
 * MemberReadViewModel along with Close and OkClose. When the system parameter VipNotInputNo is
 * "1", loading also starts a 200 ms timer. On every tick the timer clears txtInput if it holds
 * three or fewer characters. Closing stops that timer.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;

namespace TelriVo.UI
{
    /// <summary>
    /// 会员识别框
    /// </summary>
    public partial class MemberRead : BaseWindow
    {
        /// <summary>
        /// Stays null unless VipNotInputNo is "1", which is why the Closing handler checks it.
        /// </summary>
        public Timer CheckMemberInputTimer;

        public MemberRead(EnumMemberReadType enumType = EnumMemberReadType.OnlyFindMember, bool showAddMoney = false,decimal chkPayAmt=0)
        {
            InitializeComponent();
            this.DataContext = new ViewModels.MemberReadViewModel(Close, OkClose, enumType, showAddMoney,chkPayAmt);
        }
        //临时解决360识别问题
        void CheckMemberInputTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the text box is only
            // touched through the window's Dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A value of "12" is cleared, while "1234" is kept.
                    if (this.txtInput.BindText != null && this.txtInput.BindText.Length <= 3)
                    {
                        this.txtInput.BindText = "";
                    }
                }), null);
            
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Loaded事件发生时执行
        /// </summary>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (Program.systemParam.VipNotInputNo == "1")
            {
                this.txtInput.Focus();

                // Elapsed repeats every 200 ms until Stop is called.
                CheckMemberInputTimer = new Timer(200);
                CheckMemberInputTimer.Elapsed += new ElapsedEventHandler(CheckMemberInputTimer_Elapsed);
                CheckMemberInputTimer.Start();
            }
            else
            {
                this.txtInput.Focus();
            }
        }

        /// <summary>
        /// 窗口关闭事件发生时执行
        /// </summary>
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            // Stops the ticks so none arrive after the window has gone.
            if (CheckMemberInputTimer != null)
            {
                CheckMemberInputTimer.Stop();
            }
        }
    }
}
