/*
 * Main cashier window: when it loads it sets the logo, an optional second display, the topmost
 * flag, the shortcut buttons and the focus timers. It hands three of its own methods (popup
 * sizing, category init, search-box focus) to the view model created in the constructor, which is
 * kept in Program.zmmainVeiwModel and used as DataContext. Most behaviour branches on
 * Program.systemParam.IsListMode: "0" is page mode with the Pagecontrol search box, "1" is list
 * mode with the window's own RetrievalTx. Shortcut records loaded once at load time become panel
 * buttons and keyboard bindings. Key presses are routed by which navigation bar item is selected.
 */
using TelriVo.ViewModels;
using BYSoftFace;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using BaseBusiness = ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using log4net;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// ZMmain.xaml 的交互逻辑
    /// </summary>
    public partial class ZMmain : BaseWindow
    {
        /// <summary>
        /// How many buttons beyond the first fit in the visible shortcut panel, computed in
        /// BindShortCutKey. Indices 0 to ShortcutkeysCount go into the panel, so it holds
        /// ShortcutkeysCount + 1 regular buttons.
        /// </summary>
        public int ShortcutkeysCount { get; set; }
        /// <summary>
        /// 扫描支付计时器
        /// </summary>
        public DispatcherTimer scannerTimer;
        /// <summary>
        /// Started in BaseWindow_Loaded with a 3-second interval; each tick puts focus back on the
        /// search box for the current mode if that box lost it.
        /// </summary>
        public DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Filled by BindShortCutKey with the store's list, or the sid 0 list when the store has
        /// none; ZMmainUI_PreviewKeyDown reads it through Program.main.
        /// </summary>
        public List<t_shortcutkey_Model> shortCutList = new List<t_shortcutkey_Model>();
        /// <summary>
        /// True until the first PagecontrolInit finishes; it separates the first category setup,
        /// which also prompts for the duty amount, from later reloads that also refresh product
        /// data.
        /// </summary>
        private bool Fistload = true;
        /// <summary>
        /// 构造
        /// </summary>
        public ZMmain()
        {
            InitializeComponent();
            // The on-screen keyboard writes into the page-mode search box, and each click
            // refreshes the product display; lmKeyboardAllCtl writes into the list-mode box
            // instead.
            KeyboardAllCtl.textbox = Pagecontrol.RetrievalTx;
            KeyboardAllCtl.keyboardClick += new CommControls.KeyboardAll.KeyboardAllCtl.KeyboardAllCtlClickHander(Pagecontrol.RefreshProductShowFinal);
            lmKeyboardAllCtl.textbox = RetrievalTx;
            // The view model gets three callbacks from this window, so it can resize the popup,
            // reload categories and refocus input. It must be stored in Program before Loaded
            // runs, because Loaded and every handler read Program.zmmainVeiwModel.
            Program.zmmainVeiwModel = new ZMmainVeiwModel(GetMorePorpWidthHeight, PagecontrolInit, RetrievalTxFocus);
            this.DataContext = Program.zmmainVeiwModel;
        }
        /// <summary>
        /// 初始化加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The window height is stored in systemParam for other views; any exception here is
            // logged and loading goes on.
            try
            {
                double productheigth = Program.main.detailLisboxctl.ActualHeight;
                Program.systemParam.ZMmainheight = this.ActualHeight;
            }
            catch (Exception er)
            {
                Log4NetService.NotesToFile("BaseWindow_Loaded异常:" + Environment.NewLine + er.Message);
            }

            // A custom logo is shown only when OEMID is positive, the path is not blank and the
            // file exists; otherwise the image from the markup stays.
            if (BaseBusiness.OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(BaseBusiness.OEMService.LogoPic) && File.Exists(BaseBusiness.OEMService.LogoPic))
            {
                imgLogo.Source = new BitmapImage(new Uri(BaseBusiness.OEMService.LogoPic, UriKind.RelativeOrAbsolute));
            }

            var screens = System.Windows.Forms.Screen.AllScreens;
            // The second display opens only when more than one screen exists and DeputyScreenDPI
            // parses as a positive integer. Empty or non-numeric text leaves it closed. The open
            // flag is set both in Program and in the business layer.
            int deputyScreenDpi;
            if (screens.Length > 1 && int.TryParse(Program.sysCashBoxScreenParam.DeputyScreenDPI, out deputyScreenDpi) && deputyScreenDpi > 0)
            {
                Log4NetService.NotesToFile("启用了副屏:" + Environment.NewLine);
                Program.systemParam.IsOpenDeputyScreen = 1;
                BaseBusiness.CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                //副屏第二屏
                Program.DepScreen = new DeputyScreen();
                Program.DepScreen.Show();
            }

            // Only the exact value "1" for CANCEL_TOPMOST turns topmost off and tells the view
            // model; a missing key or any other value keeps the default.
            string cancelTopMost = ConfigurationManager.AppSettings["CANCEL_TOPMOST"];
            if (!string.IsNullOrWhiteSpace(cancelTopMost) && cancelTopMost.Equals("1") == true)
            {
                Topmost = false;
                Program.zmmainVeiwModel.CancelTopMost = true;
                Log4NetService.NotesToFile("已启用配置主界面不置顶");
            }


            // The list's width is read here because ActualWidth holds a real value only after
            // layout; in list mode the view model then runs its width calculation with it.
            Program.zmmainVeiwModel.LMActualWidth = Convert.ToDecimal(LMlistbox.ActualWidth);
            if (Program.systemParam.IsListMode == "1")
            {
                Program.zmmainVeiwModel.LMlistboxVoluationActualWidth();
            }

            // Must run after layout, because button heights are derived from
            // ShortcutkeyspanelHeight.ActualHeight.
            BindShortCutKey();

            if (Program.systemParam.IsListMode == "1")
            {
                // In list mode the loading animation is hidden at once; in page mode it stays
                // until PagecontrolInit calls CollapsedLoading.
                CollapsedLoading();//列表收银隐藏中间加载动画
            }


            // ForbitMinForm "1" hides the minimize button; k_OnHotKey checks the same flag, so the
            // global hotkey cannot minimize either.
            if (Program.systemParam.ForbitMinForm == "1")
            {
                BtMinScreen.Visibility = Visibility.Collapsed;
            }

            // Same mode-based choice as RetrievalTxFocus; any IsListMode value other than "0" or
            // "1" focuses nothing.
            if (Program.systemParam.IsListMode == "0")
            {
                Pagecontrol.RetrievalTx.Focus();
            }
            else if (Program.systemParam.IsListMode == "1")
            {
                RetrievalTx.Focus();
            }

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Every 3 seconds, for the whole life of the window.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
            dispatcherTimer.Start();
            // The scanner timer exists only in list mode with scanner-only sales; every 200 ms it
            // clears short leftover text from the input.
            if (Program.systemParam.IsListMode == "1" && Program.systemParam.PosSaleJustByScanner == "1")
            {
                scannerTimer = new DispatcherTimer();
                scannerTimer.Tick += new EventHandler(scannerTimer_Tick);
                scannerTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                scannerTimer.Start();
            }
        }

        /// <summary>
        /// 清除扫码输入框中残留的不超过3位的字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scannerTimer_Tick(object sender, EventArgs e)
        {
            // Text of one to three characters that is not all whitespace counts as leftover and is
            // cleared; a null or whitespace-only value is left as it is, and so is longer text
            // such as a full barcode. Example: "12" is cleared on the next tick, while
            // "6901234567890" stays.
            if (Program.zmmainVeiwModel.InputProductCode != null && !string.IsNullOrWhiteSpace(Program.zmmainVeiwModel.InputProductCode) &&
                Program.zmmainVeiwModel.InputProductCode.Length <= 3)
            {

                // The reset is queued on the window's dispatcher instead of being assigned inside
                // the tick.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Program.zmmainVeiwModel.InputProductCode = "";
                }));
            }
        }

        /// <summary>
        /// 聚焦查询框
        /// </summary>
        public void RetrievalTxFocus()
        {
            // Passed to the view model as its focus callback, so view model actions can return the
            // cursor to the right box.
            if (Program.systemParam.IsListMode == "0")
            {
                Pagecontrol.RetrievalTx.Focus();
            }
            else if (Program.systemParam.IsListMode == "1")
            {
                RetrievalTx.Focus();
            }
        }

        /// <summary>
        ///启动时间定时器后3秒聚焦查询文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Focus is set only when the box does not already have it, so a box that already has
            // focus is left alone.
            if (Program.systemParam.IsListMode == "0" && !Pagecontrol.RetrievalTx.IsFocused)
            {
                Pagecontrol.RetrievalTx.Focus();
            }
            else if (Program.systemParam.IsListMode == "1" && !RetrievalTx.IsFocused)
            {
                RetrievalTx.Focus();
            }
        }

        /// <summary>
        /// 测试支付成功窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the text window modally; this handler blocks until that window closes.
            text a = new text();
            a.ShowDialog();
        }

        /// <summary>
        /// 初始化产品分类
        /// </summary>
        public void PagecontrolInit()
        {
            try
            {
                // With no big types nothing is selected. The loading animation is still hidden and
                // the first-load prompt still runs below.
                if (Pagecontrol.Bigtypelist.Count > 0)
                {
                    // Reload path: rebuild type settings, clear selections, click the first
                    // big-type button, then reload ProductInfo for every line already in the sale.
                    if (!Fistload)
                    {
                        Pagecontrol.InitTypeSetting();
                        if (Pagecontrol.Bigtypelist != null)
                        {
                            // Every selected big type is deselected so that the simulated click
                            // below starts from no selection.
                            if (Pagecontrol.Bigtypelist.Where(a => a.IsSelected == true).Count() > 0)
                            {
                                foreach (var item in Pagecontrol.Bigtypelist.Where(a => a.IsSelected == true))
                                {
                                    item.IsSelected = false;
                                }
                            }

                        }

                        var bigTypeBt = Pagecontrol.Bigtypebtlist[0];
                        // Calling the click handler with null event args selects the first big
                        // type as if it had been clicked.
                        Pagecontrol.bt_BigtypClick(bigTypeBt, null);

                        //手动更新产品信息
                        if (Program.zmmainVeiwModel.detailList.Count > 0)
                        {
                            foreach (t_sale_detail_Model item in Program.zmmainVeiwModel.detailList)
                            {
                                // Each line's product is queried again by productid; a product
                                // that is no longer found gets an empty model, so ProductInfo is
                                // never left null.
                                item.ProductInfo = BaseBusiness.DBBusiness.ProductBusiness.QueryProduct(item.productid);
                                if (item.ProductInfo == null)
                                {
                                    item.ProductInfo = new t_bi_product_Model();
                                }
                            }

                        }
                    }

                    else
                    {
                        // First-load path: the same clearing and first-button click, but no
                        // refresh of sale lines, since none exist yet.
                        if (Pagecontrol.Bigtypelist != null)
                        {
                            if (Pagecontrol.Bigtypelist.Where(a => a.IsSelected == true).Count() > 0)
                            {
                                foreach (var item in Pagecontrol.Bigtypelist.Where(a => a.IsSelected == true))
                                {
                                    item.IsSelected = false;
                                }
                            }

                        }
                        var bigTypeBt = Pagecontrol.Bigtypebtlist[0];
                        Pagecontrol.bt_BigtypClick(bigTypeBt, null);
                    }
                }
            }
            catch { }
            // Runs whether initialization succeeded or threw, because the empty catch above
            // swallows all exceptions.
            CollapsedLoading();
            if (Fistload)
            {
                // Only the first call prompts for the duty amount; setting Fistload false
                // afterwards sends every later call down the reload path.
                Program.zmmainVeiwModel.InputDutyAmount();//第一次收银动态输入
            }
            Fistload = false;
        }

        /// <summary>
        /// 隐藏中间加载动画
        /// </summary>
        private void CollapsedLoading()
        {
            // The animation is stopped as well as hidden.
            this.ProductLoading.Visibility = Visibility.Collapsed;
            this.ProductLoading.Stop();
        }

        /// <summary>
        /// 修改更多弹出框高宽
        /// </summary>
        public void GetMorePorpWidthHeight()
        {

            double MorePopHeight_ = this.ZMmainUI.ActualHeight;
            // The popup takes the window's full height and its width less 67. Example: a 1366×768
            // window gives a 1299×768 popup.
            double MorePopWidth_ = this.ZMmainUI.ActualWidth - 67;
            Program.zmmainVeiwModel.MorePopHeight = MorePopHeight_;
            Program.zmmainVeiwModel.MorePopWidth = MorePopWidth_;
            // Walks up the visual parents of the popup's child until the type name matches
            // PopupRoot, then gives that root an explicit size and stops. If no such parent is
            // found, the loop ends when GetParent returns null and only the view model values are
            // set.
            DependencyObject DependencyObject = MorePopup.Child;
            do
            {
                DependencyObject = VisualTreeHelper.GetParent(DependencyObject);
                if (DependencyObject != null && DependencyObject.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
                {
                    FrameworkElement fe = (FrameworkElement)DependencyObject;
                    fe.Height = MorePopHeight_;
                    fe.Width = MorePopWidth_;//67
                    return;
                }
            } while (DependencyObject != null);
        }

        #region --事件--
        /// <summary>
        /// Handler for the global minimize hotkey: it toggles between minimized and normal. It does
        /// nothing when minimizing is forbidden or when the view model's winSet is set.
        /// </summary>
        private void k_OnHotKey()
        {
            if (Program.systemParam.ForbitMinForm == "1")
            {
                return;
            }

            if (Program.zmmainVeiwModel.winSet != null)
            {
                return;
            }

            if (this.WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// 绑定快捷键
        /// </summary>
        private void BindShortCutKey()
        {
            IShortCutKeyBusiness shortCutKeyBusiness = new ShortCutKeyBusiness();
            // The store's own list (by sid) is tried first; a null or empty result falls back to
            // the list stored under id 0.
            shortCutList = shortCutKeyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.POS, Program.systemParam.sid, false);
            if (shortCutList == null || shortCutList.Count <= 0)
            {
                shortCutList = shortCutKeyBusiness.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.POS, 0, false);
            }

            // In the mini version six shortcut codes are removed. The loop runs backwards so that
            // RemoveAt does not shift entries that are still to be checked.
            if (BaseBusiness.CommBusiness.IsMiniVerion == "1" && shortCutList != null)
            {
                for (int i = shortCutList.Count - 1; i >= 0; i--)
                {
                    var code = shortCutList[i].code;
                    if (code == "KeyMemberSetProd" || code == "KeyMemberGetProd" || code == "KeyGenStockIn" || code == "KeyGenKCModify" || code == "KeyClearMember" || code == "KeyClearSales")
                    {
                        shortCutList.RemoveAt(i);
                    }
                }
            }

            // Becomes false once the More button has been added, so that button is created only at
            // the first overflow.
            bool IsCreateShowMore = true;
            //绑定实体的命令
            ICommand command = ((ZMmainVeiwModel)DataContext).KeyBindingCommand;


            // One 47-unit slot is taken off the panel height, the rest is divided into 47-unit
            // slots, and each button gets an equal share less 3.5. Example: a height of 517 gives
            // 470, ShortcutkeysCount 10, and 470 / 11 − 3.5 ≈ 39.2 per button.
            double panelStackHeight = ShortcutkeyspanelHeight.ActualHeight - 47;
            ShortcutkeysCount = (int)(panelStackHeight / 47);
            double divideResult = (panelStackHeight / (ShortcutkeysCount + 1)) - 3.5;
            // With POST_LIST_BTN_MODE "1", buttons carry their code in Tag and react on
            // PreviewMouseDown; otherwise they use the view model's KeyBindingCommand with the
            // code as parameter.
            string POST_LIST_BTN_MODE = ConfigurationManager.AppSettings["POST_LIST_BTN_MODE"];

            for (int i = 0; i < shortCutList.Count; i++)
            {
                // Entries with a blank key get no button and no hotkey.
                if (!string.IsNullOrWhiteSpace(shortCutList[i].key))
                {
                    // KeyMinScreen also registers a system-wide hotkey. The modifier text maps to
                    // a single flag, and blank or unknown text gives the enum's default value. The
                    // key is parsed as a Windows Forms Keys name; a parse or registration failure
                    // is logged, and the button is still created.
                    if (shortCutList[i].code == "KeyMinScreen")
                    {
                        try
                        {
                            HotKey.KeyFlags KeyFlagsEnum;
                            if (!string.IsNullOrWhiteSpace(shortCutList[i].modifierskeyshow))
                            {
                                switch (shortCutList[i].modifierskeyshow.ToUpper().Trim())
                                {
                                    case "ALT":
                                        KeyFlagsEnum = HotKey.KeyFlags.MOD_ALT;
                                        break;
                                    case "CTRL":
                                        KeyFlagsEnum = HotKey.KeyFlags.MOD_CONTROL;
                                        break;
                                    case "SHIFT":
                                        KeyFlagsEnum = HotKey.KeyFlags.MOD_SHIFT;
                                        break;
                                    default:
                                        KeyFlagsEnum = default(HotKey.KeyFlags);
                                        break;
                                }
                            }
                            else
                            {
                                KeyFlagsEnum = default(HotKey.KeyFlags);
                            }

                            HotKey k = new HotKey(this, KeyFlagsEnum, (System.Windows.Forms.Keys)Enum.Parse(typeof(System.Windows.Forms.Keys),shortCutList[i].key.Trim()));
                            k.OnHotKey += k_OnHotKey;
                        }
                        catch (Exception er)
                        {
                            Log4NetService.NotesToFile("HotKey异常:" + Environment.NewLine + er.Message);
                        }
                    }

                    Button newbt = new Button();
                    string content = string.Empty;
                    // Label layout: name, then a line break with the modifier and " + " if a
                    // modifier exists, then the key. Example: "Pay", "Ctrl", "P" gives "Pay
                    // \nCtrl + P". When the key is "/", "\" or "?", the key goes in front instead:
                    // "/ Search ".
                    content += shortCutList[i].name + " ";
                    if (shortCutList[i].modifierskey != null && !string.IsNullOrWhiteSpace(shortCutList[i].modifierskey))
                    {
                        content += "  \n" + shortCutList[i].modifierskeyshow + " + ";
                    }
                    if (shortCutList[i].keyshow.Equals("/") || shortCutList[i].keyshow.Equals("\\") || shortCutList[i].keyshow.Equals("?"))
                    {
                        content = shortCutList[i].keyshow + " " + content;
                    }
                    else
                    {
                        content += shortCutList[i].keyshow;
                    }
                    newbt.Content = content;

                    if (POST_LIST_BTN_MODE == "1")
                    {
                        newbt.Tag = shortCutList[i].code;
                        newbt.PreviewMouseDown += new MouseButtonEventHandler(button_PreviewMouseDown);
                    }
                    else
                    {
                        newbt.Command = command;
                        newbt.CommandParameter = shortCutList[i].code;
                    }

                    // KeyRefund gets its own style; every other code uses LbbtStyle.
                    if (shortCutList[i].code == "KeyRefund")
                    {
                        newbt.Style = this.FindResource("RefundLbbtStyle") as Style;
                    }
                    else
                    {
                        newbt.Style = this.FindResource("LbbtStyle") as Style;
                    }

                    newbt.Height = divideResult;
                    // The first button gets a 3-unit top margin, the other panel buttons 1.5.
                    // Overflow buttons use narrower side margins.
                    if (i == 0)
                    {
                        newbt.Margin = new System.Windows.Thickness(5, 3, 5, 1.5);
                    }
                    else if (i <= ShortcutkeysCount)
                    {
                        newbt.Margin = new System.Windows.Thickness(5, 1.5, 5, 1.5);
                    }
                    else
                    {
                        newbt.Margin = new System.Windows.Thickness(2, 1.5, 2.5, 1.5);
                    }

                    newbt.Width = 127;
                    newbt.Height = divideResult;
                    // Buttons that fit go into the visible panel. At the first overflow the More
                    // button is added to that panel, and this and every later button goes into the
                    // More popup panel.
                    if (i <= ShortcutkeysCount)
                    {
                        Shortcutkeyspanel.Children.Add(newbt);
                    }
                    else
                    {
                        if (IsCreateShowMore == true)
                        {
                            var ShowMorebt = new CommControls.ShortCutKeyMoreBt.ShortCutKeyButton();
                            ShowMorebt.Content = "更多 Ctrl+M";
                            ShowMorebt.Command = ((ZMmainVeiwModel)DataContext).ShortCutKeyButtonCommand;
                            ShowMorebt.Margin = new System.Windows.Thickness(5, 1.5, 5, 1.5);
                            ShowMorebt.Width = 127;
                            newbt.Height = divideResult;
                            // A two-way binding keeps the More button's IsSelect in step with the
                            // view model's ISSKeyBtMoreSelect in both directions.
                            Binding bd = new Binding
                            {
                                Source = Program.zmmainVeiwModel,
                                Path = new PropertyPath("ISSKeyBtMoreSelect"),
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                            };
                            BindingOperations.SetBinding(ShowMorebt, CommControls.ShortCutKeyMoreBt.ShortCutKeyButton.IsSelectProperty, bd);
                            Shortcutkeyspanel.Children.Add(ShowMorebt);
                            IsCreateShowMore = false;
                        }
                        ShortcutkeysMorepanel.Children.Add(newbt);
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标单击下的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Button bt = (Button)sender;
            if (bt == null)
            {
                Log4NetService.NotesToFile("ZMmain.button_PreviewMouseDown button=null 返回");
                return;
            }
            // The code in Tag goes to the same keyBindingCommand that keyboard shortcuts use.
            Program.zmmainVeiwModel.keyBindingCommand(bt.Tag);
        }

        /// <summary>
        /// 快捷窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MorePopup_Closed(object sender, EventArgs e)
        {
            // Closing the More popup returns the navigation bar to the POS item.
            Program.zmmainVeiwModel.SelectPOSNGBar();
        }

        private void ZMmainUI_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Keys are routed by the selected navigation item: index 0 is the till, 4 is shift
            // handover, 1 is bill query; keys on any other item are ignored here.
            if (Program.zmmainVeiwModel.NGBarbtList.First().IsSelected)//收银
            {
                // In list mode Ctrl+M opens the More panel and returns before the shortcut list is
                // searched.
                if ((e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.M) && Program.systemParam.IsListMode == "1")
                {
                    Program.zmmainVeiwModel.ListModeShowMore();
                    return;
                }

                //收银快捷键
                if (Program.main.shortCutList == null || Program.main.shortCutList.Count == 0)
                {
                    Log4NetService.NotesToFile("Program.main.shortCutList快捷键无效");
                }
                // The key name is parsed as a WPF Key, and the modifier text must equal the held
                // modifiers exactly, so Ctrl+Shift+P does not match a "Ctrl" + "P" entry.
                // Enum.Parse throws for a name that Key lacks.
                var t_shortcutkey_Model = Program.main.shortCutList.FirstOrDefault(kb => !string.IsNullOrWhiteSpace(kb.key) && (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key && StrModifierskeyToModifierKeys(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
                if (t_shortcutkey_Model != null)
                {
                    // Marking the key handled stops the search box from also receiving it.
                    e.Handled = true;
                    Program.zmmainVeiwModel.keyBindingCommand(t_shortcutkey_Model.code);
                }

                // Runs after every key on the till screen, matched or not.
                RetrievalTxFocus();//聚焦产品条码输入框

            }
            else if (Program.zmmainVeiwModel.NGBarbtList[4].IsSelected)//交接班
            {
                // F2 to F4 focus the handover tabs; F5 to F8 call view model commands with a null
                // parameter. These keys are not marked handled.
                switch (e.Key)
                {
                    case Key.F2:
                        UCHandOver.tabItemHandOver.Focus();
                        break;
                    case Key.F3:
                        UCHandOver.tabItemHandOverInput.Focus();
                        break;
                    case Key.F4:
                        UCHandOver.tabItemHandOverHistory.Focus();
                        break;
                    case Key.F5:
                        //交班
                        UCHandOver.vm.oKCommand(null);
                        break;
                    case Key.F6:
                        //补打上一次小票
                        UCHandOver.vm.reprintCommand(null);
                        break;
                    case Key.F7:
                        //退出打印身份
                        UCHandOver.vm.PrintStockcommand(null);
                        break;
                    case Key.F8:
                        //补打印上一次退出打印身份
                        UCHandOver.vm.RePrintStockcommand(null);
                        break;
                    default:
                        break;
                }
            }
            else if (Program.zmmainVeiwModel.NGBarbtList[1].IsSelected)//小票查询
            {
                // Up and Down move the selected receipt row.
                switch (e.Key)
                {
                    case Key.Up:
                        {
                            UCBillQuerys.LastRow();
                        }
                        break;
                    case Key.Down:
                        {
                            UCBillQuerys.NextRow();
                        }
                        break;
                }

                // The mask checks only that Ctrl and Shift are both held, so Ctrl+Shift+Alt+D also
                // opens delete-by-product.
                if ((e.Key == Key.D) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                {
                    UCBillQuerys.bv.ShowDeleteByProduct();
                }

            }
        }

        /// <summary>
        /// 根据快捷键字符串转快捷键
        /// </summary>
        /// <param name="modifierskeyshow"></param>
        /// <returns></returns>
        private ModifierKeys StrModifierskeyToModifierKeys(string modifierskeyshow)
        {
            // Maps the text to one ModifierKeys value, ignoring case and surrounding spaces: "
            // ctrl " gives Control. Blank, unknown or combined text such as "Ctrl+Shift" gives
            // None.
            var modifierKeys = ModifierKeys.None;
            if (string.IsNullOrWhiteSpace(modifierskeyshow))
            {
                return modifierKeys;
            }
            switch (modifierskeyshow.ToUpper().Trim())
            {
                case "ALT":
                    modifierKeys = ModifierKeys.Alt;
                    break;
                case "CTRL":
                    modifierKeys = ModifierKeys.Control;
                    break;
                case "SHIFT":
                    modifierKeys = ModifierKeys.Shift;
                    break;
                default:
                    break;
            }

            return modifierKeys;
        }

        private void RetrievalTx_KeyUp(object sender, KeyEventArgs e)
        {
            // In the list-mode search box, Up and Down move the selection in the sale lines while
            // focus stays in the box.
            switch (e.Key)
            {
                case Key.Up:
                    {
                        Program.zmmainVeiwModel.DetailListKeyUp();
                    }
                    break;
                case Key.Down:
                    {
                        Program.zmmainVeiwModel.DetailListKeyDown();
                    }
                    break;
            }
        }

        private void Test_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion

    }
}
