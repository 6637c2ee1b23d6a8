using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using System.Collections.ObjectModel;
using SeviceLayer.InterfaceService;
using TelriVo.CommControls.UserPrnCheckBox;

namespace TelriVo.CommControls
{
    /// <summary>
    /// UserDefPrnRepSetControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserDefPrnRepSetControl : BaseUserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserDefPrnRepSetControl()
        {
            // Skipped in the designer, so InitializeComponent, Init and the Loaded handler only
            // run in the live application.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // InitializeComponent creates the named elements declared in XAML, such as the
                // combos, the three field panels and RepCanvasPreview; the Loaded handler and
                // every other handler here use those fields, so this call has to come first.
                InitializeComponent();
                Init();
                //初始化数据
                this.Loaded += new RoutedEventHandler(UserDefPrnRepSet_Loaded);
                // The XAML bindings, such as the name lists, the option lists and the
                // PrnRepCurrItemInfo fields, resolve against this control's own properties.
                this.DataContext = this;
            }
        }
      


        #region 定义属性
        /// <summary>
        /// Each property below raises PropertyChanged when assigned, so bound controls follow
        /// whenever the object or list is replaced.
        /// </summary>
        public virtual PrnBQDItem PrnBQDAllItem
        {
            // Created empty on Loaded and afterwards refilled in place by LoadPrnBQDItem for
            // whichever label layout is chosen; the same object is reused across layouts rather
            // than replaced.
            get { return m_PrnBQDAllItem; }
            set
            {
                // The field is set before PropertyChanged is raised, so a binding that reads the
                // property while handling the notification already sees the new object.
                m_PrnBQDAllItem = value;
                this.RaisePropertyChanged("PrnBQDAllItem");
            }
        }
        private PrnBQDItem m_PrnBQDAllItem;
        
        /// <summary>
        /// Holder for the checkout layout; LoadPrnJZDItem refills this same object whenever a
        /// checkout name is picked, a field is ticked, an item is saved or moved, or the layout is
        /// restored.
        /// </summary>
        public virtual PrnJZDItem PrnJZDAllItem
        {
            get { return m_PrnJZDAllItem; }
            set
            {
                m_PrnJZDAllItem = value;
                this.RaisePropertyChanged("PrnJZDAllItem");
            }
        }
        private PrnJZDItem m_PrnJZDAllItem;

        /// <summary>
        /// Holder for the kitchen layout, refilled in place by LoadPrnCDDItem at the same points
        /// for type 1.
        /// </summary>
        public virtual PrnCDDItem PrnCDDAllItem
        {
            get { return m_PrnCDDAllItem; }
            set
            {
                m_PrnCDDAllItem = value;
                this.RaisePropertyChanged("PrnCDDAllItem");
            }
        }
        private PrnCDDItem m_PrnCDDAllItem;

        /// <summary>
        /// Holder for the table layout, refilled in place by LoadPrnKTDItem at the same points for
        /// type 2.
        /// </summary>
        public virtual PrnKTDItem PrnKTDAllItem
        {
            get { return m_PrnKTDAllItem; }
            set
            {
                m_PrnKTDAllItem = value;
                this.RaisePropertyChanged("PrnKTDAllItem");
            }
        }
        private PrnKTDItem m_PrnKTDAllItem;

        /// <summary>
        /// The item edited on the right-hand panel. The alignment, overflow, alias, width, font,
        /// multiple and digits boxes bind to its fields, so assigning a new PrnItemSet refreshes
        /// them all.
        /// </summary>
        public virtual PrnItemSet PrnRepCurrItemInfo
        {
            get { return m_PrnRepCurrItemInfo; }
            set
            {
                // Replacing the object, as a preview click does, drops any edits made in the
                // right-hand boxes to the previous item unless Save was pressed first.
                m_PrnRepCurrItemInfo = value;
                this.RaisePropertyChanged("PrnRepCurrItemInfo");
            }
        }
        /// <summary>
        /// One object is shared by the preview click, the checkbox handler and Save: the click
        /// replaces it, while the other two write into whatever it already holds, so fields they do
        /// not set, such as font size, width and alignment, carry over from the item loaded last.
        /// </summary>
        private PrnItemSet m_PrnRepCurrItemInfo;

        /// <summary>
        /// The report type on screen: 1 uses the CDD controls, 2 KTD, 3 JZD, 4 BQD. Handlers branch
        /// on this value, so any other value matches no branch. The default is the kitchen type.
        /// </summary>
        public virtual int CurrRepType
        {
            get { return m_CurrRepType; }
            set
            {
                m_CurrRepType = value;
                this.RaisePropertyChanged("CurrRepType");
            }
        }
        private int m_CurrRepType = 1;
        
        public virtual int CurrJZDType
        {
            get { return m_CurrJZDType; }
            set
            {
                m_CurrJZDType = value;
                this.RaisePropertyChanged("CurrJZDType");
            }
        }
        private int m_CurrJZDType;

        public virtual int CurrBQDType
        {
            get { return m_CurrBQDType; }
            set
            {
                m_CurrBQDType = value;
                this.RaisePropertyChanged("CurrBQDType");
            }
        }
        private int m_CurrBQDType;

        /// <summary>
        /// Port type of the layout on screen. The port combos set it, and every redraw sets it
        /// again from the first stored row.
        /// </summary>
        public virtual int CurrPortType
        {
            get { return m_CurrPortType; }
            set
            {
                // The port combos map the text "驱动" to 0 and any other text to 1, whereas a redraw
                // copies the stored iPrnType, which is the port combo's SelectedIndex at the time
                // the row was written.
                m_CurrPortType = value;
                this.RaisePropertyChanged("CurrPortType");
            }
        }
        private int m_CurrPortType = 1;

        public virtual int CurrBQDPortType
        {
            get { return m_CurrBQDPortType; }
            set
            {
                m_CurrBQDPortType = value;
                this.RaisePropertyChanged("CurrBQDPortType");
            }
        }
        private int m_CurrBQDPortType = 1;

        public virtual int CurrJZDPortType
        {
            get { return m_CurrJZDPortType; }
            set
            {
                m_CurrJZDPortType = value;
                this.RaisePropertyChanged("CurrJZDPortType");
            }
        }
        private int m_CurrJZDPortType = 1;

        public ObservableCollection<string> LabelPrnNameList
        {
            // Filled once on Loaded; restore, import, export and delete reload the four
            // layout-name lists but not this one.
            get { return m_LabelPrnNameList; }
            set
            {
                m_LabelPrnNameList = value;
                this.RaisePropertyChanged("LabelPrnNameList");
            }
        }
        private ObservableCollection<string> m_LabelPrnNameList;

        public ObservableCollection<string> BQDRepNameList
        {
            // Reloaded after restore, import, export and delete, so the label name combo lists the
            // names that storage holds after each of those actions.
            get { return m_BQDRepNameList; }
            set
            {
                m_BQDRepNameList = value;
                this.RaisePropertyChanged("BQDRepNameList");
            }
        }
        private ObservableCollection<string> m_BQDRepNameList;

        public ObservableCollection<string> CDDRepNameList
        {
            // Kitchen layout names, reloaded at the same points as the label list.
            get { return m_CDDRepNameList; }
            set
            {
                m_CDDRepNameList = value;
                this.RaisePropertyChanged("CDDRepNameList");
            }
        }
        private ObservableCollection<string> m_CDDRepNameList;

        public ObservableCollection<string> KTDRepNameList
        {
            // Table layout names, reloaded at the same points as the label list.
            get { return m_KTDRepNameList; }
            set
            {
                m_KTDRepNameList = value;
                this.RaisePropertyChanged("KTDRepNameList");
            }
        }
        private ObservableCollection<string> m_KTDRepNameList;

        public ObservableCollection<string> JZDRepNameList
        {
            // Checkout layout names, reloaded at the same points as the label list.
            get { return m_JZDRepNameList; }
            set
            {
                m_JZDRepNameList = value;
                this.RaisePropertyChanged("JZDRepNameList");
            }
        }
        private ObservableCollection<string> m_JZDRepNameList;

        public ObservableCollection<string> GetAlignmentList
        {
            // Alignment options for the right-hand panel, loaded only in the Loaded handler; no
            // later handler reloads them.
            get { return m_GetAlignmentList; }
            set
            {
                m_GetAlignmentList = value;
                this.RaisePropertyChanged("GetAlignmentList");
            }
        }
        private ObservableCollection<string> m_GetAlignmentList;

        public ObservableCollection<string> GetOverWidthList
        {
            // Overflow options for the current item; the redraw acts on iOverWidth values 0, 1 and
            // 2 when a text is longer than its item width.
            get { return m_GetOverWidthList; }
            set
            {
                m_GetOverWidthList = value;
                this.RaisePropertyChanged("GetOverWidthList");
            }
        }
        private ObservableCollection<string> m_GetOverWidthList;
        
        public ObservableCollection<string> GetRepPortTypeList
        {
            // Port type options, loaded once on Loaded. The stored iPrnType is a combo's
            // SelectedIndex, so its meaning depends on the order of that combo's entries.
            get { return m_GetRepPortTypeList; }
            set
            {
                m_GetRepPortTypeList = value;
                this.RaisePropertyChanged("GetRepPortTypeList");
            }
        }
        private ObservableCollection<string> m_GetRepPortTypeList;

        public ObservableCollection<string> GetRepBeiShuList
        {
            // Options for the multiple box, loaded once on Loaded; for driver-port rows the stored
            // iHeigtTimes chooses the preview font size.
            get { return m_GetRepBeiShueList; }
            set
            {
                m_GetRepBeiShueList = value;    
                this.RaisePropertyChanged("GetRepBeiShuList");
            }
        }
        private ObservableCollection<string> m_GetRepBeiShueList;

        
        public ObservableCollection<string> PrnPageWidthList
        {
            get { return m_PrnPageWidthList; }
            set
            {
                m_PrnPageWidthList = value;
                this.RaisePropertyChanged("PrnPageWidthList");
            }
        }
        private ObservableCollection<string> m_PrnPageWidthList;

      #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
        }

        #region 通用方法

        /// <summary>
        /// Name and key (sMemo) of the item picked on the preview. Save and the move buttons treat
        /// a key shorter than 2 characters as no selection.
        /// </summary>
        string sRepCurrItemName = "";
        string sRepCurrItemMemo = "";

        /// <summary>
        /// Page width used only by the label preview, scaled by 46/80: 40 gives 23 characters.
        /// </summary>
        int RepWidth = 40;
        /// <summary>
        /// Per-type page width and port type as text, set again from the first stored row on every
        /// redraw.
        /// </summary>
        string CDDPageWidth = "80";
        string CDDRepPortType = "0";

        string KTDPageWidth = "80";
        string KTDRepPortType = "0";

        string JZDPageWidth = "80";
        string JZDRepPortType = "0";

        string BQDPageWidth = "80";
        string BQDRepPortType = "0";

        bool boolUpdatePrnItem;

        /// <summary>
        /// Layout cursor for each preview: the position of the next block and the height of the
        /// last block drawn.
        /// </summary>
        double iBQDCurrX;
        double iBQDCurrY;
        double iBQDPreLineHeight;

        double iCDDCurrX;
        double iCDDCurrY;
        double iCDDPreLineHeight;

        double iJZDCurrX;
        double iJZDCurrY;
        double iJZDPreLineHeight;

        double iKTDCurrX;
        double iKTDCurrY;
        double iKTDPreLineHeight;
 
        #endregion

        #region 事件
        /// <summary>
        /// 格式化数据
        /// </summary>
        private void UserDefPrnRepSet_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts with the head list open and the centre and end lists collapsed, the same as
            // clicking the head bar.
            SelectRepHeaderScroller.Height = 300;
            // GridRepLeft rows 4, 6 and 8 hold the head, centre and end field lists; each scroller
            // and its row are given the same height so a collapsed list leaves no empty space.
            GridRepLeft.RowDefinitions[4].Height = new GridLength(300, GridUnitType.Pixel);
            SelectRepCenterScroller.Height = 0;
            GridRepLeft.RowDefinitions[6].Height = new GridLength(0, GridUnitType.Pixel);
            SelectRepEndScroller.Height = 0;
            GridRepLeft.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Pixel);

            // The lists are fetched on Loaded rather than in the constructor, so the combos are
            // empty until the control is loaded.
            LabelPrnNameList = PrnModelBusiness.GetLabelPrnName();

            // Each assignment goes through the property, so PropertyChanged tells the bound combo
            // to show the new collection.
            BQDRepNameList = PrnModelBusiness.GetBQDRepName();
            CDDRepNameList = PrnModelBusiness.GetCDDRepName();
            KTDRepNameList = PrnModelBusiness.GetKTDRepName();
            JZDRepNameList = PrnModelBusiness.GetJZDRepName();

            // The option lists are loaded only here, unlike the layout-name lists, which restore,
            // import, export and delete reload later.
            GetAlignmentList = PrnModelBusiness.GetItemAlignment();
            GetOverWidthList = PrnModelBusiness.GetItemOverWidth();
            GetRepPortTypeList = PrnModelBusiness.GetItemRepPortType();
            GetRepBeiShuList = PrnModelBusiness.GetItemRepBeiShu();

            // Empty holders; the Load calls fill them by layout name before each redraw.
            PrnBQDAllItem = new PrnBQDItem();
            PrnJZDAllItem = new PrnJZDItem();
            PrnCDDAllItem = new PrnCDDItem();
            PrnKTDAllItem = new PrnKTDItem();
            
            // An empty item gives the right-hand bindings a source before any preview block is
            // clicked.
            PrnRepCurrItemInfo = new PrnItemSet();

            // Only checkboxes already in the three panels when the control loads get the click
            // handler.
            foreach (UIElement elem in SelectRepHeaderPanel.Children)
            {
                // Children of any other type are passed over by this test, so only field
                // checkboxes reach UserRepPrnCheckBox_Click.
                if (elem is UserPrnCheckBox.UserPrnCheckBox)
                {
                    ((UserPrnCheckBox.UserPrnCheckBox)elem).Click += new RoutedEventHandler(UserRepPrnCheckBox_Click);
                }
            }

            // Same wiring for the centre-area fields that make up the per-dish line.
            foreach (UIElement elem in SelectRepCenterPanel.Children)
            {
                if (elem is UserPrnCheckBox.UserPrnCheckBox)
                {
                    ((UserPrnCheckBox.UserPrnCheckBox)elem).Click += new RoutedEventHandler(UserRepPrnCheckBox_Click);
                }
            }

            // Same wiring for the end-area fields such as totals and member data.
            foreach (UIElement elem in SelectRepEndPanel.Children)
            {
                if (elem is UserPrnCheckBox.UserPrnCheckBox)
                {
                    ((UserPrnCheckBox.UserPrnCheckBox)elem).Click += new RoutedEventHandler(UserRepPrnCheckBox_Click);
                }
            }

            // These handlers are attached in code after the lists and item holders exist. The name
            // combos redraw the preview; the width combos only resize it.
            ComboJZDRepName.SelectionChanged += new SelectionChangedEventHandler(ComboJZDRepName_SelectionChanged);
            // Picking a width only resizes the preview column and canvas; the stored rows and the
            // drawn blocks stay as they are.
            ComboJZDWidth.SelectionChanged += new SelectionChangedEventHandler(ComboJZDWidth_SelectionChanged);
            // LostFocus reads the box text, so a width typed rather than picked takes effect once
            // the box loses focus.
            ComboJZDWidth.LostFocus += new RoutedEventHandler(ComboJZDWidth_LostFocus);
            // Restore and Save are attached here as well, so they respond only once the control
            // has loaded and the item holders exist.
            BtnRepDefault.Click += new RoutedEventHandler(BtnRepDefault_Click);
            BtnRepSave.Click += new RoutedEventHandler(BtnRepSave_Click);
            // The port combo updates CurrPortType as soon as its selection changes.
            comboJZDPrnPortType.SelectionChanged += new SelectionChangedEventHandler(comboJZDPrnPortType_SelectionChanged);

            // Kitchen combos get the same three kinds of handlers as the checkout combos above.
            ComboCDDRepName.SelectionChanged += new SelectionChangedEventHandler(ComboCDDRepName_SelectionChanged);
            ComboCDDWidth.SelectionChanged += new SelectionChangedEventHandler(ComboCDDWidth_SelectionChanged);
            ComboCDDWidth.LostFocus += new RoutedEventHandler(ComboCDDWidth_LostFocus);
            comboCDDPrnPortType.SelectionChanged += new SelectionChangedEventHandler(comboCDDPrnPortType_SelectionChanged);

            // Table combos are wired the same way as the kitchen ones.
            ComboKTDRepName.SelectionChanged += new SelectionChangedEventHandler(ComboKTDRepName_SelectionChanged);
            ComboKTDWidth.SelectionChanged += new SelectionChangedEventHandler(ComboKTDWidth_SelectionChanged);
            ComboKTDWidth.LostFocus += new RoutedEventHandler(ComboKTDWidth_LostFocus);
            comboKTDPrnPortType.SelectionChanged += new SelectionChangedEventHandler(comboKTDPrnPortType_SelectionChanged);

            // The label type gets only name and port handlers here; its width combo has no handler
            // attached in this method.
            ComboBQDRepName.SelectionChanged += new SelectionChangedEventHandler(ComboBQDRepName_SelectionChanged);
            comboBQDPrnPortType.SelectionChanged += new SelectionChangedEventHandler(comboBQDPrnPortType_SelectionChanged);
        }

        /// <summary>
        /// Preview click: paints the clicked text red, loads its stored settings by the current
        /// type's layout name and the text's tag, and makes it the item that Save and the move
        /// buttons act on.
        /// </summary>
        private void TxtCurrItem_RepMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click whose source is not a TextBlock does nothing.
            TextBlock selectedText = e.OriginalSource as TextBlock;

            if (selectedText != null)
            {
                // Every block is reset to black first so only one item shows as selected.
                foreach (UIElement View in RepCanvasPreview.Children)
                {
                    // Only TextBlocks are repainted; any other kind of child keeps its brush.
                    if (View is TextBlock)
                    {
                        ((TextBlock)View).Foreground = new SolidColorBrush(Colors.Black);
                    }
                }

                // Painted after the loop, so the reset to black cannot undo it.
                selectedText.Foreground = new SolidColorBrush(Colors.Red);

                // Each branch looks the row up with the name combo of its own type; a CurrRepType
                // outside 1 to 4 matches none of them, so PrnRepCurrItemInfo keeps the previous
                // item while the lines below still run on it.
                if (CurrRepType == 1)
                {
                    // Each block's tag is its field key (sMemo). Together with the layout name it
                    // picks the stored row.
                    PrnRepCurrItemInfo = PrnModelBusiness.LoadPrnSpecItemSet(ComboCDDRepName.Text, selectedText.Tag.ToString());
                }
                // Table layout lookup, by the table name combo and the block's key.
                if (CurrRepType == 2)
                {
                    PrnRepCurrItemInfo = PrnModelBusiness.LoadPrnSpecItemSet(ComboKTDRepName.Text, selectedText.Tag.ToString());
                }
                // Checkout layout lookup, by the checkout name combo and the block's key.
                if (CurrRepType == 3)
                {
                    PrnRepCurrItemInfo = PrnModelBusiness.LoadPrnSpecItemSet(ComboJZDRepName.Text, selectedText.Tag.ToString());
                }
                // Label layout lookup, by the label name combo and the block's key.
                if (CurrRepType == 4)
                {
                    PrnRepCurrItemInfo = PrnModelBusiness.LoadPrnSpecItemSet(ComboBQDRepName.Text, selectedText.Tag.ToString());
                }

                // Kept so later redraws paint this item red and so Save can write it back.
                sRepCurrItemName = PrnRepCurrItemInfo.sItemName;

                // The heading shows the stored item name, which can differ from the block text
                // when the block shows a user label, a "name:value" pair or a reformatted number.
                TxtRepCurrItem.Text = "当前设置项目为：" + PrnRepCurrItemInfo.sItemName;
                // The key copied here is what Save and the move buttons act on; a row whose key is
                // shorter than 2 characters leaves them refusing to run with a message.
                sRepCurrItemMemo = PrnRepCurrItemInfo.sMemo;
                //设置项目实际名称
                if (PrnRepCurrItemInfo.sItemName.Contains("自定义") || PrnRepCurrItemInfo.iAreaSort == 2)
                {
                    // Custom fields and every centre-area field get the caption for free text; all
                    // other items get the alias caption.
                    RepUseDefShowTxt.Text = "自定义";
                }
                else
                {
                    // Alias caption for the remaining head and end fields.
                    RepUseDefShowTxt.Text = "别名";
                }

                //设置数字修约位数
                if (PrnRepCurrItemInfo.iItemValueType == 1)
                {
                    // The digits box only matters for numeric rows (iItemValueType 1), which are
                    // the only rows the redraw reformats.
                    RepNumDigitsSet.Visibility = Visibility.Visible;
                }
                else
                {
                    // Collapsed rather than Hidden, so the digits box takes no room while a text
                    // item is selected.
                    RepNumDigitsSet.Visibility = Visibility.Collapsed;
                }

                // Save stays disabled until an item is picked; the move buttons disable it again.
                BtnRepSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// 当前选中的报表栏位
        /// </summary>
        private void UserRepPrnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A click whose source is not a UserPrnCheckBox does nothing at all.
            UserPrnCheckBox.UserPrnCheckBox currcheckBox = e.OriginalSource as UserPrnCheckBox.UserPrnCheckBox;
            // keyName is filled from the checkbox tag once the type checks pass; PageWidth is
            // filled by the type branch.
            string keyName = "";
            // CurrRepType must be 1 to 4 here; otherwise no branch fills PageWidth and the
            // int.Parse further down throws on the empty string.
            string PageWidth = "";

            if (currcheckBox != null)
            {
                // The four type branches differ only in the combos they read, the heading text and
                // the type number passed to RepExist.
                if (CurrRepType == 1)
                {
                    // A blank name, "NONE" or "默认格式" is refused and the box is unticked, so fields
                    // cannot be added to or removed from the default layout here.
                    if (ComboCDDRepName.Text == "" || ComboCDDRepName.Text == "NONE" || ComboCDDRepName.Text == "默认格式")
                    {
                        CMessageBox.CMessageBox.Show("您还未选择或者输入自定义格式名称");
                        // The tick is undone in code so the checkbox matches storage, which this
                        // click did not change.
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    // A negative RepExist result means the name belongs to another report type.
                    // Setting the combo to "NONE" makes the next click fail the check above.
                    if (PrnModelBusiness.RepExist(ComboCDDRepName.Text,1) < 0)
                    {
                        CMessageBox.CMessageBox.Show("此厨打单格式名称已经被其它单据类型使用，请重命名格式");
                        ComboCDDRepName.Text = "NONE";
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    // The heading goes back to the type title because the preview selection is
                    // cleared a few lines below.
                    TxtRepCurrItem.Text = "厨打单-格式设置";
                    // PageWidth takes the width combo text as it stands, typed or picked; it is
                    // parsed again after the branches.
                    PageWidth = ComboCDDWidth.Text;
                    // Layout name, port type and page width go onto the shared PrnRepCurrItemInfo
                    // and are written with the insert further down.
                    PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                    // SelectedIndex is what gets stored, so the port type is -1 when the port
                    // combo has no selection.
                    PrnRepCurrItemInfo.iPrnType = comboCDDPrnPortType.SelectedIndex;
                    // Convert.ToInt32 throws on width text that is neither "其它" nor an integer,
                    // including empty text, and this happens before anything is deleted or
                    // inserted.
                    PrnRepCurrItemInfo.iSumWidth = ComboCDDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboCDDWidth.Text);
                }

                // Table layout branch: the same name checks and field copies, with type 2 and the
                // table combos.
                if (CurrRepType == 2)
                {
                    if (ComboKTDRepName.Text == "" || ComboKTDRepName.Text == "NONE" || ComboKTDRepName.Text == "默认格式")
                    {
                        CMessageBox.CMessageBox.Show("您还未选择或者输入自定义格式名称");
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    if (PrnModelBusiness.RepExist(ComboKTDRepName.Text,2) < 0)
                    {
                        CMessageBox.CMessageBox.Show("此台单格式名称已经被其它单据类型使用，请重命名格式");
                        ComboKTDRepName.Text = "NONE";
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    TxtRepCurrItem.Text = "台单-格式设置";
                    PageWidth = ComboKTDWidth.Text;
                    PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = comboKTDPrnPortType.SelectedIndex;
                    PrnRepCurrItemInfo.iSumWidth = ComboKTDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboKTDWidth.Text);
                }

                // Checkout layout branch, with type 3 and the checkout combos.
                if (CurrRepType == 3)
                {
                    if (ComboJZDRepName.Text == "" || ComboJZDRepName.Text == "NONE" || ComboJZDRepName.Text == "默认格式")
                    {
                        CMessageBox.CMessageBox.Show("您还未选择或者输入自定义格式名称");
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    if (PrnModelBusiness.RepExist(ComboJZDRepName.Text,3) < 0)
                    {
                        CMessageBox.CMessageBox.Show("此结账单格式名称已经被其它单据类型使用，请重命名格式");
                        ComboJZDRepName.Text = "NONE";
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    TxtRepCurrItem.Text = "结账单-格式设置";
                    PageWidth = ComboJZDWidth.Text;
                    PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = comboJZDPrnPortType.SelectedIndex;
                    PrnRepCurrItemInfo.iSumWidth = ComboJZDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboJZDWidth.Text);
                }

                // Label layout branch, with type 4 and the label combos.
                if (CurrRepType == 4)
                {
                    if (ComboBQDRepName.Text == "" || ComboBQDRepName.Text == "NONE" || ComboBQDRepName.Text == "默认格式")
                    {
                        CMessageBox.CMessageBox.Show("您还未选择或者输入自定义格式名称");
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    if (PrnModelBusiness.RepExist(ComboBQDRepName.Text,4) < 0)
                    {
                        CMessageBox.CMessageBox.Show("此标签单格式名称已经被其它单据类型使用，请重命名格式");
                        ComboBQDRepName.Text = "NONE";
                        currcheckBox.IsChecked = false;
                        return;
                    }

                    TxtRepCurrItem.Text = "标签单-格式设置";
                    PageWidth = ComboBQDWidth.Text;
                    PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = comboBQDPrnPortType.SelectedIndex;
                    PrnRepCurrItemInfo.iSumWidth = ComboBQDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboBQDWidth.Text);
                }

                // Clears the preview selection, so Save and the move buttons need a fresh click
                // after a field is added or removed.
                sRepCurrItemName = "";
                sRepCurrItemMemo = "";

                // The checkbox tag is the field key. It names the canvas text ("txt" + key) and is
                // stored as sMemo.
                keyName = currcheckBox.Tag.ToString();

                // "其它" has no number, so the page width falls back to 80. Any other text must be
                // an integer or int.Parse throws.
                if (PageWidth == "其它")
                {
                    PrnRepCurrItemInfo.iSumWidth = 80;
                }
                else
                {
                    PrnRepCurrItemInfo.iSumWidth = int.Parse(PageWidth);
                }

                // Click is raised after the toggle, so true means the field has just been ticked
                // and false that it has just been unticked.
                if (currcheckBox.IsChecked == true)
                {
                    // The checkbox text is the item name and also the key of the switch below, so
                    // it has to match a case label exactly; any other text falls to the default
                    // case.
                    PrnRepCurrItemInfo.sItemName = currcheckBox.CheckedText;

                    double fmmTOpixYcmAvagwidth = 0;
                    // A fresh placeholder block; it is added to the canvas only if no block is
                    // already registered for this key.
                    TextBlock newtxtview = new TextBlock();

                    // The width of the placeholder block is the pixel width of 58 mm, times item
                    // width and font size, divided by 288. The redraw at the end replaces every
                    // block anyway.
                    fmmTOpixYcmAvagwidth = PrnModelBusiness.MillimetersToPixelsWidth(58);

                    newtxtview.Width = (double)(fmmTOpixYcmAvagwidth * PrnRepCurrItemInfo.iItemWidth * PrnRepCurrItemInfo.iPrnFontNo/288);
                
                    // Points to pixels: dpiY × size / 72. At 96 dpi, size 9 gives 12 pixels.
                    newtxtview.Height = (double)(CommBusiness.GlobaldpiY * PrnRepCurrItemInfo.iPrnFontNo/72);

                    newtxtview.Text = currcheckBox.CheckedText;
                    // The placeholder takes the font size of whatever item PrnRepCurrItemInfo
                    // holds at this moment, which may be an item loaded or ticked earlier.
                    newtxtview.FontSize = (int)PrnRepCurrItemInfo.iPrnFontNo;

                    // Left alignment applies only to the placeholder; the redraw at the end
                    // applies the stored iPrnAlign.
                    newtxtview.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    newtxtview.TextAlignment = TextAlignment.Left;

                    // FindName searches the name scope, so a field already on the canvas is not
                    // added a second time.
                    TextBlock existView = RepCanvasPreview.FindName("txt" + keyName) as TextBlock;

                    // A field already on the canvas gets no new block, but its stored row is still
                    // deleted and written again below.
                    if (existView == null)
                    {
                        RepCanvasPreview.Children.Add(newtxtview);
                        // Registered as "txt" + key so the unchecked branch and the redraw can
                        // find and remove it by name.
                        RepCanvasPreview.RegisterName("txt" + keyName, newtxtview);
                        // Placed at the checkout-layout cursor as it stands; the redraw at the end
                        // of this handler places every block again from storage.
                        Canvas.SetLeft(newtxtview, iJZDCurrX);
                        Canvas.SetTop(newtxtview, iJZDCurrY);
                        // The tag carries the key that a preview click passes to
                        // LoadPrnSpecItemSet.
                        newtxtview.Tag = keyName;
                        // The click handler makes the placeholder selectable until the redraw
                        // replaces it.
                        newtxtview.MouseLeftButtonDown += new MouseButtonEventHandler(TxtCurrItem_RepMouseLeftButtonDown);
                    }

                    // The store id comes from the system parameters here, whereas Save takes it
                    // from CommBusiness.GetSID().
                    PrnRepCurrItemInfo.sStoreID = CommBusiness.systemParam.sid.ToString();
                    // The type number goes on the row; every redraw reads rows back by layout name
                    // together with this number.
                    PrnRepCurrItemInfo.iRepType = CurrRepType;
                    PrnRepCurrItemInfo.sItemName = currcheckBox.CheckedText;
                    // Label layouts keep every field in the head area (1). The other types spread
                    // fields over head (1), dish list (2) and end (3).
                    if (CurrRepType == 4)//标签
                    {
                        // Each case stores the sample value the preview draws. iItemValueType 1
                        // marks numeric samples, which the redraw formats with iItemDigits.
                        // iItemNamePrnYN 1 makes the redraw print "name:value".
                        switch (currcheckBox.CheckedText)
                        {
                            // The title prints its value alone (iItemNamePrnYN 0), so a label
                            // title has no "name:" prefix in front.
                            case "标题":
                                PrnRepCurrItemInfo.sItemValue = "标签单";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "桌台号":
                                // Fields with iItemNamePrnYN 1 print as "name:value" once the
                                // insert below copies the item name into sUserDefStr.
                                PrnRepCurrItemInfo.sItemValue = "006号";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "序列号":
                                PrnRepCurrItemInfo.sItemValue = "1-1";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "桌台名":
                                PrnRepCurrItemInfo.sItemValue = "桌006";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "单号":
                                PrnRepCurrItemInfo.sItemValue = "A20180105000001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "备注":
                                PrnRepCurrItemInfo.sItemValue = "打包";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "日期":
                                PrnRepCurrItemInfo.sItemValue = "2018-01-08 10:05:16";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "品名":
                                PrnRepCurrItemInfo.sItemValue = "清水面";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "数量":
                                // The quantity is numeric (iItemValueType 1), so the digits
                                // setting applies to it: with 2 digits the sample "1" draws as
                                // "1.00".
                                PrnRepCurrItemInfo.sItemValue = "1";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "单位":
                                PrnRepCurrItemInfo.sItemValue = "份";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "单价":
                                // With four decimals in the sample, every digits setting from 0 to
                                // 3 changes what the preview shows.
                                PrnRepCurrItemInfo.sItemValue = "15.0685";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "金额":
                                PrnRepCurrItemInfo.sItemValue = "15.0685";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "做法":
                                PrnRepCurrItemInfo.sItemValue = "不要辣";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            // Custom fields take their text from sUserDefStr, the alias box bound
                            // to PrnRepCurrItemInfo.
                            case "自定义1":
                                // sUserDefStr holds whatever the alias box contained when the box
                                // was ticked; blank text gives an empty value and the redraw then
                                // shows an empty block.
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义2":
                                // Each custom entry is a separate field with its own key and row,
                                // even though all six take their text from the same alias box.
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义3":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义4":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义5":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义6":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // An unlisted text only clears the sample value; area, value type and
                            // name flag stay as PrnRepCurrItemInfo last held them.
                            default:
                                PrnRepCurrItemInfo.sItemValue = "";
                                break;
                        }
                    }
                    else//非标签
                    {
                        // This switch covers head (1), dish line (2) and end (3) fields; the area
                        // chosen here decides which sort counter numbers the new row below.
                        switch (currcheckBox.CheckedText)
                        {
                            // The title sample follows the report type. Type 4 never reaches this
                            // switch because labels use the one above.
                            case "标题":
                                // Kitchen title sample.
                                if (CurrRepType == 1)
                                {
                                    PrnRepCurrItemInfo.sItemValue = "厨打单";
                                }
                                // Table title sample.
                                if (CurrRepType == 2)
                                {
                                    PrnRepCurrItemInfo.sItemValue = "餐桌总单";
                                }
                                // Checkout title sample.
                                if (CurrRepType == 3)
                                {
                                    PrnRepCurrItemInfo.sItemValue = "结账单";
                                }

                                // For every non-label type the title is a head field printed
                                // without a name prefix.
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "店名":
                                // The shop name, like the title and the heading line, prints its
                                // value without a name in front.
                                PrnRepCurrItemInfo.sItemValue = "麻辣火锅城东店";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "抬头":
                                PrnRepCurrItemInfo.sItemValue = "扫码单号：000001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "桌台号":
                                // Table and guest fields print with their names in front once the
                                // insert copies the name.
                                PrnRepCurrItemInfo.sItemValue = "005号";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "桌台名":
                                PrnRepCurrItemInfo.sItemValue = "桌005";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "人数":
                                PrnRepCurrItemInfo.sItemValue = "6人";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "原桌台名":
                                PrnRepCurrItemInfo.sItemValue = "桌003";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "原桌台号":
                                PrnRepCurrItemInfo.sItemValue = "003号";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            // Time samples are taken when the box is ticked and stored as text, so
                            // they stay fixed afterwards.
                            case "结账时间":
                                PrnRepCurrItemInfo.sItemValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "开台时间":
                                PrnRepCurrItemInfo.sItemValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "单号":
                                PrnRepCurrItemInfo.sItemValue = "1008-001-180620-0001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "短单号":
                                PrnRepCurrItemInfo.sItemValue = "0001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "收银员工号":
                                PrnRepCurrItemInfo.sItemValue = "001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "收银员姓名":
                                PrnRepCurrItemInfo.sItemValue = "张三";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "消费时长":
                                PrnRepCurrItemInfo.sItemValue = "65分钟";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "叫外卖人":
                                PrnRepCurrItemInfo.sItemValue = "张三";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "外卖电话":
                                PrnRepCurrItemInfo.sItemValue = "1234567890123";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "外卖地址":
                                PrnRepCurrItemInfo.sItemValue = "城南路106号";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "外卖单号":
                                // Unlike the other delivery fields, this one prints without its
                                // name.
                                PrnRepCurrItemInfo.sItemValue = "#1美团外卖";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义1":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义2":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义3":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义4":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义5":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义6":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // A blank header text is replaced by a default column caption, so the
                            // stored header row never has an empty value.
                            case "列表头":
                                PrnRepCurrItemInfo.sUserDefStr = string.IsNullOrWhiteSpace(PrnRepCurrItemInfo.sUserDefStr) ? "菜品名称 数量 单价 金额" : PrnRepCurrItemInfo.sUserDefStr;
                                // The stored value is the header text itself; the redraw
                                // underlines it because the item name is "列表头".
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // Centre-area fields (iAreaSort 2) make up the per-dish line; none of
                            // them print their name.
                            case "序号":
                                PrnRepCurrItemInfo.sItemValue = "1.";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "品名":
                                PrnRepCurrItemInfo.sItemValue = "清水面";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "数量":
                                PrnRepCurrItemInfo.sItemValue = "1";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                // The quantity is numeric, so the digits setting reformats it: 0
                                // digits keeps "1" and 2 digits give "1.00".
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单位":
                                PrnRepCurrItemInfo.sItemValue = "份";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "单价":
                                // Price samples are numeric and pass through float.Parse on every
                                // redraw, so their values must stay plain numbers.
                                PrnRepCurrItemInfo.sItemValue = "15.0685";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "金额":
                                PrnRepCurrItemInfo.sItemValue = "15.0565";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "原价":
                                PrnRepCurrItemInfo.sItemValue = "15.0565";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "价格":
                                PrnRepCurrItemInfo.sItemValue = "15.0565";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "会员价":
                                PrnRepCurrItemInfo.sItemValue = "12.0865";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "做法":
                                PrnRepCurrItemInfo.sItemValue = "不要辣";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "折率":
                                // The discount rate is stored as text (iItemValueType 0), so its
                                // sample, which is not a number, never reaches float.Parse.
                                PrnRepCurrItemInfo.sItemValue = "98折";
                                PrnRepCurrItemInfo.iAreaSort = 2;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // End-area fields (iAreaSort 3) follow the dish list.
                            case "合计金额":
                                PrnRepCurrItemInfo.sItemValue = "93.0390";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                // Numeric end totals print with their names; at 0 digits "93.0390"
                                // draws as "93" and at 1 digit as "93.0".
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "合计数量":
                                PrnRepCurrItemInfo.sItemValue = "10";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "原价合计":
                                PrnRepCurrItemInfo.sItemValue = "93.0390";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "抹零金额":
                                // A zero sample still goes through the digits setting, so at 0
                                // digits it draws as "0".
                                PrnRepCurrItemInfo.sItemValue = "0.00";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "会员价优惠":
                                PrnRepCurrItemInfo.sItemValue = "0.00";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "退菜金额":
                                PrnRepCurrItemInfo.sItemValue = "0.00";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "消费合计":
                                PrnRepCurrItemInfo.sItemValue = "93.0390";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "人均消费":
                                PrnRepCurrItemInfo.sItemValue = "15.0565";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "赠送金额":
                                PrnRepCurrItemInfo.sItemValue = "10.0365";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "折扣金额":
                                PrnRepCurrItemInfo.sItemValue = "0.0000";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;

                            case "减免金额":
                                PrnRepCurrItemInfo.sItemValue = "0.0000";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "优惠合计":
                                PrnRepCurrItemInfo.sItemValue = "0.0000";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "应收金额":
                                PrnRepCurrItemInfo.sItemValue = "83.0025";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "付款方式":
                                // The payment field is text with a colon already inside its value
                                // and no name prefix, so the preview shows the value unchanged.
                                PrnRepCurrItemInfo.sItemValue = "现金:83.0025";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "会员卡号":
                                // Member fields are plain text printed with their names.
                                PrnRepCurrItemInfo.sItemValue = "000006";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "会员姓名":
                                PrnRepCurrItemInfo.sItemValue = "会员一";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "会员类型":
                                PrnRepCurrItemInfo.sItemValue = "金卡会员";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "本次积分":
                                // Points are numeric, so "105" draws as "105.00" at 2 digits.
                                PrnRepCurrItemInfo.sItemValue = "105";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "储卡余额":
                                PrnRepCurrItemInfo.sItemValue = "630.0835";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "累计积分":
                                PrnRepCurrItemInfo.sItemValue = "560";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "签名":
                                // The signature field shows its caption as the value and prints no
                                // name prefix.
                                PrnRepCurrItemInfo.sItemValue = "签名：";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // The trailing dot keeps these keys apart from "自定义1" to "自定义6" in the
                            // head area. Both sets read sUserDefStr.
                            case "自定义1.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义2.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义3.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义4.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义5.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "自定义6.":
                                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            // These staff, printer and remark fields go in the head area even
                            // though they are listed after the end-area totals.
                            case "服务员名称":
                                PrnRepCurrItemInfo.sItemValue = "小李";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "点菜人":
                                PrnRepCurrItemInfo.sItemValue = "001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "点菜时间":
                                // Taken at the moment the box is ticked, like the other time
                                // samples, and stored as fixed text.
                                PrnRepCurrItemInfo.sItemValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "送餐人":
                                PrnRepCurrItemInfo.sItemValue = "002";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "备注":
                                PrnRepCurrItemInfo.sItemValue = "微辣";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "服务员":
                                PrnRepCurrItemInfo.sItemValue = "小王";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "开台服务员":
                                PrnRepCurrItemInfo.sItemValue = "小李";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "打印机名称":
                                PrnRepCurrItemInfo.sItemValue = "XP-80C";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "打印机IP":
                                PrnRepCurrItemInfo.sItemValue = "192.168.8.35";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "点菜员工号":
                                PrnRepCurrItemInfo.sItemValue = "001";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "点菜员姓名":
                                PrnRepCurrItemInfo.sItemValue = "张三";
                                PrnRepCurrItemInfo.iAreaSort = 1;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            // From here the fields are end-area totals again.
                            case "当前数量":
                                PrnRepCurrItemInfo.sItemValue = "1";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "当前金额":
                                PrnRepCurrItemInfo.sItemValue = "15.6085";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "总数量":
                                PrnRepCurrItemInfo.sItemValue = "1";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "总金额":
                                PrnRepCurrItemInfo.sItemValue = "15.6085";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            // The category summary stores its own name as the value and prints it
                            // without a prefix.
                            case "分类汇总":
                                PrnRepCurrItemInfo.sItemValue = "分类汇总";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 0;
                                break;
                            case "整单折扣":
                                // The whole-bill discount is text (type 0), so it is never
                                // reformatted, while the service fee below is numeric.
                                PrnRepCurrItemInfo.sItemValue = "98折";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 0;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            case "服务费":
                                // The service fee sample "5" draws as "5.0" at 1 digit.
                                PrnRepCurrItemInfo.sItemValue = "5";
                                PrnRepCurrItemInfo.iAreaSort = 3;
                                PrnRepCurrItemInfo.iItemValueType = 1;
                                PrnRepCurrItemInfo.iItemNamePrnYN = 1;
                                break;
                            // Any other text only clears the sample value and keeps the area and
                            // flags already on PrnRepCurrItemInfo.
                            default:
                                PrnRepCurrItemInfo.sItemValue = "";
                                break;
                        }
                    }
                    // The key is stored as sMemo. LoadPrnSpecItemSet, the canvas names and the
                    // move calls all use it.
                    PrnRepCurrItemInfo.sMemo = keyName;
                    // Removing any stored row for this key first stops a re-ticked field from
                    // existing twice. iAreaSort must have a value here or .Value throws.
                    PrnModelBusiness.DeletePrintItemSetInfo(PrnRepCurrItemInfo.sRepName, keyName, PrnRepCurrItemInfo.iAreaSort.Value);
                    //判断状态

                    if (PrnRepCurrItemInfo.iAreaSort == 1)
                    {
                        // The new sort number is the highest in the same area plus 1, so a new
                        // field always lands at the end of its area. For example, head numbers 1
                        // to 4 give 5.
                        PrnRepCurrItemInfo.iPrnSortNo = PrnModelBusiness.GetPrnMaxHeadAreaNo(PrnRepCurrItemInfo.sRepName) + 1;
                    }
                    else
                    {
                        if (PrnRepCurrItemInfo.iAreaSort == 2)
                        {
                            // Middle-area rows get the highest centre number in the layout plus 1.
                            PrnRepCurrItemInfo.iPrnSortNo = PrnModelBusiness.GetPrnMaxMiddleAreaNo(PrnRepCurrItemInfo.sRepName) + 1;
                        }
                        else
                        {
                            // Every area other than 1 and 2 is numbered in the end area: end
                            // numbers 1 to 7 give 8.
                            PrnRepCurrItemInfo.iPrnSortNo = PrnModelBusiness.GetPrnMaxEndAreaNo(PrnRepCurrItemInfo.sRepName) + 1;
                        }
                    }

                    // For labelled fields the item name is stored as the user text, so the redraw
                    // prints "name:value" until the user renames it.
                    if (PrnRepCurrItemInfo.iItemNamePrnYN == 1)
                    {
                        PrnRepCurrItemInfo.sUserDefStr = PrnRepCurrItemInfo.sItemName;
                    }

                    // The insert writes the whole shared object, so fields not set above, such as
                    // font size, item width and alignment, are stored as the previous item left
                    // them.
                    PrnModelBusiness.InsertPrintItemSetInfo(PrnRepCurrItemInfo);
                    // Cleared after the insert so the next ticked field does not pick up this text
                    // as its custom value or label.
                    PrnRepCurrItemInfo.sUserDefStr = "";
                }
                else
                {
                    // The delete and the renumbering use the area of the stored row for this key,
                    // not the iAreaSort that PrnRepCurrItemInfo holds at this point.
                    PrnRepCurrItemInfo.sItemName = currcheckBox.Text;
                    PrnItemSet storedItem = PrnModelBusiness.LoadPrnSpecItemSet(PrnRepCurrItemInfo.sRepName, keyName);
                    // The stored row's area is used only when the row matches the key and has an
                    // area; otherwise the delete falls back to the layout name and key alone.
                    if (storedItem != null && storedItem.sMemo == keyName && storedItem.iAreaSort != null)
                    {
                        PrnModelBusiness.DeletePrintItemSetInfo(PrnRepCurrItemInfo.sRepName, keyName, storedItem.iAreaSort.Value);
                    }
                    else
                    {
                        // DeleteItemSetInfoNoSort takes no area, so it removes by layout name and
                        // key only; Save calls it the same way before its insert.
                        PrnModelBusiness.DeleteItemSetInfoNoSort(PrnRepCurrItemInfo.sRepName, keyName);
                    }
                    // FindName returns null when no block is registered for this key, and the
                    // removal is then skipped.
                    TextBlock existView = RepCanvasPreview.FindName("txt" + keyName) as TextBlock;

                    // The block is unregistered as well as removed, so a later RegisterName with
                    // the same name does not throw.
                    if (existView != null)
                    {
                        RepCanvasPreview.Children.Remove(existView);
                        RepCanvasPreview.UnregisterName("txt" + keyName);
                    }
                }

                // The redraw reads back from storage, so the preview, the sort order and the red
                // selection match what was saved.
                if (CurrRepType == 1)
                {
                    // The holder is refilled in place, then the canvas is rebuilt from the stored
                    // rows of this layout name.
                    PrnModelBusiness.LoadPrnCDDItem(PrnCDDAllItem, PrnRepCurrItemInfo.sRepName);
                    InitCDDCanvasview(PrnCDDAllItem, PrnRepCurrItemInfo.sRepName);
                }

                // Table layout refresh, in the same order: reload, then redraw.
                if (CurrRepType == 2)
                {
                    PrnModelBusiness.LoadPrnKTDItem(PrnKTDAllItem,PrnRepCurrItemInfo.sRepName);
                    InitKTDCanvasview(PrnKTDAllItem, PrnRepCurrItemInfo.sRepName);
                }

                // Checkout layout refresh, in the same order.
                if (CurrRepType == 3)
                {
                    PrnModelBusiness.LoadPrnJZDItem(PrnJZDAllItem, PrnRepCurrItemInfo.sRepName);
                    InitJZDCanvasview(PrnJZDAllItem, PrnRepCurrItemInfo.sRepName);
                }

                // Label layout refresh, in the same order.
                if (CurrRepType == 4)
                {
                    PrnModelBusiness.LoadPrnBQDItem(PrnBQDAllItem, PrnRepCurrItemInfo.sRepName);
                    InitBQDCanvasview(PrnBQDAllItem, PrnRepCurrItemInfo.sRepName);
                }
            }
        }

        /// <summary>
        /// 初始化厨打单画布
        /// </summary>
        /// <param name="prnitemView"></param>
        /// <param name="sRepName"></param>
        private void InitCDDCanvasview(PrnCDDItem PrnItemView, string sRepName)
        {
            // The canvas is cleared before the name check, so a blank or "NONE" name shows an
            // empty preview rather than the previous layout.
            RepCanvasPreview.Children.Clear();
            if (sRepName == "" || sRepName == "NONE")
            {
                return;
            }

            // The format strings cover 0 to 3 decimals; string.Format and float.Parse both use the
            // current culture here, so the decimal mark follows the system settings.
            string numformat0 = "{0:F0}";
            string numformat1 = "{0:F1}";
            string numformat2 = "{0:F2}";
            string numformat3 = "{0:F3}";

            // The layout cursor starts every redraw at (5, 30), leaving room above the first row.
            iCDDCurrX = 5;
            iCDDCurrY = 30;

            // The work variables live outside the loop; lineheight in particular carries across
            // the blocks of one row and is reset at each row break.
            int numstrlen = 0;//字符总长度
            int line = 0;
            double lineheight = 0;
            int overwidth = 0;//超宽长度
            double fontwidth = 0;
            string cutstr = "";

            string valuestr = "";

            Type objType = PrnItemView.GetType();
            PropertyInfo[] propertys = objType.GetProperties();

            List<PrnItemSet> p = null;
            // The rows of this name and type 1 come back as a list whose order is the draw order,
            // left to right and top to bottom.
            p = PrnModelBusiness.GetRepDBItemSetList(sRepName, 1);//厨打单取第一行配置为参考里，上下行共用一个宽度格式；

            // With no stored rows the cleared canvas stays empty and keeps its old width.
            if (p.Count <= 0)
            {
                return;
            }

            // 32 is replaced at once by the first row's width.
            int iPrintGridwidth = 32;
            // The first row's iSumWidth is the page width in characters. Column 2 and the canvas
            // are both sized to that many characters at font 9, so the preview column widens with
            // the paper.
            iPrintGridwidth = (int)p[0].iSumWidth;//设置报表纸宽度
            GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

            // Canvas and column get the same pixel width, so the preview fills its column exactly.
            RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
            // Blocks that run past the page width are cut off at the canvas edge instead of
            // spilling over the right-hand panel.
            RepCanvasPreview.ClipToBounds = true;

            CDDPageWidth = iPrintGridwidth.ToString();
            // The first row also sets the port type shown as current for this layout.
            this.CDDRepPortType = p[0].iPrnType == null ? "" : Convert.ToString(p[0].iPrnType);
            // A null port type keeps CurrPortType as it was, so Convert.ToInt32 is never given the
            // empty string set on the line above.
            CurrPortType = p[0].iPrnType == null ? CurrPortType : Convert.ToInt32(CDDRepPortType);

           
            // Each stored row becomes one TextBlock placed at the cursor, which then moves right,
            // or down to a new row after a break item.
            for (int i1 = 0; i1 < p.Count; i1++)
            {
                // A fresh block for each row, so no brush, weight, decoration or wrapping carries
                // over from an earlier draw.
                TextBlock rpntxtview = new TextBlock();
                // The font family depends on both the port type and the height multiple. Only a
                // driver-port row at multiple 0 gets the first family.
                if (p[i1].iPrnType == 0 && p[i1].iHeigtTimes == 0)
                {
                    rpntxtview.FontFamily = new FontFamily("方正姚体");
                }
                else
                {
                    // Every other row uses the second family.
                    rpntxtview.FontFamily = new FontFamily("宋体");//修改打印机为网络 和打印机生成的字体不一样，预览效果出现问题
                }

                // Driver-port rows (iPrnType 0) ignore their stored font size: iHeigtTimes 0 or 1
                // gives 9, 2 gives 15, 3 gives 24, and anything else 9. Only the row in list p is
                // changed; this method stores nothing back.
                if (p[i1].iPrnType == 0)
                {
                    switch (p[i1].iHeigtTimes)
                    {
                        case 0: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 1: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 2: p[i1].iPrnFontNo = 15; break;//放大 10 -对强制 15 -对高线
                        case 3: p[i1].iPrnFontNo = 24; break;//放大 18 -对强制 24 -对宽高线
                        default: p[i1].iPrnFontNo = 9; break;
                    }
                }

                // Only the header row is underlined.
                if (p[i1].sItemName == "列表头")
                {
                    rpntxtview.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    // Any other row is drawn without decoration.
                    rpntxtview.TextDecorations = null;
                }

                // Numeric rows are reformatted with iItemDigits decimals (0 to 3; any other value
                // is treated as 0). For example, "15.0685" with 2 digits becomes "15.07".
                // float.Parse throws on an empty or non-numeric value, so a numeric row must hold
                // a number in sItemValue.
                if (p[i1].iItemValueType == 1)
                {
                    switch (p[i1].iItemDigits)
                    {
                        // With 0 digits "15.0685" draws as "15".
                        case 0: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                        case 1: p[i1].sItemValue = string.Format(numformat1, float.Parse(p[i1].sItemValue)); break;
                        case 2: p[i1].sItemValue = string.Format(numformat2, float.Parse(p[i1].sItemValue)); break;
                        case 3: p[i1].sItemValue = string.Format(numformat3, float.Parse(p[i1].sItemValue)); break;
                        default: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                    }
                }

                // When iItemNamePrnYN is 0, the user text replaces the value. When it is 1, the
                // user text is put in front as "text:value". A blank user text shows the bare
                // value in both cases.
                if (p[i1].iItemNamePrnYN == 0)
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                    }
                    else
                    {
                        // The user text replaces the value entirely, so a custom field shows its
                        // alias text.
                        rpntxtview.Text = p[i1].sUserDefStr;
                    }

                    // valuestr mirrors the drawn text; it is the string measured for overflow
                    // below.
                    valuestr = rpntxtview.Text;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                        valuestr = p[i1].sItemValue;
                    }
                    else
                    {
                        // The prefix counts toward the length, so a labelled field overflows
                        // sooner: a two-character CJK name, the colon and a 4-byte value give 9
                        // bytes on a double-byte code page.
                        rpntxtview.Text = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                        valuestr = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                    }
                }

                // An empty or blank text measures 0 and therefore never counts as too wide.
                if (string.IsNullOrEmpty(valuestr) || string.IsNullOrWhiteSpace(valuestr))
                {
                    numstrlen = 0;
                }
                else
                {
                    // The length is counted in bytes of the system default code page, not in
                    // characters. On a double-byte code page each CJK character counts 2, so five
                    // Han characters give 10.
                    numstrlen = System.Text.Encoding.Default.GetBytes(valuestr).Length;
                }

                // A positive overwidth is the number of bytes by which the text is longer than
                // iItemWidth.
                overwidth = numstrlen - (int)p[i1].iItemWidth;

                // Text that fits goes to the else branch below and takes one line.
                if (overwidth > 0)
                {
                    // For text that is too wide: mode 0 passes the excess byte count to
                    // cutRightSubstring, mode 1 cuts the text to iItemWidth with
                    // SubStringByCharLeft, and mode 2 keeps the whole text and wraps it. Modes 0
                    // and 1 always draw one line.
                    if (p[i1].iOverWidth == 0)//超宽截断
                    {
                        line = 1;

                        cutstr = rpntxtview.Text;
                        cutstr = PrnModelBusiness.cutRightSubstring(cutstr, overwidth);
                        rpntxtview.Text = cutstr;
                    }

                    if (p[i1].iOverWidth == 1)//截取
                    {
                        line = 1;
                        cutstr = rpntxtview.Text;
                        // The third argument passed is a single space.
                        cutstr = StringExtensions.SubStringByCharLeft(cutstr, (int)p[i1].iItemWidth, " ");
                        rpntxtview.Text = cutstr;

                    }

                    if (p[i1].iOverWidth == 2)//超宽换行
                    {
                        // Wrap lets the fixed-width block break the text over the extra lines its
                        // computed height allows.
                        rpntxtview.TextWrapping = TextWrapping.Wrap;

                        //计算截断后到宽度还超出几行

                        cutstr = rpntxtview.Text;

                        // In mode 2 the line count is the byte length divided by the item width,
                        // rounded up. At width 10, 25 bytes give 3 lines and 20 bytes give 2.
                        // iItemWidth must not be 0 here or the modulo throws.
                        if (numstrlen % p[i1].iItemWidth == 0)
                        {
                            line = numstrlen / (int)p[i1].iItemWidth;
                        }
                        else
                        {
                            line = (numstrlen / (int)p[i1].iItemWidth) + 1;
                        }
                    }
                }
                else
                {
                    // Text that fits its width takes exactly one line.
                    line = 1;
                    cutstr = rpntxtview.Text;
                }

                // The block width comes from the item width in characters, the font size and the
                // bold flag, not from the text itself. This keeps blocks lined up as columns
                // whatever they contain.
                fontwidth = PrnModelBusiness.GetWidthPixesByFont((int)p[i1].iItemWidth, (int)p[i1].iPrnFontNo, (int)p[i1].iSolid );
                rpntxtview.Width = fontwidth;
                // The height covers line lines at this font size, so a wrapped block is taller and
                // can raise lineheight for its whole row.
                rpntxtview.Height = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                // FontSize uses iPrnFontNo after the override above, so driver-port rows draw at
                // 9, 15 or 24.
                rpntxtview.FontSize = (int)p[i1].iPrnFontNo;
                // The per-type field holds the height of the block just drawn; only lineheight
                // decides how far the next row moves down.
                iCDDPreLineHeight = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                // lineheight holds the tallest block on the current row, and the next row starts
                // that far down. For example, blocks 12 and 20 pixels high on one row move Y from
                // 30 to 50.
                if (lineheight <= iCDDPreLineHeight)
                {
                    lineheight = iCDDPreLineHeight;
                }

                // Each block is new, so only the bold case needs setting.
                if (p[i1].iSolid == 1)
                {
                    rpntxtview.FontWeight = FontWeights.UltraBold;
                }

                // iPrnAlign 0 is left, 1 right and 2 centre. Any other value keeps the TextBlock
                // default.
                if (p[i1].iPrnAlign == 0)
                {
                    rpntxtview.TextAlignment = TextAlignment.Left;
                }
                // Right alignment puts the text against the block's right edge, which lines up
                // because every block has a fixed width.
                if (p[i1].iPrnAlign == 1)
                {
                    rpntxtview.TextAlignment = TextAlignment.Right;
                }
                if (p[i1].iPrnAlign == 2)
                {
                    // Centre alignment within the fixed-width block.
                    rpntxtview.TextAlignment = TextAlignment.Center;
                }

                // Children.Clear above does not unregister names, so "txt" + key from the previous
                // draw may still be registered. It is removed first because RegisterName throws on
                // a duplicate name. This also means a second row with the same key replaces the
                // first one's block.
                TextBlock existView = RepCanvasPreview.FindName("txt" + p[i1].sMemo) as TextBlock;

                if (existView != null)
                {
                    RepCanvasPreview.Children.Remove(existView);
                    RepCanvasPreview.UnregisterName("txt" + p[i1].sMemo);
                }

                // The block is added to the canvas first and then registered in its name scope.
                RepCanvasPreview.Children.Add(rpntxtview);
                RepCanvasPreview.RegisterName("txt" + p[i1].sMemo, rpntxtview);

                // Placed at the cursor before the cursor moves, so the first block of each row
                // sits at x = 5.
                Canvas.SetLeft(rpntxtview, iCDDCurrX);
                // Every block of a row shares this Y until an item with iAutoWordrap 1 moves it
                // down.
                Canvas.SetTop(rpntxtview, iCDDCurrY);

                // The picked item is redrawn in red on every refresh. The match is by name, so
                // every row with that name turns red.
                if (p[i1].sItemName == sRepCurrItemName)
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    // Every other row is drawn black.
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Black);
                }

                // The key in the tag lets the click handler reload exactly this row.
                rpntxtview.Tag = p[i1].sMemo;
                // Every new block needs its own click handler; the cleared blocks took theirs with
                // them.
                rpntxtview.MouseLeftButtonDown += new MouseButtonEventHandler(TxtCurrItem_RepMouseLeftButtonDown);

                // The next block starts right after this one. A row where no item sets
                // iAutoWordrap to 1 keeps growing to the right until the canvas clips it.
                iCDDCurrX = iCDDCurrX + fontwidth;
                // An item with iAutoWordrap 1 ends the row: X goes back to 5 and Y drops by the
                // tallest block on the row.
                if (p[i1].iAutoWordrap == 1)
                {
                    iCDDCurrY = iCDDCurrY + lineheight;
                    // Blocks 100 and 120 pixels wide on one row move X from 5 to 105 to 225; the
                    // break then sends X back to 5.
                    iCDDCurrX = 5;
                    // Reset so the next row's height is taken from its own blocks only.
                    lineheight = 0;
                }
            }
        }
        /// <summary>
        /// Redraws the table preview from the stored type 2 rows, using the same placing,
        /// formatting and overflow rules as the kitchen preview but its own KTD cursor and width
        /// fields.
        /// </summary>
        private void InitKTDCanvasview(PrnKTDItem PrnItemView, string sRepName)
        {
            // Cleared first so a blank or "NONE" name leaves an empty preview.
            RepCanvasPreview.Children.Clear();
            if (sRepName == "" || sRepName == "NONE")
            {
                return;
            }

            // Same format strings as the kitchen preview; digits outside 0 to 3 fall back to 0
            // decimals.
            string numformat0 = "{0:F0}";
            string numformat1 = "{0:F1}";
            string numformat2 = "{0:F2}";
            string numformat3 = "{0:F3}";

            // The table cursor starts at (5, 30) on every redraw.
            iKTDCurrX = 5;
            iKTDCurrY = 30;

            int numstrlen = 0;//字符总长度
            int line = 0;
            double lineheight = 0;
            int overwidth = 0;//超宽长度
            double fontwidth = 0;
            string cutstr = "";

            string valuestr = "";
            Type objType = PrnItemView.GetType();
            PropertyInfo[] propertys = objType.GetProperties();

            List<PrnItemSet> p = null;
            // Rows of this name with type 2, drawn in list order.
            p = PrnModelBusiness.GetRepDBItemSetList(sRepName, 2);

            // With no rows the cleared canvas stays empty and keeps its current width.
            if (p.Count <= 0)
            {
                return;
            }

            // Replaced at once by the first row's width.
            int iPrintGridwidth = 32;
            // The first row's width sizes both the preview column and the canvas.
            iPrintGridwidth = (int)p[0].iSumWidth;//设置报表纸宽度
            GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

            RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
            RepCanvasPreview.ClipToBounds = true;

            KTDPageWidth = iPrintGridwidth.ToString();
            this.KTDRepPortType = p[0].iPrnType == null ? "" : Convert.ToString(p[0].iPrnType);
            // A null port type leaves CurrPortType unchanged instead of parsing the empty string.
            CurrPortType = p[0].iPrnType == null ? CurrPortType : Convert.ToInt32(KTDRepPortType);


            // One block per stored row, in list order.
            for (int i1 = 0; i1 < p.Count; i1++)
            {
                TextBlock rpntxtview = new TextBlock();
                // The first family is used only for a driver-port row at multiple 0; every other
                // row gets the second.
                if (p[i1].iPrnType == 0 && p[i1].iHeigtTimes == 0)
                {
                    rpntxtview.FontFamily = new FontFamily("方正姚体");
                }
                else
                {
                    rpntxtview.FontFamily = new FontFamily("宋体");//修改打印机为网络 和打印机生成的字体不一样，预览效果出现问题
                }

                // Driver-port rows have their font size forced from the height multiple.
                if (p[i1].iPrnType == 0)
                {
                    // Driver-port rows get a fixed size from the height multiple: 0 or 1 gives 9,
                    // 2 gives 15, 3 gives 24.
                    switch (p[i1].iHeigtTimes)
                    {
                        case 0: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 1: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 2: p[i1].iPrnFontNo = 15; break;//放大 10 -对强制 15 -对高线
                        case 3: p[i1].iPrnFontNo = 24; break;//放大 18 -对强制 24 -对宽高线
                        default: p[i1].iPrnFontNo = 9; break;
                    }
                }

                // Header rows are underlined; all others are not.
                if (p[i1].sItemName == "列表头")
                {
                    rpntxtview.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    rpntxtview.TextDecorations = null;
                }

                // Numeric rows are rounded to iItemDigits decimals; float.Parse throws on a value
                // that is not a number.
                if (p[i1].iItemValueType == 1)
                {
                    switch (p[i1].iItemDigits)
                    {
                        case 0: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                        case 1: p[i1].sItemValue = string.Format(numformat1, float.Parse(p[i1].sItemValue)); break;
                        case 2: p[i1].sItemValue = string.Format(numformat2, float.Parse(p[i1].sItemValue)); break;
                        case 3: p[i1].sItemValue = string.Format(numformat3, float.Parse(p[i1].sItemValue)); break;
                        default: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                    }
                }

                // With iItemNamePrnYN 0 a non-blank user text replaces the value.
                if (p[i1].iItemNamePrnYN == 0)
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                    }
                    else
                    {
                        rpntxtview.Text = p[i1].sUserDefStr;
                    }

                    valuestr = rpntxtview.Text;
                }
                else
                {
                    // A blank user text shows the bare value even for a labelled field.
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                        valuestr = p[i1].sItemValue;
                    }
                    else
                    {
                        // Otherwise the block shows "text:value", and that whole string is
                        // measured.
                        rpntxtview.Text = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                        valuestr = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                    }
                }

                // Blank text measures 0 bytes and never overflows.
                if (string.IsNullOrEmpty(valuestr) || string.IsNullOrWhiteSpace(valuestr))
                {
                    numstrlen = 0;
                }
                else
                {
                    // Byte length in the default code page; a CJK character counts 2 on a
                    // double-byte page.
                    numstrlen = System.Text.Encoding.Default.GetBytes(valuestr).Length;
                }

                // A positive result is how many bytes the text runs past the item width.
                overwidth = numstrlen - (int)p[i1].iItemWidth;

                if (overwidth > 0)
                {
                    // Mode 0 passes the excess byte count to cutRightSubstring and draws one line.
                    if (p[i1].iOverWidth == 0)//超宽截断
                    {
                        line = 1;

                        cutstr = rpntxtview.Text;
                        cutstr = PrnModelBusiness.cutRightSubstring(cutstr, overwidth);
                        rpntxtview.Text = cutstr;
                    }

                    // Mode 1 cuts the text to iItemWidth and draws one line.
                    if (p[i1].iOverWidth == 1)//截取
                    {
                        line = 1;
                        cutstr = rpntxtview.Text;
                        cutstr = StringExtensions.SubStringByCharLeft(cutstr, (int)p[i1].iItemWidth, " ");
                        rpntxtview.Text = cutstr;

                    }

                    // Mode 2 keeps the whole text and wraps it over several lines.
                    if (p[i1].iOverWidth == 2)//超宽换行
                    {
                        rpntxtview.TextWrapping = TextWrapping.Wrap;

                        //计算截断后到宽度还超出几行

                        cutstr = rpntxtview.Text;

                        // Line count rounded up: 25 bytes at width 10 give 3 lines.
                        if (numstrlen % p[i1].iItemWidth == 0)
                        {
                            line = numstrlen / (int)p[i1].iItemWidth;
                        }
                        else
                        {
                            line = (numstrlen / (int)p[i1].iItemWidth) + 1;
                        }
                    }
                }
                else
                {
                    // Fitting text takes exactly one line.
                    line = 1;
                    cutstr = rpntxtview.Text;
                }

                // The width comes from the item width in characters, the font size and the bold
                // flag, so blocks line up as columns.
                fontwidth = PrnModelBusiness.GetWidthPixesByFont((int)p[i1].iItemWidth, (int)p[i1].iPrnFontNo, (int)p[i1].iSolid);
                rpntxtview.Width = fontwidth;
                rpntxtview.Height = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                rpntxtview.FontSize = (int)p[i1].iPrnFontNo;
                iKTDPreLineHeight = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                // lineheight keeps the tallest block of the current row.
                if (lineheight <= iKTDPreLineHeight)
                {
                    lineheight = iKTDPreLineHeight;
                }

                // Bold rows are drawn UltraBold; the width call above also received the bold flag.
                if (p[i1].iSolid == 1)
                {
                    rpntxtview.FontWeight = FontWeights.UltraBold;
                }

                // iPrnAlign 0 is left, 1 right and 2 centre; other values keep the TextBlock
                // default.
                if (p[i1].iPrnAlign == 0)
                {
                    rpntxtview.TextAlignment = TextAlignment.Left;
                }
                if (p[i1].iPrnAlign == 1)
                {
                    rpntxtview.TextAlignment = TextAlignment.Right;
                }
                if (p[i1].iPrnAlign == 2)
                {
                    rpntxtview.TextAlignment = TextAlignment.Center;
                }

                // The stale name from the last draw is unregistered before RegisterName, which
                // throws on duplicates.
                TextBlock existView = RepCanvasPreview.FindName("txt" + p[i1].sMemo) as TextBlock;

                // A block still registered under this key is removed and unregistered before the
                // new one is registered.
                if (existView != null)
                {
                    RepCanvasPreview.Children.Remove(existView);
                    RepCanvasPreview.UnregisterName("txt" + p[i1].sMemo);
                }

                RepCanvasPreview.Children.Add(rpntxtview);
                // Registered as "txt" plus the key so the checkbox handler can find and remove it
                // later.
                RepCanvasPreview.RegisterName("txt" + p[i1].sMemo, rpntxtview);

                // Placed at the table cursor.
                Canvas.SetLeft(rpntxtview, iKTDCurrX);
                Canvas.SetTop(rpntxtview, iKTDCurrY);

                // The selected item, matched by name, is drawn red and every other row black.
                if (p[i1].sItemName == sRepCurrItemName)
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Black);
                }

                // The tag holds the key for the click handler.
                rpntxtview.Tag = p[i1].sMemo;
                rpntxtview.MouseLeftButtonDown += new MouseButtonEventHandler(TxtCurrItem_RepMouseLeftButtonDown);

                // The next block starts right after this one on the same row.
                iKTDCurrX = iKTDCurrX + fontwidth;
                // A row ends after an item with iAutoWordrap 1; the next one starts below its
                // tallest block.
                if (p[i1].iAutoWordrap == 1)
                {
                    // The next row starts below the tallest block: blocks 12 and 24 pixels high
                    // move Y from 30 to 54.
                    iKTDCurrY = iKTDCurrY + lineheight;
                    iKTDCurrX = 5;
                    // Reset so the next row measures its own blocks.
                    lineheight = 0;
                }
            }
        }
        /// <summary>
        /// Redraws the checkout preview from the stored type 3 rows, with the same rules as the
        /// kitchen preview and its own JZD cursor and width fields.
        /// </summary>
        private void InitJZDCanvasview(PrnJZDItem PrnItemView, string sRepName)
        {
            // Cleared first so a blank or "NONE" name leaves an empty preview.
            RepCanvasPreview.Children.Clear();
            if (sRepName == "" || sRepName == "NONE")
            {
                return;
            }

            string numformat0 = "{0:F0}";
            string numformat1 = "{0:F1}";
            string numformat2 = "{0:F2}";
            string numformat3 = "{0:F3}";

            // The checkout cursor starts at (5, 30); the checkbox handler's placeholder also reads
            // this cursor.
            iJZDCurrX = 5;
            iJZDCurrY = 30;

            int numstrlen = 0;//字符总长度
            int line = 0;
            double lineheight = 0;
            int overwidth = 0;//超宽长度
            double fontwidth = 0;
            string cutstr = "";

            string valuestr = "";
            Type objType = PrnItemView.GetType();
            PropertyInfo[] propertys = objType.GetProperties();

            List<PrnItemSet> p = null;
            // Rows of this name with type 3, in list order.
            p = PrnModelBusiness.GetRepDBItemSetList(sRepName, 3);

            // An empty list leaves the cleared canvas at its current width.
            if (p.Count <= 0)
            {
                return;
            }

            int iPrintGridwidth = 32;
            // The first row's width sizes both the preview column and the canvas.
            iPrintGridwidth = (int)p[0].iSumWidth;//设置报表纸宽度
            // The column and the canvas are sized for the first row's width at font 9.
            GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

            RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
            RepCanvasPreview.ClipToBounds = true;

            JZDPageWidth = iPrintGridwidth.ToString();
            this.JZDRepPortType = p[0].iPrnType == null ? "" : Convert.ToString(p[0].iPrnType);
            // A null port type keeps CurrPortType as it was.
            CurrPortType = p[0].iPrnType == null ? CurrPortType : Convert.ToInt32(JZDRepPortType);


            // Same per-row steps as the kitchen preview: font, size, decoration, number format,
            // text, overflow, size, colour and position.
            for (int i1 = 0; i1 < p.Count; i1++)
            {
                TextBlock rpntxtview = new TextBlock();
                // Driver-port rows at multiple 0 use the first family.
                if (p[i1].iPrnType == 0 && p[i1].iHeigtTimes == 0)
                {
                    rpntxtview.FontFamily = new FontFamily("方正姚体");
                }
                else
                {
                    rpntxtview.FontFamily = new FontFamily("宋体");//修改打印机为网络 和打印机生成的字体不一样，预览效果出现问题
                }

                if (p[i1].iPrnType == 0)
                {
                    // Driver-port rows get a fixed size from the height multiple: 0 or 1 gives 9,
                    // 2 gives 15, 3 gives 24.
                    switch (p[i1].iHeigtTimes)
                    {
                        case 0: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 1: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 2: p[i1].iPrnFontNo = 15; break;//放大 10 -对强制 15 -对高线
                        case 3: p[i1].iPrnFontNo = 24; break;//放大 18 -对强制 24 -对宽高线
                        default: p[i1].iPrnFontNo = 9; break;
                    }
                }

                if (p[i1].sItemName == "列表头")
                {
                    rpntxtview.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    rpntxtview.TextDecorations = null;
                }

                // Numeric rows are rounded to iItemDigits decimals: "93.0390" at 2 digits gives
                // "93.04".
                if (p[i1].iItemValueType == 1)
                {
                    switch (p[i1].iItemDigits)
                    {
                        case 0: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                        case 1: p[i1].sItemValue = string.Format(numformat1, float.Parse(p[i1].sItemValue)); break;
                        case 2: p[i1].sItemValue = string.Format(numformat2, float.Parse(p[i1].sItemValue)); break;
                        case 3: p[i1].sItemValue = string.Format(numformat3, float.Parse(p[i1].sItemValue)); break;
                        default: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                    }
                }

                // With iItemNamePrnYN 0 a non-blank user text replaces the value.
                if (p[i1].iItemNamePrnYN == 0)
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                    }
                    else
                    {
                        rpntxtview.Text = p[i1].sUserDefStr;
                    }

                    valuestr = rpntxtview.Text;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                        valuestr = p[i1].sItemValue;
                    }
                    else
                    {
                        // With iItemNamePrnYN 1 the user text becomes a "text:" prefix.
                        rpntxtview.Text = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                        valuestr = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                    }
                }

                // Blank text measures 0 bytes.
                if (string.IsNullOrEmpty(valuestr) || string.IsNullOrWhiteSpace(valuestr))
                {
                    numstrlen = 0;
                }
                else
                {
                    // Byte length in the default code page; a CJK character counts 2 on a
                    // double-byte page.
                    numstrlen = System.Text.Encoding.Default.GetBytes(valuestr).Length;
                }

                // A positive result is the number of bytes past the item width.
                overwidth = numstrlen - (int)p[i1].iItemWidth;

                if (overwidth > 0)
                {
                    // Mode 0: cut by the excess and draw one line.
                    if (p[i1].iOverWidth == 0)//超宽截断
                    {
                        line = 1;

                        cutstr = rpntxtview.Text;
                        cutstr = PrnModelBusiness.cutRightSubstring(cutstr, overwidth);
                        rpntxtview.Text = cutstr;
                    }

                    // Mode 1: cut to the item width and draw one line.
                    if (p[i1].iOverWidth == 1)//截取
                    {
                        line = 1;
                        cutstr = rpntxtview.Text;
                        cutstr = StringExtensions.SubStringByCharLeft(cutstr, (int)p[i1].iItemWidth, " ");
                        rpntxtview.Text = cutstr;

                    }

                    // Mode 2: wrap over as many lines as the byte count needs.
                    if (p[i1].iOverWidth == 2)//超宽换行
                    {
                        rpntxtview.TextWrapping = TextWrapping.Wrap;

                        //计算截断后到宽度还超出几行

                        cutstr = rpntxtview.Text;

                        // Line count rounded up: 25 bytes at width 10 give 3 lines.
                        if (numstrlen % p[i1].iItemWidth == 0)
                        {
                            line = numstrlen / (int)p[i1].iItemWidth;
                        }
                        else
                        {
                            line = (numstrlen / (int)p[i1].iItemWidth) + 1;
                        }
                    }
                }
                else
                {
                    // Fitting text takes one line.
                    line = 1;
                    cutstr = rpntxtview.Text;
                }

                // Pixel width from the item width in characters, the font size and the bold flag.
                fontwidth = PrnModelBusiness.GetWidthPixesByFont((int)p[i1].iItemWidth, (int)p[i1].iPrnFontNo, (int)p[i1].iSolid);
                rpntxtview.Width = fontwidth;
                // Height for line lines at this font size.
                rpntxtview.Height = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                rpntxtview.FontSize = (int)p[i1].iPrnFontNo;
                iJZDPreLineHeight = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                // lineheight keeps the tallest block of the current row.
                if (lineheight <= iJZDPreLineHeight)
                {
                    lineheight = iJZDPreLineHeight;
                }

                if (p[i1].iSolid == 1)
                {
                    rpntxtview.FontWeight = FontWeights.UltraBold;
                }

                // Alignment 0 left, 1 right, 2 centre.
                if (p[i1].iPrnAlign == 0)
                {
                    rpntxtview.TextAlignment = TextAlignment.Left;
                }
                if (p[i1].iPrnAlign == 1)
                {
                    rpntxtview.TextAlignment = TextAlignment.Right;
                }
                if (p[i1].iPrnAlign == 2)
                {
                    rpntxtview.TextAlignment = TextAlignment.Center;
                }

                // The stale name from the last draw is unregistered before RegisterName, which
                // throws on duplicates.
                TextBlock existView = RepCanvasPreview.FindName("txt" + p[i1].sMemo) as TextBlock;

                // Any block still registered under this key is removed first, because RegisterName
                // throws on a duplicate.
                if (existView != null)
                {
                    RepCanvasPreview.Children.Remove(existView);
                    RepCanvasPreview.UnregisterName("txt" + p[i1].sMemo);
                }

                RepCanvasPreview.Children.Add(rpntxtview);
                RepCanvasPreview.RegisterName("txt" + p[i1].sMemo, rpntxtview);

                // Placed at the checkout cursor.
                Canvas.SetLeft(rpntxtview, iJZDCurrX);
                Canvas.SetTop(rpntxtview, iJZDCurrY);

                // Matching by item name paints the selected row red.
                if (p[i1].sItemName == sRepCurrItemName)
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Black);
                }

                rpntxtview.Tag = p[i1].sMemo;
                rpntxtview.MouseLeftButtonDown += new MouseButtonEventHandler(TxtCurrItem_RepMouseLeftButtonDown);

                // Advance right by this block's width.
                iJZDCurrX = iJZDCurrX + fontwidth;
                // A row ends after an item with iAutoWordrap 1; the next one starts below its
                // tallest block.
                if (p[i1].iAutoWordrap == 1)
                {
                    // A break moves Y down by the tallest block of the row and X back to 5.
                    iJZDCurrY = iJZDCurrY + lineheight;
                    iJZDCurrX = 5;
                    lineheight = 0;
                }
            }
        }
        /// <summary>
        /// Redraws the label preview from the stored type 4 rows, with the same rules as the
        /// kitchen preview except for the page width, which comes from RepWidth.
        /// </summary>
        private void InitBQDCanvasview(PrnBQDItem PrnItemView, string sRepName)
        {
            // Cleared first so a blank or "NONE" name leaves an empty preview.
            RepCanvasPreview.Children.Clear();
            if (sRepName == "" || sRepName == "NONE")
            {
                return;
            }

            string numformat0 = "{0:F0}";
            string numformat1 = "{0:F1}";
            string numformat2 = "{0:F2}";
            string numformat3 = "{0:F3}";

            // The label cursor starts at (5, 30) on every redraw.
            iBQDCurrX = 5;
            iBQDCurrY = 30;

            int numstrlen = 0;//字符总长度
            int line = 0;
            double lineheight = 0;
            int overwidth = 0;//超宽长度
            double fontwidth = 0;
            string cutstr = "";

            string valuestr = "";
            Type objType = PrnItemView.GetType();
            PropertyInfo[] propertys = objType.GetProperties();

            List<PrnItemSet> p = null;
            // Rows of this name with type 4, in list order.
            p = PrnModelBusiness.GetRepDBItemSetList(sRepName, 4);

            if (p.Count <= 0)
            {
                return;
            }

            // Replaced by the TryParse below.
            int iPrintGridwidth = 32;
            // Text form of the scaled width, parsed back on the next line.
            string strtemp = "";
            // The label preview ignores the stored iSumWidth and scales RepWidth by 46/80 with
            // integer division: 40 gives 23, 60 gives 34, 80 gives 46.
            strtemp = (Convert.ToInt32(RepWidth) * 46 / 80).ToString();//纸张为80时，标签格式为46宽；

            // The result is always a whole number, so TryParse only restates it as an int.
            int.TryParse(strtemp, out iPrintGridwidth);//设置报表纸宽度
            // Column and canvas are sized for the scaled width at font 9: with RepWidth 40 that is
            // 23 characters.
            GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

            RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
            RepCanvasPreview.ClipToBounds = true;

            BQDPageWidth = iPrintGridwidth.ToString();
            this.BQDRepPortType = p[0].iPrnType == null ? "" : Convert.ToString(p[0].iPrnType);
            // A null port type keeps CurrPortType as it was.
            CurrPortType = p[0].iPrnType == null ? CurrPortType : Convert.ToInt32(BQDRepPortType);


            // Same per-row steps as the kitchen preview.
            for (int i1 = 0; i1 < p.Count; i1++)
            {
                TextBlock rpntxtview = new TextBlock();
                if (p[i1].iPrnType == 0 && p[i1].iHeigtTimes == 0)
                {
                    rpntxtview.FontFamily = new FontFamily("方正姚体");
                }
                else
                {
                    rpntxtview.FontFamily = new FontFamily("宋体");//修改打印机为网络 和打印机生成的字体不一样，预览效果出现问题
                }

                if (p[i1].iPrnType == 0)
                {
                    // Driver-port rows get a fixed size from the height multiple: 0 or 1 gives 9,
                    // 2 gives 15, 3 gives 24.
                    switch (p[i1].iHeigtTimes)
                    {
                        case 0: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 1: p[i1].iPrnFontNo = 9; break;//缩小 2 -对正常 9 -对宽线
                        case 2: p[i1].iPrnFontNo = 15; break;//放大 10 -对强制 15 -对高线
                        case 3: p[i1].iPrnFontNo = 24; break;//放大 18 -对强制 24 -对宽高线
                        default: p[i1].iPrnFontNo = 9; break;
                    }
                }

                if (p[i1].sItemName == "列表头")
                {
                    rpntxtview.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    rpntxtview.TextDecorations = null;
                }

                // Numeric label rows are rounded: "15.0685" at 1 digit gives "15.1".
                if (p[i1].iItemValueType == 1)
                {
                    switch (p[i1].iItemDigits)
                    {
                        case 0: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                        case 1: p[i1].sItemValue = string.Format(numformat1, float.Parse(p[i1].sItemValue)); break;
                        case 2: p[i1].sItemValue = string.Format(numformat2, float.Parse(p[i1].sItemValue)); break;
                        case 3: p[i1].sItemValue = string.Format(numformat3, float.Parse(p[i1].sItemValue)); break;
                        default: p[i1].sItemValue = string.Format(numformat0, float.Parse(p[i1].sItemValue)); break;
                    }
                }

                // With iItemNamePrnYN 0 a non-blank user text replaces the value.
                if (p[i1].iItemNamePrnYN == 0)
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                    }
                    else
                    {
                        rpntxtview.Text = p[i1].sUserDefStr;
                    }

                    valuestr = rpntxtview.Text;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(p[i1].sUserDefStr))
                    {
                        rpntxtview.Text = p[i1].sItemValue;
                        valuestr = p[i1].sItemValue;
                    }
                    else
                    {
                        // With iItemNamePrnYN 1 the block shows "text:value".
                        rpntxtview.Text = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                        valuestr = p[i1].sUserDefStr + ":" + p[i1].sItemValue;
                    }
                }

                // Blank text measures 0 and never overflows.
                if (string.IsNullOrEmpty(valuestr) || string.IsNullOrWhiteSpace(valuestr))
                {
                    numstrlen = 0;
                }
                else
                {
                    // Byte length in the default code page; a CJK character counts 2 on a
                    // double-byte page.
                    numstrlen = System.Text.Encoding.Default.GetBytes(valuestr).Length;
                }

                // A positive result is the excess over the item width in bytes.
                overwidth = numstrlen - (int)p[i1].iItemWidth;

                if (overwidth > 0)
                {
                    // Mode 0: cut by the excess, one line.
                    if (p[i1].iOverWidth == 0)//超宽截断
                    {
                        line = 1;

                        cutstr = rpntxtview.Text;
                        cutstr = PrnModelBusiness.cutRightSubstring(cutstr, overwidth);
                        rpntxtview.Text = cutstr;
                    }

                    // Mode 1: cut to the item width, one line.
                    if (p[i1].iOverWidth == 1)//截取
                    {
                        line = 1;
                        cutstr = rpntxtview.Text;
                        cutstr = StringExtensions.SubStringByCharLeft(cutstr, (int)p[i1].iItemWidth, " ");
                        rpntxtview.Text = cutstr;

                    }

                    // Mode 2: wrap over the lines needed.
                    if (p[i1].iOverWidth == 2)//超宽换行
                    {
                        rpntxtview.TextWrapping = TextWrapping.Wrap;

                        //计算截断后到宽度还超出几行

                        cutstr = rpntxtview.Text;

                        // Line count rounded up: 25 bytes at width 10 give 3 lines.
                        if (numstrlen % p[i1].iItemWidth == 0)
                        {
                            line = numstrlen / (int)p[i1].iItemWidth;
                        }
                        else
                        {
                            line = (numstrlen / (int)p[i1].iItemWidth) + 1;
                        }
                    }
                }
                else
                {
                    line = 1;
                    cutstr = rpntxtview.Text;
                }

                // Block width from item width, font size and bold flag, so label fields line up as
                // columns.
                fontwidth = PrnModelBusiness.GetWidthPixesByFont((int)p[i1].iItemWidth, (int)p[i1].iPrnFontNo, (int)p[i1].iSolid);
                rpntxtview.Width = fontwidth;
                rpntxtview.Height = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                rpntxtview.FontSize = (int)p[i1].iPrnFontNo;
                iBQDPreLineHeight = PrnModelBusiness.GetHeightPixesByFont(line, (int)p[i1].iPrnFontNo);
                // lineheight keeps the tallest block of the current row.
                if (lineheight <= iBQDPreLineHeight)
                {
                    lineheight = iBQDPreLineHeight;
                }

                if (p[i1].iSolid == 1)
                {
                    rpntxtview.FontWeight = FontWeights.UltraBold;
                }

                if (p[i1].iPrnAlign == 0)
                {
                    rpntxtview.TextAlignment = TextAlignment.Left;
                }
                if (p[i1].iPrnAlign == 1)
                {
                    rpntxtview.TextAlignment = TextAlignment.Right;
                }
                if (p[i1].iPrnAlign == 2)
                {
                    rpntxtview.TextAlignment = TextAlignment.Center;
                }

                // The stale name from the last draw is unregistered before RegisterName, which
                // throws on duplicates.
                TextBlock existView = RepCanvasPreview.FindName("txt" + p[i1].sMemo) as TextBlock;

                // A stale block under the same key is removed and unregistered first.
                if (existView != null)
                {
                    RepCanvasPreview.Children.Remove(existView);
                    RepCanvasPreview.UnregisterName("txt" + p[i1].sMemo);
                }

                RepCanvasPreview.Children.Add(rpntxtview);
                RepCanvasPreview.RegisterName("txt" + p[i1].sMemo, rpntxtview);

                // Placed at the label cursor.
                Canvas.SetLeft(rpntxtview, iBQDCurrX);
                Canvas.SetTop(rpntxtview, iBQDCurrY);

                // The selected item, matched by name, is drawn red.
                if (p[i1].sItemName == sRepCurrItemName)
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    rpntxtview.Foreground = new SolidColorBrush(Colors.Black);
                }

                rpntxtview.Tag = p[i1].sMemo;
                rpntxtview.MouseLeftButtonDown += new MouseButtonEventHandler(TxtCurrItem_RepMouseLeftButtonDown);

                // Advance right by this block's width.
                iBQDCurrX = iBQDCurrX + fontwidth;
                // A row ends after an item with iAutoWordrap 1; the next one starts below its
                // tallest block.
                if (p[i1].iAutoWordrap == 1)
                {
                    // A break moves Y down by the tallest block of the row and X back to 5.
                    iBQDCurrY = iBQDCurrY + lineheight;
                    iBQDCurrX = 5;
                    lineheight = 0;
                }
            }
        }

        private void ChkAll_click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 自定义厨打单
        /// </summary>
        private void BtnCDDUserDef_Click(object sender, RoutedEventArgs e)
        {
            boolUpdatePrnItem = true;

            TxtRepCurrItem.Text = "厨打单-格式设置";
            // BtnOK is shown once a type has been chosen for editing.
            this.BtnOK.Visibility = Visibility.Visible;
            // From here on every handler that branches on CurrRepType reads the kitchen combos.
            CurrRepType = 1;
            string currpagewidth = "";
            int iPrintGridwidth = 32;

            // The holder is refilled from the combo text, which may be typed rather than picked
            // from the list.
            PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, ComboCDDRepName.Text);

            // With blank width text the type still switches, but the preview is left as it was.
            if (!string.IsNullOrWhiteSpace(ComboCDDWidth.Text))
            {
                currpagewidth = ComboCDDWidth.Text;
                // TryParse writes 0 when the text is not an integer, such as "其它", so the column
                // and canvas are then sized for 0 characters until the redraw resizes them from
                // stored rows.
                int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;

                // When stored rows exist, the redraw sizes the canvas again from the first row's
                // width, so the size set above only lasts for an empty layout.
                InitCDDCanvasview(this.PrnCDDAllItem, ComboCDDRepName.Text);
            }
        }
        /// <summary>
        /// 自定义台单
        /// </summary>
        private void BtnKTDUserDef_Click(object sender, RoutedEventArgs e)
        {
            boolUpdatePrnItem = true;

            TxtRepCurrItem.Text = "台单-格式设置";
            this.BtnOK.Visibility = Visibility.Visible;
            // From here on the handlers read the table combos.
            CurrRepType = 2;

            string currpagewidth = "";
            int iPrintGridwidth = 32;

            // Refilled from the table name combo text.
            PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, ComboKTDRepName.Text);

            // Blank width text leaves the preview unchanged.
            if (!string.IsNullOrWhiteSpace(ComboKTDWidth.Text))
            {
                currpagewidth = ComboKTDWidth.Text;
                // TryParse gives 0 for text that is not an integer.
                int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;

                // When stored rows exist, the redraw resizes again from the first row's width.
                InitKTDCanvasview(this.PrnKTDAllItem, ComboKTDRepName.Text);
            }
        }
        /// <summary>
        /// 自定义结账单
        /// </summary>
        private void BtnJZDUserDef_Click(object sender, RoutedEventArgs e)
        {
            boolUpdatePrnItem = true;

            TxtRepCurrItem.Text = "结账单-格式设置";
            this.BtnOK.Visibility = Visibility.Visible;
            // From here on the handlers read the checkout combos.
            CurrRepType = 3;

            string currpagewidth = "";
            int iPrintGridwidth = 32;

            // Refilled from the checkout name combo text.
            PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, ComboJZDRepName.Text);

            if (!string.IsNullOrWhiteSpace(ComboJZDWidth.Text))//清空后界面宽度不产生变化
            {
                currpagewidth = ComboJZDWidth.Text;
                // TryParse gives 0 for text that is not an integer.
                int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;

                // When stored rows exist, the redraw resizes again from the first row's width.
                InitJZDCanvasview(this.PrnJZDAllItem, ComboJZDRepName.Text);
            }
        }

        /// <summary>
        /// 自定义标签单
        /// </summary>
        private void BtnBQDUserDef_Click(object sender, RoutedEventArgs e)
        {
            boolUpdatePrnItem = true;

            TxtRepCurrItem.Text = "标签单-格式设置";
            this.BtnOK.Visibility = Visibility.Visible;
            // From here on the handlers read the label combos.
            CurrRepType = 4;

            string currpagewidth = "";
            int iPrintGridwidth = 32;

            // Refilled from the label name combo text.
            PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, ComboBQDRepName.Text);

            // Blank width text leaves the preview unchanged.
            if (!string.IsNullOrWhiteSpace(ComboBQDWidth.Text))
            {
                // Label widths are scaled by 46/80 like the label preview. Convert.ToInt32 throws
                // on text that is not a number.
                currpagewidth = (Convert.ToInt32(ComboBQDWidth.Text) * 46 / 80).ToString();
                // The scaled width is always a whole number, so this TryParse succeeds: 58 gives
                // 33.
                int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                // When stored rows exist, the label redraw resizes again from RepWidth, so the
                // combo-based width shows only for an empty layout.
                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;

                InitBQDCanvasview(this.PrnBQDAllItem, ComboBQDRepName.Text);
            }
        }

        /// <summary>
        /// Reloads and redraws for the picked name. A null selection, such as a name typed but not
        /// picked, passes "" and leaves the preview blank.
        /// </summary>
        private void ComboCDDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // keyName stays "" when nothing is selected, which the redraw treats as no layout.
            string keyName = "";

            if (ComboCDDRepName.SelectedValue != null)
            {
                // SelectedValue rather than the box text, so only an entry picked from the list
                // loads a layout.
                keyName = ComboCDDRepName.SelectedValue.ToString();
                
            }

            // Refills the holder, then rebuilds the preview from storage for this name.
            PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, keyName);//更改下拉框的配置格式名称，初始化
            InitCDDCanvasview(this.PrnCDDAllItem, keyName);

            // Delete is offered instead of restore only when the current item's iLineHeight is 30
            // and the name is not "默认格式".
            if (PrnRepCurrItemInfo.iLineHeight == 30 && keyName != "默认格式")//如果是默认格式，不允许删除
            {
                // The delete button takes the place of restore.
                BtnDelRep.Visibility = Visibility.Visible;
                BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                BtnDelRep.Visibility = Visibility.Collapsed;
                // Restore is shown for "默认格式" and whenever the current item's iLineHeight is not
                // 30.
                BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same as the kitchen name combo, for type 2.
        /// </summary>
        private void ComboKTDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // keyName stays "" when nothing is selected.
            string keyName = "";

            if (ComboKTDRepName.SelectedValue != null)
            {
                // Only a picked entry gives a name.
                keyName = ComboKTDRepName.SelectedValue.ToString();

            }

            // Refills the table holder, then redraws the table preview.
            PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, keyName);//更改下拉框的配置格式名称，初始化
            InitKTDCanvasview(this.PrnKTDAllItem, keyName);

            // Same test as the kitchen combo: the current item's iLineHeight is 30 and the name is
            // not "默认格式".
            if (PrnRepCurrItemInfo.iLineHeight == 30 && keyName != "默认格式")//如果是默认格式，不允许删除
            {
                BtnDelRep.Visibility = Visibility.Visible;
                BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                BtnDelRep.Visibility = Visibility.Collapsed;
                BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same as the kitchen name combo, for type 3.
        /// </summary>
        private void ComboJZDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // keyName stays "" when nothing is selected.
            string keyName = "";

            if (ComboJZDRepName.SelectedValue != null)
            {
                 keyName= ComboJZDRepName.SelectedValue.ToString();
               
            }

            // Refills the checkout holder, then redraws the checkout preview.
            PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, keyName);//更改下拉框的配置格式名称，初始化
            InitJZDCanvasview(this.PrnJZDAllItem, keyName);

            // Same test as the kitchen combo.
            if (PrnRepCurrItemInfo.iLineHeight == 30 && keyName != "默认格式")//如果是默认格式，不允许删除
            {
                BtnDelRep.Visibility = Visibility.Visible;
                BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                BtnDelRep.Visibility = Visibility.Collapsed;
                BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same as the kitchen name combo, for type 4.
        /// </summary>
        private void ComboBQDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // keyName stays "" when nothing is selected.
            string keyName = "";

            if (ComboBQDRepName.SelectedValue != null)
            {
                keyName = ComboBQDRepName.SelectedValue.ToString();

            }

            // Refills the label holder, then redraws the label preview.
            PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, keyName);//更改下拉框的配置格式名称，初始化
            InitBQDCanvasview(this.PrnBQDAllItem, keyName);

            // Same test as the kitchen combo.
            if (PrnRepCurrItemInfo.iLineHeight == 30 && keyName != "默认格式")//如果是默认格式，不允许删除
            {
                BtnDelRep.Visibility = Visibility.Visible;
                BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                BtnDelRep.Visibility = Visibility.Collapsed;
                BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 保存当前设置行
        /// </summary>
        private void BtnRepSave_Click(object sender, RoutedEventArgs e)
        {
            // Set from the name combo of the current type; stays "" if CurrRepType is outside 1 to
            // 4.
            string currRepKeyName = "";

            // sRepCurrItemMemo is filled only by clicking a preview block, and is cleared after a
            // tick, a save or a restore.
            if (sRepCurrItemMemo.Length < 2)
            {
                CMessageBox.CMessageBox.Show("您还未选择要保存的项目！");
                return;
            }

            // The store id is taken from CommBusiness.GetSID() at save time.
            this.PrnRepCurrItemInfo.sStoreID = CommBusiness.GetSID().ToString();

            if (CurrRepType == 1)
            {
                // Name, port and width are read from the current type's combos, so a changed width
                // or port is saved with this item.
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                currRepKeyName = ComboCDDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = comboCDDPrnPortType.SelectedIndex;
                // Convert.ToInt32 throws on width text that is neither "其它" nor an integer, before
                // anything is stored.
                PrnRepCurrItemInfo.iSumWidth = ComboCDDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboCDDWidth.Text);
            }
            if (CurrRepType == 2)
            {
                // Table layout: name, port and width from the table combos.
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                currRepKeyName = ComboKTDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = comboKTDPrnPortType.SelectedIndex;
                PrnRepCurrItemInfo.iSumWidth = ComboKTDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboKTDWidth.Text);
            }
            if (CurrRepType == 3)
            {
                // Checkout layout: name, port and width from the checkout combos.
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                currRepKeyName = ComboJZDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = comboJZDPrnPortType.SelectedIndex;
                PrnRepCurrItemInfo.iSumWidth = ComboJZDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboJZDWidth.Text);
            }
            if (CurrRepType == 4)
            {
                // Label layout: name, port and width from the label combos.
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                currRepKeyName = ComboBQDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = comboBQDPrnPortType.SelectedIndex;
                PrnRepCurrItemInfo.iSumWidth = ComboBQDWidth.Text == "其它" ? 80 : Convert.ToInt32(ComboBQDWidth.Text);
            }

            PrnRepCurrItemInfo.iRepType = CurrRepType;
            // The item name comes from the selection, so any name change made on the edited object
            // is overwritten.
            PrnRepCurrItemInfo.sItemName = sRepCurrItemName;

            // Custom and header items print their user text, so that text also becomes the stored
            // value.
            if (sRepCurrItemName.Contains("自定义") || sRepCurrItemName.Contains("列表头"))
            {
                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
            }
            // The selected key is what both the delete and the insert below use.
            PrnRepCurrItemInfo.sMemo = sRepCurrItemMemo;

            // A negative RepExist result means the name is used by another report type, the same
            // check the checkbox handler makes.
            if (PrnModelBusiness.RepExist(currRepKeyName,CurrRepType) < 0)//添加了报表保存范围约束，暂不考虑保存后批量复制栏位到其它报表
            {
                if (CurrRepType == 1)
                {
                    CMessageBox.CMessageBox.Show("此厨打单格式名称已经被其它单据类型使用，请重命名格式");
                    // "NONE" makes the next tick refuse until a new name is chosen or typed.
                    ComboCDDRepName.Text = "NONE";
                }
                if (CurrRepType == 2)
                {
                    CMessageBox.CMessageBox.Show("此台单格式名称已经被其它单据类型使用，请重命名格式");
                    ComboKTDRepName.Text = "NONE";
                }
                if (CurrRepType == 3)
                {
                    CMessageBox.CMessageBox.Show("此结账单格式名称已经被其它单据类型使用，请重命名格式");
                    ComboJZDRepName.Text = "NONE";
                }
                if (CurrRepType == 4)
                {
                    CMessageBox.CMessageBox.Show("此标签单格式名称已经被其它单据类型使用，请重命名格式");
                    ComboBQDRepName.Text = "NONE";
                }

                // On a name clash nothing is inserted and the typed user text is dropped.
                this.PrnRepCurrItemInfo.sUserDefStr = "";

                return;
            }

            // The stored row for this key is removed just before the insert so the insert replaces
            // it instead of adding a second row.
            PrnModelBusiness.DeleteItemSetInfoNoSort(currRepKeyName, sRepCurrItemMemo);

            // The insert writes every field of the edited item, including the area and sort number
            // it was loaded with, so its position is kept.
            PrnModelBusiness.InsertPrintItemSetInfo(PrnRepCurrItemInfo);
            // Cleared so the next tick does not take this text as its custom value or label.
            PrnRepCurrItemInfo.sUserDefStr = "";

            // The selection is cleared, so another click is needed before saving or moving again.
            sRepCurrItemName = "";
            sRepCurrItemMemo = "";

            // Reload and redraw with the selection cleared, so every block now draws black.
            if (CurrRepType == 1)
            {
                PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, currRepKeyName);
                InitCDDCanvasview(this.PrnCDDAllItem, currRepKeyName);
                TxtRepCurrItem.Text = "厨打单-格式设置";
            }
            // Table layout refresh after the save.
            if (CurrRepType == 2)
            {
                PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, currRepKeyName);
                InitKTDCanvasview(this.PrnKTDAllItem, currRepKeyName);
                TxtRepCurrItem.Text = "台单-格式设置";
            }
            // Checkout layout refresh after the save.
            if (CurrRepType == 3)
            {
                PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, currRepKeyName);
                InitJZDCanvasview(this.PrnJZDAllItem, currRepKeyName);
                TxtRepCurrItem.Text = "结账单-格式设置";
            }
            // Label layout refresh after the save.
            if (CurrRepType == 4)
            {
                PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, currRepKeyName);
                InitBQDCanvasview(this.PrnBQDAllItem, currRepKeyName);
                TxtRepCurrItem.Text = "标签单-格式设置";
            }
        }

        /// <summary>
        /// 恢复默认设置
        /// </summary>
        private void BtnRepDefault_Click(object sender, RoutedEventArgs e)
        {
            // Disabled for the whole run so a second click cannot start another restore. It is
            // enabled again on No and at the end.
            this.BtnRepDefault.IsEnabled = false;

            // Taken from the name combo of the current type; stays "" for any other type.
            string keyName = "";

            if (CurrRepType == 1)
            {
                keyName = ComboCDDRepName.Text;
            }
            if (CurrRepType == 2)
            {
                keyName = ComboKTDRepName.Text;
            }
            if (CurrRepType == 3)
            {
                keyName = ComboJZDRepName.Text;
            }
            if (CurrRepType == 4)
            {
                keyName = ComboBQDRepName.Text;
            }

            // The layout name is shown in the confirmation text.
            string str = "您确认要恢复 " + keyName + " 格式吗？";
            // Yes and No buttons; any answer but Yes re-enables the button and stops.
            var result1 = CMessageBox.CMessageBox.Show(str, "恢复格式", CMessageBoxButton.YesNO);
            if (result1 != CMessageBoxResult.Yes) { this.BtnRepDefault.IsEnabled = true; return; }
            // The wait cursor is set only after the confirmation has been answered.
            this.Cursor = Cursors.Wait;

            try
            {
                // Any exception is shown in a message, and the refresh below still runs.
                if (ZMPrnSaleDLL.LoadSpecRep(AppDomain.CurrentDomain.BaseDirectory, keyName) == 0)
                {
                    // A return of 0 is reported as success, any other value as failure.
                    CMessageBox.CMessageBox.Show( keyName + " 格式恢复成功！");
                }
                else
                {
                    CMessageBox.CMessageBox.Show(keyName + " 格式恢复失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown after the layout name.
                CMessageBox.CMessageBox.Show(keyName + " 格式恢复失败：" + ex.Message);
            }


            // Called after every restore attempt, whether it succeeded or not.
            PrnModelBusiness.UpdatePrnItemSetByCurrStoreID();
            // Each branch reloads and redraws the current type from storage.
            if (CurrRepType == 1)
            {
                PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, keyName);
                InitCDDCanvasview(this.PrnCDDAllItem, keyName);
                TxtRepCurrItem.Text = "厨打单-格式设置";
            }
            if (CurrRepType == 2)
            {
                PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, keyName);
                InitKTDCanvasview(this.PrnKTDAllItem, keyName);
                TxtRepCurrItem.Text = "台单-格式设置";
            }
            if (CurrRepType == 3)
            {
                PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, keyName);
                InitJZDCanvasview(this.PrnJZDAllItem, keyName);
                TxtRepCurrItem.Text = "结账单-格式设置";
            }
            if (CurrRepType == 4)
            {
                PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, keyName);
                InitBQDCanvasview(this.PrnBQDAllItem,keyName);
                TxtRepCurrItem.Text = "标签单-格式设置";
            }

            sRepCurrItemName = "";
            // The selection is cleared, so Save and the move buttons need a new click.
            sRepCurrItemMemo = "";

            // The name lists are reloaded so the combos show the names now in storage.
            this.BQDRepNameList = PrnModelBusiness.GetBQDRepName();
            this.CDDRepNameList = PrnModelBusiness.GetCDDRepName();
            this.KTDRepNameList = PrnModelBusiness.GetKTDRepName();
            this.JZDRepNameList = PrnModelBusiness.GetJZDRepName();

            // The arrow cursor is queued on the dispatcher, so the wait cursor stays until this
            // handler has returned.
            this.Dispatcher.BeginInvoke(new Action(delegate ()
             {
                 this.Cursor = Cursors.Arrow;
             }));

            // Re-enabled before the queued cursor reset has run.
            this.BtnRepDefault.IsEnabled = true;
        }

        /// <summary>
        /// 当前行上移
        /// </summary>
        private void BtnRepUpOrder_Click(object sender, RoutedEventArgs e)
        {
            // Refused until a preview block has been clicked since the last tick, save or restore.
            if (sRepCurrItemMemo.Length < 2)
            {
                CMessageBox.CMessageBox.Show("您还未选择要上移的项目！");
                return;
            }

            string currRepKeyName = "";
            if (CurrRepType == 1)
            {
                // The layout name is read from the current type's combo and also written onto the
                // shared item.
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                currRepKeyName = ComboCDDRepName.Text;
            }
            if (CurrRepType == 2)
            {
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                currRepKeyName = ComboKTDRepName.Text;
            }
            if (CurrRepType == 3)
            {
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                currRepKeyName = ComboJZDRepName.Text;
            }
            if (CurrRepType == 4)
            {
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                currRepKeyName = ComboBQDRepName.Text;
            }
            // The area comes from the item loaded by the last preview click; iAreaSort must have a
            // value or .Value throws.
            PrnModelBusiness.PrnItemMoveUp(currRepKeyName, sRepCurrItemMemo, PrnRepCurrItemInfo.iAreaSort.Value);

            // Redraw from storage; the selected name is kept, so the moved item stays red.
            if (CurrRepType == 1)
            {
                PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, currRepKeyName);
                InitCDDCanvasview(this.PrnCDDAllItem, currRepKeyName);
            }
            if (CurrRepType == 2)
            {
                PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, currRepKeyName);
                InitKTDCanvasview(this.PrnKTDAllItem, currRepKeyName);
            }
            if (CurrRepType == 3)
            {
                PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, currRepKeyName);
                InitJZDCanvasview(this.PrnJZDAllItem, currRepKeyName);
            }
            if (CurrRepType == 4)
            {
                PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, currRepKeyName);
                InitBQDCanvasview(this.PrnBQDAllItem, currRepKeyName);
            }

            // Save is disabled, but the selected key is kept, so repeated clicks keep moving the
            // same item.
            this.BtnRepSave.IsEnabled = false;
        }

        /// <summary>
        /// 当前行下移
        /// </summary>
        private void BtnRepDownOrder_Click(object sender, RoutedEventArgs e)
        {
            // Refused until a preview block has been clicked since the last tick, save or restore.
            if (sRepCurrItemMemo.Length < 2)
            {
                CMessageBox.CMessageBox.Show("您还未选择要下移的项目！");
                return;
            }

            string currRepKeyName = "";
            if (CurrRepType == 1)
            {
                // The layout name is read from the current type's combo and also written onto the
                // shared item.
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                currRepKeyName = ComboCDDRepName.Text;
            }
            if (CurrRepType == 2)
            {
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                currRepKeyName = ComboKTDRepName.Text;
            }
            if (CurrRepType == 3)
            {
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                currRepKeyName = ComboJZDRepName.Text;
            }
            if (CurrRepType == 4)
            {
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                currRepKeyName = ComboBQDRepName.Text;
            }
            // The area comes from the item loaded by the last preview click; iAreaSort must have a
            // value or .Value throws.
            PrnModelBusiness.PrnItemMoveDown(currRepKeyName, sRepCurrItemMemo, PrnRepCurrItemInfo.iAreaSort.Value);

            // Redraw from storage; the selected name is kept, so the moved item stays red.
            if (CurrRepType == 1)
            {
                PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, currRepKeyName);
                InitCDDCanvasview(this.PrnCDDAllItem, currRepKeyName);
            }
            if (CurrRepType == 2)
            {
                PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, currRepKeyName);
                InitKTDCanvasview(this.PrnKTDAllItem, currRepKeyName);
            }
            if (CurrRepType == 3)
            {
                PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, currRepKeyName);
                InitJZDCanvasview(this.PrnJZDAllItem, currRepKeyName);
            }
            if (CurrRepType == 4)
            {
                PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, currRepKeyName);
                InitBQDCanvasview(this.PrnBQDAllItem, currRepKeyName);
            }

            // Save is disabled, but the selected key is kept, so repeated clicks keep moving the
            // same item.
            this.BtnRepSave.IsEnabled = false;
        }

        private void BtnRepPrnTest_Click(object sender, RoutedEventArgs e)
        {
        }

     

        /// <summary>
        /// Resizes only the preview column and canvas; no stored row changes until a field is
        /// ticked or saved. "其它" previews at 42 characters.
        /// </summary>
        private void ComboJZDWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            // A null selection, such as text typed into the box, leaves the size alone.
            if (ComboJZDWidth.SelectedValue != null)
            {
                currpagewidth = ComboJZDWidth.SelectedValue.ToString();

                if (currpagewidth == "其它")
                {
                    // 42 characters is only for the preview; a tick or a save stores 80 for "其它".
                    RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;

                    GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                    // The return skips the parse below, which would throw on this text.
                    return;
                }

                // Any other choice must be an integer or int.Parse throws.
                iPrintGridwidth = int.Parse(currpagewidth);
                // Column and canvas are given the same width.
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        /// <summary>
        /// Same as the checkout width combo, for the kitchen preview.
        /// </summary>
        private void ComboCDDWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboCDDWidth.SelectedValue != null)
            {
                currpagewidth = ComboCDDWidth.SelectedValue.ToString();

                if (currpagewidth == "其它")
                {
                    RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;

                    GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                    return;
                }

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }
        /// <summary>
        /// Same as the checkout width combo, but this width is not scaled by 46/80 as the label
        /// redraw and the label buttons do.
        /// </summary>
        private void ComboBQDWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboBQDWidth.SelectedValue != null)
            {
                currpagewidth = ComboBQDWidth.SelectedValue.ToString();

                if (currpagewidth == "其它")
                {
                    RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;

                    GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                    return;
                }

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        /// <summary>
        /// Same as the checkout width combo, for the table preview.
        /// </summary>
        private void ComboKTDWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboKTDWidth.SelectedValue != null)
            {
                currpagewidth = ComboKTDWidth.SelectedValue.ToString();

                if (currpagewidth == "其它")
                {
                    RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;

                    GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                    return;
                }

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        /// <summary>
        /// Picks up a typed width when the box loses focus. int.Parse throws on text that is not an
        /// integer, and empty text leaves the size as it was.
        /// </summary>
        private void ComboJZDWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            // Empty text leaves the size alone.
            if (ComboJZDWidth.Text != "")
            {
                currpagewidth = ComboJZDWidth.Text;

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        /// <summary>
        /// Same as the checkout width box, for the kitchen preview.
        /// </summary>
        private void ComboCDDWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboCDDWidth.Text != "")
            {
                currpagewidth = ComboCDDWidth.Text;

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }
        /// <summary>
        /// For labels the typed width is used unscaled.
        /// </summary>
        private void ComboBQDWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboBQDWidth.Text != "")
            {
                currpagewidth = ComboBQDWidth.Text;

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        /// <summary>
        /// Same as the checkout width box, for the table preview.
        /// </summary>
        private void ComboKTDWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            string currpagewidth = "";
            int iPrintGridwidth = 0;

            if (ComboKTDWidth.Text != "")
            {
                currpagewidth = ComboKTDWidth.Text;

                iPrintGridwidth = int.Parse(currpagewidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
            }
        }

        //厨打单
        private void comboCDDPrnPortType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check skips the event raised when the selection is cleared.
            if (this.comboCDDPrnPortType.SelectedValue != null)
            {
                // "驱动" gives 0, any other text 1.
                this.CurrPortType = this.comboCDDPrnPortType.Text == "驱动" ? 0 : 1;
            }
        }

        //台单
        private void comboKTDPrnPortType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same mapping for the table port combo.
            if (this.comboKTDPrnPortType.SelectedValue != null)
            {
                this.CurrPortType = this.comboKTDPrnPortType.Text == "驱动" ? 0 : 1;
            }
        }

        /// <summary>
        /// Same mapping for the checkout port combo.
        /// </summary>
        private void comboJZDPrnPortType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboJZDPrnPortType.SelectedValue != null)
            {
                this.CurrPortType = this.comboJZDPrnPortType.Text == "驱动" ? 0 : 1;
            }
        }

        //标签
        private void comboBQDPrnPortType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same mapping for the label port combo.
            if (this.comboBQDPrnPortType.SelectedValue != null)
            {
                this.CurrPortType = this.comboBQDPrnPortType.Text == "驱动" ? 0 : 1;
            }
        }

        private void comboprtport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        //结账单
        private void cbJZDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        //标签
        private void cbBQDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

       
        private void comboPrnType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 展开或伸缩标题区域
        /// </summary>
        private void PnlHeadArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Head list open, the other two closed, the same layout as on Loaded.
            this.SelectRepHeaderScroller.Height = 300;
            this.GridRepLeft.RowDefinitions[4].Height = new GridLength(300, GridUnitType.Pixel);

            this.SelectRepCenterScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[6].Height = new GridLength(0, GridUnitType.Pixel);

            this.SelectRepEndScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// 展开或伸缩中央区域
        /// </summary>
        private void PnlCenterArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the centre list is open.
            this.SelectRepHeaderScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[4].Height = new GridLength(0, GridUnitType.Pixel);

            this.SelectRepCenterScroller.Height = 300;
            this.GridRepLeft.RowDefinitions[6].Height = new GridLength(300, GridUnitType.Pixel);

            this.SelectRepEndScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// 展开或伸缩结束区域
        /// </summary>
        private void PnlEndArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the end list is open.
            this.SelectRepHeaderScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[4].Height = new GridLength(0, GridUnitType.Pixel);

            this.SelectRepCenterScroller.Height = 0;
            this.GridRepLeft.RowDefinitions[6].Height = new GridLength(0, GridUnitType.Pixel);

            this.SelectRepEndScroller.Height = 300;
            this.GridRepLeft.RowDefinitions[8].Height = new GridLength(300, GridUnitType.Pixel);
        }

        /// <summary>
        /// 导出打印格式
        /// </summary>
        private void BtnRepExport_Click(object sender, RoutedEventArgs e)
        {
            // Taken from the current type's name combo; stays "" for any other type.
            string currRepKeyName = "";

            if (CurrRepType == 1)
            {
                currRepKeyName = ComboCDDRepName.Text;
            }
            if (CurrRepType == 2)
            {
                currRepKeyName = ComboKTDRepName.Text;
            }
            if (CurrRepType == 3)
            {
                currRepKeyName = ComboJZDRepName.Text;
            }
            if (CurrRepType == 4)
            {
                currRepKeyName = ComboBQDRepName.Text;
            }

            // The button stays disabled while the dialog and the export run, and is enabled again
            // on every path.
            this.BtnRepExport.IsEnabled = false;
            string FilePath = "";
            // A Windows Forms save dialog, shown modally from this WPF control.
            var dd = new System.Windows.Forms.SaveFileDialog();
            // Only .txt files are listed in the dialog.
            dd.Filter = "Text (*.TXT)|*.txt";
            // Anything other than OK, such as Cancel, leaves without exporting.
            if (dd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.BtnRepExport.IsEnabled = true;
                return;
            }
            try
            {
                // The chosen path is passed on as the dialog returned it.
                FilePath = dd.FileName;
                this.Cursor = Cursors.Wait;
                // The export reads from the "Data" folder under the application base directory.
                if (ZMPrnSaleDLL.RepExport(AppDomain.CurrentDomain.BaseDirectory + "Data\\", currRepKeyName, FilePath) == 0)
                {
                    // A return of 0 counts as success.
                    CMessageBox.CMessageBox.Show("导出成功！");
                }
                else
                {
                    CMessageBox.CMessageBox.Show("导出失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown; the cursor and the button are restored below on
                // both paths.
                CMessageBox.CMessageBox.Show("导出失败：" + ex.Message);
            }


            this.Cursor = Cursors.Arrow;
            this.BtnRepExport.IsEnabled = true;

            // The name lists are reloaded after the export.
            this.BQDRepNameList = PrnModelBusiness.GetBQDRepName();
            this.CDDRepNameList = PrnModelBusiness.GetCDDRepName();
            this.KTDRepNameList = PrnModelBusiness.GetKTDRepName();
            this.JZDRepNameList = PrnModelBusiness.GetJZDRepName();
        }

        /// <summary>
        /// 导入打印格式
        /// </summary>
        private void BtnRepImport_Click(object sender, RoutedEventArgs e)
        {
            // Disabled while the dialog and the import run.
            this.BtnRepImport.IsEnabled = false;

            string FilePath = "";
            var dd = new System.Windows.Forms.OpenFileDialog();
            // Only .txt files are listed in the dialog.
            dd.Filter = "Text (*.TXT)|*.txt";
            // Anything but OK re-enables the button and stops.
            if (dd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.BtnRepImport.IsEnabled = true;
                return;
            }
            try
            {
                FilePath = dd.FileName;
                // Wait cursor while the import runs.
                this.Cursor = Cursors.Wait;
                // The import gets the application base directory itself, without the "Data" folder
                // that the export uses.
                if (ZMPrnSaleDLL.RepImport(AppDomain.CurrentDomain.BaseDirectory, FilePath) == 0)
                {
                    // A return of 0 counts as success.
                    CMessageBox.CMessageBox.Show("导入成功！");
                }
                else
                {
                    CMessageBox.CMessageBox.Show("导入失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown.
                CMessageBox.CMessageBox.Show("导入失败：" + ex.Message);
            }

            this.Cursor = Cursors.Arrow;
            // Re-enabled before the refresh below.
            this.BtnRepImport.IsEnabled = true;
            // Called after every import attempt, whether it succeeded or not.
            PrnModelBusiness.UpdatePrnItemSetByCurrStoreID();
            // The name lists are reloaded so imported names appear in the combos.
            this.BQDRepNameList = PrnModelBusiness.GetBQDRepName();
            this.CDDRepNameList = PrnModelBusiness.GetCDDRepName();
            this.KTDRepNameList = PrnModelBusiness.GetKTDRepName();
            this.JZDRepNameList = PrnModelBusiness.GetJZDRepName();
        }

        /// <summary>
        /// 删除当前格式方案
        /// </summary>
        private void BtnDelRep_Click(object sender, RoutedEventArgs e)
        {
            // Taken from the current type's name combo; stays "" for any other type.
            string currRepKeyName = "";

            if (CurrRepType == 1)
            {
                currRepKeyName = ComboCDDRepName.Text;
            }
            if (CurrRepType == 2)
            {
                currRepKeyName = ComboKTDRepName.Text;
            }
            if (CurrRepType == 3)
            {
                currRepKeyName = ComboJZDRepName.Text;
            }
            if (CurrRepType == 4)
            {
                currRepKeyName = ComboBQDRepName.Text;
            }

            string str = "您确认要删除 " + currRepKeyName + " 格式吗？";
            // Any answer but Yes stops with nothing deleted.
            if (CMessageBox.CMessageBox.Show(str, "删除格式", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes) { return; }
            // Deletes by name alone, without a type number; the preview is not redrawn here.
            PrnModelBusiness.DelPrnRepName(currRepKeyName);

            // The name lists are reloaded so the combos show the names storage now holds.
            this.BQDRepNameList = PrnModelBusiness.GetBQDRepName();
            this.CDDRepNameList = PrnModelBusiness.GetCDDRepName();
            this.KTDRepNameList = PrnModelBusiness.GetKTDRepName();
            this.JZDRepNameList = PrnModelBusiness.GetJZDRepName();
        }

        private void BtnBackSet_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shared Click for the top row of buttons, bubbled up from their StackPanel. The button is
        /// identified by its Name. BtnBackSet also bubbles here but matches no name.
        /// </summary>
        private void UserDefRepSet_Click(object sender, RoutedEventArgs e)
        {
            // Only Button sources are handled.
            Button selectedbtn = e.OriginalSource as Button;

            if (selectedbtn != null)
            {
                string sName = selectedbtn.Name;

                string currpagewidth = "";
                // 32 is only a starting value; TryParse writes 0 when the text is not an integer.
                int iPrintGridwidth = 32;

                // Only the four set buttons switch the type; any other button name leaves
                // CurrRepType as it was.
                if (sName == "BtnCDDSet")
                {
                    CurrRepType = 1;
                    // The kitchen holder is refilled from the typed or picked name.
                    PrnModelBusiness.LoadPrnCDDItem(this.PrnCDDAllItem, ComboCDDRepName.Text);

                    // With blank width text the type still switches and its items load, but the
                    // preview and the heading are left as they were.
                    if (!string.IsNullOrWhiteSpace(ComboCDDWidth.Text))
                    {
                        currpagewidth = ComboCDDWidth.Text;
                        // TryParse gives 0 for "其它"; the redraw then resizes from stored rows if
                        // there are any.
                        int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                        GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                        RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                        RepCanvasPreview.ClipToBounds = true;

                        InitCDDCanvasview(this.PrnCDDAllItem, ComboCDDRepName.Text);
                        // The heading is updated only when the width text is not blank.
                        TxtRepCurrItem.Text = "厨打单-格式设置";
                    }
                }
                if (sName == "BtnKTDSet")
                {
                    // Table type from here on; its holder is refilled from the table name combo.
                    CurrRepType = 2;
                    PrnModelBusiness.LoadPrnKTDItem(this.PrnKTDAllItem, ComboKTDRepName.Text);

                    if (!string.IsNullOrWhiteSpace(ComboKTDWidth.Text))
                    {
                        currpagewidth = ComboKTDWidth.Text;
                        int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                        GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                        RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                        RepCanvasPreview.ClipToBounds = true;

                        InitKTDCanvasview(this.PrnKTDAllItem, ComboKTDRepName.Text);
                        TxtRepCurrItem.Text = "台单-格式设置";
                    }
                }
                if (sName == "BtnJZDSet")
                {
                    // Checkout type from here on; its holder is refilled from the checkout name
                    // combo.
                    CurrRepType = 3;
                    PrnModelBusiness.LoadPrnJZDItem(this.PrnJZDAllItem, ComboJZDRepName.Text);

                    if (!string.IsNullOrWhiteSpace(ComboJZDWidth.Text))
                    {
                        currpagewidth = ComboJZDWidth.Text;
                        int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                        GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                        RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                        RepCanvasPreview.ClipToBounds = true;

                        InitJZDCanvasview(this.PrnJZDAllItem, ComboJZDRepName.Text);
                        TxtRepCurrItem.Text = "结账单-格式设置";
                    }
                }
                if (sName == "BtnBQDSet")
                {
                    // Label type from here on; its holder is refilled from the label name combo.
                    CurrRepType = 4;
                    PrnModelBusiness.LoadPrnBQDItem(this.PrnBQDAllItem, ComboBQDRepName.Text);

                    if (!string.IsNullOrWhiteSpace(ComboBQDWidth.Text))
                    {
                        // Label widths are scaled by 46/80: 80 gives 46 and 40 gives 23.
                        // Convert.ToInt32 throws on text that is not a number.
                        currpagewidth = (Convert.ToInt32(ComboBQDWidth.Text)*46/80).ToString();
                        // The scaled width is always a whole number, so TryParse succeeds.
                        int.TryParse(currpagewidth, out iPrintGridwidth);//设置报表纸宽度
                        GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0), GridUnitType.Pixel);

                        // With stored rows the label redraw resizes again from RepWidth.
                        RepCanvasPreview.Width = PrnModelBusiness.GetWidthPixesByFont(iPrintGridwidth, 9, 0);
                        RepCanvasPreview.ClipToBounds = true;

                        InitBQDCanvasview(this.PrnBQDAllItem, ComboBQDRepName.Text);
                        TxtRepCurrItem.Text = "标签单-格式设置";
                    }
                }
            }
        }
        #endregion
    }
}
