using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NordeTro.CommControls.CNumKeyBoard
{
    /// <summary>
    /// 数字键盘: types into the text box that has the keyboard focus (its keys take no focus)
    /// </summary>
    public partial class CNumKeyBoard : UserControl
    {
        public CNumKeyBoard()
        {
            InitializeComponent();
        }

        private void Key_Click(object sender, RoutedEventArgs e)
        {
            Button key = e.OriginalSource as Button;
            TextBox box = Keyboard.FocusedElement as TextBox;
            if (key == null || box == null) return;
            string tag = key.Tag as string;
            if (tag == "Clear")
            {
                box.Clear();
            }
            else if (tag == "Back")
            {
                if (box.Text.Length > 0) box.Text = box.Text.Substring(0, box.Text.Length - 1);
            }
            else
            {
                box.SelectedText = key.Content.ToString();
                box.SelectionLength = 0;
                box.SelectionStart = box.Text.Length;
            }
            box.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }
    }
}
