using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls.keyboard
{
    /// <summary>
    /// 数字软键盘：输入到 Program.KeyBoardTagTax 指定的标签文本框
    /// </summary>
    public partial class keyboardCtl : UserControl
    {
        public keyboardCtl()
        {
            InitializeComponent();
        }

        private void Key_Click(object sender, RoutedEventArgs e)
        {
            Button key = e.OriginalSource as Button;
            TextBox box = Program.KeyBoardTagTax == null ? null : Program.KeyBoardTagTax._textbox;
            if (key == null || box == null)
            {
                return;
            }
            int start = box.SelectionStart;
            string text = box.Text ?? "";
            if ((string)key.Tag == "Back")
            {
                if (box.SelectionLength > 0)
                {
                    box.SelectedText = "";
                }
                else if (start > 0)
                {
                    box.Text = text.Remove(start - 1, 1);
                    box.SelectionStart = start - 1;
                }
            }
            else
            {
                box.SelectedText = key.Content.ToString();
                box.SelectionLength = 0;
                box.SelectionStart = start + 1;
            }
            box.Focus();
        }
    }
}
