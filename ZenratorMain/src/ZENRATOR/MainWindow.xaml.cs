using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Main;
using ZENRATOR.Interface;
using ZENRATOR.Main;
using ZENRATOR.Model;
using ZENRATOR.Skin;

namespace ZENRATOR
{
    /// <summary>
    /// 主窗口：启动平台，显示插件扩展的控件，快速搜索，托盘图标
    /// </summary>
    public partial class MainWindow : WpWindow
    {
        private Platform platform;

        private SearchHintWindow hintWindow;

        private bool isExit = false;

        public MainWindow()
        {
            InitializeComponent();
            this.Closing += new CancelEventHandler(MainWindow_Closing);

            ContextMenu menu = new ContextMenu();
            MenuItem contentItem = new MenuItem();
            contentItem.Header = "内容窗口";
            contentItem.Click += new RoutedEventHandler(contentItem_Click);
            menu.Items.Add(contentItem);
            MenuItem exitItem = new MenuItem();
            exitItem.Header = "退出";
            exitItem.Click += new RoutedEventHandler(exitItem_Click);
            menu.Items.Add(exitItem);
            taskbarIcon.ContextMenu = menu;

            platform = new Platform();
            platform.Start(Platform_Started);
        }

        /// <summary>
        /// 启动完成后插件已放好主窗口控件和托盘菜单项
        /// </summary>
        private void Platform_Started()
        {
            extendItems.ItemsSource = platform.Context.MainWindowExtendItems;
            for (int i = 0; i < platform.Context.TrayMenuItems.Count; i++)
            {
                taskbarIcon.ContextMenu.Items.Insert(i, platform.Context.TrayMenuItems[i]);
            }
        }

        private void textBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            IList<ISearchHintData> list = new List<ISearchHintData>();
            if (textBoxSearch.Text.Length > 0)
            {
                platform.Context.DoSearch(textBoxSearch.Text, ref list);
            }
            if (list.Count == 0)
            {
                if (hintWindow != null)
                {
                    hintWindow.Hide();
                }
                return;
            }
            if (hintWindow == null)
            {
                hintWindow = new SearchHintWindow();
                hintWindow.Owner = this;
                hintWindow.ShowActivated = false;
                hintWindow.Width = this.ActualWidth;
                hintWindow.Height = 200;
                hintWindow.OnListItemDblClick += new SearchHintWindow.ListItemDblClickHandler(hintWindow_OnListItemDblClick);
            }
            hintWindow.DataList = list;
            Point position = textBoxSearch.PointToScreen(new Point(0, textBoxSearch.ActualHeight));
            hintWindow.Left = position.X;
            hintWindow.Top = position.Y;
            hintWindow.Show();
        }

        /// <summary>
        /// 双击提示：能粘贴就粘贴到当前聊天窗口，否则能发送就发送
        /// </summary>
        private void hintWindow_OnListItemDblClick(object sender, ISearchHintData itemData)
        {
            IClientHelper client = platform.Context.CurrentClientHelper;
            if (client == null)
            {
                return;
            }
            if (client.IsEnablePasteChatMessage)
            {
                client.PasteChatMessage(itemData.Content);
            }
            else if (client.IsEnableSendChatMessage)
            {
                client.SendChatMessage(itemData.Content);
            }
        }

        private void contentItem_Click(object sender, RoutedEventArgs e)
        {
            platform.Context.ContentWinMgr.ShowContentWindow(() => new ContentWindow(platform));
        }

        private void exitItem_Click(object sender, RoutedEventArgs e)
        {
            isExit = true;
            Close();
        }

        private void taskbarIcon_TrayMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            Show();
            Activate();
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!isExit && Setting.Current.GetBooleanValue("base", UserSettingKeys.BASE_CLOSEISHIDDEN, true))
            {
                e.Cancel = true;
                Hide();
                return;
            }
            platform.Exit();
            taskbarIcon.Dispose();
            System.Windows.Application.Current.Shutdown();
        }
    }
}
