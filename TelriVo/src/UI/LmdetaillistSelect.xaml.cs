/*
 * Code-behind for a paged product selection list. LmdetaillistSelectViewModel holds the products,
 * the paging state (indexnum and RowCount) and the confirm command. This window turns arrow keys
 * at page edges into page changes and Return into confirmation.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using ComBusinessLayer;
using ElecGetWeight;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// LmdetaillistSelect.xaml 的交互逻辑
    /// </summary>
    public partial class LmdetaillistSelect : BaseWindow
    {
        private LmdetaillistSelectViewModel lsvm;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="prolist"></param>
        /// <param name="code"></param>
        public LmdetaillistSelect(ObservableCollection<t_bi_product_Model> prolist,string code)
        {
            this.InitializeComponent();
            this.lsvm = new LmdetaillistSelectViewModel(prolist,  new Action(this.Close), new Action(this.OkClose), code);
            this.DataContext = this.lsvm;
            this.Loaded += new RoutedEventHandler(this.LmdetaillistSelect_Loaded);
        }

        /// <summary>
        /// The list opens with the first row selected and focused, so the keyboard works at once.
        /// </summary>
        private void LmdetaillistSelect_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataGrid.SelectedIndex = 0;
            DataGridHelper.FocusFirstRow(this.DataGrid);
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        public void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down on the last row asks for the next page. The first row is focused only when
            // DownPage reports success, so on the final page the key keeps its default behaviour.
            if (e.Key == Key.Down && this.DataGrid.SelectedIndex == this.lsvm.RowCount - 1 && this.lsvm.DownPage())
            {
                // UpdateLayout builds the row containers for the new page; without it,
                // ContainerFromIndex can return null and no row is focused.
                this.DataGrid.UpdateLayout();
                FrameworkElement frameworkElement = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                if (frameworkElement != null)
                {
                    frameworkElement.Focusable = true;
                    frameworkElement.Focus();
                }
                this.DataGrid.SelectedIndex = 0;
            }
            // Up on the first row mirrors this, going to the previous page and selecting its last
            // row.
            if (e.Key == Key.Up && this.DataGrid.SelectedIndex == 0 && this.lsvm.UpPage())
            {
                this.DataGrid.UpdateLayout();
                FrameworkElement frameworkElement2 = this.DataGrid.ItemContainerGenerator.ContainerFromIndex(this.lsvm.RowCount - 1) as FrameworkElement;
                if (frameworkElement2 != null)
                {
                    frameworkElement2.Focusable = true;
                    frameworkElement2.Focus();
                }
                this.DataGrid.SelectedIndex = this.lsvm.RowCount - 1;
            }

            if (e.Key == Key.Return|| e.Key == Key.Return)
            {
                // Marking the key handled stops the DataGrid from also moving to the next row
                // after OKcommand confirms.
                this.lsvm.OKcommand(null);
                e.Handled = true;
            }

        }

        /// <summary>
        /// Headers count across pages as index + (indexnum - 1) * RowCount + 1; for example, row
        /// index 2 on page 3 with RowCount 10 shows 23.
        /// </summary>
        private void DetailDataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //在这里 为 DataGridRow的Header 绑定数据
            if (this.lsvm.indexnum == 1)
            {
                e.Row.Header = (e.Row.GetIndex() + 1);
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (this.lsvm.indexnum - 1) * this.lsvm.RowCount) +1;
            }
        }
    }
}
