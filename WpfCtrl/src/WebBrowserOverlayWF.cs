using System.Windows.Controls;
using WebBrowser = System.Windows.Forms.WebBrowser;
using System.Windows.Forms.Integration;

namespace WpfCtrl
{
    /// <summary>
    /// 把 WinForms 的 WebBrowser 放进 WPF 的 Grid
    /// </summary>
    public class WebBrowserOverlayWF
    {
        private WebBrowser webBrowser;

        public WebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        public WebBrowserOverlayWF(Grid grid)
        {
            webBrowser = new WebBrowser();
            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = webBrowser;
            grid.Children.Add(host);
        }
    }
}
