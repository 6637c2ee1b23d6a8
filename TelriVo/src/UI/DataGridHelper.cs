using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// DataGrid 单元格、行的查找与焦点
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// 取单元格（行未生成时先滚动到该行）
        /// </summary>
        public static DataGridCell GetCell(DataGrid grid, int row, int column)
        {
            DataGridRow rowContainer = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(row);
            if (rowContainer == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[row]);
                rowContainer = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(row);
            }
            if (rowContainer == null)
            {
                return null;
            }
            DataGridCellsPresenter presenter = BaseHelper.GetVisualChild<DataGridCellsPresenter>(rowContainer);
            if (presenter == null)
            {
                rowContainer.ApplyTemplate();
                presenter = BaseHelper.GetVisualChild<DataGridCellsPresenter>(rowContainer);
            }
            if (presenter == null)
            {
                return null;
            }
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            if (cell == null)
            {
                grid.ScrollIntoView(rowContainer, grid.Columns[column]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return cell;
        }

        /// <summary>
        /// 按名称查找可视子元素
        /// </summary>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            return parent == null ? null : parent.GetChildByName<T>(name);
        }

        /// <summary>
        /// 选中第一行并把焦点放到第一个单元格
        /// </summary>
        public static void FocusFirstRow(DataGrid grid)
        {
            if (grid.Items.Count == 0)
            {
                return;
            }
            grid.SelectedIndex = 0;
            grid.ScrollIntoView(grid.Items[0]);
            DataGridCell cell = GetCell(grid, 0, 0);
            if (cell != null)
            {
                cell.Focus();
            }
            else
            {
                grid.Focus();
            }
        }

        /// <summary>
        /// 表格可见区域能显示的行数
        /// </summary>
        public static int GetActualRowCount(DataGrid grid)
        {
            double rowHeight = double.IsNaN(grid.RowHeight) || grid.RowHeight <= 0 ? 30 : grid.RowHeight;
            double headerHeight = double.IsNaN(grid.ColumnHeaderHeight) ? 30 : grid.ColumnHeaderHeight;
            return (int)((grid.ActualHeight - headerHeight) / rowHeight);
        }
    }
}
