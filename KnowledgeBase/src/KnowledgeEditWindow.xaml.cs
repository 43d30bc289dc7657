/*
 * Edit window for one knowledge entry: assigning CurrentKnowledge fills the form from an existing
 * entry, and leaving it unset makes Save create a new one through DataHelper.CreateKnowledge. Save
 * checks the catalog and title, copies the form into the entry, derives pinyin forms of the title,
 * stamps the time and current member, stores it with DataHelper.SaveKnowledge, raises OnSaveClick
 * and closes. A nested CatalogEditWindow can add a catalog, after which the combo box is reloaded,
 * the new catalog selected and OnAddCataloged passes it on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ALRITRA.Common.Unit;
using KnowledgeBase.Model;
using ZENRATOR;

namespace KnowledgeBase
{
    /// <summary>
    /// KnowledgeEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KnowledgeEditWindow
    {
        public delegate void SaveClickHandler(object  sender, Knowledge knowledge);
        public event SaveClickHandler OnSaveClick;

        public delegate void AddCatalogHandler(object sender, KnowledgeCatalog catalog);
        public event AddCatalogHandler OnAddCataloged;

        private Knowledge knowledge;
        public Knowledge CurrentKnowledge
        {
            get { return knowledge; }
            // The value must not be null, since knowledge.CatId is read right away; QuikeFlag 1
            // checks the box and any other value leaves it unchecked.
            set
            {
                knowledge = value;
                CatalogId = knowledge.CatId;
                textBoxTitle.Text = knowledge.Title;
                textBoxContent.Text = knowledge.Content;
                checkBoxIsAddQuick.IsChecked = knowledge.QuikeFlag == 1;
            }
        }


        private int _catalogId = 0;
        public int CatalogId
        {
            get { return _catalogId; }
            set
            {
                _catalogId = value;
                // Zero or a negative id leaves the combo box selection as it was, so the user must
                // pick a catalog before saving.
                if (_catalogId > 0)
                {
                    comboBoxCatalog.SelectedValue = _catalogId;
                }
            }
        }

        public KnowledgeEditWindow()
        {
            InitializeComponent();
            // The catalog list is bound here so that CatalogId, set later, has items to select
            // from.
            comboBoxCatalog.DataContext = DataHelper.GetCatalogList();
            if (_catalogId > 0)
            {
                comboBoxCatalog.SelectedValue = _catalogId;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Both the item and its value must be present; otherwise the user is asked to choose a
            // catalog and nothing is saved.
            if (this.comboBoxCatalog.SelectedItem == null || this.comboBoxCatalog.SelectedValue == null)
            {
                MessageBox.Show("请选择所属分类");
                return;
            }

            // Only an empty title is rejected; a title made of spaces passes.
            if (string.IsNullOrEmpty(textBoxTitle.Text))
            {
                MessageBox.Show("请输入标题");
                return;
            }


            // A new entry is created only when none was assigned; the lines below overwrite its
            // fields either way, so new and existing entries end up with the same form values.
            if (knowledge == null)
            {
                knowledge = DataHelper.CreateKnowledge(Convert.ToInt32(comboBoxCatalog.SelectedValue), textBoxTitle.Text, textBoxContent.Text);
            }

            // Convert.ToBoolean returns false for a null bool?, so an indeterminate checkbox
            // stores 0.
            knowledge.QuikeFlag = Convert.ToBoolean(checkBoxIsAddQuick.IsChecked) ? 1 : 0;
            knowledge.CatId = Convert.ToInt32(comboBoxCatalog.SelectedValue);
            knowledge.Title = textBoxTitle.Text;
            // Spaces in the pinyin result are stripped, so "a b" would be stored as "ab".
            knowledge.TitlePinYin = ChineseToPinYin.ToPinYin(knowledge.Title).Replace(" ","");
            knowledge.TitlePinYinFirst = ChineseToPinYin.ToPinYinFirst(knowledge.Title);
            knowledge.Content = textBoxContent.Text;
            knowledge.WriteTime = DateTime.Now;
            // ExtendContainer.Current.CurrentMember must be set before saving, or this line
            // throws.
            knowledge.MemberId = ExtendContainer.Current.CurrentMember.Id;
            

            DataHelper.SaveKnowledge(knowledge);
            

            if (OnSaveClick != null)
            {
                OnSaveClick(this, knowledge);
            }

            // The window closes only after a successful save and event; a failed check keeps it
            // open with its input.
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAddCatalog_Click(object sender, RoutedEventArgs e)
        {
            CatalogEditWindow catalogAdd = new CatalogEditWindow();
            catalogAdd.OnSaveClick += new CatalogEditWindow.SaveClickHandler(catalogAdd_OnSaveClicked);
            // ShowDialog blocks until the catalog window closes, and catalogAdd_OnSaveClicked runs
            // while it is open.
            catalogAdd.ShowDialog();
        }

        void catalogAdd_OnSaveClicked(object sender, KnowledgeCatalog catalog)
        {
            comboBoxCatalog.DataContext = DataHelper.GetCatalogList();
            // Rebinding the list loses the selection, so the new catalog's id is selected after
            // the rebind.
            comboBoxCatalog.SelectedValue = catalog.Id;
            if (OnAddCataloged != null)
            {
                OnAddCataloged(this, catalog);
            }
        }

        
    }
}
