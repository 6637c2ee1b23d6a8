/*
 * Code-behind for the update progress window: it builds the view and hands Close and OkClose to
 * UpdateLoadingViewModel, which decides when the window closes.
 */
using IxroLix.ViewModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using System.Windows;
using System.Windows.Controls;

namespace IxroLix.UI
{
    /// <summary>
    /// UpdateLoading.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateLoading : BaseWindow
    {
        public UpdateLoading()
        {
            InitializeComponent();
            this.DataContext = new UpdateLoadingViewModel(Close, OkClose);
        }
    }
}
