using Models.DBModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelriVo.UI;
using TelriVo.ViewModels;

namespace TelriVo.CommControls.SaleDetailLisbox
{
    /// <summary>
    /// 购物车明细列表（收银主界面、副屏）：每行一个 SaleDetailTemplate
    /// </summary>
    public partial class SaleDetailLisboxctl : UserControl
    {
        public static readonly DependencyProperty detailListProperty =
            DependencyProperty.Register("detailList", typeof(ObservableCollection<t_sale_detail_Model>), typeof(SaleDetailLisboxctl));

        /// <summary>
        /// 显示的明细，未设置时为收银主单的明细
        /// </summary>
        public ObservableCollection<t_sale_detail_Model> detailList
        {
            get { return (ObservableCollection<t_sale_detail_Model>)GetValue(detailListProperty) ?? Program.zmmainVeiwModel.detailList; }
            set { SetValue(detailListProperty, value); }
        }

        public SaleDetailLisboxctl()
        {
            InitializeComponent();
        }

        public void detaillistbox_Loaded(object sender, RoutedEventArgs e)
        {
            if (Program.zmmainVeiwModel != null)
            {
                RefreshSCartSvSPanel(false);
            }
        }

        /// <summary>
        /// 按明细重建列表
        /// </summary>
        /// <param name="keepOffset">是否保持滚动位置</param>
        public void RefreshSCartSvSPanel(bool keepOffset)
        {
            double offset = SCartScrollViewer.VerticalOffset;
            SCartSvSPanel.Children.Clear();
            foreach (t_sale_detail_Model detail in detailList)
            {
                AddSCartSvSPanelChild(detail);
            }
            if (keepOffset)
            {
                SCartScrollViewer.ScrollToVerticalOffset(offset);
            }
        }

        public void AddSCartSvSPanelChild(t_sale_detail_Model detail)
        {
            ContentControl line = new ContentControl();
            line.Content = detail;
            line.ContentTemplate = (DataTemplate)FindResource("SaleDetailTemplate");
            line.MouseLeftButtonUp += Line_MouseLeftButtonUp;
            SCartSvSPanel.Children.Add(line);
        }

        public void RemoveSCartSvSPanelChild(int index)
        {
            if (index >= 0 && index < SCartSvSPanel.Children.Count)
            {
                SCartSvSPanel.Children.RemoveAt(index);
            }
        }

        private void Line_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Program.zmmainVeiwModel.SelectCurrentDetail((t_sale_detail_Model)((ContentControl)sender).Content);
        }

        /// <summary>
        /// 滚动到最后一行
        /// </summary>
        public void btnLastPage()
        {
            SCartScrollViewer.ScrollToEnd();
        }

        public void UpPage()
        {
            SCartScrollViewer.PageUp();
        }

        public void DownPage()
        {
            SCartScrollViewer.PageDown();
        }

        /// <summary>
        /// 滚动到指定明细
        /// </summary>
        public void SLScrollToVerticalOffset(t_sale_detail_Model detail)
        {
            ContentControl line = SCartSvSPanel.Children.OfType<ContentControl>().FirstOrDefault(c => c.Content == detail);
            if (line != null)
            {
                line.BringIntoView();
            }
        }

        /// <summary>
        /// 当前明细赠送（价格为 0）
        /// </summary>
        public void Give()
        {
            t_sale_detail_Model detail = Program.zmmainVeiwModel.CurrentDetail;
            detail.presentflag = 1;
            detail.rrprice = 0;
            Program.zmmainVeiwModel.detailBusiness.DetailCalc(detail);
            Program.zmmainVeiwModel.CalulateMasterTotal();
        }

        /// <summary>
        /// 明细调价：成交价与折扣
        /// </summary>
        public void Discountsdetail(int saleno, decimal rrprice, decimal discount)
        {
            t_sale_detail_Model detail = detailList.FirstOrDefault(d => d.saleno == saleno);
            if (detail == null)
            {
                return;
            }
            detail.discount = discount;
            detail.rrprice = rrprice;
            Program.zmmainVeiwModel.detailBusiness.DetailCalc(detail);
        }

        /// <summary>
        /// 修改明细数量
        /// </summary>
        public void ChangeCountcommand(t_sale_detail_Model detail)
        {
            if (detail == null)
            {
                return;
            }
            ChangeCount changeCount = new ChangeCount(detail.productname, detail.qty);
            if (changeCount.ShowDialog() != true || Program.zmmainVeiwModel.CheckChangeCount(detail) < 0)
            {
                return;
            }
            detail.qty = decimal.Parse(((ChangeCountViewModel)changeCount.DataContext).sl);
            Program.zmmainVeiwModel.detailBusiness.DetailCalc(detail);
            Program.zmmainVeiwModel.CalulateMasterTotal();
            Program.zmmainVeiwModel.ChangeNumsBySpecPrice3(detail);
            Program.zmmainVeiwModel.DisplaySaleDetail(detail);
        }
    }
}
