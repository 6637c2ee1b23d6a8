/*
 * Window for adding a product, or for editing or viewing an existing one. Both constructors make
 * txtInput the Program.KeyBoardTagTax target, queue focus to it and hand ProductAddViewModel the
 * window's close, confirm and barcode-refocus callbacks. The existing-product constructor also
 * hides or disables controls by view mode and price permission, then turns on edit logging. After
 * that, the focus, combo and checkbox handlers compare old and new values and append readable
 * entries to the view model's ChangLogList. The type-tree and checkbox handlers append entries in
 * either mode.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TelriVo.ViewModels;
using Models.SetModels;
using System.Collections.ObjectModel;
using TelriVo.CommControls;
using TelriVo.CommControls.TagTextBox;
using TelriVo.CommControls.keyboard;
using System.Windows.Threading;
using System.Data;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    /// <summary>
    /// 新增商品
    /// </summary>
    public partial class ProductAdd : BaseWindow
    {
        /// <summary>
        /// Type name that the next tree selection is compared against. After each logged change it
        /// becomes the new baseline, so re-selecting the same type adds no second entry.
        /// </summary>
        public string OldtypeName = string.Empty;

        /// <summary>
        /// 商品修改标记
        /// </summary>
        private bool IsModifyLog = false;

        /// <summary>
        /// Snapshot of the focused TagTextBox's text, taken on got-focus and cleared on lost-focus,
        /// so only one box's value is tracked at a time.
        /// </summary>
        private string str = string.Empty;

        public ProductAdd(ProductTypeModels CurrentSelectProductModels, ObservableCollection<ProductTypeModels> productTreeList)
            : base()
        {
            InitializeComponent();
            Program.KeyBoardTagTax = this.txtInput;
            // Focus is queued on the dispatcher so it runs after construction finishes, when the
            // control can actually take focus.
            this.Dispatcher.BeginInvoke(new Action(() => { txtInput.Focus(); }));
            ProductAddViewModel vm = new ProductAddViewModel(this.Close, OkClose, productTreeList, CurrentSelectProductModels, SetBarCodeTxtInputFocus);
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The existing text is selected so that a new barcode typed or scanned in replaces it
            // rather than being appended.
            txtInput._textbox.SelectAll();
            txtInput.Focus();
        }

        /// <summary>
        /// Constructor for an existing product. Islook 1 means view-only. ModifyNew true is treated
        /// as a new product: it gets the select-all on load and skips the price permission check.
        /// </summary>
        public ProductAdd(ProductTypeModels currentSelectProductModels, ObservableCollection<ProductTypeModels> productTreeList, Models.DBModels.t_bi_product_Model CurrentProductModel, bool ModifyNew = false, int Islook = 0)
            : base()
        {
            InitializeComponent();
            Program.KeyBoardTagTax = this.txtInput;
            this.Dispatcher.BeginInvoke(new Action(() => { txtInput.Focus(); }));
            if (Islook == 1)
            {
                SaveBt.Visibility = Visibility.Hidden;
                UploadImgBt.Visibility = Visibility.Hidden;
            }

            ProductAddViewModel vm = new ProductAddViewModel(this.Close, OkClose, productTreeList, currentSelectProductModels, CurrentProductModel, SetBarCodeTxtInputFocus, ModifyNew);
            this.DataContext = vm;
            // Without ModifyNew, the on-load select-all is not wired, and only the queued focus
            // call above runs.
            if (ModifyNew)
            {
                this.Loaded += new RoutedEventHandler(OnLoaded);
            }

            // In view mode, when CommBusiness.GetSID() and GetSPID() differ, both groups of
            // view-model data are switched off as well as the buttons.
            if (Islook == 1 && CommBusiness.GetSID() != CommBusiness.GetSPID())
            {
                vm.generalDataEnabled = false;
                vm.otherDataEnabled = false;
            }

            if (!ModifyNew)
            {
                //不是新增商品,需要根据权限控制是否可修改价格
                if (Program.systemParam.ChangeProductPriceFlag == 0)
                {
                    //禁止修改价格
                    foreach (UIElement item in Gprice.Children)
                    {
                        // Only direct children of Gprice whose runtime type name is TagTextBox are
                        // disabled; any other control in that grid stays editable.
                        if (item.GetType().Name == "TagTextBox")
                        {
                            var tagTextBox = item as TagTextBox;
                            if (tagTextBox != null)
                            {
                                (item as TagTextBox).IsEnabled = false;
                            }
                        }
                    }
                }
            }

            // The product's current type name seeds the tree-change baseline. IsModifyLog is set
            // only here, so the add-only constructor records no focus or combo edits.
            OldtypeName = CurrentProductModel.typename;
            IsModifyLog = true;
        }

        /// <summary>
        /// Passed to the view model as a callback so it can send the cursor back to the barcode
        /// box. It resets Program.KeyBoardTagTax to txtInput and selects the text for the next
        /// entry.
        /// </summary>
        public void SetBarCodeTxtInputFocus()
        {
            Program.KeyBoardTagTax = this.txtInput;
            this.Dispatcher.BeginInvoke(new Action(() => { txtInput.Focus(); txtInput._textbox.SelectAll(); }));
        }

        private void OkClose()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// 切换选项卡 禁用切换选项卡的选中事件向上转发
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as combo boxes and lists.
            // Only events raised by a TabControl pass on; all others are marked handled here.
            if (e.Source.GetType() != typeof(TabControl))
            {
                e.Handled = true;
            }
        }

        private void treeView1_Selected(object sender, RoutedEventArgs e)
        {
            // The selected node's header is the type model and becomes the view model's current
            // type. Example: with the baseline "A" and the type box now showing "B", one entry is
            // logged using that type's code, and "B" becomes the baseline.
            var source = e.OriginalSource as TreeViewItem;
            ((ProductAddViewModel)this.DataContext).CurrentSelectProductModels = source.Header as ProductTypeModels;

            if (((ProductAddViewModel)this.DataContext).CurrentSelectProductModels != null && OldtypeName != typeName.BindText)
            {
                //记录修改日志
                var logStr = "修改 " + ((ProductAddViewModel)this.DataContext).CurrentSelectProductModels.code + "号商品的 " +
                                          typeName.TagText + " 从[" + OldtypeName + "]改成[" + typeName.BindText + "]";
                ((ProductAddViewModel)this.DataContext).ChangLogList.Add(logStr);

                this.OldtypeName = typeName.BindText;
            }

        }

        private void TagTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return in the barcode box asks the view model to look the product up through
            // GetCloudProdcutinfo.
            if (e.Key == Key.Return)
            {
                ((ProductAddViewModel)this.DataContext).GetCloudProdcutinfo();
            }
        }

        #region 修改商品日志

        /// <summary>
        /// Compares the text on leaving with the snapshot taken on focus. Example: focus on "12.5"
        /// and leave with "13", and the entry reads from [12.5] to [13], labelled with the box's
        /// TagText. Leaving unchanged adds nothing.
        /// </summary>
        private void TagTextBox_TagTextLostFocus(object sender, RoutedEventArgs e)
        {
            if (IsModifyLog)
            {
                var Source = sender as TagTextBox;
                if (Source != null)
                {
                    //判断值有没有变化
                    if (str != Source.BindText)
                    {
                        //记录修改日志
                        var logStr = "修改 " + ((ProductAddViewModel)this.DataContext).ProductInfo.code + "号商品的 " +
                                          Source.TagText + " 从[" + str + "]改成[" + Source.BindText + "]";
                        ((ProductAddViewModel)this.DataContext).ChangLogList.Add(logStr);
                    }
                }
                // The snapshot is cleared even when the sender is not a TagTextBox, so a stale
                // value cannot leak into the next comparison.
                str = string.Empty;
            }
        }

        private void TagTextBox_TagTextGotFocus(object sender, RoutedEventArgs e)
        {
            if (IsModifyLog)
            {
                var Source = sender as TagTextBox;
                if (Source != null)
                {
                    // Records the value as it stood when focus arrived, for the lost-focus handler
                    // to compare against.
                    str = Source.BindText.DeepClone();
                }
            }
        }

        /// <summary>
        /// Logs a combo change only when the combo shows text and has a selected value. It finds
        /// the selected item's property named by ComboxDisplayMemberPath and logs when the combo's
        /// displayed text differs from that property's value. The displayed text is written as the
        /// old value and the property value as the new one.
        /// </summary>
        private void LableCombox_LableCbSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (IsModifyLog)
            {
                var Source = sender as LableCombox;
                var combox = (ComboBox)e.OriginalSource;
                if (Source != null && combox != null)
                {
                    if (!string.IsNullOrWhiteSpace(combox.Text) && combox.SelectedValue != null)
                    {
                        //判断值有没有变化
                        foreach (var item in Source.ComboxSelectedItem.GetType().GetProperties())
                        {
                            if (item != null)
                            {
                                if (item.Name == Source.ComboxDisplayMemberPath)
                                {
                                    var value = item.GetValue(Source.ComboxSelectedItem, null);
                                    if (value != null && combox.Text != value.ToString())
                                    {
                                        //记录修改日志
                                        var logStr = "修改 " + ((ProductAddViewModel)this.DataContext).ProductInfo.code + "号商品的 " +
                                                          Source.Label + " 从[" + combox.Text + "]改成[" + value.ToString() + "]";
                                        ((ProductAddViewModel)this.DataContext).ChangLogList.Add(logStr);
                                        // Stops after the first matching property, so a single
                                        // selection change produces at most one entry.
                                        break;
                                    }
                                }
                            }                            
                        }

                       

                    }
                }

            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var Source = sender as CheckBox;
            if (Source != null)
            {
                string logStr = string.Empty;
                // IsChecked is a nullable bool, so it is compared with true and false explicitly.
                // A checked box logs "unchecked to checked", and an unchecked box logs the
                // reverse.
                if (true == Source.IsChecked)
                {
                    //记录修改日志
                    logStr = "修改 " + ((ProductAddViewModel)this.DataContext).ProductInfo.code + "号商品的 " +
                                     Source.Content + " 从[取消选中]改成[选中]";
                }
                else if (false == Source.IsChecked)
                {
                    //记录修改日志
                    logStr = "修改 " + ((ProductAddViewModel)this.DataContext).ProductInfo.code + "号商品的 " +
                                     Source.Content + " 从[选中]改成[取消选中]";
                }

                ((ProductAddViewModel)this.DataContext).ChangLogList.Add(logStr);
            }
        }

        #endregion

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        
    }
}
