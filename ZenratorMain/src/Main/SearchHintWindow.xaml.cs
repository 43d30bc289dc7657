/*
 * Shows a list of search hints in a window and reports the item the user double-clicks to whoever
 * subscribes to OnListItemDblClick. Callers set DataList to fill the list box, then handle the
 * event to act on the chosen ISearchHintData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZENRATOR.Interface;
using ZENRATOR.Model;
using ZENRATOR.Skin;
using System.Windows.Interop;


namespace Main
{
	/// <summary>
	/// SearchHintWindow.xaml 的交互逻辑
	/// </summary>
    public partial class SearchHintWindow : WpWindow
    {
        public delegate void ListItemDblClickHandler(object sender, ISearchHintData itemData);
        public event ListItemDblClickHandler OnListItemDblClick;

        /// <summary>
        /// Native handle of the window; WindowInteropHelper gives IntPtr.Zero until the window's
        /// source has been created, such as before the window is shown.
        /// </summary>
        public IntPtr Hwnd
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }
        public SearchHintWindow()
        {
            this.InitializeComponent();
        }

        private IList<ISearchHintData> _dataList;
        public IList<ISearchHintData> DataList
        {
            get
            {
                return _dataList;
            }
            set
            {
                _dataList = value;
                this.listBox1.DataContext = _dataList;
            }
        }

        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no selected item raises no event.
            if (this.listBox1.SelectedItem == null)
            {
                return;
            }

            if (OnListItemDblClick != null)
            {
                OnListItemDblClick(this, (ISearchHintData)this.listBox1.SelectedItem);
            }
        }
    }
}
