using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls.KeyboardAll
{
    /// <summary>
    /// 全键盘：输入到 textbox，按键后通知 keyboardClick（参数：是否查询全部）
    /// </summary>
    public partial class KeyboardAllCtl : UserControl
    {
        public delegate void KeyboardAllCtlClickHander(bool all);

        public event KeyboardAllCtlClickHander keyboardClick;

        /// <summary>
        /// 输入目标文本框
        /// </summary>
        public TextBox textbox;

        public KeyboardAllCtl()
        {
            InitializeComponent();
        }

        private void Key_Click(object sender, RoutedEventArgs e)
        {
            Button key = e.OriginalSource as Button;
            if (key == null || textbox == null)
            {
                return;
            }
            string tag = key.Tag as string;
            if (tag == "Back")
            {
                if (textbox.Text.Length > 0)
                {
                    textbox.Text = textbox.Text.Substring(0, textbox.Text.Length - 1);
                }
            }
            else if (tag == "Clear")
            {
                textbox.Text = "";
            }
            else if (tag == null)
            {
                textbox.Text += key.Content.ToString();
            }
            textbox.SelectionStart = textbox.Text.Length;
            if (keyboardClick != null)
            {
                keyboardClick(tag == "All");
            }
        }
    }
}
