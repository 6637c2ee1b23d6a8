/*
 * Dialog for a whole-order discount. Its view model is built from the amount and the sale detail
 * list. It also receives four callbacks: Close, OkClose, and two helpers that move focus into the
 * left and right discount boxes. On load, the left box is focused with its text selected.
 */
using TelriVo.ViewModels;
using Lierda.WPFHelper;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Media;
using Models.DeviceModels;
using TelriVo.CommControls.TagTextBox;

namespace TelriVo.UI
{
    /// <summary>
    /// WholeDiscounts.xaml 的交互逻辑
    /// </summary>
    public partial class WholeDiscounts : BaseWindow
    {
        public WholeDiscounts(decimal _je, List<t_sale_detail_Model> detailList)
        {
            InitializeComponent();
            WholeDiscountsViewModel WholeDiscounts = new ViewModels.WholeDiscountsViewModel(_je, Close, OkClose, zlGotFous ,zrGotFocus);
            WholeDiscounts.detailList = detailList;
            this.DataContext = WholeDiscounts;
            this.Loaded += WholeDiscounts_Loaded;
        }

        private void WholeDiscounts_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting everything means the first keystroke replaces the prefilled value instead
            // of adding to it.
            zlt.Focus();
            zlt._textbox.SelectAll();
        }

        /// <summary>
        /// 确认关闭，并返回确认结果
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 点击总折扣左文本框,设置焦点到文本框
        /// </summary>
        public void zlGotFous() {
            zlt._textbox.Focus();
            // Puts the caret after the last character so typing appends; for example, text "95"
            // gives SelectionStart 2.
            zlt._textbox.SelectionStart = zlt._textbox.Text.Length;
        }

        /// <summary>
        /// 点击总折扣右文本框,设置焦点到文本框
        /// </summary>
        public void zrGotFocus()
        {
            zrt._textbox.Focus();
            zrt._textbox.SelectionStart = zrt._textbox.Text.Length;
        }
    }

}
