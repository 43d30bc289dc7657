using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace KnowledgeBase
{
    /// <summary>
    /// 搜索输入：关键字、查找范围（所有分类或当前分类）和查询按钮
    /// </summary>
    public partial class SearchInputControl : UserControl
    {
        /// <summary>
        /// searchrange 为 1 时只查当前分类，为 0 时查所有分类
        /// </summary>
        public delegate void SearchHandler(object sender, string keyword, int searchrange);
        public event SearchHandler OnSearch;

        private bool isSearchCurrentCatalog = false;

        public SearchInputControl()
        {
            InitializeComponent();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
        }

        private void textKeyword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DoSearch();
            }
        }

        private void btnSearchRange_Click(object sender, RoutedEventArgs e)
        {
            // Same caption rule as KnowledgeBaseWindow's range button.
            this.btnSearchRange.Content = isSearchCurrentCatalog ? "查询所有分类" : "查询当前分类";
            isSearchCurrentCatalog = !isSearchCurrentCatalog;
            this.textKeyword.Focus();
        }

        private void DoSearch()
        {
            if (OnSearch != null)
            {
                OnSearch(this, textKeyword.Text, isSearchCurrentCatalog ? 1 : 0);
            }
        }
    }
}
