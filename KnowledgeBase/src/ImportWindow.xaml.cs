/*
 * Imports question-and-answer rows from a chosen Excel workbook into the knowledge base. The user
 * first picks a file, which is stored in fileName. Pressing Start swaps the file-selection grid
 * for the import grid and runs ImportXLS on a separate thread. ImportXLS reads the first table,
 * finds or creates a catalog for each row, and saves one knowledge entry per row. Because the
 * worker thread cannot touch WPF controls directly, every UI update goes through
 * Dispatcher.Invoke. Each exit path ends in ImportCompleted, which reveals the button that closes
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using KnowledgeBase.Model;
using System.Data;

namespace KnowledgeBase
{
    /// <summary>
    /// ImportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImportWindow
    {

        /// <summary>
        /// Workbook path read by ImportXLS on the worker thread; it stays null until a file is
        /// chosen.
        /// </summary>
        private string fileName;

        public ImportWindow()
        {
            InitializeComponent();
            this.Topmost = true;
            // The window opens in the file-selection stage, and the import grid stays hidden until
            // Start is pressed.
            gridSelectFile.Visibility = Visibility.Visible;
            gridImport.Visibility = Visibility.Hidden;
        }

        private void btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "Excel文件|*.xls;*.xlsx";
            // The dialog result is not inspected; on cancel FileName stays empty, so the check
            // below returns and keeps any earlier selection.
            openFileDialog1.ShowDialog();
            if (string.IsNullOrEmpty(openFileDialog1.FileName))
            {
                return;
            }

            fileName = openFileDialog1.FileName;
            textBoxFileName.Text = fileName;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            gridSelectFile.Visibility = Visibility.Hidden;
            gridImport.Visibility = Visibility.Visible;


            // The close button stays hidden while importing, and only ImportCompleted shows it
            // again.
            progressBar1.Visibility = Visibility.Visible;
            btnCompleted.Visibility = Visibility.Hidden;
            // The import runs off the UI thread so the window keeps repainting while rows are
            // saved.
            System.Threading.Thread th = new System.Threading.Thread(ImportXLS);
            th.Start();
        }

        private void ImportXLS()
        {
            // Each failed read below calls ImportCompleted(0) so the window still reaches its
            // finished state.
            DataSet ds = ZENRATOR.Helper.ExcelHelper.GetDataTable(fileName);
            if (ds == null)
            {
                ImportCompleted(0);
                return;
            }

            DataTable table = ds.Tables[0];

            if (table == null)
            {
                ImportCompleted(0);
                return;
            }

            DataRowCollection rows = table.Rows;

            if (rows == null)
            {
                ImportCompleted(0);
                return;
            }
            // Columns are located by their header text as written in the sheet: "问题" for the
            // title, "答案" for the detail and "分类" for the catalog name.
            int nameIndex = ZENRATOR.Helper.ExcelHelper.GetColumnIndex(table, "问题");
            int descIndex = ZENRATOR.Helper.ExcelHelper.GetColumnIndex(table, "答案");
            int catalogIndex = ZENRATOR.Helper.ExcelHelper.GetColumnIndex(table, "分类");

            int rowCount = rows.Count;
            if (rowCount == 0)
            {
                ImportCompleted(0);
                return;
            }

            // Loaded once and passed to GetAndCreateCatalog, which appends new catalogs, so later
            // rows with the same name reuse them.
            IList<KnowledgeCatalog> catalogs = KnowledgeBase.DataHelper.GetCatalogList();

            int finishcount = 0;

            // Sets the bar range before the loop; for example, 50 rows give a Maximum of 50 and a
            // Value of 0.
            ViewProgress(0, rowCount);

            for (int i = 0; i < rowCount; i++)
            {
                string title = rows[i][nameIndex].ToString().Trim();
                string detailed = rows[i][descIndex].ToString().Trim();
                // An empty cell becomes an empty string, which is still used as a catalog name.
                string catalogName = rows[i][catalogIndex].ToString().Trim();


                // The catalog is resolved first because its Id is needed to create the knowledge
                // entry.
                KnowledgeCatalog catalog = GetAndCreateCatalog(catalogs, catalogName);


                Knowledge k = DataHelper.CreateKnowledge(catalog.Id, title, detailed);
                DataHelper.SaveKnowledge(k);
                ViewProgress(i, rowCount);
                finishcount++;
            }

            ImportCompleted(rowCount);
        }

        private void ImportCompleted(int count)
        {
            // Fills the bar to count of count; after a failed read this is 0 of 0.
            ViewProgress(count, count);

            // Invoke blocks the worker until the UI thread has applied these changes.
            this.Dispatcher.Invoke(new Action(() =>
            {
                labelMsg.Content = "完成数据导入！";
                progressBar1.Visibility = Visibility.Hidden;
                btnCompleted.Visibility = Visibility.Visible;
            }));
        }


        private void ViewProgress(int value, int count)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Maximum is set before Value so the new Value is not clamped by an older, smaller
                // Maximum.
                this.progressBar1.Maximum = count;
                this.progressBar1.Value = value;
            }));
        }

        /// <summary>
        /// Searches linearly for an exact, case-sensitive name match. If none is found, it creates,
        /// saves and caches a new catalog. For example, rows named "A", "A" and "B" create two
        /// catalogs.
        /// </summary>
        private KnowledgeCatalog GetAndCreateCatalog(IList<KnowledgeCatalog> catalogs, string catalogName)
        {
            foreach (KnowledgeCatalog t in catalogs)
            {
                if (t.Name.Equals(catalogName))
                {
                    return t;
                }
            }
            KnowledgeCatalog newcatalog = DataHelper.CreateUserKnowledgeCatalog();
            newcatalog.Name = catalogName;

            DataHelper.SaveCatalog(newcatalog);
            catalogs.Add(newcatalog);
            return newcatalog;
        }

        private void btnOutputKnowledge_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCompleted_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which WindowHelper uses to drop its cached instance.
            this.Close();
        }
    }
}
