using System.Windows.Forms;

namespace ZENRATOR.Model
{
    /// <summary>
    /// 显示网页的页签：ContentWindow 交给它浏览器后打开 Url
    /// </summary>
    public class WebBrowserTabItem : TabPageItem
    {
        public string Url { get; set; }

        private WebBrowser webBrowser;
        public WebBrowser WebBrowser
        {
            get { return webBrowser; }
            set
            {
                webBrowser = value;
                if (webBrowser != null && !string.IsNullOrEmpty(Url))
                {
                    webBrowser.Navigate(Url);
                }
            }
        }
    }
}
