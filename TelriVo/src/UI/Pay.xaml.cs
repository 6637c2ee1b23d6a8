/*
 * Payment dialog for a sale. The constructor builds a PayVeiwModel from the sale master, details
 * and member, and passes the window's Close and OkClose in as callbacks. It also preloads the
 * sale's existing nonzero payment lines. On load, the window finds the payment shortcut keys and
 * turns each matching payment method into a KeyBinding. Each binding runs the view model's
 * KeyBindingCommand with that method as parameter. The view model can ask for input focus through
 * its txtInputFocus event.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using log4net;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TelriVo.ViewModels;
using Models.Commands;

namespace TelriVo.UI
{
    /// <summary>
    /// Pay.xaml 的交互逻辑
    /// </summary>
    public partial class Pay : BaseWindow
    {
        public Pay(t_sale_master_Model Master, ObservableCollection<t_sale_detail_Model> detailList,
            string returnBtColor, ObservableCollection<t_sale_payway_Model> salePaywaylist,
            MemberInfoModel member)
        {
            InitializeComponent();

            // The view model ends the window itself through these two actions: Close for cancel,
            // OkClose for a finished payment with a true DialogResult.
            PayVeiwmodel = new PayVeiwModel(returnBtColor , Master , detailList , member, new System.Action(Close), new System.Action(OkClose));
            PayVeiwmodel.txtInputFocus += new PayVeiwModel.Focus(txtInputFocus);
            if (salePaywaylist.Count() > 0)
            {
                foreach (var my in salePaywaylist)
                {
                    // Only payments with a nonzero amount are carried over, and the remove-zero
                    // entry is also dropped when the view model's ClearRemoveZeroFlag is true.
                    if (my.payamt != 0)
                    {
                        if (my.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_REMOVEZERO)
                        {
                            if (PayVeiwmodel.ClearRemoveZeroFlag == true)
                            {
                                continue;
                            }
                        }
                        PayVeiwmodel.SalePaywaylist.Add(my);
                    }
                }
            }
            this.DataContext = PayVeiwmodel;
        }

        private TelriVo.ViewModels.PayVeiwModel PayVeiwmodel;


        private void OkClose()
        {
            try
            {
                // Setting DialogResult throws when the window was not opened with ShowDialog; the
                // empty catch lets Close still run in that case.
                DialogResult = true;
            }
            catch
            { }
            this.Close();
        }

        private void txtInputFocus()
        {
            txtInput._textbox.SelectionStart = txtInput._textbox.Text.Length;
            txtInput.Focus();
            // Selecting the whole text lets the next keystroke replace the current value.
            txtInput._textbox.SelectAll();
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (Program.zmmainVeiwModel.CancelTopMost==true)
            {
                this.Topmost = false;
            }
            txtInputFocus();
            if (PayVeiwmodel.bindpaywaylist != null && PayVeiwmodel.bindpaywaylist.Count > 0)
            {
                // Lookup order is the shortcuts for the current store id, then the defaults stored
                // under id 0; if both are empty, defaults are inserted from the view model's
                // paywaylist and read back.
                IShortCutKeyBusiness cBussiness = new ShortCutKeyBusiness();
                //取当前门店的所有快捷键设置
                List<t_shortcutkey_Model> ShortCutKeyList = cBussiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.PAYKeyBoard, Program.systemParam.sid, false);
                if (ShortCutKeyList == null || ShortCutKeyList.Count <= 0)
                {
                    //取默认快捷键
                    ShortCutKeyList = cBussiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.PAYKeyBoard, 0, false);
                    if (ShortCutKeyList == null || ShortCutKeyList.Count == 0)
                    {
                        cBussiness.insertPayShutkeyModel(PayVeiwmodel.paywaylist);
                        ShortCutKeyList = cBussiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.PAYKeyBoard, 0, false);
                    }
                }
                // With no shortcuts at all, no bindings are made and InitDefaultPayway is not
                // called.
                if (ShortCutKeyList == null || ShortCutKeyList.Count == 0)
                { return; }
                DelegateCommand cmd = PayVeiwmodel.KeyBindingCommand;
                // Each method uses the first shortcut whose paywaycode matches its code; the
                // display name joins modifier and key, so modifierskeyshow "Ctrl" with keyshow
                // "F1" gives "Ctrl+F1", a blank modifier gives just "F1", and a method with no
                // shortcut gets an empty name and no binding.
                foreach (PaywayinfoModel model in PayVeiwmodel.bindpaywaylist)
                {
                    //装配快捷键信息- ShortCutKeyboardName 
                    model.ShortCutpaykeyboardName =
                        ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault() == null ? "" :  //捆绑快捷键的系统支付方式，没有设置快捷键的设置为""
                        (!string.IsNullOrWhiteSpace(
                        ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().modifierskeyshow) ?
                        ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().modifierskeyshow + "+" : "")
                        + ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().keyshow;
                    if (!string.IsNullOrWhiteSpace(model.ShortCutpaykeyboardName))
                    {
                        KeyBinding binding = new KeyBinding();

                        binding.Command = cmd;
                        binding.CommandParameter = model;
                        // The bound key comes from the key field, not keyshow, and has to parse as
                        // a WPF Key name.
                        binding.Key = (Key)Enum.Parse(typeof(Key),
                            ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().key.Trim());

                        try
                        {
                            // The modifier text is upper-cased and trimmed, so "Ctrl" matches
                            // CTRL; any other text leaves the binding without modifiers.
                            if (!string.IsNullOrWhiteSpace(ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().modifierskeyshow))
                            {
                                switch (ShortCutKeyList.Where(a => a.paywaycode == model.code).FirstOrDefault().modifierskeyshow.ToUpper().Trim())
                                {
                                    case "SHIFT": binding.Modifiers = ModifierKeys.Shift; break;
                                    case "ALT": binding.Modifiers = ModifierKeys.Alt; break;
                                    case "CTRL": binding.Modifiers = ModifierKeys.Control; break;
                                }
                            };
                        }
                        catch (Exception ex)
                        {
                            SeviceLayer.Log4NetService.NotesToFile("Pay界面BindShortCutKey 异常:" + model.code + "  " + ex.Message);
                        }


                        this.InputBindings.Add(binding);
                    }
                }
                if (ShortCutKeyList != null)
                {
                    PayVeiwmodel.InitDefaultPayway(ShortCutKeyList);
                }
            }


        }
    }
}
