/*
 * Code-behind for the online payment QR code dialog. One constructor takes a sale with its detail
 * and payway lists; the other takes only an amount and a bill number. Both give the view model the
 * same three callbacks. The view model can call GetEWMSource, which loads QRCode.png from the
 * current working directory into the EWM image control.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.keyboard;
using TelriVo.ViewModels;
using Models.DBModels;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TelriVo.UI
{
    /// <summary>
    /// 线上支付二维码页面
    /// </summary>
    public partial class EWMOnlinePay : BaseWindow
    {
        public EWMOnlinePay(t_sale_master_Model Master, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> SalePaywaylist, string TopText)
        {
            InitializeComponent();
            // The sale-based form passes 0 and an empty bill number for the amount and bill number
            // arguments.
            EWMOnlinePayVeiwModel vm = new EWMOnlinePayVeiwModel(Master, detailList, SalePaywaylist, TopText, this.Close, OkClose, GetEWMSource,0,"");
            this.DataContext = vm;
        }

        public EWMOnlinePay(string TopText,decimal payamt,string billno)
        {
            InitializeComponent();
            // Master and both lists are null here, so the amount and bill number carry the
            // payment.
            EWMOnlinePayVeiwModel vm = new EWMOnlinePayVeiwModel(null,null,null, TopText, this.Close, OkClose, GetEWMSource,payamt,billno);
            this.DataContext = vm;
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void GetEWMSource()
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            // Reading all bytes first lets the file be closed before decoding, so QRCode.png is
            // not held open by the image.
            byte[] imageBytes = System.IO.File.ReadAllBytes(Directory.GetCurrentDirectory() + "/QRCode.png");
            bi.StreamSource = new MemoryStream(imageBytes);
            bi.EndInit();
            // OnLoad decodes the stream during EndInit, and Freeze makes the bitmap read-only so
            // it can be used from other threads.
            bi.Freeze();
            EWM.Source = bi;

        }
    }
}
