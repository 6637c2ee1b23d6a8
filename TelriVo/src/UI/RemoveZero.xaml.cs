/*
 * Dialog whose view model gets the amount, the amount already removed, and two callbacks: a plain
 * close, and an OK close that sets DialogResult to true before closing so the caller's ShowDialog
 * returns true.
 */
using TelriVo.CommControls.TagTextBox;
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// RemoveZero.xaml 的交互逻辑
    /// </summary>
    public partial class RemoveZero : BaseWindow
    {
        public RemoveZero(decimal amt,decimal hadRemoveAmt)
        {
            InitializeComponent();
            this.Loaded += RemoveZero_Loaded;

            RemoveZeroVeiwModel svm = new RemoveZeroVeiwModel(amt, hadRemoveAmt, new Action(this.Close), new Action(OkClose));
            this.DataContext = svm;
        }

        private void RemoveZero_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the ml control once the window has loaded.
            ml.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
