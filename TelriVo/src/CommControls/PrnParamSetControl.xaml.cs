/*
 * Backs a WPF settings panel for receipt printing. It picks a paper width in characters, fills
 * CurrPrnParam with each item-table column's on flag, width, order and line break for the chosen
 * layout, and renders a preview from one stored sample sale. A layout name containing 自定义模板
 * switches to a per-item editor whose rows PrnModelBusiness writes as boxes are ticked, moved or
 * saved. Nearly every handler ends in PrnPreview_click, which rebuilds the preview panel. Setup is
 * deferred to dispatcher idle time, and the handlers cast DataContext to SetViewModel, so that
 * view model must be in place by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System.Drawing;
using Models.PrintModels;
using System.Reflection;
using System.IO;
using TelriVo.ViewModels;
using BaseBusiness = ComBusinessLayer.BaseBusiness;

namespace TelriVo.CommControls
{
    /// <summary>
    /// PrnParamSetControl.xaml 的交互逻辑
    /// </summary>
    public partial class PrnParamSetControl
    {
        /// <summary>
        /// Index last reported by the tab control. tabControlSelectionChanged stores it and then
        /// switches panels on it: 0 shows the printer panel and 1 shows the ticket panel.
        /// </summary>
        private int TabSelectedIndex;
        /// <summary>
        /// True while a custom template is the active layout and false for a fixed one. The
        /// constructor, LoadTabModelItem and cbbTabModelName_SelectionChanged each set it in the
        /// same branch that switches the view model between fixed and custom mode.
        /// </summary>
        private bool bHasSelUserRep;

        /// <summary>
        /// List of printer names for binding. The collection passed to PropertyMetadata is created
        /// once at registration, so every instance of this control shares that one default
        /// collection until it is given its own value.
        /// </summary>
        public static readonly DependencyProperty PrnNameListProperty = DependencyProperty.Register("PrnNameList",
                typeof(System.Collections.ObjectModel.ObservableCollection<string>),
                typeof(PrnParamSetControl),
                new PropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<string>()));

        public System.Collections.ObjectModel.ObservableCollection<string> PrnNameList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<string>)GetValue(PrnNameListProperty); }
            set { SetValue(PrnNameListProperty, value); }
        }


        /// <summary>
        /// List of template names, registered the same way as PrnNameList. Its default collection
        /// is likewise a single object shared by all instances of the control until a value is set.
        /// </summary>
        public static readonly DependencyProperty PrnRepNameListProperty = DependencyProperty.Register("PrnRepNameList", typeof(System.Collections.ObjectModel.ObservableCollection<string>), typeof(PrnParamSetControl), new PropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<string>()));

        public System.Collections.ObjectModel.ObservableCollection<string> PrnRepNameList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<string>)GetValue(PrnRepNameListProperty); }
            set { SetValue(PrnRepNameListProperty, value); }
        }

        /// <summary>
        /// Holds the full set of layout items. The handlers here do not use this property; they
        /// pass the view model's own PrnJZDAllItem to LoadPrnJZDItem.
        /// </summary>
        public static readonly DependencyProperty PrnJZDAllItemProperty = DependencyProperty.Register("PrnJZDAllItem", typeof(PrnJZDItem), typeof(PrnParamSetControl), new PropertyMetadata(new PrnJZDItem()));

        public PrnJZDItem PrnJZDAllItem
        {
            get { return (PrnJZDItem)GetValue(PrnJZDAllItemProperty); }
            set { SetValue(PrnJZDAllItemProperty, value); }
        }

        /// <summary>
        /// Working copy of every printer setting. The layout methods write to it, the preview reads
        /// it, and btnSavePrnSet_Click saves whatever object it holds at that moment. Assigning a
        /// new object, as cbbTabModelName_SelectionChanged does with a deep clone, replaces it for
        /// every binding at once.
        /// </summary>
        public static readonly DependencyProperty CurrPrnParamProperty = DependencyProperty.Register("CurrPrnParam", typeof(PrinterParam), typeof(PrnParamSetControl), new PropertyMetadata(new PrinterParam()));

        public PrinterParam CurrPrnParam
        {
            get { return (PrinterParam)GetValue(CurrPrnParamProperty); }
            set { SetValue(CurrPrnParamProperty, value); }
        }

        /// <summary>
        /// Nothing runs in the designer. At run time the whole setup is queued at ApplicationIdle
        /// priority, so InitializeComponent, the combo filling and the first preview all run after
        /// the current dispatcher work. Until then the named elements are null, which is why
        /// PrnPreview_click checks its combos first. The local action only carries the delegate
        /// into BeginInvoke.
        /// </summary>
        public PrnParamSetControl()
        {
            Action action = null;
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Dispatcher
                .BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                     action = delegate
                     {

                         this.InitializeComponent();
                         // Keeps the stored template names in RepList and adds each one to the
                         // layout combo. btnAddRep_Click later counts this list to number a new
                         // custom template.
                         RepList = BaseBusiness.PrnModelBusiness.GetJZDSpecRepName();

                         foreach (string item in RepList)
                         {
                             cbbTabModelName.Items.Add(item);
                         }
                         PnlPrnView.Children.Clear();

                         // Picks the editor mode from the combo text. Any name containing 自定义模板
                         // allows editing, shows the custom scroller, narrows the name field to
                         // 300 and raises the middle row to 115. Any other name shows the
                         // fixed-layout scroller, with 423 and 35. LoadTabModelItem and
                         // cbbTabModelName_SelectionChanged repeat these same view-model values,
                         // so the three places must stay in step.
                         if (!cbbTabModelName.Text.Contains("自定义模板"))
                         {
                             ((SetViewModel)this.DataContext).bPermitEdit = false;
                             ((SetViewModel)this.DataContext).RepCenterScrollerVisibility = System.Windows.Visibility.Visible;
                             ((SetViewModel)this.DataContext).UserDefRepCenterScrollerVisibility = System.Windows.Visibility.Collapsed;
                             ((SetViewModel)this.DataContext).TabModelNameWidth = "423";
                             ((SetViewModel)this.DataContext).MiddleLastLineHeight = "35";
                             bHasSelUserRep = false;
                         }
                         else
                         {
                             ((SetViewModel)this.DataContext).bPermitEdit = true;
                             ((SetViewModel)this.DataContext).RepCenterScrollerVisibility = System.Windows.Visibility.Collapsed;
                             ((SetViewModel)this.DataContext).UserDefRepCenterScrollerVisibility = System.Windows.Visibility.Visible;
                             ((SetViewModel)this.DataContext).TabModelNameWidth = "300";
                             ((SetViewModel)this.DataContext).MiddleLastLineHeight = "115";
                             // For a custom template, this loads its items into the view model. It
                             // also makes 序号 the current item: GetItemMemo turns that label into
                             // the memo key JZDXuHao.
                             BaseBusiness.PrnModelBusiness.LoadPrnJZDItem(((SetViewModel)this.DataContext).PrnJZDAllItem, cbbTabModelName.Text);
                             ((SetViewModel)this.DataContext).PrnRepCurrItemInfo = BaseBusiness.PrnModelBusiness.LoadPrnSpecItemSet(cbbTabModelName.Text, GetItemMemo("序号"));
                             bHasSelUserRep = true;
                         }
                         // Draws the first preview. The null sender and arguments are fine because
                         // PrnPreview_click never reads them.
                         PrnPreview_click(null, null);


                     });
            }
        }

        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Template names as last read from GetJZDSpecRepName. The list is replaced after a
        /// template is added; deleting a template does not reread it.
        /// </summary>
        private List<string> RepList = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Label and memo key of the item last handled by the move buttons and BtnRepSave_Click.
        /// The memo always comes from GetItemMemo.
        /// </summary>
        private string sRepCurrItemName = "";
        private string sRepCurrItemMemo = "";

        /// <summary>
        /// Handles a click from any UserPrnCheckBox inside the control, found through
        /// e.OriginalSource; clicks from other elements fail the cast and are ignored. Ticking adds
        /// the item to the current custom template in area 2 with a sample value and widths.
        /// Unticking passes the item to UpdatePrintItemSetInfo. Both paths then rewrap the
        /// template, reload its items and redraw the preview.
        /// </summary>
        private void UserRepPrnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            UserPrnCheckBox.UserPrnCheckBox SelCheck = e.OriginalSource as UserPrnCheckBox.UserPrnCheckBox;
            string sSelMemo = "";
            string sWordWidth = "";
            int iWordWidth = 42;
            if (SelCheck != null)
            {

                // Items can only be edited in a custom template. In a fixed layout the tick is
                // undone and nothing is written.
                if (!cbbTabModelName.Text.Contains("自定义模板"))
                {
                    CMessageBox.CMessageBox.Show("您还未选择自定义模板", 0, "");
                    SelCheck.IsChecked = false;
                    return;
                }
                // PrnWordWidth is the paper width in characters; the radio buttons set it to 32,
                // 40 or 42. Convert.ToInt32 returns 0 for a null string, which then takes the
                // narrow branch below. It throws on text that is not a number.
                sWordWidth = CurrPrnParam.PrnWordWidth;
                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName = cbbTabModelName.Text;
                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(sWordWidth);
                iWordWidth = Convert.ToInt32(sWordWidth);
                // The checkbox Tag supplies the memo key under which the item's row is deleted,
                // inserted or updated. The Tag must be set, since ToString is called on it
                // directly.
                sSelMemo = SelCheck.Tag.ToString();
                if (SelCheck.IsChecked == true)
                {
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemName = SelCheck.CheckedText;
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sStoreID = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.sid.ToString();
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iRepType = 3;


                    // Widths of 38 and above, which in practice means 40 and 42, take this wider
                    // set; 32 takes the narrower one below. For example, 条码 and 品名 get 20 columns
                    // here and 16 below, and 单价, 数量 and 金额 get 8 here and 6 below. In both sets
                    // iItemValueType is 1 for numeric fields such as 单价 and 折扣, and 0 for text
                    // ones such as 品名 and 单位.
                    if (iWordWidth >= 38)
                    {
                        switch (SelCheck.CheckedText)
                        {
                            case "序号":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1.";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 3;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "条码":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1.";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 20;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "品名":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "清水面";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 20;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单价":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0685";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 8;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "数量":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 8;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "金额":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 8;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单位":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "份";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "规格":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "份";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "原价":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 8;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "折扣":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // A label outside this list gets an empty sample value. Every other
                            // field, including iItemNamePrnYN and the widths, keeps whatever the
                            // previously current item held.
                            default:
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "";
                                break;
                        }
                    }
                    else
                    {
                        // Narrow set for widths below 38. Only 条码, 品名, 单价, 数量, 金额 and 原价 differ
                        // from the wide set; 序号, 单位, 规格 and 折扣 have the same widths in both.
                        switch (SelCheck.CheckedText)
                        {
                            case "序号":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1.";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 3;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "条码":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1.";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 16;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "品名":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "清水面";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 16;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单价":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0685";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "数量":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "1";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "金额":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单位":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "份";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "规格":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "份";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 0;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "原价":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "折扣":
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "15.0565";
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemWidth = 6;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemValueType = 1;
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            default:
                                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemValue = "";
                                break;
                        }
                    }
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sMemo = sSelMemo;
                    // The delete is keyed by template name, memo key and area 2, and it runs
                    // before the insert below. Any earlier row for the same item in that area is
                    // therefore removed before the new one is written.
                    BaseBusiness.PrnModelBusiness.DeletePrintItemSetInfo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName,
                                                                   sSelMemo,
                                                                   ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort.Value);
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iPrnSortNo = BaseBusiness.PrnModelBusiness.GetPrnMaxMiddleAreaNo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName) + 1;
                    // The line above places the item one past the template's highest middle-area
                    // position, so a newly ticked item always goes last. Every listed label sets
                    // iItemNamePrnYN to 0. This copy into sUserDefStr can therefore only run for a
                    // label that reaches the default branch while still carrying a 1 from an
                    // earlier item.
                    if (((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN == 1)
                    {
                        ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sUserDefStr = ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemName;
                    }
                    // sUserDefStr is cleared right after the insert. The view model keeps this
                    // current-item object, so otherwise the value would ride along into the next
                    // write.
                    BaseBusiness.PrnModelBusiness.InsertPrintItemSetInfo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo);
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sUserDefStr = "";
                }
                else
                {
                    ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemName = SelCheck.Text;
                    // Unticking stores the checkbox Text as the item name. It then calls
                    // UpdatePrintItemSetInfo with the template name, the memo key and the area
                    // already on the current item.
                    BaseBusiness.PrnModelBusiness.UpdatePrintItemSetInfo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName,
                                                                           sSelMemo,
                                                                           ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort.Value);
                }
                // Both paths finish here. The template is rewrapped using the same 3 and 2 that
                // were written as iRepType and iAreaSort above. The full item set is reloaded into
                // the view model, and the preview is redrawn.
                BaseBusiness.PrnModelBusiness.PrintItemSetAutoWrap(cbbTabModelName.Text, 3, 2);
                BaseBusiness.PrnModelBusiness.LoadPrnJZDItem(((SetViewModel)this.DataContext).PrnJZDAllItem, ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName);
                PrnPreview_click(null, null);
            }
        }

        /// <summary>
        /// Sample sale used by every preview. These fields are static, so all instances of the
        /// control share them. SelectBillInfo replaces all three on each call, and PrnPreview_click
        /// then edits the fresh objects, so its edits never pile up from one preview to the next.
        /// </summary>
        public static List<t_sale_detail_Model> PreviewDetailList = new List<t_sale_detail_Model>();
        public static List<t_sale_payway_Model> PreviewPayList = new List<t_sale_payway_Model>();
        public static t_sale_master_Model PreviewMaster = new t_sale_master_Model();

        /// <summary>
        /// Loads one sale by id into the static preview fields. The master row comes from
        /// t_sale_master_PrnPreView through a formatted SQL string; details and payments come
        /// through detailBusiness and payBusiness. Single quotes in the id are doubled before
        /// formatting. A null id formats as an empty string, giving saleid=''.
        /// </summary>
        public void SelectBillInfo(string saleid)
        {
            string sql = string.Format(@"select * from t_sale_master_PrnPreView where saleid='{0}'", saleid == null ? null : saleid.Replace("'", "''"));
            PreviewMaster = SeviceLayer.DbService.DbHelper.ExecuteObject<t_sale_master_Model>(sql);
            PreviewDetailList = detailBusiness.GetPrnPreViewDetailList<t_sale_detail_Model>(saleid);
            PreviewPayList = payBusiness.GetPrnPreviewSalePaywaylist<t_sale_payway_Model>(saleid);
        }

        private void CloseCommand()
        {

        }

        /// <summary>
        /// Shows the ticket settings and hides the printer panel. btnPrnSet_Click does the reverse,
        /// and tabControlSelectionChanged makes the same switch by tab index.
        /// </summary>
        private void btnTickSet_Click(object sender, RoutedEventArgs e)
        {
            scrTickSetInfo.Visibility = System.Windows.Visibility.Visible;
            PnlPrnSetInfo.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnPrnSet_Click(object sender, RoutedEventArgs e)
        {
            scrTickSetInfo.Visibility = System.Windows.Visibility.Collapsed;
            PnlPrnSetInfo.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sets the width to 32 characters and reapplies the current layout at that width. 32 is
        /// below LoadTabModelItem's threshold of 40, so the narrow column set is used. The preview
        /// only runs when a layout name is set, matching LoadTabModelItem's own early return on a
        /// blank name.
        /// </summary>
        private void rdbTicket58_Click(object sender, RoutedEventArgs e)
        {
            CurrPrnParam.PrnWordWidth = "32";
            LoadTabModelItem(CurrPrnParam.PrnTabModelName);
            if (!string.IsNullOrWhiteSpace(CurrPrnParam.PrnTabModelName))
            {
                PrnPreview_click(null, null);
            }

        }

        /// <summary>
        /// Same as the previous handler with 40 characters, the smallest width that
        /// LoadTabModelItem treats as wide.
        /// </summary>
        private void rdbTicket76_Click(object sender, RoutedEventArgs e)
        {
            CurrPrnParam.PrnWordWidth = "40";
            LoadTabModelItem(CurrPrnParam.PrnTabModelName);
            if (!string.IsNullOrWhiteSpace(CurrPrnParam.PrnTabModelName))
            {
                PrnPreview_click(null, null);
            }
        }

        /// <summary>
        /// Same again with 42 characters. Both 40 and 42 also pass the 38 threshold used in
        /// UserRepPrnCheckBox_Click.
        /// </summary>
        private void rdbTicket80_Click(object sender, RoutedEventArgs e)
        {
            CurrPrnParam.PrnWordWidth = "42";
            LoadTabModelItem(CurrPrnParam.PrnTabModelName);
            if (!string.IsNullOrWhiteSpace(CurrPrnParam.PrnTabModelName))
            {
                PrnPreview_click(null, null);
            }
        }

        /// <summary>
        /// 加载小票明细模板
        /// </summary>
        private void LoadTabModelItem(string sTabModelName)
        {

            // Sets CurrPrnParam's item-table columns for a named fixed layout at the current
            // PrnWordWidth, after first switching the view model to fixed or custom mode. Each
            // column gets a PMM flag ('1' prints it), a width, a sort number and a Line flag, all
            // stored as strings. A null CurrPrnParam or a blank name returns before anything
            // changes. Custom and unknown names fall through the switch and only get the mode
            // change and the header font size.
            if (CurrPrnParam == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(sTabModelName))
            {
                return;
            }

            // This is a Contains test, not an equality test, so numbered names such as 自定义模板2 also
            // switch the editor to custom mode.
            if (!sTabModelName.Contains("自定义模板"))
            {
                ((SetViewModel)this.DataContext).bPermitEdit = false;
                ((SetViewModel)this.DataContext).RepCenterScrollerVisibility = System.Windows.Visibility.Visible;
                ((SetViewModel)this.DataContext).UserDefRepCenterScrollerVisibility = System.Windows.Visibility.Collapsed;
                ((SetViewModel)this.DataContext).TabModelNameWidth = "423";
                ((SetViewModel)this.DataContext).MiddleLastLineHeight = "35";
                bHasSelUserRep = false;

            }
            else
            {

                ((SetViewModel)this.DataContext).bPermitEdit = true;
                ((SetViewModel)this.DataContext).RepCenterScrollerVisibility = System.Windows.Visibility.Collapsed;
                ((SetViewModel)this.DataContext).UserDefRepCenterScrollerVisibility = System.Windows.Visibility.Visible;
                ((SetViewModel)this.DataContext).TabModelNameWidth = "300";
                ((SetViewModel)this.DataContext).MiddleLastLineHeight = "115";
                bHasSelUserRep = true;
            }

            int iPrnWordWidth = 32;
            // PrnWordWidth must parse as an integer here, because int.Parse throws on anything
            // else. The 32 on the line above is always overwritten.
            iPrnWordWidth = int.Parse(CurrPrnParam.PrnWordWidth);

            bool bWidthMore = false;
            // 40 and above selects the wide column sets. So 40 and 42 share one set, and 32 uses
            // the narrow ones.
            if (iPrnWordWidth >= 40)
            {
                bWidthMore = true;
            }
            // The header font size is reset to 12 for every name that passes the guards, custom
            // names included.
            CurrPrnParam.TabHeadTitleFontNo = "12";

            switch (sTabModelName)
            {
                // Two printed rows. Row one is 序号, 品名, 单价 and 金额, with the Line flag on 金额. Row
                // two is the 3-wide align item, then 条码 with its own Line flag. At 42 the name is
                // 42-19=23, and 23+8+8=39 leaves 3; row two is 3+39=42. At 32 the name is 16, and
                // 16+6+7=29 leaves 3. Header pieces are 26+8+8 at 42 and 19+6+7 at 32.
                case "品名-单价-金额-条码(双行)":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "0";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 16, " ") + StringExtensions.SubStringByCharLeft("单价", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 3).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 19).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "0";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "6";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "0";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "5";

                        CurrPrnParam.ProductBarCodeLine = "1";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "0";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 13, " ") + StringExtensions.SubStringByCharLeft("单价", 6, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 3).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 16).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "0";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "6";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "0";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "5";

                        CurrPrnParam.ProductBarCodeLine = "1";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // One row, with the Line flag on 金额. The wide set keeps 序号: at 40 the name is
                // 40-27=13, and 13+8+8+8=37 leaves 3; the header is 16+8+8+8=40. The narrow set
                // drops 序号 and renumbers from 1: at 32 the name is 14, and 14+6+5+7=32, with a
                // header of the same widths.
                case "品名-单价-数量-金额":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("单价", 8, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 27).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "4";
                        CurrPrnParam.ProductAmountSortNo = "5";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "0";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 18, " ") + StringExtensions.SubStringByCharLeft("单价", 6, " ") + StringExtensions.SubStringByCharLeft("数量", 5, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 18).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "5";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "0";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "1";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "2";
                        CurrPrnParam.ProductNumsSortNo = "3";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }

                    break;

                // Same shape as 品名-单价-数量-金额, but the original-price column (ProductOrgPrice) takes
                // the price slot: 8 wide or 6 narrow, sort 3 or 2. ProductPrice is switched off
                // with width and sort 0.
                case "品名-原价-数量-金额":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "1";
                        CurrPrnParam.PMMProductPrice = "0";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("原价", 8, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 27).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "8";
                        CurrPrnParam.ProductPriceWidth = "0";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "3";
                        CurrPrnParam.ProductPriceSortNo = "0";
                        CurrPrnParam.ProductNumsSortNo = "4";
                        CurrPrnParam.ProductAmountSortNo = "5";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "0";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "1";
                        CurrPrnParam.PMMProductPrice = "0";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 18, " ") + StringExtensions.SubStringByCharLeft("单价", 6, " ") + StringExtensions.SubStringByCharLeft("数量", 5, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 18).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "6";
                        CurrPrnParam.ProductPriceWidth = "0";
                        CurrPrnParam.ProductNumsWidth = "5";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "0";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "1";
                        CurrPrnParam.ProductOrgPriceSortNo = "2";
                        CurrPrnParam.ProductPriceSortNo = "0";
                        CurrPrnParam.ProductNumsSortNo = "3";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }

                    break;

                // Wide: the name is w-19, so at 42 the row is 23+8+8=39, leaving 3, under a header
                // of 26+8+8. Narrow keeps 序号 and uses 6 and 7: at 32 the row is 16+6+7=29, leaving
                // 3, under a header of 19+6+7=32.
                case "品名-数量-金额":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "0";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 16, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 19).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "0";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "0";
                        CurrPrnParam.ProductNumsSortNo = "3";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "0";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "0";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 13, " ") + StringExtensions.SubStringByCharLeft("数量", 6, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = "0";
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 16).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "0";
                        CurrPrnParam.ProductNumsWidth = "6";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "0";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "0";
                        CurrPrnParam.ProductNumsSortNo = "3";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // The name takes a whole row of its own: its width equals the word width and its
                // Line flag is set. 条码, 单价, 数量 and 金额 then share row two. At 42 that row is
                // 18+8+8+8=42; at 32 it is 14+6+5+7=32.
                case "品名整行-数量-单价-金额-条码(双行)":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("单价", 8, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 24).ToString();
                        CurrPrnParam.ProductNameWidth = iPrnWordWidth.ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "3";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "4";
                        CurrPrnParam.ProductNumsSortNo = "5";
                        CurrPrnParam.ProductAmountSortNo = "6";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "1";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 18, " ") + StringExtensions.SubStringByCharLeft("单价", 6, " ") + StringExtensions.SubStringByCharLeft("数量", 5, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 18).ToString();
                        CurrPrnParam.ProductNameWidth = iPrnWordWidth.ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "5";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "3";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "4";
                        CurrPrnParam.ProductNumsSortNo = "5";
                        CurrPrnParam.ProductAmountSortNo = "6";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "1";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // Row one is 序号, 品名 and 单价, with the Line flag on 单价. Row two is the align item,
                // 条码, 数量 and 金额, with the Line flag on 金额. At 42: 31+8=39 leaves 3, and row two is
                // 3+23+8+8=42. At 32: 23+6=29, and row two is 3+16+6+7=32. Header pieces are
                // 24+6+12 at 42 and 17+5+10 at 32.
                case "品名-单价-数量-金额-条码(双行)":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 18, " ") + StringExtensions.SubStringByCharLeft("数量", 6, " ") + StringExtensions.SubStringByCharLeft("单价/金额", 12, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 19).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 11).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "5";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "6";
                        CurrPrnParam.ProductAmountSortNo = "7";
                        CurrPrnParam.AddAlignItemSortNo = "4";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "1";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 15, " ") + StringExtensions.SubStringByCharLeft("数量", 5, " ") + StringExtensions.SubStringByCharLeft("单价/金额", 10, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 16).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 9).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "6";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "5";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "6";
                        CurrPrnParam.ProductAmountSortNo = "7";
                        CurrPrnParam.AddAlignItemSortNo = "4";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "1";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // Every column is on. Row one is 序号, 品名, 原价 and 实价 (ProductPrice, Line flag set).
                // Row two is the align item, 条码, 数量 and 金额 (Line flag set). At 42, row one is
                // 23+8+8=39, leaving 3, and row two is 3+23+8+8=42. At 32 the rows are 17+6+6=29
                // and 3+16+6+7=32. Headers are 18+12+12 and 12+10+10.
                case "品名-原价-实价-条码-数量-金额(双行)":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "1";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("原价/数量", 12, " ") + StringExtensions.SubStringByCharLeft("实价/金额", 12, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 19).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 19).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "8";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "6";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "3";
                        CurrPrnParam.ProductPriceSortNo = "4";
                        CurrPrnParam.ProductNumsSortNo = "7";
                        CurrPrnParam.ProductAmountSortNo = "8";
                        CurrPrnParam.AddAlignItemSortNo = "5";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "1";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "1";
                        CurrPrnParam.PMMProductOrgPrice = "1";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "1";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名/条码", iPrnWordWidth - 20, " ") + StringExtensions.SubStringByCharLeft("原价/数量", 10, " ") + StringExtensions.SubStringByCharLeft("实价/金额", 10, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 16).ToString();
                        CurrPrnParam.ProductNameWidth = (iPrnWordWidth - 15).ToString();
                        CurrPrnParam.ProductOrgPriceWidth = "6";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "6";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "6";
                        CurrPrnParam.ProductNameSortNo = "2";
                        CurrPrnParam.ProductOrgPriceSortNo = "3";
                        CurrPrnParam.ProductPriceSortNo = "4";
                        CurrPrnParam.ProductNumsSortNo = "7";
                        CurrPrnParam.ProductAmountSortNo = "8";
                        CurrPrnParam.AddAlignItemSortNo = "5";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "1";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // 条码 takes the name's place and 品名 is off. Wide: the barcode is 42-27=15 at 42,
                // and 15+8+8+8=39 leaves 3. Narrow drops 序号 and renumbers: 32-18=14, and
                // 14+6+5+7=32.
                case "条码-单价-数量-金额":
                    if (bWidthMore)
                    {
                        CurrPrnParam.PMMXuHao = "1";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "0";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("条码", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("单价", 8, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 27).ToString();
                        CurrPrnParam.ProductNameWidth = "0";
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "8";
                        CurrPrnParam.ProductNumsWidth = "8";
                        CurrPrnParam.ProductAmountWidth = "8";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "1";
                        CurrPrnParam.ProductBarCodeSortNo = "2";
                        CurrPrnParam.ProductNameSortNo = "0";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "3";
                        CurrPrnParam.ProductNumsSortNo = "4";
                        CurrPrnParam.ProductAmountSortNo = "5";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    else
                    {
                        CurrPrnParam.PMMXuHao = "0";
                        CurrPrnParam.PMMProductBarCode = "1";
                        CurrPrnParam.PMMProductName = "0";
                        CurrPrnParam.PMMProductOrgPrice = "0";
                        CurrPrnParam.PMMProductPrice = "1";
                        CurrPrnParam.PMMProductNums = "1";
                        CurrPrnParam.PMMProductAmount = "1";
                        CurrPrnParam.PMMAddAlignItem = "0";

                        CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("条码", iPrnWordWidth - 18, " ") + StringExtensions.SubStringByCharLeft("单价", 6, " ") + StringExtensions.SubStringByCharLeft("数量", 5, " ") + StringExtensions.SubStringByCharLeft("金额", 7, " ");

                        CurrPrnParam.ProductBarCodeWidth = (iPrnWordWidth - 18).ToString();
                        CurrPrnParam.ProductNameWidth = "0";
                        CurrPrnParam.ProductOrgPriceWidth = "0";
                        CurrPrnParam.ProductPriceWidth = "6";
                        CurrPrnParam.ProductNumsWidth = "5";
                        CurrPrnParam.ProductAmountWidth = "7";
                        CurrPrnParam.AddAlignItemWidth = "3";

                        CurrPrnParam.XuHaoSortNo = "0";
                        CurrPrnParam.ProductBarCodeSortNo = "1";
                        CurrPrnParam.ProductNameSortNo = "0";
                        CurrPrnParam.ProductOrgPriceSortNo = "0";
                        CurrPrnParam.ProductPriceSortNo = "2";
                        CurrPrnParam.ProductNumsSortNo = "3";
                        CurrPrnParam.ProductAmountSortNo = "4";
                        CurrPrnParam.AddAlignItemSortNo = "0";

                        CurrPrnParam.ProductBarCodeLine = "0";
                        CurrPrnParam.ProductNameLine = "0";
                        CurrPrnParam.ProductOrgPriceLine = "0";
                        CurrPrnParam.ProductPriceLine = "0";
                        CurrPrnParam.ProductNumsLine = "0";
                        CurrPrnParam.ProductAmountLine = "1";
                        CurrPrnParam.AddAlignItemLine = "0";
                    }
                    break;

                // This layout has no width branch, so even at 32 the price, quantity and amount
                // columns are 8 wide. The name sits alone on row one. Row two starts with the
                // align item sized to w-24, which is 8 at 32 and 18 at 42, followed by three
                // 8-wide columns, filling the width exactly.
                case "品名整行-单价-数量-金额":
                    CurrPrnParam.PMMXuHao = "1";
                    CurrPrnParam.PMMProductBarCode = "0";
                    CurrPrnParam.PMMProductName = "1";
                    CurrPrnParam.PMMProductOrgPrice = "0";
                    CurrPrnParam.PMMProductPrice = "1";
                    CurrPrnParam.PMMProductNums = "1";
                    CurrPrnParam.PMMProductAmount = "1";
                    CurrPrnParam.PMMAddAlignItem = "1";


                    CurrPrnParam.PMHTabHeadTitle = StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 24, " ") + StringExtensions.SubStringByCharLeft("单价", 8, " ") + StringExtensions.SubStringByCharLeft("数量", 8, " ") + StringExtensions.SubStringByCharLeft("金额", 8, " ");

                    CurrPrnParam.ProductBarCodeWidth = "0";
                    CurrPrnParam.ProductNameWidth = iPrnWordWidth.ToString();
                    CurrPrnParam.ProductOrgPriceWidth = "0";
                    CurrPrnParam.ProductPriceWidth = "8";
                    CurrPrnParam.ProductNumsWidth = "8";
                    CurrPrnParam.ProductAmountWidth = "8";
                    CurrPrnParam.AddAlignItemWidth = (iPrnWordWidth - 24).ToString();

                    CurrPrnParam.XuHaoSortNo = "1";
                    CurrPrnParam.ProductBarCodeSortNo = "0";
                    CurrPrnParam.ProductNameSortNo = "2";
                    CurrPrnParam.ProductOrgPriceSortNo = "0";
                    CurrPrnParam.ProductPriceSortNo = "4";
                    CurrPrnParam.ProductNumsSortNo = "5";
                    CurrPrnParam.ProductAmountSortNo = "6";
                    CurrPrnParam.AddAlignItemSortNo = "3";

                    CurrPrnParam.ProductBarCodeLine = "0";
                    CurrPrnParam.ProductNameLine = "1";
                    CurrPrnParam.ProductOrgPriceLine = "0";
                    CurrPrnParam.ProductPriceLine = "0";
                    CurrPrnParam.ProductNumsLine = "0";
                    CurrPrnParam.ProductAmountLine = "1";
                    CurrPrnParam.AddAlignItemLine = "0";
                    break;


                // Custom and unrecognized names leave every column setting as it was.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reapplies the built-in column set for the name shown in the combo, overwriting any
        /// manual edits to those fields. Unlike the radio handlers, this does not redraw the
        /// preview.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            LoadTabModelItem(cbbTabModelName.Text);
        }

        /// <summary>
        /// Saves every public property of CurrPrnParam as one name/value row, found by reflection.
        /// A property added to PrinterParam is therefore saved with no change here. Properties
        /// whose value is null are skipped rather than stored as empty strings. Each row gets sid
        /// and spid 1, and the batch goes to UpdateSpecParameter with PrnParam as the second
        /// argument.
        /// </summary>
        private void btnSavePrnSet_Click(object sender, RoutedEventArgs e)
        {

            List<t_bi_parameter_Model> dataSourceItems = new List<t_bi_parameter_Model>();
            foreach (PropertyInfo propt in CurrPrnParam.GetType().GetProperties())
            {
                //实体属性名
                string key = propt.Name;
                //实体属性对应值
                string value = "";
                object obj = propt.GetValue(CurrPrnParam, null);
                if (obj != null)
                {
                    // Values are stored as ToString text, so each property must be readable back
                    // from that text.
                    value = obj.ToString();

                    t_bi_parameter_Model param = new t_bi_parameter_Model();
                    param.sid = 1;
                    param.spid = 1;
                    param.code = key;
                    param.value = value;
                    dataSourceItems.Add(param);
                }
            }
            IParamBusiness paramBusiness = new ParamBusiness();
            paramBusiness.UpdateSpecParameter(dataSourceItems, "PrnParam");

            CMessageBox.CMessageBox.Show(Constants.SaveSuccessfully, 0, "");
        }

        /// <summary>
        /// Reacts to a layout choice; a null selection does nothing, not even a preview. A fixed
        /// name resets the columns through LoadTabModelItem. If that name matches the saved layout
        /// in Program.sysPrnParam, CurrPrnParam is then replaced by a deep clone of the saved
        /// settings, so stored values win over the defaults just written. A custom name switches to
        /// the item editor and loads its items.
        /// </summary>
        private void cbbTabModelName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sSelName = "";
            if (cbbTabModelName.SelectedValue != null)
            {
                sSelName = cbbTabModelName.SelectedValue.ToString();
                // This test uses the shorter marker 自定义, not the 自定义模板 used elsewhere, so any name
                // containing it counts as custom here.
                if (!sSelName.Contains("自定义"))
                {
                    LoadTabModelItem(sSelName);
                    if (sSelName == Program.sysPrnParam.PrnTabModelName)
                    {
                        CurrPrnParam = Program.sysPrnParam.DeepClone<PrinterParam>();
                    }
                }
                else
                {
                    ((SetViewModel)this.DataContext).bPermitEdit = true;
                    ((SetViewModel)this.DataContext).RepCenterScrollerVisibility = System.Windows.Visibility.Collapsed;
                    ((SetViewModel)this.DataContext).UserDefRepCenterScrollerVisibility = System.Windows.Visibility.Visible;
                    ((SetViewModel)this.DataContext).TabModelNameWidth = "300";
                    ((SetViewModel)this.DataContext).MiddleLastLineHeight = "115";
                    string sMiddleItem = "";
                    if (cbbTabModelName.SelectedValue != null)
                    {
                        sMiddleItem = cbbTabModelName.SelectedValue.ToString();
                    }
                    // Fills the view model's item set from the selected custom template's stored
                    // rows. The preview below then draws from them.
                    BaseBusiness.PrnModelBusiness.LoadPrnJZDItem(((SetViewModel)this.DataContext).PrnJZDAllItem, sMiddleItem);
                    bHasSelUserRep = true;
                }
                PrnPreview_click(sender, e);
            }
        }

        /// <summary>
        /// Simpler preview that renders from the saved Program.sysPrnParam instead of CurrPrnParam.
        /// It passes no member data, adds no logos or barcode, and uses each line's printer font
        /// size directly as the WPF font size, without bold.
        /// </summary>
        private void PrnPreviewInfo()
        {
            PrnSendModel sendModel = new PrnSendModel();
            sendModel.PrnTicketNums = 1;
            sendModel.TicketPrePrint = true;
            if (cbbTabModelName.SelectedValue != null && cbbTabModelName.SelectedValue.ToString().Contains("自定义"))
            {
                sendModel.PrnByUserRep = true;
            }

            SelectBillInfo("012192416102421ULe00");

            var msgList = BaseBusiness.PrnModelBusiness.PrnPreviewTickInfo(PreviewMaster, PreviewDetailList, PreviewPayList, (t_vip_info_Model)null, (List<PrnVipInfo>)null, Program.sysPrnParam, sendModel);
            string str = "";
            PnlPrnView.Children.Clear();
            foreach (PrnTicketInfo b in msgList)
            {
                TextBlock txtShow = new TextBlock();
                txtShow.FontFamily = new System.Windows.Media.FontFamily("宋体");
                // iPrnFontNo is nullable, so a line without a font size makes .Value throw.
                // Nothing in this method catches that.
                txtShow.FontSize = b.iPrnFontNo.Value;
                str = b.sPrnLineStr;
                txtShow.Text = str;
                PnlPrnView.Children.Add(txtShow);
            }
        }

        /// <summary>
        /// Rebuilds the preview panel from CurrPrnParam. For the bare 自定义模板 name it first derives
        /// the header, sort order and line breaks from the ticked columns. It then loads the sample
        /// sale, fills sample member and detail values, and asks PrnPreviewTickInfo for the printed
        /// lines. These are shown as TextBlocks between the optional head logo, bill barcode and
        /// end logo. Errors are logged, not shown, and the item list is refreshed at the end.
        /// </summary>
        private void PrnPreview_click(object sender, RoutedEventArgs e)
        {
            // Handlers can fire before the deferred InitializeComponent has created these combos.
            // Returning here avoids touching null elements.
            if (cbbTabModelName == null || cbbMiddleItem == null)
            { return; }
            try
            {
                string sShowStr = "";
                int iPrnWordWidth = 32;
                iPrnWordWidth = int.Parse(CurrPrnParam.PrnWordWidth);
                bool bWidthMore = false;
                if (iPrnWordWidth >= 40)
                {
                    bWidthMore = true;
                }
                // This is an exact match, so only the bare name 自定义模板 gets the header rebuild
                // below. Numbered custom templates skip it.
                if (CurrPrnParam.PrnTabModelName == "自定义模板")
                {
                    // Fixed order for the custom header: name, quantity, price, amount, then
                    // barcode. 原价, the align item and 序号 get sort number 0, the value the fixed
                    // layouts give to columns they switch off.
                    CurrPrnParam.ProductOrgPriceSortNo = "0";
                    CurrPrnParam.AddAlignItemSortNo = "0";
                    CurrPrnParam.XuHaoSortNo = "0";
                    CurrPrnParam.ProductNameSortNo = "1";
                    CurrPrnParam.ProductNumsSortNo = "2";
                    CurrPrnParam.ProductPriceSortNo = "3";
                    CurrPrnParam.ProductAmountSortNo = "4";
                    CurrPrnParam.ProductBarCodeSortNo = "5";
                    // i counts how many of 品名, 数量, 单价 and 金额 are ticked while the header is built.
                    // At 32 the pieces are 16+6+4+6=32. At 40 and above the name piece is w-24 and
                    // the others are 8 each, so at 42 the header is 18+8+8+8=42.
                    int i = 0;
                    if (CurrPrnParam.PMMProductName == "1")
                    {
                        if (bWidthMore)
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 24, " ");
                        }
                        else
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharRight("品名", iPrnWordWidth - 16, " ");
                        }
                        i++;
                    }
                    if (CurrPrnParam.PMMProductNums == "1")
                    {
                        if (bWidthMore)
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("数量", 8, " ");
                        }
                        else
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("数量", 6, " ");
                        }
                        i++;
                    }
                    if (CurrPrnParam.PMMProductPrice == "1")
                    {
                        if (bWidthMore)
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("单价", 8, " ");
                        }
                        else
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("单价", 4, " ");
                        }
                        i++;
                    }
                    if (CurrPrnParam.PMMProductAmount == "1")
                    {
                        if (bWidthMore)
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("金额", 8, " ");
                        }
                        else
                        {
                            sShowStr = sShowStr + StringExtensions.SubStringByCharLeft("金额", 6, " ");
                        }
                        i++;
                    }
                    CurrPrnParam.PMHTabHeadTitle = sShowStr;
                    // When 条码 is shown it ends its own line. The other four Line flags are cleared
                    // here, and the switch below sets at most one of them again.
                    if (CurrPrnParam.PMMProductBarCode == "1")
                    {
                        CurrPrnParam.ProductBarCodeLine = "1";
                    }
                    else
                    {
                        CurrPrnParam.ProductBarCodeLine = "0";
                    }
                    CurrPrnParam.ProductNameLine = "0";
                    CurrPrnParam.ProductNumsLine = "0";
                    CurrPrnParam.ProductPriceLine = "0";
                    CurrPrnParam.ProductAmountLine = "0";
                    // Picks which ticked column closes the first row. With one column ticked, that
                    // column closes it. With two, 金额 if ticked, else 单价, else 数量. With three, 单价
                    // when 金额 is the one left out, otherwise 金额. With four, 金额. With none, no flag
                    // is set. For example, 品名+数量+金额 gives i=3 and 金额 ends the row.
                    switch (i)
                    {
                        case 1:
                            if (CurrPrnParam.PMMProductName == "1")
                            {
                                CurrPrnParam.ProductNameLine = "1";
                            }
                            else if (CurrPrnParam.PMMProductNums == "1")
                            {
                                CurrPrnParam.ProductNumsLine = "1";
                            }
                            else if (CurrPrnParam.PMMProductPrice == "1")
                            {
                                CurrPrnParam.ProductPriceLine = "1";
                            }
                            else if (CurrPrnParam.PMMProductAmount == "1")
                            {
                                CurrPrnParam.ProductAmountLine = "1";
                            }

                            break;

                        case 2:
                            if (CurrPrnParam.PMMProductAmount == "1")
                            {
                                CurrPrnParam.ProductAmountLine = "1";
                            }
                            else if (CurrPrnParam.PMMProductPrice == "1")
                            {
                                CurrPrnParam.ProductPriceLine = "1";
                            }
                            else
                            {
                                CurrPrnParam.ProductNumsLine = "1";
                            }
                            break;

                        case 3:
                            if (CurrPrnParam.PMMProductName == "1" && CurrPrnParam.PMMProductNums == "1" && CurrPrnParam.PMMProductPrice == "1")
                            {
                                CurrPrnParam.ProductPriceLine = "1";
                            }
                            else
                            {
                                CurrPrnParam.ProductAmountLine = "1";
                            }
                            break;

                        case 4:
                            CurrPrnParam.ProductAmountLine = "1";
                            break;

                        default:
                            break;
                    }
                }
                // Send settings used only for the preview: a single copy with TicketPrePrint set.
                // PrnByUserRep and the template name are added further down for custom templates.
                PrnSendModel sendModel = new PrnSendModel();
                //用于小票预览的设置
                sendModel.PrnTicketNums = 1;
                sendModel.TicketPrePrint = true;

                SelectBillInfo("012192416102421ULe00");

                // Overwrites three fields on every sample row: addpoint is copied from rramt, and
                // spec and discount get fixed values. The list was just reloaded by
                // SelectBillInfo, so these edits start fresh on each preview.
                foreach (t_sale_detail_Model item in PreviewDetailList)
                {
                    item.addpoint = item.rramt;
                    item.spec = "大瓶";
                    item.discount = 0.65M;
                }

                // Gives the first row a sales person, a code and presentflag 1, which the existing
                // note marks as 赠. If the sample sale has no detail rows, this index throws, and
                // the catch below logs it.
                PreviewDetailList[0].salesname = "李四";
                PreviewDetailList[0].salercode = "1001";
                PreviewDetailList[0].presentflag = 1;//赠
                // A fixed member record and one member-card entry are passed to
                // PrnPreviewTickInfo. Member fields in a layout then have values to print in the
                // preview.
                t_vip_info_Model infoModel = new t_vip_info_Model();
                infoModel.idcardno = "1001";
                infoModel.vipname = "张三";
                infoModel.mobile = "1234567890123";
                infoModel.address = "城东路106号5栋";
                infoModel.nowmoney = 356.6M;
                infoModel.nowpoint = 11683;
                infoModel.allsalemoney = (decimal)11683;
                infoModel.pocketmoney = (decimal)6.5;

                PrnVipInfo vip = new PrnVipInfo();
                List<PrnVipInfo> vipInfos = new List<PrnVipInfo>();
                vip.VipCardNo = "1001";
                vip.VipSaleMoney = 160.8m;
                vip.VipCardYe = 865.2m;
                vipInfos.Add(vip);
                // Sample totals replace the master's stored amounts before the lines are
                // formatted.
                PreviewMaster.retailamt = 609;
                PreviewMaster.amt = 607;

                // The Contains test on 自定义 flags every custom template, and the send model also
                // carries the selected template name into PrnPreviewTickInfo.
                if (cbbTabModelName.SelectedValue != null && cbbTabModelName.SelectedValue.ToString().Contains("自定义"))
                {
                    sendModel.PrnByUserRep = true;
                    sendModel.PrnByUserRepName = cbbTabModelName.SelectedValue.ToString();
                }

                var msgList = BaseBusiness.PrnModelBusiness.PrnPreviewTickInfo(PreviewMaster, PreviewDetailList, PreviewPayList, infoModel, vipInfos, CurrPrnParam, sendModel);

                // Sizes the preview column. For custom templates it follows the paper width:
                // GetWidthPixesByFont(iPrnWordWidth, 9, 0), doubled when the first screen is at
                // least 1030 pixels wide and single otherwise. Fixed layouts use 600 or 240+12=252
                // pixels. The font sizes below follow the same screen test.
                if (sendModel.PrnByUserRep)
                {
                    if (System.Windows.Forms.Screen.AllScreens[0].Bounds.Width >= 1030)
                    {
                        GrdTicketInfo.ColumnDefinitions[2].Width = new GridLength(2 * BaseBusiness.PrnModelBusiness.GetWidthPixesByFont(iPrnWordWidth, 9, 0), GridUnitType.Pixel);
                    }
                    else
                    {
                        GrdTicketInfo.ColumnDefinitions[2].Width = new GridLength(1 * BaseBusiness.PrnModelBusiness.GetWidthPixesByFont(iPrnWordWidth, 9, 0), GridUnitType.Pixel);
                    }
                }
                else
                {
                    if (System.Windows.Forms.Screen.AllScreens[0].Bounds.Width >= 1030)
                    {
                        GrdTicketInfo.ColumnDefinitions[2].Width = new GridLength(600, GridUnitType.Pixel);
                    }
                    else
                    {
                        GrdTicketInfo.ColumnDefinitions[2].Width = new GridLength(240 + 12, GridUnitType.Pixel);
                    }
                }
                string str = "";
                if (PnlPrnView != null)
                {
                    PnlPrnView.Children.Clear();
                    // File.Exists returns false for a null or empty path, so an unset or missing
                    // logo adds nothing. When present, the head logo is shown at 100 by 100,
                    // centred above the lines.
                    if (System.IO.File.Exists(CurrPrnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(CurrPrnParam.HeadLogoUrl))
                    {
                        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                        img.Source = new BitmapImage(new Uri(CurrPrnParam.HeadLogoUrl, UriKind.RelativeOrAbsolute));//图片路径  
                        img.Height = 100;
                        img.Width = 100;
                        img.HorizontalAlignment = HorizontalAlignment.Center;
                        PnlPrnView.Children.Add(img);//显示  
                    }
                    foreach (PrnTicketInfo b in msgList)
                    {
                        TextBlock txtShow = new TextBlock();
                        txtShow.FontFamily = new System.Windows.Media.FontFamily("宋体");
                        // An iSolid of 1 means bold, the same flag convention PrnSetFont uses.
                        if (b.iSolid == 1)
                        {
                            txtShow.FontWeight = System.Windows.FontWeights.Bold;//设置粗体
                        }
                        else
                        {
                            txtShow.FontWeight = System.Windows.FontWeights.Normal;
                        }
                        // Custom templates scale each line's printer font size by 2 or 1,
                        // depending on the screen test. Fixed layouts use 30 for sizes of 15 and
                        // up, and otherwise 18 or 9 by screen width. For example, size 12 on a
                        // wide screen shows at 24 with a custom template and at 18 with a fixed
                        // layout.
                        if (sendModel.PrnByUserRep)
                        {
                            if (System.Windows.Forms.Screen.AllScreens[0].Bounds.Width >= 1030)
                            {
                                txtShow.FontSize = 2 * b.iPrnFontNo.Value;
                            }
                            else
                            {
                                txtShow.FontSize = 1 * b.iPrnFontNo.Value;
                            }
                        }
                        else
                        {
                            if (b.iPrnFontNo >= 15)
                            {
                                txtShow.FontSize = 30;
                            }
                            else
                            {
                                if (System.Windows.Forms.Screen.AllScreens[0].Bounds.Width >= 1030)
                                {
                                    txtShow.FontSize = 18;
                                }
                                else
                                {
                                    txtShow.FontSize = 9;
                                }
                            }
                        }
                        str = "";
                        str = b.sPrnLineStr;
                        txtShow.Text = str;
                        PnlPrnView.Children.Add(txtShow);
                    }

                    // When PrnBillNoBarCode is '1', a demo barcode image is generated once and
                    // saved as BarcodeDemo.png in the application folder. Later previews reuse
                    // that file. The 100 ms pause only runs after a fresh save. Any failure is
                    // logged, and the rest of the preview still shows.
                    if (CurrPrnParam.PrnBillNoBarCode == "1")
                    {
                        try
                        {
                            if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\BarcodeDemo.png"))
                            {
                                Bitmap msImage = null;
                                msImage = MakeBarCodeUtil.GeneratorBar("13160121901160001");
                                msImage.Save(AppDomain.CurrentDomain.BaseDirectory + @"\BarcodeDemo.png");
                                System.Threading.Thread.Sleep(100);
                            }
                            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                            img.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + @"\BarcodeDemo.png", UriKind.RelativeOrAbsolute));//图片路径  
                            img.Height = 90;
                            img.Width = 200;
                            img.HorizontalAlignment = HorizontalAlignment.Center;
                            PnlPrnView.Children.Add(img);//显示  
                        }
                        catch
                        {
                            Log4NetService.NotesToFile("生成单号条形码出错！");
                        }
                    }
                    // The end logo follows the same rule as the head logo and is placed after the
                    // lines and the barcode.
                    if (System.IO.File.Exists(CurrPrnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(CurrPrnParam.EndLogoUrl))
                    {
                        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                        img.Source = new BitmapImage(new Uri(CurrPrnParam.EndLogoUrl, UriKind.RelativeOrAbsolute));//图片路径  
                        img.Height = 100;
                        img.Width = 100;
                        img.HorizontalAlignment = HorizontalAlignment.Center;
                        PnlPrnView.Children.Add(img);//显示  
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while building the preview, such as a width that will not parse or an
                // empty sample sale, is logged with its message. The panel keeps whatever it held
                // at that moment.
                SeviceLayer.Log4NetService.NotesToFile("生成预览小票信息异常:" + ex.Message);
            }
            // Runs even after a logged failure, so the view model's item list follows the selected
            // template whenever one is selected.
            if (cbbTabModelName.SelectedValue != null)
            {
                ((SetViewModel)this.DataContext).PrnItemSetList = BaseBusiness.PrnModelBusiness.GetJZDSpecRepItemList(cbbTabModelName.SelectedValue.ToString());
            }
        }

        /// <summary>
        /// Builds a System.Drawing font from two flags. iUnderline 1 adds underline and iSolid 1
        /// adds bold; any other value means off. Both set to 1 gives bold plus underline, and
        /// neither gives Regular.
        /// </summary>
        private static System.Drawing.Font PrnSetFont(string sFontName, int iFontNo, int iSolid, int iUnderline)
        {
            System.Drawing.Font aFont = null;
            if (iUnderline == 1)
            {
                if (iSolid == 1)
                {
                    aFont = new System.Drawing.Font(sFontName, iFontNo, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
                }
                else
                {
                    aFont = new System.Drawing.Font(sFontName, iFontNo, System.Drawing.FontStyle.Underline);
                }
            }
            else
            {
                if (iSolid == 1)
                {
                    aFont = new System.Drawing.Font(sFontName, iFontNo, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    aFont = new System.Drawing.Font(sFontName, iFontNo, System.Drawing.FontStyle.Regular);
                }
            }
            return aFont;
        }



        /// <summary>
        /// Tab 0 shows the printer panel and tab 1 the ticket panel. Any other index, including -1
        /// when nothing is selected, leaves both panels as they are.
        /// </summary>
        private void tabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabSelectedIndex = tabControl.SelectedIndex;
            switch (TabSelectedIndex)
            {
                case 0:
                    scrTickSetInfo.Visibility = System.Windows.Visibility.Collapsed;
                    PnlPrnSetInfo.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 1:
                    scrTickSetInfo.Visibility = System.Windows.Visibility.Visible;
                    PnlPrnSetInfo.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                default:
                    break;
            }
        }

        private void PrnProductAmount_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Lets the user pick a BMP file for the head logo, starting in the application folder.
        /// Only the path is stored on CurrPrnParam. The image appears on the next preview rebuild,
        /// and only while the file exists.
        /// </summary>
        private void btnHeadLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog filedig = new System.Windows.Forms.OpenFileDialog();
            filedig.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;//设置初始打开路径，如果不设置默认
            filedig.Filter = "BMP文件(*.bmp)|*.bmp";//设置打开文件的筛选条件，只只打开BMP文件
            //打开对话框的方法      
            if (filedig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CurrPrnParam.HeadLogoUrl = filedig.FileName;
            }
        }

        /// <summary>
        /// Same as btnHeadLogo_Click, but stores the end logo path.
        /// </summary>
        private void btnEndLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog filedig = new System.Windows.Forms.OpenFileDialog();
            filedig.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;//设置初始打开路径，如果不设置默认
            filedig.Filter = "BMP文件(*.bmp)|*.bmp";//设置打开文件的筛选条件，只只打开BMP文件
            //打开对话框的方法      
            if (filedig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CurrPrnParam.EndLogoUrl = filedig.FileName;
            }
        }

        /// <summary>
        /// Sets the paper width from the PrnPageType text when the printer model changes, through
        /// the matching radio handler. A value containing 58 gives width type 0 and 32 characters.
        /// One containing 76 gives type 2 and 40. Anything else gives type 1 and 42. 58 is tested
        /// first, and PrnPageType must not be null here.
        /// </summary>
        private void cbbPrinterModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbbPrinterModel.SelectedValue != null)
            {
                if (CurrPrnParam.PrnPageType.Contains("58"))
                {
                    CurrPrnParam.PrnPageWidthType = "0";
                    rdbTicket58_Click(null, null);
                }
                else if (CurrPrnParam.PrnPageType.Contains("76"))
                {
                    CurrPrnParam.PrnPageWidthType = "2";
                    rdbTicket76_Click(null, null);
                }
                else
                {
                    CurrPrnParam.PrnPageWidthType = "1";
                    rdbTicket80_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Moves the selected item up one place within area 2 of the selected template. It then
        /// rewraps the template, reloads that item as the current one and redraws the preview. Both
        /// combos must have a selection, or nothing happens.
        /// </summary>
        private void BtnRepUpOrder_Click(object sender, RoutedEventArgs e)
        {
            if (cbbTabModelName.SelectedValue == null)
            { return; }

            if (cbbMiddleItem.SelectedValue == null)
            { return; }
            
            //上移
            sRepCurrItemMemo = GetItemMemo( cbbMiddleItem.SelectedValue.ToString());
            BaseBusiness.PrnModelBusiness.PrnItemMoveUp(cbbTabModelName.SelectedValue.ToString(), sRepCurrItemMemo, 2);
            BaseBusiness.PrnModelBusiness.PrintItemSetAutoWrap(cbbTabModelName.Text, 3, 2);
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo = BaseBusiness.PrnModelBusiness.LoadPrnSpecItemSet(cbbTabModelName.SelectedValue.ToString(), GetItemMemo(cbbMiddleItem.SelectedValue.ToString()));
            PrnPreview_click(null, null);
        }

        /// <summary>
        /// Mirror of BtnRepUpOrder_Click, using PrnItemMoveDown. Both combos must have a selection,
        /// or nothing happens.
        /// </summary>
        private void BtnRepDownOrder_Click(object sender, RoutedEventArgs e)
        {
            if (cbbTabModelName.SelectedValue == null)
            { return; }

            if (cbbMiddleItem.SelectedValue == null)
            { return; }
            
            //下移
            sRepCurrItemMemo = GetItemMemo(cbbMiddleItem.SelectedValue.ToString());
            BaseBusiness.PrnModelBusiness.PrnItemMoveDown(cbbTabModelName.SelectedValue.ToString(), sRepCurrItemMemo, 2);
            BaseBusiness.PrnModelBusiness.PrintItemSetAutoWrap(cbbTabModelName.Text, 3, 2);
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo =  BaseBusiness.PrnModelBusiness.LoadPrnSpecItemSet(cbbTabModelName.SelectedValue.ToString(), GetItemMemo(cbbMiddleItem.SelectedValue.ToString()));
            PrnPreview_click(null, null);
        }

        /// <summary>
        /// Loads the stored settings of the chosen item into PrnRepCurrItemInfo. BtnRepSave_Click
        /// later writes that object back, so this selection decides which item a save affects.
        /// </summary>
        private void cbbMiddleItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbbTabModelName.SelectedValue == null)
            { return; }

            if (cbbMiddleItem.SelectedValue != null)
            {
                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo = BaseBusiness.PrnModelBusiness.LoadPrnSpecItemSet(cbbTabModelName.SelectedValue.ToString(), GetItemMemo(cbbMiddleItem.SelectedValue.ToString()));
            }
        }

        /// <summary>
        /// A new custom name is 自定义模板 followed by one more than the current list count; for
        /// example, 9 names give 自定义模板10. A number already in the dropdown is skipped.
        /// </summary>
        private void btnAddRep_Click(object sender, RoutedEventArgs e)
        {
            string NewRepName = "";

            // RepList can only be null if GetJZDSpecRepName returned null. In that case the first
            // custom name is used without checking the combo for it.
            if (RepList == null)
            {
                NewRepName = "自定义模板1";
                cbbTabModelName.Items.Add("自定义模板1");
            }
            else
            {
                int iNewNo = RepList.Count() + 1;
                while (cbbTabModelName.Items.Contains("自定义模板" + iNewNo.ToString()))
                {
                    iNewNo++;
                }
                NewRepName = "自定义模板" + iNewNo.ToString();
                cbbTabModelName.Items.Add(NewRepName);
            }


            // Creates the new template in the store. It passes the name still shown in the combo
            // first, the new name second, and 3 as the template type. The combo text is only
            // switched afterwards.
            BaseBusiness.PrnModelBusiness.AddNewRepItemSet(cbbTabModelName.Text, NewRepName, 3);//自定义模板
            // RepList is reread so that the next new name counts this template too.
            RepList = BaseBusiness.PrnModelBusiness.GetJZDSpecRepName();

            cbbTabModelName.Text = NewRepName;
            PrnPreview_click(null, null);
            CMessageBox.CMessageBox.ShowOK("新增模版成功", "", 0);
        }

        /// <summary>
        /// Deletes a numbered custom template after confirmation. Names without 自定义模板 are fixed
        /// layouts and are refused, as is the bare 自定义模板. The preview is redrawn while the deleted
        /// name is still in the combo, and only then is the name removed. RepList is not reread.
        /// </summary>
        private void btnDelRep_Click(object sender, RoutedEventArgs e)
        {
            if (cbbTabModelName.Text.Contains("自定义模板"))
            {
                if (cbbTabModelName.Text == "自定义模板")
                {
                    CMessageBox.CMessageBox.Show("原始自定义模版不允许删除", 0, "");
                    return;
                }
                if (CMessageBox.CMessageBox.Show("您确定要删除 " + cbbTabModelName.Text + " 吗？", CMessageBox.CMessageBoxButton.OKCancel) == CMessageBox.CMessageBoxResult.OK)
                {
                    BaseBusiness.PrnModelBusiness.DelPrnTypeRepName(cbbTabModelName.Text, 3);
                    PrnPreview_click(null, null);
                    cbbTabModelName.Items.Remove(cbbTabModelName.Text);
                    CMessageBox.CMessageBox.ShowOK("模版删除成功!", "", 0);
                }
            }
            else
            {
                CMessageBox.CMessageBox.Show("小票通用模版不允许删除!", 0, "");
            }
        }

        /// <summary>
        /// Only shows a confirmation. Item changes were already written by UserRepPrnCheckBox_Click
        /// and BtnRepSave_Click.
        /// </summary>
        private void btnSaveRep_Click(object sender, RoutedEventArgs e)
        {
            CMessageBox.CMessageBox.ShowOK("模版保存成功!", "", 0);
        }

        /// <summary>
        /// Maps a column label to the memo key that identifies its stored row; for example, 品名
        /// becomes JZDProductName. An unknown label gives an empty string, which callers pass on to
        /// PrnModelBusiness unchanged.
        /// </summary>
        private string GetItemMemo(string sTmpName)
        {
            string sMemo = "";
            switch (sTmpName)
            {
                case "序号":
                    sMemo = "JZDXuHao";
                    break;

                case "条码":
                    sMemo = "JZDProductBarCode";
                    break;

                case "品名":
                    sMemo = "JZDProductName";
                    break;

                case "单价":
                    sMemo = "JZDProductPrice";
                    break;

                case "数量":
                    sMemo = "JZDProductNums";
                    break;

                case "金额":
                    sMemo = "JZDProductAmount";
                    break;

                case "单位":
                    sMemo = "JZDProductUnit";
                    break;

                case "规格":
                    sMemo = "JZDProductSize";
                    break;

                case "原价":
                    sMemo = "JZDProductOrgPrice";
                    break;

                case "折扣":
                    sMemo = "JZDProductDisCount";
                    break;
                default:
                    break;
            }
            return sMemo;
        }

        /// <summary>
        /// Writes the current item's edited settings for the selected template in area 2. The row
        /// is removed with DeletePrintItemSetInfoTwo and then inserted again from
        /// PrnRepCurrItemInfo. Unlike the checkbox path, iPrnSortNo is not recomputed, so the item
        /// keeps the position it was loaded with. sUserDefStr is filled only when iItemNamePrnYN is
        /// 1 and is cleared after the insert.
        /// </summary>
        private void BtnRepSave_Click(object sender, RoutedEventArgs e)
        {
            if (cbbTabModelName.SelectedValue == null)
            {
                CMessageBox.CMessageBox.Show("您还未选择自定义模板", 0, "");
                return;
            }

            if (cbbMiddleItem.SelectedValue == null)
            {
                CMessageBox.CMessageBox.Show("您还未选择要保存的项目", 0, "");
                return;
            }

            sRepCurrItemName = cbbMiddleItem.SelectedValue.ToString();
            sRepCurrItemMemo = GetItemMemo(cbbMiddleItem.SelectedValue.ToString());


            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sStoreID = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.sid.ToString();
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName = cbbTabModelName.Text;
            string sRepName = cbbTabModelName.Text;
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iPrnType = 1;
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(CurrPrnParam.PrnWordWidth);
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iRepType = 3;
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort = 2;
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemName = sRepCurrItemName;
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sMemo = sRepCurrItemMemo;
            BaseBusiness.PrnModelBusiness.DeletePrintItemSetInfoTwo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName,
                                                                   sRepCurrItemMemo,
                                                                   ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iAreaSort.Value);
            if (((SetViewModel)this.DataContext).PrnRepCurrItemInfo.iItemNamePrnYN == 1)
            {
                ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sUserDefStr = ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sItemName;
            }
            BaseBusiness.PrnModelBusiness.InsertPrintItemSetInfo(((SetViewModel)this.DataContext).PrnRepCurrItemInfo);
            ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sUserDefStr = "";
          // Reloads the template's full item set so that the preview drawn below reflects the
          // saved row.
          BaseBusiness.PrnModelBusiness.LoadPrnJZDItem(((SetViewModel)this.DataContext).PrnJZDAllItem, ((SetViewModel)this.DataContext).PrnRepCurrItemInfo.sRepName);
            CMessageBox.CMessageBox.ShowOK("保存项目成功！", "", 0);
            PrnPreview_click(null, null);
        }

        /// <summary>
        /// Marking the event handled stops WPF's default boundary feedback, which otherwise shifts
        /// the whole window when a touch pan reaches the end of a scroll area.
        /// </summary>
        private void SCManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
