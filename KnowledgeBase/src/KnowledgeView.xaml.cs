/*
 * Hosts the catalog list, knowledge list and search box and wires them together. The constructor
 * loads the default catalog into the knowledge list, then subscribes to the child controls'
 * events. A catalog click remembers the catalog and loads its entries; a search builds a config
 * from the keyword, range and remembered catalog; a refresh in the catalog list reloads the
 * knowledge list; the manage button shows the knowledge base window on top.
 */
using System.Windows;
using System.Windows.Controls;

namespace KnowledgeBase
{
    /// <summary>
    /// KnowledgeView.xaml 的交互逻辑
    /// </summary>
    public partial class KnowledgeView : System.Windows.Controls.UserControl
    {
        private KnowledgeBase.Model.KnowledgeCatalog currentCatalog;
        /// <summary>
        /// Only assigned here, for the startup load of the default catalog.
        /// </summary>
        KnowledgeList.KnowledgeViewDataConfig currKnowledgeViewDataConfig;
        public KnowledgeView()
        {
            InitializeComponent();

            knowledgeCatalogList1.OnCatalogEditClick += new KnowledgeCatalogList.OnCatalogEditClickHandler(knowledgeCatalogList1_OnCatalogEditClick);

            currKnowledgeViewDataConfig = new KnowledgeList.KnowledgeViewDataConfig();
            currKnowledgeViewDataConfig.Catalog = DataHelper.DefaultCatalog;
            knowledgeList1.LoadData(currKnowledgeViewDataConfig);

            // These handlers are attached after the startup load, so that load does not go through
            // them.
            searchInputControl1.OnSearch += new SearchInputControl.SearchHandler(searchInputControl1_OnSearch);
            knowledgeCatalogList1.OnClick += new KnowledgeCatalogList.OnClickHandler(knowledgeCatalogList1_OnClick);
            knowledgeCatalogList1.OnRefreshed += new KnowledgeCatalogList.OnRefreshHandler(knowledgeCatalogList1_OnRefreshed);
        }

        void knowledgeCatalogList1_OnRefreshed(object sender)
        {
            this.knowledgeList1.ReLoadData();
        }

        void knowledgeCatalogList1_OnCatalogEditClick(object sender, KnowledgeBase.Model.KnowledgeCatalog catalog)
        {
            // The catalog argument is not used; the catalog list passes null for this event.
            KnowledgeBaseWindow win = WindowHelper.GetKnowledgeBaseWindow();

            win.Topmost = true;
            win.Show();
        }

        void knowledgeCatalogList1_OnClick(object sender, KnowledgeBase.Model.KnowledgeCatalog catalog)
        {
            // Kept so later searches are scoped to the last clicked catalog.
            currentCatalog = catalog;

            KnowledgeList.KnowledgeViewDataConfig config = new KnowledgeList.KnowledgeViewDataConfig();
            config.ViewType = KnowledgeList.KnowledgeViewDataConfig.ViewTypes.ByCatalog;
            config.Catalog = currentCatalog;

            knowledgeList1.LoadData(config);
        }

        void searchInputControl1_OnSearch(object sender, string keyword, int searchrange)
        {
            KnowledgeList.KnowledgeViewDataConfig config = new KnowledgeList.KnowledgeViewDataConfig();

            config.ViewType = KnowledgeList.KnowledgeViewDataConfig.ViewTypes.BySearch;
            config.SearchRange = searchrange;
            config.SearchKeyword = keyword;
            // Before any catalog click currentCatalog is null, so the search config then carries a
            // null catalog.
            config.Catalog = currentCatalog;

            knowledgeList1.LoadData(config);
        }

    }
}
