/*
 * Dialog that lists the given promotions through PromotionSelectViewModel, which ends it through
 * Close for cancel or okClose, which sets DialogResult to true before closing.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using SeviceLayer;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TelriVo.UI
{
    /// <summary>
    /// PromotionSelect.xaml 的交互逻辑
    /// </summary>
    public partial class PromotionSelect : BaseWindow
    {
        public PromotionSelect(  List<PromotionInfo> list)
        {
            InitializeComponent();
            this.DataContext = new PromotionSelectViewModel(this.Close, okClose, list);
        }
        public void okClose()
        {
            DialogResult = true;
            this.Close();
        }

    }
}
