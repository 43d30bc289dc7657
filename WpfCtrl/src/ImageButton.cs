using System.Windows.Controls;

namespace WpfCtrl
{
    /// <summary>
    /// 工具栏和列表中的按钮
    /// </summary>
    public class ImageButton : Button
    {
    }
}
