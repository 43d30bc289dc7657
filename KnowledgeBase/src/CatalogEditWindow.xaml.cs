/*
 * Edits the name of a knowledge catalog, or creates a new one, in a WPF dialog. A caller may set
 * Catalog before showing the window, which fills the text box. The Save button and the Return key
 * both lead to SaveCatalog. SaveCatalog stores the trimmed name and current member id, persists
 * the catalog, raises OnSaveClick and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using KnowledgeBase.Model;

namespace KnowledgeBase
{
    /// <summary>
    /// CatalogEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CatalogEditWindow : Window
    {
        /// <summary>
        /// Null means add mode until SaveCatalog creates a catalog.
        /// </summary>
        KnowledgeCatalog catalog = null;
        public KnowledgeCatalog Catalog
        {
            get { return catalog; }
            set
            {
                catalog = value;
                if (catalog != null)
                {
                    textBoxCatalogName.Text = catalog.Name;
                }
                ButtonSaveStatusSet();
            }
        }
        public CatalogEditWindow()
        {
            InitializeComponent();
            this.Loaded += KnowledgeCatalogEdit_Loaded;
            textBoxCatalogName.TextChanged += textBoxCatalogName_TextChanged;
            textBoxCatalogName.KeyDown +=new KeyEventHandler(textBoxCatalogName_KeyDown);
            ButtonSaveStatusSet();
        }

        void textBoxCatalogName_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key != Key.Return)
            {
                return;
            }
            SaveCatalog();
        }

        void textBoxCatalogName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ButtonSaveStatusSet();
        }

        void ButtonSaveStatusSet()
        {
            // Checks the untrimmed length, so a name of only spaces enables Save, but SaveCatalog
            // then returns without saving.
            btnSave.IsEnabled = (this.textBoxCatalogName.Text.Length > 0);
        }

        void KnowledgeCatalogEdit_Loaded(object sender, RoutedEventArgs e)
        {
            // The title is picked on load, so Catalog must be assigned before the window is shown
            // to get the edit title.
            this.Title = (this.Catalog == null) ? "添加分类" : "修改分类";
            textBoxCatalogName.Focus();
            textBoxCatalogName.SelectionLength = this.textBoxCatalogName.Text.Length;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveCatalog();
        }

        #region slave method
        void SaveCatalog()
        {
            // Whitespace-only input leaves the window open and raises nothing.
            if (string.IsNullOrEmpty(this.textBoxCatalogName.Text.Trim()))
            {
                return;
            }

            if (catalog == null)
            {
                catalog = DataHelper.CreateUserKnowledgeCatalog();
            }
            catalog.Name = this.textBoxCatalogName.Text.Trim();
            catalog.MemberId = ZENRATOR.ExtendContainer.Current.CurrentMember.Id;
            DataHelper.SaveCatalog(catalog);
            if(OnSaveClick != null)
            {
                // Subscribers receive the saved catalog, which in add mode is the newly created
                // instance.
                OnSaveClick(this, catalog);
            }
            Close();
        }
        #endregion

        public delegate void SaveClickHandler(object sender, KnowledgeCatalog catalog);
        public event SaveClickHandler OnSaveClick = null;
    }
}
