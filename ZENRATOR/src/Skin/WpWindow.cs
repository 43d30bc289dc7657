using System.Windows;

namespace ZENRATOR.Skin
{
    /// <summary>
    /// 平台窗口的基类
    /// </summary>
    public class WpWindow : Window
    {
    }
}
