/*
 * Window that shows function pages in a frame and puts the OEM logo in the header. The view model
 * gets showPage as a callback, and Close for both of its close actions, so it picks which page to
 * show.
 */
using System;
 
using System.Windows;
using System.Windows.Controls;


using BaseBusiness = ComBusinessLayer.BaseBusiness;
using TelriVo.ViewModels;
using System.Windows.Media.Imaging;
using System.IO;
using Models;

namespace TelriVo.UI
{
    /// <summary>
    /// 资料维护主界面 已废弃 未使用
    /// </summary>
    public partial class Business : BaseWindow
    {
        BusinessViewModel vm;

        private Page EmptyPage = new Page();

        public Business()
        {
            InitializeComponent();
            vm = new BusinessViewModel(this.Close, this.Close, this.showPage);
            this.DataContext = vm;
        }

        /// <summary>
        /// 打开功能主界面
        /// </summary>
        /// <param name="path"></param>
        public void showPage(string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                // A non-blank path is loaded as a relative URI; a blank or null path shows the
                // single shared empty page, which clears the frame.
                this.PageContext.Source = new Uri(path, UriKind.Relative);
            }
            else
            {
                this.PageContext.Navigate(EmptyPage);
            }
        }

        private void windowBusiness_Loaded(object sender, RoutedEventArgs e)
        {
            // The logo is replaced only when there is an OEM id above 0 and a non-blank logo path
            // to a file that exists; otherwise the image set in the XAML stays.
            if (BaseBusiness.OEMService.OEMID > 0 &&
                 !string.IsNullOrWhiteSpace(BaseBusiness.OEMService.LogoPic) &&
                   File.Exists(BaseBusiness.OEMService.LogoPic))
            {
                imgLogo.Source = new BitmapImage(new Uri(BaseBusiness.OEMService.LogoPic, UriKind.RelativeOrAbsolute));
            }
        }
    }
}
