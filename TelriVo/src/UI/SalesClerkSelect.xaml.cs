/*
 * Dialog that lets the user pick a sales clerk from the view model's SalesClerklist, laid out as a
 * page of buttons. Each page has Count (8) slots: the first page shows 7 clerks and a next-page
 * button, and later pages show 6 clerks plus previous and next buttons. The paging buttons rebuild
 * the panel through InitSalesClerk. A clerk button passes its bound model to the view model's
 * SalesClerkbtcommand. The view model can end the dialog through Close or OkClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using TelriVo.ViewModels;
using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// SalesClerkSelect.xaml 的交互逻辑
    /// </summary>
    public partial class SalesClerkSelect : BaseWindow
    {
        /// <summary>
        /// Button slots per page, clerk and paging buttons together; set to 8 on load and used by
        /// every paging calculation.
        /// </summary>
        public int Count { get; set; }
        public int TotalPage { get; set; }
        public int CurrentPage { get; set; }

        /// <summary>
        /// Buttons built for the current page; cleared and rebuilt on each InitSalesClerk call.
        /// </summary>
        public List<Button> UClist = new List<Button>();

        SalesClerkSelectViewModel svm;
        public SalesClerkSelect(string toptext)
        {
            InitializeComponent();
            svm = new SalesClerkSelectViewModel(toptext, new Action(Close), new Action(OkClose), new Action(InitSCPagCtl));
            this.DataContext = svm;
            this.Loaded += SalesClerkSelect_Loaded;
        }

        private void SalesClerkSelect_Loaded(object sender, RoutedEventArgs e)
        {
            ttext.Focus();

            // Count and the first page are set here, not in the constructor, so the panel's
            // ActualWidth has a laid-out value when buttons are sized.
            Count = 8;
            CurrentPage = 1;
            InitSalesClerk(CurrentPage);
        }

        public void InitSCPagCtl()
        {
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Rebuilds the panel for one page: computes TotalPage, sizes four columns from the panel
        /// width, adds that page's clerk buttons, then the previous and next buttons when they
        /// apply.
        /// </summary>
        public void InitSalesClerk(int currentPage)
        {
            pl.Children.Clear();
            UClist.Clear();

            // With no clerks the panel stays empty and TotalPage keeps its previous value.
            if (svm.SalesClerklist.Count()==0)
            {
                return;
            }
         

            // Fewer than Count - 1 (7) clerks fit on one page.
            if (svm.SalesClerklist.Count < Count - 1)
            {
                TotalPage = 1;
            }
            else
            {
                // Page 1 holds Count - 1 clerks and each later page Count - 2, so TotalPage =
                // ceil((n - 7) / 6) + 1; for n = 20 that is ceil(13 / 6) + 1 = 4, and for n = 7 it
                // is ceil(0) + 1 = 1.
                double f = svm.SalesClerklist.Count - Count + 1;
                //总页数：ceiling（数据总数÷每页显示条数）

                TotalPage = (int)Math.Ceiling(f / (Count - 2)) + 1;
            }

            double pw = pl.ActualWidth;
            int cnt = 4;//1行4列


            double iWidth = pw / cnt;

            // Four equal columns; the panel item is 2 less than a column and each button 4 less,
            // so a 400-wide panel gives 98-wide items and 96-wide buttons.
            pl.ItemWidth = (pw / cnt) - 2;
            pl.ItemHeight = 54;

            int UCCount = 0;

            if (currentPage == 1)
            {
                UCCount = Count - 1;
            }
            else
            {
                UCCount = Count - 2;
            }



            int iBegin = 0;

            if (currentPage == 1)
            {
                iBegin = 0;
            }
            else
            {
                // Skips the 7 clerks on page 1 and 6 on each page in between: page 2 starts at 7
                // and page 3 at 13.
                iBegin = (currentPage - 1) * UCCount + 1;
            }
            // Stops at the end of the list, so the last page may hold fewer clerk buttons.
            for (int i = iBegin; (i < (iBegin + UCCount) && i < svm.SalesClerklist.Count); i++)
            {
                Button bt = new Button();
                sys_user_Model sys_user = svm.SalesClerklist[i];
                // The clerk model is stored as the button's DataContext; SalesClerk_Click reads it
                // back from there.
                bt.DataContext = svm.SalesClerklist[i];
                bt.Style = (Style)this.FindResource("SalesClerkbtStyle");
                bt.Width = iWidth - 4;
                bt.Height = 52;
                bt.Click += SalesClerk_Click;
                UClist.Add(bt);
            }

            // Previous and next buttons are added after the clerks, so they fill the last slots of
            // the page.
            if (CurrentPage > 1)
            {
                Button bt = new Button();
                bt.Content = "上一页";
                bt.Style = (Style)this.FindResource("DiscountsbtStyle");
                bt.Width = iWidth - 4;
                bt.Height = 52;
                bt.Click += PageUp_Click;
                UClist.Add(bt);
            }

            if (CurrentPage < TotalPage)
            {
                Button bt = new Button();
                bt.Content = "下一页";
                bt.Style = (Style)this.FindResource("DiscountsbtStyle");
                bt.Width = iWidth - 4;
                bt.Height = 52;
                bt.Click += PageDown_Click;
                UClist.Add(bt);
            }

            pl.Children.Clear();
            foreach (var item in UClist)
            {
                pl.Children.Add(item);
            }
        }

        private void PageDown_Click(object sender, RoutedEventArgs e)
        {
            // Moves forward only while within TotalPage; past it, the page number is put back to
            // TotalPage and the panel is left as is.
            CurrentPage = CurrentPage + 1;
            if (CurrentPage <= TotalPage)
            {
                InitSalesClerk(CurrentPage);
            }
            else
            {
                CurrentPage = TotalPage;
            }
        }

        private void PageUp_Click(object sender, RoutedEventArgs e)
        {
            // Moves back only down to page 1; below it, the page number is reset to 1.
            CurrentPage = CurrentPage - 1;
            if (CurrentPage >= 1)
            {
                InitSalesClerk(CurrentPage);
            }
            else
            {
                CurrentPage = 1;
            }
        }

        private void SalesClerk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            Button btn = (Button)sender;

            if (btn != null)
            {
                // Buttons without a clerk model, such as the paging buttons, are never wired to
                // this handler.
                sys_user_Model s = (sys_user_Model)btn.DataContext;
                if (s != null)
                {
                    svm.SalesClerkbtcommand(s);
                }
            }
        }
    }
}
