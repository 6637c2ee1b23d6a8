using System.Windows.Controls;

namespace TelriVo.CommControls.BulletCheckBox
{
    /// <summary>
    /// 开关式勾选框
    /// </summary>
    public class BulletCheckBox : CheckBox
    {
    }
}
