using System.Windows.Input;
using Models.DBModels;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 付款方式选择：列出本店启用的付款方式，所在窗口把按键转给它（上下键换选）
    /// </summary>
    public partial class SelectPaywayControl : BaseUserControl
    {
        public SelectPaywayControl()
        {
            InitializeComponent();
            listPayway.ItemsSource = payBusiness.GetPayWayList<PaywayinfoModel>();
            listPayway.SelectedIndex = 0;
        }

        /// <summary>
        /// 选中的付款方式，没有时为 null
        /// </summary>
        public PaywayinfoModel GetSelectPayWay()
        {
            return listPayway.SelectedItem as PaywayinfoModel;
        }

        public void BaseUserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }
            if (e.Key == Key.Down && listPayway.SelectedIndex < listPayway.Items.Count - 1)
            {
                listPayway.SelectedIndex++;
                e.Handled = true;
            }
            else if (e.Key == Key.Up && listPayway.SelectedIndex > 0)
            {
                listPayway.SelectedIndex--;
                e.Handled = true;
            }
        }
    }
}
