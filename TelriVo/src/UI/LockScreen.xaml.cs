/*
 * Code-behind for the lock screen. LockScreenVeiwModel receives Close plus two focus callbacks, so
 * it can move the cursor between the ustext and pstext boxes. The password box gets focus once the
 * window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Windows.Controls.Primitives;
using System.Printing;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// LockScreen.xaml 的交互逻辑
    /// </summary>
    public partial class LockScreen : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LockScreen()
        {
            this.InitializeComponent();
            LockScreenVeiwModel svm = new LockScreenVeiwModel(new Action(this.Close), new Action(ustextFoucs), new Action(PwFoucs));
            this.DataContext = svm;

            this.Loaded += LockScreen_Loaded;
        }


        void LockScreen_Loaded(object sender, RoutedEventArgs e)
        {
            PwFoucs();
        }
        public void ustextFoucs()
        {
            this.ustext.Focus();
            // Puts the caret after the existing text instead of at its start.
            this.ustext.SelectionStart = ustext.Text.Length;
        }

        public void PwFoucs()
        {
            this.pstext.Focus();
        }
        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            // PasswordBox offers no public selection method, so its non-public Select is invoked
            // through reflection.
            passwordBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }
        private void pstext_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Runs after every password change and sets the selection past the current password
            // length.
            SetSelection(this.pstext, this.pstext.Password.Length + 1, this.pstext.Password.Length + 1);
        }
    }
}
