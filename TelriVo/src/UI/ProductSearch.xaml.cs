/*
 * Product search control. Init creates the view model, focuses the input box, and sizes the grid
 * and page size from the control's height, so it needs a measured ActualHeight. Row headers are
 * numbered across pages, and a button switches between a short and a tall tab area.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ProductSearch.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSearch:BaseUserControl
    {
        public ProductSearchViewModel mv = null;

        public ProductSearch()
        {
            InitializeComponent();
            System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);

        }
        public void Init()
        {
            if (this.mv != null)
            {
                this.mv = null;
            }
            this.mv = new ProductSearchViewModel(DataGridFocusFirstRow);
            Program.KeyBoardTagTax = txtInput;
            this.DataContext = mv;
            this.Dispatcher.BeginInvoke(new Action(()=> { this.txtInput.Focus(); }));
            dataGridProduct.Height = this.ActualHeight- 325;
            // Rows are taken as 40 units high after 30 for the header: an ActualHeight of 725
            // gives a grid of 400 and floor(370 / 40) = 9 rows; a result of zero or less falls
            // back to 3.
            this.mv.pageSize = Convert.ToInt32(Math.Floor((dataGridProduct.Height - 30) / 40));
            this.mv.pageSize = (this.mv.pageSize <= 0) ? 3 : this.mv.pageSize; 
        }
        private void DataGridFocusFirstRow()
        {
            if (dataGridProduct.Items.Count > 0)
            {   dataGridProduct.SelectedIndex = 0;
                DataGridHelper.FocusFirstRow(dataGridProduct);
       
            }
        }
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { this.txtInput.Focus(); }));
        }
        private void dataGridProduct_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            // Headers continue from earlier pages: on page 3 with pageSize 9, the first row shows
            // 0 + 2 * 9 + 1 = 19.
            int currentpage = int.Parse(mv.currentPage);
            if (currentpage == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
                e.Row.Header = e.Row.GetIndex() + (currentpage - 1) * this.mv.pageSize + 1;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Tag "E" marks the collapsed state; expanding grows the tab area by 300 and shrinks
            // the grid by 250, and collapsing undoes both.
            if ("E".Equals(this.btnExpand.Tag))
            {
                btnExpand.Tag = "C";
                dataGridProduct.Height = this.ActualHeight - 575;
                tabControl.Height = 500;
                btnExpand.Content = "收缩";
            }
            else {
                btnExpand.Tag = "E";
                dataGridProduct.Height = this.ActualHeight - 325;
                tabControl.Height = 200;
                btnExpand.Content = "展开";
            }
        }

    }
}
