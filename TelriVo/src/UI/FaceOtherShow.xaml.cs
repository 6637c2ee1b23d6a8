/*
 * Window that centres itself on the second monitor when loaded. Its left edge is placed past the
 * width of the first screen.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using TelriVo.CommControls;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    public partial class FaceOtherShow : Window
    {
        public FaceOtherShow() 
        {
            InitializeComponent();
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: a 1080-high second screen and a 600-high window give Top 240; with two
                // 1920-wide screens and an 800-wide window, Left is 1920 + 560 = 2480. With a
                // single screen, the index throws, and the catch keeps the default position.
                Top = (System.Windows.Forms.Screen.AllScreens[1].Bounds.Height - this.Height) / 2;
                Left = System.Windows.Forms.Screen.AllScreens[0].Bounds.Width + (System.Windows.Forms.Screen.AllScreens[1].Bounds.Width - this.Width) / 2;
            }
            catch
            {
            }
        }
    }
}
