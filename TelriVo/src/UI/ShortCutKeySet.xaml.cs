/*
 * Lets the user assign keyboard shortcuts in a tabbed settings view whose state lives in a
 * ShortCutKeySetViewModel, which the constructor creates and sets as DataContext. Two
 * PreviewKeyDown handlers write into the view model's selectModel. One accepts only Ctrl, Shift or
 * Alt and stores a modifier name. The other accepts only a non-modifier key and stores its Key
 * name after a chain of rejections. A rejected key shows a CMessageBox warning and is marked
 * handled so the text box never receives it, while tab changes go to the view model's
 * SelectionChangedCommand.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls;
using Models.DBModels;
using System.Linq;
using System.ComponentModel;

namespace TelriVo.UI
{
    /// <summary>
    /// ShortCutKeySet.xaml 的交互逻辑
    /// </summary>
    public partial class ShortCutKeySet : BaseUserControl
    {
        /// <summary>
        /// Set in the constructor, and left null when the control is built in the designer because
        /// the constructor returns before creating it.
        /// </summary>
        public ShortCutKeySetViewModel lsvm;

        public ShortCutKeySet()
        {
            // In design mode the constructor returns early, skipping InitializeComponent and the
            // view model, so none of the handlers below may rely on lsvm there.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            InitializeComponent();

            lsvm = new ViewModels.ShortCutKeySetViewModel();
            this.DataContext = lsvm;

        }

        private void DetailDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1; LoadingRow also fires when a
            // virtualized row is reused, so the header follows the row's current position.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// 文本格式选择控件快捷按键键盘按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                lsvm.selectModel.modifierskey = string.Empty;
                e.Handled = true;
                return;
            }
            string modifierKey = string.Empty;
            switch (e.Key)
            {
                // Both Ctrl keys are stored as "LeftCtrl" and both Shift keys as "LeftShift", so
                // left and right presses are saved the same way.
                case Key.RightCtrl:
                case Key.LeftCtrl:
                    modifierKey = "LeftCtrl";
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                    modifierKey = "LeftShift";
                    break;
                // WPF reports Alt presses as Key.System, so this is the Alt case.
                case Key.System:
                    modifierKey = "System";
                    break;
            }
            // 如果点击键盘除了ctrl,alt,shift以外的按键，则提示重新设置
            if (string.IsNullOrWhiteSpace(modifierKey))
            {
                CMessageBox.Show(Constants.ComboxKeyWarning);
                e.Handled = true;
                return;
            }
            // The event is not marked handled on success, so the key still reaches the text box.
            lsvm.selectModel.modifierskey = modifierKey;
        }

        /// <summary>
        /// 功能快捷按键键盘按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            // Escape clears both the box text and the stored key rather than recording Escape as a
            // shortcut.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = string.Empty;
                lsvm.selectModel.key = string.Empty;
                e.Handled = true;
                return;
            }
            string modifierKey = string.Empty;
            // Any Ctrl, Shift or Alt press is refused here (Alt arrives as Key.System); only the
            // modifier handler above accepts them.
            switch (e.Key)
            {
                case Key.LeftCtrl:
                    modifierKey = e.Key.ToString();
                    break;
                case Key.LeftShift:
                    modifierKey = e.Key.ToString();
                    break;
                case Key.System:
                    modifierKey = e.Key.ToString();
                    break;
                case Key.RightCtrl:
                    modifierKey = e.Key.ToString();
                    break;
                case Key.RightShift:
                    modifierKey = e.Key.ToString();
                    break;
            }
            // 如果点击ctrl,alt,shift按键，则提示重新设置
            if (!string.IsNullOrWhiteSpace(modifierKey))
            {
                CMessageBox.Show(Constants.IsComboxKey);
                e.Handled = true;
                return;
            }
            // 如果是a-z字母，则强制设置组合快捷键
            if (44 <= (int)e.Key && (int)e.Key <= 69)
            {
                if (string.IsNullOrWhiteSpace(lsvm.selectModel.modifierskey) &&
                    lsvm.shortcutkeyType == 0)
                {
                    CMessageBox.Show(Constants.AZSetComboxFirst);
                    e.Handled = true;
                    return;
                }
            }
            // 一些系统快捷键不能设置
            if (e.Key == Key.Back || e.Key == Key.Return || e.Key == Key.LWin || e.Key == Key.RWin || e.Key == Key.Up || e.Key == Key.Down)
            {
                CMessageBox.Show(Constants.SystemHotKeyWarning);
                e.Handled = true;
                return;
            }
            // F1快捷键不能设置
            if (e.Key == Key.F1)
            {
                CMessageBox.Show(Constants.F1KeySettingWarning);
                e.Handled = true;
                return;
            }
            //F10快捷键不能设置
            if (e.Key == Key.F10)
            {
                CMessageBox.Show(Constants.F10KeySettingWarning);
                e.Handled = true;
                return;
            }
            // && binds tighter than ||, so F8 and H are refused only when shortcutkeyType is 1.
            if (e.Key == Key.F8 && lsvm.shortcutkeyType == 1 ||
                e.Key == Key.H && lsvm.shortcutkeyType == 1)
            {
                CMessageBox.Show(Constants.SystemHotKeyWarning);
                e.Handled = true;
                return;
            }
            //快捷按键不能重复
            if (lsvm.shortcutkeylist.Where(a => a.key == e.Key.ToString()).Count() > 0)
            {
                CMessageBox.Show(Constants.ShortCutKeyIsSetted);
                e.Handled = true;
                return;
            }
            // Stored as the Key enum name, for example "F5" or "K", the same form the duplicate
            // check compares.
            lsvm.selectModel.key = e.Key.ToString();
            e.Handled = true;
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from DataGrid or ComboBox
            // selections inside the tabs; only events raised by the TabControl itself reach the
            // command.
            if (e.Source.GetType() != typeof(TabControl))
            {
                e.Handled = true;
                return;
            }
            // The tab index is bound to shortcutkeyType; the list of that type is reloaded here.
            lsvm.SelectionChangedCommand.Execute(null);
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
