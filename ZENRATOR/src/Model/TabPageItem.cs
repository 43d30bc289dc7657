using System.Windows.Controls;

namespace ZENRATOR.Model
{
    /// <summary>
    /// 内容窗口的一个页签
    /// </summary>
    public class TabPageItem
    {
        public string Title { get; set; }

        public TabItem TabItem { get; set; }
    }
}
