/*
 * Dialog listing candidate members for a code. The view model receives the list and code plus two
 * callbacks: one closes the window, and one closes it with DialogResult true. On load the first
 * row is selected, Enter confirms, and rows whose cardstatus is not 1 are painted red.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using SeviceLayer;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TelriVo.UI
{
    /// <summary>
    /// Interaction logic for memberSelect.xaml
    /// </summary>
    public partial class MemberSelect : BaseWindow
    {
        MemberSelectViewModel vm;
        public MemberSelect(List<MemberInfoModel> list, string code)
        {
            InitializeComponent();
            vm = new MemberSelectViewModel(() =>
            {
                this.Close();
            }, () =>
            {
                OKClose();
            }, list, code);
            this.DataContext = vm;
            this.Loaded += MemberSelect_Loaded;
        }

        private void MemberSelect_Loaded(object sender, RoutedEventArgs e)
        {
            if (dataGridCardNum.Items.Count > 0)
            {
                dataGridCardNum.SelectedIndex = 0;
                // Setting SelectedIndex does not move keyboard focus, so FocusFirstRow is called
                // next so that keys pressed right away go to the grid.
                DataGridHelper.FocusFirstRow(dataGridCardNum);

            }
        }

        private void OKClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void dataGridCardNum_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled in the preview stage so the DataGrid's own Enter handling, which moves to
            // the next row, does not also run.
            if (e.Key == Key.Return)
            {
                vm.okCommand(null);
                e.Handled = true;
            }
        }

        private void dataGridCardNum_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var rr = e.Row;
            MemberInfoModel mm = e.Row.Item as MemberInfoModel;
            // Items that are not MemberInfoModel keep their default background.
            if (mm != null)
            {
                if (mm.cardstatus != 1)
                {
                    rr.Background = Brushes.Red;
                }
            }
        }
    }
}
