/*
 * Window bound to the shared main view model. It shows an OEM logo when one is configured and the
 * file exists, then opens the first category in Pagecontrol. That category step runs from a
 * 0.1-second one-shot timer, so it happens after the Loaded handler returns.
 */
using TelriVo.CommControls;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// AutoElecWeightPrn.xaml 的交互逻辑
    /// </summary>
    public partial class AutoElecWeightPrn : BaseWindow
    {
        public DispatcherTimer dispatcherTimer = new DispatcherTimer();
        public AutoElecWeightPrn()
        {
            InitializeComponent();
            this.DataContext = Program.zmmainVeiwModel;
        }

        private void windowAutoElecWeightPrn_Loaded(object sender, RoutedEventArgs e)
        {
            if (ComBusinessLayer.BaseBusiness.OEMService.OEMID > 0)
            {
                // The logo is shown only when OEMID is positive, the path isn't blank and the file
                // exists; otherwise imgLogo is left as it is.
                if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.OEMService.LogoPic))
                {
                    if (File.Exists(ComBusinessLayer.BaseBusiness.OEMService.LogoPic))
                    {
                        imgLogo.Source = new BitmapImage(new Uri(ComBusinessLayer.BaseBusiness.OEMService.LogoPic, UriKind.RelativeOrAbsolute));
                    }
                }
            }

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = TimeSpan.FromSeconds(0.1);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the category setup runs once per start.
            dispatcherTimer.Stop();
            Pagecontrol.InitAllTypeSetting();
            // InitAllTypeSetting must leave at least one button in Alltypebtlist, or [0] throws;
            // the click handler is then called directly with null event args.
            Button bt = Pagecontrol.Alltypebtlist[0];
            Pagecontrol.bt_AllTypeClick(bt, null);
        }
    }

}
