/*
 * Code-behind for a dialog that adds a product for a given barcode. The view model gets three
 * callbacks: cancel-close, confirm-close with DialogResult true, and refocus of the input box. Tag
 * text boxes select all their text on focus, and the product name box is focused when the window
 * loads. On close, a changed product type id is passed to RefreshERAtypeidParameter.
 */
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// AddProduct.xaml 的交互逻辑
    /// </summary>
    public partial class AddProduct : BaseWindow
    {
        public AddProduct(string barcode)
        {
            InitializeComponent();
            // Only direct children of GrdProdInfo are wired; tag boxes nested deeper don't get
            // select-all on focus.
            foreach (UIElement child in GrdProdInfo.Children)
            {
                if (child is TelriVo.CommControls.TagTextBox.TagTextBox)
                {
                    ((TelriVo.CommControls.TagTextBox.TagTextBox)child).GotFocus += new RoutedEventHandler(UserTagTextBox_GotFocus);
                }
            }

            this.DataContext = new AddProductViewModel(new Action(Close), new Action(okClose), barcode, new Action(SetTxtInputFocus));
            this.Loaded += new RoutedEventHandler(AddProduct_Loaded);
        }

        private void UserTagTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var CurrInputBox = e.OriginalSource as CommControls.TagTextBox.NewBox;
            if (CurrInputBox != null)
            {
                // Queued on the dispatcher so the selection runs after the current focus handling
                // finishes.
                this.Dispatcher.BeginInvoke(new Action(() => { CurrInputBox.SelectAll(); }));
            }
        }

        private void AddProduct_Loaded(object sender, RoutedEventArgs e)
        {
            txtProductName.Focus();       
            txtProductName._textbox.SelectAll();
        }
        public void SetTxtInputFocus()
        {
            // The focus work is deferred so the view model can call this in the middle of its own
            // logic; SelectAll then acts on the focused inner text box.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                txtInput.Focus();
                txtInput._textbox.SelectAll();
                txtInput._textbox.SelectAll();
            }));
        }

        private void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_Closed(object sender, EventArgs e)
        {
            // Closed fires for both cancel and OK, so the type check runs either way.
            var pro = ((AddProductViewModel)this.DataContext).Product;
            var protypeid = ((AddProductViewModel)this.DataContext).memorytypeid;
            // The refresh happens only when the product's final typeid differs from memorytypeid.
            if (pro.typeid != protypeid)
            {
                ComBusinessLayer.BaseBusiness.DBBusiness.RefreshERAtypeidParameter(pro.typeid);
            }
        }
    }
}
