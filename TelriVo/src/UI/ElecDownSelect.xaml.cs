/*
 * Code-behind for the electronic scale download settings dialog. It is built around a device list
 * that goes to its view model along with Close and OkClose. The select-all click toggles the view
 * model's selectALL flag and sets IsSelected on every item of ElecDevList to the new value.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Models.DeviceModels;
using System.Collections.ObjectModel;
using TelriVo.UI;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// 电子秤下发设定窗口
    /// </summary>
    public partial class ElecDownSelect : BaseWindow
    {
        /// <summary>
        /// Kept as a field so the select-all handler can reach the flag and the device list after
        /// construction.
        /// </summary>
        ElecDownSelectViewModel ElecDownVM;

        public ElecDownSelect(ObservableCollection<ElecDevItem> Eleclist)
        {
            InitializeComponent();

            // Close ends the dialog without a result, and OkClose ends it with DialogResult true.
            this.ElecDownVM = new ElecDownSelectViewModel(Eleclist, this.Close, this.OkClose);
            this.DataContext = ElecDownVM;

            this.Loaded += ElecDownSelect_Loaded;
        }

        void ElecDownSelect_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Program.sysElecParam.DigitalScaleName=="大华电子秤TM系列")
            {
            }
            else if (Program.sysElecParam.DigitalScaleName=="迪宝")
            {
            }

        }

        /// <summary>
        /// Ok后的操作
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }


        public void DataGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// Toggles from the stored flag rather than from a check box state. Example: with three
        /// devices and selectALL false, one click sets the flag true and marks all three selected;
        /// the next click clears the flag and all three.
        /// </summary>
        private void ElecChkAll_click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.ElecDownVM.selectALL)
            {
                this.ElecDownVM.selectALL = true;
                foreach (var item in this.ElecDownVM.ElecDevList)
                {
                    item.IsSelected = true;
                }
            }
            else
            {
                this.ElecDownVM.selectALL = false;
                foreach (var item in this.ElecDownVM.ElecDevList)
                {
                    item.IsSelected = false;
                }
            }
        }
        
    }
}
