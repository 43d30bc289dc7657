/*
 * A WPF user control that shows a list of Knowledge items in listBox1 and sends each item button's
 * click to a DataHelper operation. LoadData stores a view config and hands it to catalog or search
 * loading. Both paths end by setting CurrentKnowledgeDatas, which rebinds and refreshes the list.
 * Saving in the edit window reloads the view from the stored config, while delete, recycle and
 * back-to-catalog remove the item from the loaded list in place. Send and paste pass the item's
 * content to the client and then raise OnBtnSendClick or OnBtnPasteClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KnowledgeBase.Model;
using WpfCtrl;
using ZENRATOR.Interface;

namespace KnowledgeBase
{
    /// <summary>
    /// KnowledgeList.xaml 的交互逻辑
    /// </summary>
    public partial class KnowledgeList : UserControl
    {
        public delegate void ButtonSendClickHandler(object sender, Knowledge knowledge);

        public event ButtonSendClickHandler OnBtnSendClick;

        public delegate void ButtonPasteClickHandler(object sender, Knowledge knowledge);

        public event ButtonPasteClickHandler OnBtnPasteClick;

        /// <summary>
        /// Holds the list that was loaded last. It is typed as object, but
        /// RemoveCurrentKnowledgeData casts it to IList.
        /// </summary>
        private object currentKnowledgeDatas;

        private bool _isEditMode = false;

        /// <summary>
        /// Only search views set this. A value of 1 limits a search to CurrentCatalog when one is
        /// set; any other value searches all items.
        /// </summary>
        private int _searchRange;

        /// <summary>
        /// The config from the last LoadData. ReLoadData and the edit save handler run it again; it
        /// stays null until the first LoadData.
        /// </summary>
        private KnowledgeViewDataConfig currentViewDataConfig;

        private KnowledgeEditWindow editWin;

        /// <summary>
        /// Null before any catalog is loaded and in the Quike and Recovery views. Search uses it to
        /// limit results and as the view to fall back to.
        /// </summary>
        private KnowledgeBase.Model.KnowledgeCatalog _currentCatalog =null;

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { _isEditMode = value; }
        }

        public bool IsHideSendAndPasteButton { get; set; }

        public KnowledgeCatalog CurrentCatalog
        {
            get { return _currentCatalog; }
        }

        public KnowledgeList()
        {
            _isEditMode = false;
            InitializeComponent();

            if(ZENRATOR.ExtendContainer.Current != null)
            {
                // When the client helper is swapped, the handler refreshes the list so its item
                // views are generated again.
                ZENRATOR.ExtendContainer.Current.OnClientHelperChanging += new ZENRATOR.EventHandlers.ClientEventHandler.ClientHelperChangingHandler(Current_OnClientHelperChanging);
            }
        }

        private void Current_OnClientHelperChanging(object sender, IClientHelper oldclienthelper, IClientHelper newclienthelper)
        {
            if(listBox1.Items == null)
                return;
            listBox1.Items.Refresh();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public object CurrentKnowledgeDatas
        {
            get { return currentKnowledgeDatas; }
            set {
                currentKnowledgeDatas = value;
                // Refresh redraws the list even when the same list object is assigned again after
                // an in-place change.
                listBox1.DataContext = currentKnowledgeDatas;
                listBox1.Items.Refresh();
            }
        }

        public int SearchRange
        {
            get { return _searchRange; } 
        }

        private bool isRecycleMode;
        public bool IsRecycleMode
        {
            get { return isRecycleMode; }
            set { isRecycleMode = value; }
        }


        public bool IsEnablePasteButton
        {
            get {

                // Hiding send and paste through IsHideSendAndPasteButton wins over the client
                // helper's own flags.
                if (this.IsHideSendAndPasteButton)
                    return false;

                if(CurrentClientHelper == null)
                    return false;

                return CurrentClientHelper.IsEnablePasteChatMessage;
            }
        }

        public bool IsEnableSendButton
        {
            get
            {
                if (this.IsHideSendAndPasteButton)
                    return false;

                if(CurrentClientHelper == null)
                    return false;

                return CurrentClientHelper.IsEnableSendChatMessage;
            }
        }

        /// <summary>
        /// Returns null when no container exists, so both button properties then give false.
        /// </summary>
        static IClientHelper CurrentClientHelper
        {
            get { 
                
                if(ZENRATOR.ExtendContainer.Current == null)
                    return null;

                return ZENRATOR.ExtendContainer.Current.CurrentClientHelper;
            }
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {

            Button btn = sender as Button;
            // The button's CommandParameter must be the row's Knowledge; otherwise the cast
            // throws.
            Knowledge knowledge = (Knowledge)btn.CommandParameter;
            // The content is sent before the event is raised, so subscribers run after the send.
            DataHelper.ClientSendChatMessage(knowledge.Content);

            if (OnBtnSendClick != null)
            {
                OnBtnSendClick(this, knowledge);
            }
        }

        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            Knowledge knowledge = (Knowledge)btn.CommandParameter;
            DataHelper.ClientPasteMessage(knowledge.Content);

            if (OnBtnPasteClick != null)
            {
                OnBtnPasteClick(this, knowledge);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes continues; No or closing the box leaves everything unchanged.
            if (MessageBox.Show("您确定要删除吗？删除后数据将不可恢复。", "删除", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            
            Button btn = (Button)sender;
            Knowledge k = (Knowledge)btn.CommandParameter;

            // The item is removed from the shown list first, then deleted from storage by Id.
            RemoveCurrentKnowledgeData(k);

            DataHelper.DeleteKnowledge(k.Id);

        }

        private void RemoveCurrentKnowledgeData(Knowledge knowledge)
        {
            // Assumes the loaded data (a catalog, quick, recycle or search list) implements IList.
            IList l = currentKnowledgeDatas as IList;
            l.Remove(knowledge);

            listBox1.Items.Refresh();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            Knowledge k = (Knowledge)btn.CommandParameter;
            
            DoEditKnowledge(k);
        }

        private void DoEditKnowledge(Knowledge knowledge)
        {
            // A new window is built for each edit. ShowDialog blocks until it closes, and its save
            // event reloads the view.
            editWin = new KnowledgeEditWindow();
            editWin.OnSaveClick += new KnowledgeEditWindow.SaveClickHandler(edit_OnSaveClick);
            editWin.CurrentKnowledge = knowledge;
            editWin.ShowDialog();
        }

        private void edit_OnSaveClick(object sender, Knowledge knowledge)
        {
            if (currentViewDataConfig != null)
            {
                // Reloads the whole view so that edited fields, or an item now in another catalog,
                // show correctly.
                LoadData(currentViewDataConfig);
            }
        }

        private void btnToRecycle_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            Knowledge knowledge = (Knowledge)btn.CommandParameter;

            // Storage is updated first, then the item leaves the shown list.
            DataHelper.KnowledgeToRecovery(knowledge);

            RemoveCurrentKnowledgeData(knowledge);
        }

        private void btnToBack_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            Knowledge knowledge = (Knowledge)btn.CommandParameter;
            DataHelper.KnowledgeToBackCatalog(knowledge);

            RemoveCurrentKnowledgeData(knowledge);
        }

        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no selection does nothing.
            if (listBox1.SelectedItem == null)
                return;

            Knowledge k = (Knowledge)listBox1.SelectedItem;

            DoEditKnowledge(k);
        }

        public void ClearData()
        {
            listBox1.DataContext = null;
        }

        public void ReLoadData()
        {
            // Dispatcher.Invoke runs the load on the UI thread, so other threads can call this;
            // the caller waits until the load finishes.
            if (currentViewDataConfig != null)
                this.Dispatcher.Invoke(new Action(() => LoadData(currentViewDataConfig)));
        }

        public void LoadData(KnowledgeViewDataConfig cfg)
        {
            // The config is stored before the view type is chosen, so a reload repeats the same
            // view, searches included.
            this.currentViewDataConfig = cfg;

            switch (cfg.ViewType)
            {
                case KnowledgeViewDataConfig.ViewTypes.ByCatalog:
                    this.ViewByCatalog(cfg);
                    break;
                case KnowledgeViewDataConfig.ViewTypes.BySearch:
                    this.ViewBySearch(cfg);
                    break;
            }
        }

        private void ViewBySearch(KnowledgeViewDataConfig cfg)
        {
            _searchRange = cfg.SearchRange;

            // An empty keyword falls back to the current catalog. For example, keyword "" with
            // catalog X selected writes X into cfg.Catalog and shows X. Because cfg is the stored
            // config, later reloads still run as a search that again falls back to X.
            if (string.IsNullOrEmpty(cfg.SearchKeyword))
            {
                if (CurrentCatalog == null)
                {
                    ClearData();
                    return;
                }
                else
                {
                    cfg.Catalog = CurrentCatalog;
                    ViewByCatalog(cfg);
                    return;
                }
            }

            IList lst;
            // Example: SearchRange 1 with catalog 5 current searches only catalog 5. SearchRange 1
            // in the Quike view has no current catalog, so it searches everything.
            if (_searchRange == 1 && CurrentCatalog != null)
            {
                lst = DataHelper.SearchKnow(cfg.SearchKeyword, CurrentCatalog.Id);
            }
            else
            {
                lst = DataHelper.SearchKnow(cfg.SearchKeyword);
            }
            this.CurrentKnowledgeDatas = lst;
        }

        private void ViewByCatalog(KnowledgeViewDataConfig cfg)
        {

            // A null catalog only clears the binding; currentKnowledgeDatas and _currentCatalog
            // keep their earlier values.
            if (cfg.Catalog == null)
            {
                listBox1.DataContext = null;
                return;
            }

            // "Quike" and "Recovery" are special keys without a catalog of their own, so
            // _currentCatalog is cleared. Only Recovery turns on IsRecycleMode. Any other key is a
            // real catalog and is loaded by its Id.
            switch (cfg.Catalog.Key)
            {
                case "Quike":
                    _currentCatalog = null;
                    this.IsRecycleMode = false;
                    this.CurrentKnowledgeDatas = DataHelper.GetQuickKnowledgeList();
                    break;
                case "Recovery":
                    this.IsRecycleMode = true;
                    _currentCatalog = null;
                    this.CurrentKnowledgeDatas = DataHelper.GetDeleteKnowledgeList();
                    break;
                default:
                    this.IsRecycleMode = false;
                    _currentCatalog = cfg.Catalog;
                    this.CurrentKnowledgeDatas = DataHelper.GetKnowledgeByCatalogId(cfg.Catalog.Id);
                    break;
            }
        }

        /// <summary>
        /// Input for LoadData. ByCatalog reads Catalog, while BySearch reads SearchKeyword and
        /// SearchRange and may fill in Catalog itself.
        /// </summary>
        public class KnowledgeViewDataConfig
        {

            public enum ViewTypes
            {
                ByCatalog,BySearch
            }

            public ViewTypes ViewType { get; set; }

            public KnowledgeCatalog Catalog { get; set; }

            public string SearchKeyword { get; set; }

            public int SearchRange { get; set; }
        }
    }
}
