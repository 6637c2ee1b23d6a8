/*
 * Builds the member search panel. Each Init call replaces the view model, makes it the data
 * context and registers txtInput as Program.KeyBoardTagTax. It then returns to the first tab and
 * rebuilds the extra member fields. Those fields come from settings rows queried at runtime. Each
 * becomes a text box or date picker bound two-way to a Member property of the view model, so mv
 * must be assigned before initMemberMoreControl runs. DataGridBirth_LoadingRow numbers grid rows
 * across pages using the view model's birthCurrentPage.
 */
using AForge.Video.DirectShow;
using TelriVo.CommControls;
using TelriVo.CommControls.TagTextBox;
using TelriVo.ViewModels;
using BYSoftFace;
using ComBusinessLayer.BaseBusiness;
using BaseBusiness = ComBusinessLayer.BaseBusiness;
using ElecGetWeight;
using Models;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xaml;

namespace TelriVo.UI
{
    /// <summary>
    /// Interaction logic for MemberSearch.xaml
    /// </summary>
    public partial class MemberSearch : BaseUserControl
    {
        /// <summary>
        /// Replaced on every Init call, so code still holding an earlier instance keeps a view
        /// model that is no longer this control's DataContext.
        /// </summary>
        public MemberSearchViewModel mv;
        public MemberSearch()
        {
            // In the designer the constructor stops before InitializeComponent, so no named
            // controls and no view model exist there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            InitializeComponent();
            Init();
        }

        public void Init()
        {
            if (mv != null)
            {
                mv = null;
            }
            mv = new MemberSearchViewModel();
            Program.KeyBoardTagTax = txtInput;
            // The bindings added later in initMemberMoreControl have no explicit Source, so they
            // resolve against this DataContext.
            this.DataContext = mv;
            // Focus is queued on the dispatcher rather than set directly, so it runs after the
            // work currently in progress, such as loading, completes.
            this.Dispatcher.BeginInvoke(new Action(() => { txtInput.Focus(); }));
            tabControl.SelectedIndex = 0;
            initMemberMoreControl();
        }


        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { txtInput.Focus(); }));
        }

        public void txtInputFocus()
        {
            txtInput.Focus();
        }
        /// <summary>
        /// 分页增加自序号
        /// </summary>
        public void DataGridBirth_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbering assumes nine rows per page: on page 3 the first row (index 0) gets 0 + 2 ×
            // 9 + 1 = 19, and page 1 gives index + 1, the same as the formula yields there.
            if (mv.birthCurrentPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + ((mv.birthCurrentPage - 1) * 9) + 1;
            }
        }

        public void initMemberMoreControl()
        {
            // Clearing first lets repeated Init calls rebuild the fields without duplicating them.
            memberMorePanel.Children.Clear();
            List<t_vip_info_more_set_Model> listSet = BaseBusiness.DBBusiness.memberBusiness.QueryVipMoreSet();
            // With no settings rows the method returns before TabMoreVisibility is set, so that
            // tab keeps whatever visibility the new view model starts with.
            if (listSet == null || listSet.Count() <= 0)
            {
                return;
            }

            mv.TabMoreVisibility = Visibility.Visible;
            // i counts every settings row, including rows of other column types, so the margin
            // alternates by list position: even positions get a 30-unit left margin, odd ones
            // none.
            int i = 0;
            foreach (var item in listSet)
            {
                i++;
                if (item.columntype == 1)
                {
                    TagTextBox tagTextBox = new TagTextBox();
                    tagTextBox.Width = 420;
                    tagTextBox.Height = 46;
                    if (i % 2 == 0)
                    {
                        tagTextBox.Margin = new Thickness(30, 11, 0, 0);
                    }
                    else
                    {
                        tagTextBox.Margin = new Thickness(0, 11, 0, 0);
                    }
                    tagTextBox.TagText = item.title;
                    tagTextBox.ClearButtonVisibility = Visibility.Collapsed;
                    // extracolumn names a property of the view model's Member; TwoWay with
                    // PropertyChanged writes each keystroke back to that property.
                    String strBindPath = "Member." + item.extracolumn.Trim();
                    tagTextBox.SetBinding(TagTextBox.BindTextProperty, new Binding()
                    {
                        Path = new PropertyPath(strBindPath),
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                    memberMorePanel.Children.Add(tagTextBox);
                }
                else if (item.columntype == 2)
                {
                    DatePicker datePicker = new DatePicker();
                    datePicker.Width = 420;
                    datePicker.Height = 46;
                    if (i % 2 == 0)
                    {
                        datePicker.Margin = new Thickness(30, 11, 0, 0);
                    }
                    else
                    {
                        datePicker.Margin = new Thickness(0, 11, 0, 0);
                    }
                    // The title is stored in Tag rather than in a caption, and FindResource throws
                    // if DatePickerShortdatestyle is not found in scope.
                    datePicker.Tag = item.title;
                    datePicker.SelectedDateFormat = DatePickerFormat.Short;
                    datePicker.Style = this.FindResource("DatePickerShortdatestyle") as Style;
                    String strBindPath = "Member." + item.extracolumn.Trim();
                    datePicker.SetBinding(DatePicker.SelectedDateProperty, new Binding()
                    {
                        Path = new PropertyPath(strBindPath),
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    });
                    memberMorePanel.Children.Add(datePicker);
                }
            }
        }
    }
}
