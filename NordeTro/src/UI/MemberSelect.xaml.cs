/*
 * Lets the user pick one member from a list. After the window loads, the list given to the
 * constructor becomes one clickable tile per member, drawn with the memberTemplate resource. A
 * left click on a tile marks that member as selected, stores it in CurrentDetail and closes the
 * window with a true dialog result. The close command closes without setting a result, so a true
 * result is what means CurrentDetail holds a choice.
 */
using Commands = Models.Commands;
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace NordeTro.UI
{
    /// <summary>
    /// MemberSelect.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSelect : BaseWindow
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 会员选择页面
        /// </summary>
        /// <param name="list">会员列表</param>
        public MemberSelect(List<MemberInfoModel> list)
        {
            this.InitializeComponent();
            CloseCommand = new Commands.DelegateCommand(this.closeCommand);
            // Bindings resolve against this window's own public members, such as CloseCommand.
            this.DataContext = this;
            // The list is only stored here and is turned into tiles in the Loaded handler.
            this.memberList = list;

        }

        /// <summary>
        /// 窗体加载结束
        /// </summary>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.UserControl temp;
            foreach (MemberInfoModel item in this.memberList)
            {
                // Each tile is a plain UserControl whose Content is the member itself, so the
                // click handler can recover the member from the sender.
                temp = new System.Windows.Controls.UserControl();
                temp.Content = item;
                temp.ContentTemplate = (System.Windows.DataTemplate)this.FindResource("memberTemplate");
                temp.MouseLeftButtonUp += BillItem_MouseLeftButtonUp;
                this.OrderPanel.Children.Add(temp);
            }
        }

        /// <summary>
        /// items点击事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数2</param>
        private void BillItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the previously selected member's IsSelected flag keeps at most one member
            // flagged.
            if (CurrentDetail != null)
            {
                CurrentDetail.IsSelected = false;
            }

            CurrentDetail = (MemberInfoModel)((System.Windows.Controls.UserControl)sender).Content;

            if (CurrentDetail != null)
            {
                // The clicked member is flagged and the window closes at once, so a single click
                // both selects and confirms.
                CurrentDetail.IsSelected = true;
                this.OKClose();
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void closeCommand(object obj)
        {
            this.Close();
        }

        /// <summary>
        /// 关闭时执行
        /// </summary>
        private void OKClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 会员列表
        /// </summary>
        private List<MemberInfoModel> memberList;

        /// <summary>
        /// 选中的会员
        /// </summary>
        public MemberInfoModel CurrentDetail;
    }



}
