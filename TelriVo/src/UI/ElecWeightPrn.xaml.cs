/*
 * Code-behind for the scale weighing window, which uses the shared Program.zmmainVeiwModel as its
 * data context. On load it shows the OEM logo when an OEM id is set and the logo file exists. It
 * then starts a 0.1 second timer; the timer's single tick builds the page control's category
 * buttons and clicks the first one.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;

namespace TelriVo.UI
{
    /// <summary>
    /// ElecWeightPrn.xaml 的交互逻辑
    /// </summary>
    public partial class ElecWeightPrn : BaseWindow
    {
        public System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        public ElecWeightPrn()
        {
            InitializeComponent();
            
            #region 电子秤主窗口与图片分离
            this.DataContext = Program.zmmainVeiwModel;
            #endregion
        }
        private void windowElecWeightPrn_Loaded(object sender, RoutedEventArgs e)
        {
            if (OEMService.OEMID > 0)
            {
                if (!string.IsNullOrWhiteSpace(OEMService.LogoPic) && File.Exists(OEMService.LogoPic))
                {
                    imgLogo.Source = new BitmapImage(new Uri(OEMService.LogoPic, UriKind.RelativeOrAbsolute));
                }
            }

            this.dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // The short delay runs the page setup after the Loaded handler has returned.
            this.dispatcherTimer.Interval = TimeSpan.FromSeconds(0.1);
            this.dispatcherTimer.Start();
        }


        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopped at once so the setup below runs only on the first tick.
            this.dispatcherTimer.Stop();

            this.Pagecontrol.InitAllTypeSetting();
            // Throws if InitAllTypeSetting left Alltypebtlist empty.
            Button bt = Pagecontrol.Alltypebtlist[0];
            this.Pagecontrol.bt_AllTypeClick(bt, null);
        }

    }
}
