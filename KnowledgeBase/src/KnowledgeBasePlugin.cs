using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using KnowledgeBase.Model;
using ZENRATOR;
using ZENRATOR.Interface;

namespace KnowledgeBase
{
    /// <summary>
    /// 知识库插件：会员确定后打开会员的知识库，在主窗口放知识视图，在托盘菜单放知识库窗口，回答快速搜索
    /// </summary>
    public class KnowledgeBasePlugin : Plugin
    {
        private ExtendContainer container;

        public override bool Load(ExtendContainer container)
        {
            this.Name = "知识库";
            this.container = container;
            container.OnPlatformStartCompleted += new PlatformContext.PlatformStartedHandler(container_OnPlatformStartCompleted);
            return true;
        }

        private void container_OnPlatformStartCompleted(object sender)
        {
            DataHelper.DataBase = container.DataHelper;
            DataHelper.MemberId = container.CurrentMember == null ? 0 : container.CurrentMember.Id;
            DataHelper.SyncDataMgr = container.SyncDataMgr;
            DataHelper.CreateTable();
            DataHelper.CreateDefaultData();

            new MainWindowExtendContainer(container).AddExtendItems(new KnowledgeView());

            MenuItem menuItem = new MenuItem();
            menuItem.Header = "知识库";
            menuItem.Click += new RoutedEventHandler(menuItem_Click);
            container.TrayMenuItems.Add(menuItem);

            container.OnQuickSearch += new ZENRATOR.EventHandlers.PlatformEventHandler.QuickSearchHandler(container_OnQuickSearch);
        }

        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            KnowledgeBaseWindow win = WindowHelper.GetKnowledgeBaseWindow();
            win.Show();
            win.Activate();
        }

        private void container_OnQuickSearch(string keyword, ref IList<ISearchHintData> returnList)
        {
            foreach (Knowledge knowledge in DataHelper.SearchKnow(keyword))
            {
                returnList.Add(knowledge);
            }
        }
    }
}
