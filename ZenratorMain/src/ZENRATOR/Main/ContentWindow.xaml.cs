/*
 * Hosts the platform's content pages as tabs, one TabItem per entry in
 * platform.Context.ContentTabItems, in list order. Each TabItem and its TabPageItem point at each
 * other through Tag and TabItem. Tab content is built only when a tab raises Loaded; web browser
 * pages then get a Grid holding a WebBrowserOverlayWF, whose browser is stored back on the page
 * item.
 */
using System;
using System.Collections.Generic;
using ZENRATOR.Model;
using System.Windows.Controls;
using WpfCtrl;
using System.Windows;
using ZENRATOR.Skin;
using System.Windows.Interop;

namespace ZENRATOR.Main
{
    /// <summary>
    /// ContentWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ContentWindow : WpWindow
    {

        private Platform platform;

        private IntPtr _hwnd;

        public IntPtr Hwnd
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }


        /// <summary>
        /// Builds no tabs, since no Platform is given.
        /// </summary>
        public ContentWindow()
        {
            InitializeComponent();
        }

        public ContentWindow(Platform platform)
        {
            this.platform = platform;

            InitializeComponent();
            LoadTabPage();
        }

        private void LoadTabPage()
        {
            IList<TabPageItem> items = platform.Context.ContentTabItems;

            foreach (var item in items)
            {
                var tabitem = new TabItem();
                tabitem.Loaded += new RoutedEventHandler(item_Loaded);
                tabitem.Header = item.Title;
                tabitem.Tag = item;
                item.TabItem = tabitem;

                tabControl1.Items.Add(tabitem);
            }
        }


        void item_Loaded(object sender, RoutedEventArgs e)
        {
            // Tag was set in LoadTabPage, so it holds the page item; items of other page types get
            // no content here.
            var tabitem =(TabItem)sender;
            var item = (TabPageItem) tabitem.Tag;
            if (item is WebBrowserTabItem)
            {
                WebBrowserTabItem webtabItem = (WebBrowserTabItem)item;
                
                var grid = new Grid();
                tabitem.Content = grid;

                var wfWeb = new WpfCtrl.WebBrowserOverlayWF(grid);
                webtabItem.WebBrowser = wfWeb.WebBrowser;
            }
        }
    }
}
