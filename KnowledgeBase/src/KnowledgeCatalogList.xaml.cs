/*
 * Shows the catalog list loaded from DataHelper and passes user actions to the host through three
 * events: a catalog button raises OnClick with the catalog bound to that button, the manage button
 * raises OnCatalogEditClick, and refresh starts a data sync. When the sync reports completion, the
 * refresh button is re-enabled on the UI thread, the list is rebound and OnRefreshed fires.
 * ReLoadData lets outside code rebind the list through the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using KnowledgeBase.Model;

using ZENRATOR.Model;

namespace KnowledgeBase
{
    /// <summary>
    /// KnowledgeCatalogList.xaml 的交互逻辑
    /// </summary>
    public partial class KnowledgeCatalogList : System.Windows.Controls.UserControl    
    {
        public delegate void OnCatalogEditClickHandler(object sender, KnowledgeCatalog catalog);
        public event OnCatalogEditClickHandler OnCatalogEditClick;

        public delegate void OnClickHandler(object sender, KnowledgeCatalog catalog);
        public event OnClickHandler OnClick;

        public delegate void OnRefreshHandler(object sender);
        public event OnRefreshHandler OnRefreshed;

        public KnowledgeCatalogList()
        {
            InitializeComponent();
            listBox1.DataContext = DataHelper.GetCatalogList();
        }

        private void linkBtn1_Click(object sender, RoutedEventArgs e)
        {
            if (OnClick != null)
            {
                // CommandParameter must hold a KnowledgeCatalog, or the cast throws
                // InvalidCastException; it is read only when OnClick has a subscriber.
                KnowledgeBase.Model.KnowledgeCatalog catalog = (KnowledgeBase.Model.KnowledgeCatalog)((System.Windows.Controls.Button)sender).CommandParameter;
                OnClick(this,catalog);
            }
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection is cleared at once, so no row stays selected; catalog picks arrive
            // through linkBtn1_Click instead.
            listBox1.SelectedItem = null;
        }

        private void btnMgr_Click(object sender, RoutedEventArgs e)
        {
            if (OnCatalogEditClick != null)
            {
                // The catalog argument is always null here, so subscribers must not rely on it.
                OnCatalogEditClick(this, null);
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until SyncDataCompleted runs, so this button cannot start
            // a second sync meanwhile.
            this.btnRefresh.IsEnabled = false;
            DataHelper.SyncData(SyncDataCompleted);
        }
        private void SyncDataCompleted(SyncAction obj)
        {
            // Dispatcher.Invoke runs setBtnRefreshStatus on the control's thread and blocks the
            // caller until it ends, whatever thread the sync callback arrives on; the SyncAction
            // argument is not used.
            this.Dispatcher.Invoke(new Action(setBtnRefreshStatus));
        }

        private void setBtnRefreshStatus()
        {
            this.btnRefresh.IsEnabled = true;
            // The list and the subscribers reload after the sync, so they show what it brought.
            ReLoadDataMethod();
            if (OnRefreshed != null)
            {
                OnRefreshed(this);
            }
        }

        public void ReLoadData()
        {
            // Going through the dispatcher lets callers on any thread request a reload.
            this.Dispatcher.Invoke(new Action(ReLoadDataMethod));
        }
        private void ReLoadDataMethod()
        {
            listBox1.DataContext = DataHelper.GetCatalogList();
        }
    }
}
