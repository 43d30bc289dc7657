using System.Windows.Controls;

namespace WpfCtrl
{
    /// <summary>
    /// 链接样式的按钮
    /// </summary>
    public class HyperLinkButton : Button
    {
    }
}
