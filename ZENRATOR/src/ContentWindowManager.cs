using System;
using System.Windows;

namespace ZENRATOR
{
    /// <summary>
    /// 内容窗口管理器：最多打开一个内容窗口
    /// </summary>
    public class ContentWindowManager
    {
        private Window contentWindow;

        /// <summary>
        /// 打开内容窗口；没有打开的窗口时用 createWindow 新建一个
        /// </summary>
        public void ShowContentWindow(Func<Window> createWindow)
        {
            if (contentWindow == null)
            {
                contentWindow = createWindow();
                // A closed WPF window cannot be shown again.
                contentWindow.Closed += (sender, e) => contentWindow = null;
            }
            contentWindow.Show();
            contentWindow.Activate();
        }
    }
}
