/*
 * A WPF window for browsing and editing a knowledge base. Catalogs are read from DataHelper,
 * wrapped with two built-in entries and cached in currentCataloglist, and choosing one makes
 * knowledgeList1 show that catalog's entries. Typing in the keyword box switches the same list to
 * search results. The catalog and knowledge edit dialogs report saves through events, and the
 * handlers reload the catalogs and reselect the saved one by Id. The window also offers a sync
 * refresh, import and an Excel export.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZENRATOR.Helper;
using System.Data;

namespace KnowledgeBase
{
    /// <summary>
    /// KnowledgeBaseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KnowledgeBaseWindow : Window
    {
        /// <summary>
        /// 是否是当前目录下查找
        /// </summary>
        bool isSearchCurrentCatalog = true;

        /// <summary>
        /// 用于缓存当前加载的数据目录列表
        /// </summary>
        private IList<Model.KnowledgeCatalog> currentCataloglist;

        public KnowledgeBaseWindow()
        {
            // This overrides the field initializer, so the window starts with SearchRange 0 until
            // the range button is clicked.
            isSearchCurrentCatalog = false;

            this.InitializeComponent();

            // These handlers are attached after InitializeComponent, so setting up the controls
            // does not trigger a search.
            this.Activated += new EventHandler(KnowledgeBaseWindow_Activated);
            this.Deactivated += new EventHandler(KnowledgeBaseWindow_Deactivated);
            textKeyword.TextChanged += new TextChangedEventHandler(textKeyword_TextChanged);
            textKeyword.KeyDown += new KeyEventHandler(textKeyword_KeyDown);

            knowledgeList1.IsEditMode = true;

            DataHelper.CreateTable();

            // The catalogs must be bound before LoadKnowledgeList selects index 0; on an empty
            // list box that selection would have no item to load.
            LoadCatalogData();
            LoadKnowledgeList();
        }
        /// <summary>
        /// 失去焦点时取消置顶
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KnowledgeBaseWindow_Deactivated(object sender, EventArgs e)
        {
            // Together with the Activated handler, this keeps the window on top only while it has
            // focus, so other windows can cover it once they are activated.
            this.Topmost = false;
        }

        /// <summary>
        /// 激活时置顶
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KnowledgeBaseWindow_Activated(object sender, EventArgs e)
        {
            this.Topmost = true;
        }

        private void LoadKnowledgeList()
        {
            // The window opens on the first catalog, the quick replies. It has no Id, so it is
            // selected by position; listBox1_SelectionChanged then loads its entries.
            listBoxCatalog.SelectedIndex = 0;
        }



        /// <summary>
        /// 加载数据目录
        /// </summary>
        private void LoadCatalogData()
        {
            // The result may be null; AddSystemCatalogData replaces it with an empty list.
            var list = DataHelper.GetCatalogList();

            // The result is cached because SelectCatalog must set SelectedItem to one of these
            // exact instances, not to an equal object from another query.
            currentCataloglist = AddSystemCatalogData(list);
            this.listBoxCatalog.DataContext = currentCataloglist;

            listBoxCatalog.Items.Refresh();
        }

        /// <summary>
        /// 选择数据目录
        /// </summary>
        /// <param name="catId">数据目录的ID</param>
        private void SelectCatalog(int catId)
        {
            // The loop does not break, so if two catalogs share an Id the last one is selected. If
            // no catalog matches, the selection is left untouched.
            foreach (var item in currentCataloglist)
            {
                if (item.Id == catId)
                {
                    this.listBoxCatalog.SelectedItem = item;
                    listBoxCatalog.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// 初始化系统目录数据项
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private IList<Model.KnowledgeCatalog> AddSystemCatalogData(IList<Model.KnowledgeCatalog> list)
        {
            // For a null input, the result holds only the two built-in catalogs.
            if (list == null)
            {
                list = new List<Model.KnowledgeCatalog>();
            }

            Model.KnowledgeCatalog quickInput = new Model.KnowledgeCatalog();
            quickInput.Name = "快捷回复";
            quickInput.IsLocked = 1;
            quickInput.CatalogType = (int)Model.KnowledgeCatalog.CatalogTypes.SystemCatalog;
            quickInput.Key = "Quike";
            // Quick replies go in front, which is why LoadKnowledgeList can select it at index 0.
            list.Insert(0, quickInput);

            Model.KnowledgeCatalog recoveryCatalog = new Model.KnowledgeCatalog();
            recoveryCatalog.Name = "回收站";
            recoveryCatalog.IsLocked = 1;
            recoveryCatalog.CatalogType = (int)Model.KnowledgeCatalog.CatalogTypes.Recovery;
            recoveryCatalog.Key = "Recovery";
            // The recycle bin is appended last. For example, three stored catalogs give five rows:
            // quick replies, the three catalogs, then the recycle bin.
            list.Add(recoveryCatalog);

            return list;
        }


        /// <summary>
        /// 添加目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddCatalog_Click(object sender, RoutedEventArgs e)
        {
            // The add button passes null, and the edit button passes the row's catalog; both use
            // the same dialog.
            this.OpenKnowledgeCatalogEditWin(null);
        }

        private void OpenKnowledgeCatalogEditWin(Model.KnowledgeCatalog catalog)
        {
            CatalogEditWindow editor = new CatalogEditWindow();
            editor.Catalog = catalog;
            editor.OnSaveClick += new CatalogEditWindow.SaveClickHandler(editor_OnSaveClicked);

            // ShowDialog blocks until the editor closes, so the save callback runs while this
            // window is waiting.
            editor.ShowDialog();
        }

        //编辑保存完成回调，重新加载目录数据
        void editor_OnSaveClicked(object sender, Model.KnowledgeCatalog catalog)
        {
            LoadCatalogData();
            // The saved catalog's Id is used to find it again in the freshly loaded list.
            this.SelectCatalog(catalog.Id);
        }

        /// <summary>
        /// 编辑目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCatalogEdit_Click(object sender, RoutedEventArgs e)
        {
            // CommandParameter carries the catalog of the clicked row. The cast throws if it holds
            // anything else.
            Button btn = (Button)sender;
            this.OpenKnowledgeCatalogEditWin((Model.KnowledgeCatalog)btn.CommandParameter);
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCatalogDel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            Model.KnowledgeCatalog catalog = (Model.KnowledgeCatalog)btn.CommandParameter;

            var result = MessageBox.Show("您确定删除该分类吗?删除后该分类的所有内容将移至默认分类中", "分类删除", MessageBoxButton.YesNo);
            // Any answer other than Yes cancels without touching data.
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            if (DataHelper.DefaultCatalog == null)
            {
                // The default catalog is created on demand so the entries have somewhere to go.
                DataHelper.CreateDefaultData();
            }

            if (DataHelper.DefaultCatalog != null)
            {
                // The entries are moved before the catalog is deleted, so they stay attached to an
                // existing catalog.
                DataHelper.KnowledgesMoveCatalog(catalog.Id, DataHelper.DefaultCatalog.Id);
                DataHelper.DeleteCatalog(catalog.Id);

                this.LoadCatalogData();
                // Selecting the default catalog shows the list that now holds the moved entries.
                this.SelectCatalog(DataHelper.DefaultCatalog.Id);
            }
            else
            {
                // No move target exists here, so only DeleteCatalog runs, and the catalog list is
                // not reloaded.
                DataHelper.DeleteCatalog(catalog.Id);
            }
        }

        /// <summary>
        /// 添加问题按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddKnowledge_Click(object sender, RoutedEventArgs e)
        {
            KnowledgeEditWindow editWindow = new KnowledgeEditWindow();

            // With nothing selected, CatalogId keeps whatever default the edit window gives it.
            if (listBoxCatalog.SelectedItems != null && listBoxCatalog.SelectedItems.Count > 0)
            {
                Model.KnowledgeCatalog ctlg = (Model.KnowledgeCatalog)this.listBoxCatalog.SelectedItem;
                editWindow.CatalogId = ctlg.Id;
            }

            editWindow.OnAddCataloged += new KnowledgeEditWindow.AddCatalogHandler(editWindow_OnAddCataloged);
            editWindow.OnSaveClick += new KnowledgeEditWindow.SaveClickHandler(editWindow_OnSaveClick);

            // Unlike the catalog editor, this one is modeless, so its save callbacks can arrive
            // while the main window is in use.
            editWindow.Show();
        }

        //编辑保存完成回调，刷新当前目录下的知识库列表
        void editWindow_OnSaveClick(object sender, Model.Knowledge knowledge)
        {
            // ReLoadData repeats whatever view knowledgeList1 last loaded, whether a catalog or a
            // search.
            knowledgeList1.ReLoadData();
        }

        //Knowledge编辑中添加分类保存成功回调
        void editWindow_OnAddCataloged(object sender, Model.KnowledgeCatalog catalog)
        {
            // This handles a catalog created from inside the knowledge editor: the catalogs are
            // reloaded and the new one is selected.
            LoadCatalogData();
            this.SelectCatalog(catalog.Id);
        }

        /// <summary>
        /// 切换目录时加载相应目录下的知识库列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem can be null, for example after a reload replaces the bound list.
            // Returning keeps the current entries on screen.
            if (listBoxCatalog.SelectedItem == null)
            {
                return;
            }

            KnowledgeList.KnowledgeViewDataConfig config = new KnowledgeList.KnowledgeViewDataConfig();
            config.ViewType = KnowledgeList.KnowledgeViewDataConfig.ViewTypes.ByCatalog;

            config.Catalog = (Model.KnowledgeCatalog)listBoxCatalog.SelectedItem;

            this.knowledgeList1.LoadData(config);
        }
        /// <summary>
        /// 刷新数据目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_RefreshCatalog_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled so a second sync cannot start before the callback below
            // re-enables it.
            btn_RefreshCatalog.IsEnabled = false;
            DataHelper.SyncData((obj) =>
            {
                // Dispatcher.Invoke runs the UI updates on the window's thread, whichever thread
                // the sync callback arrives on.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    btn_RefreshCatalog.IsEnabled = true;
                    // Catalogs are reloaded without reselecting, so the previous selection is not
                    // restored.
                    LoadCatalogData();
                }));
            });
        }

        private void btnDelSearchKey_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text fires TextChanged, which hides this button and runs a search with
            // an empty keyword.
            textKeyword.Text = "";
        }

        private void textKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textKeyword.Text.Length > 0)
            {
                this.btnDelSearchKey.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.btnDelSearchKey.Visibility = System.Windows.Visibility.Collapsed;
            }
            // A search runs on every edit, including when the text becomes empty.
            DoSearch();
        }

        private void textKeyword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter reruns the search for the unchanged text.
            if (e.Key != Key.Return)
            {
                return;
            }
            DoSearch();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
        }

        private void DoSearch()
        {
            KnowledgeList.KnowledgeViewDataConfig config = new KnowledgeList.KnowledgeViewDataConfig();
            config.ViewType = KnowledgeList.KnowledgeViewDataConfig.ViewTypes.BySearch;

            config.SearchKeyword = textKeyword.Text;

            // SearchRange is 1 when searching the current catalog and 0 otherwise.
            config.SearchRange = isSearchCurrentCatalog ? 1 : 0;

            knowledgeList1.LoadData(config);

        }

        private void btnSearchRange_Click(object sender, RoutedEventArgs e)
        {

            // The label is chosen from the value before the flip, so it names the mode after the
            // click. For example, true gives the label "查询所有分类" and the flag becomes false.
            this.btnSearchRange.Content = isSearchCurrentCatalog ? "查询所有分类" : "查询当前分类";

            isSearchCurrentCatalog = !isSearchCurrentCatalog;
            // Focus returns to the keyword box, but no search runs; the new range applies from the
            // next search.
            this.textKeyword.Focus();
        }

        private void btnImportKnowledge_Click(object sender, RoutedEventArgs e)
        {
            Window window = WindowHelper.GetImportWindow();
            window.Show();
        }

        private void btnOutputKnowledge_Click(object sender, RoutedEventArgs e)
        {
           var excelDialog = new System.Windows.Forms.SaveFileDialog();
           excelDialog.Title = "导出数据";
           excelDialog.Filter = string.Format("{0}文件|*.{1}", "XLS", "xls");
           // The dialog result is ignored. A cancel leaves FileName empty, and the check below
           // catches that.
           excelDialog.ShowDialog();

           if (string.IsNullOrEmpty(excelDialog.FileName))
           {
               return;
           }
            

            // The export covers only the catalogs from GetCatalogList, not the two built-in
            // entries that AddSystemCatalogData adds.
            var catalogList=DataHelper.GetCatalogList();

            DataSet dataSet = new DataSet();
            DataTable tb = new DataTable();
            tb.TableName = "表单助手数据";
            // The three string columns hold the question, the answer and the catalog name.
            tb.Columns.Add(new DataColumn("问题", typeof(string)));
            tb.Columns.Add(new DataColumn("答案", typeof(string)));
            tb.Columns.Add(new DataColumn("分类", typeof(string)));

            foreach(var catalog in catalogList)
            {
                // Entries are queried once per catalog, and each entry becomes one row tagged with
                // its catalog's name.
                var knowledges = DataHelper.GetKnowledgeByCatalogId(catalog.Id);
                foreach(Model.Knowledge knowledge in knowledges)
                {
                    var row = tb.NewRow();
                    row["问题"] = knowledge.Title;
                    row["答案"] = knowledge.Content;
                    row["分类"] = catalog.Name;

                    tb.Rows.Add(row);
                }

            }

            dataSet.Tables.Add(tb);

            // The whole DataSet, holding the single table, is written to the chosen path.
            ExcelHelper.WriteExcel(dataSet, excelDialog.FileName);
        }


    }
}
