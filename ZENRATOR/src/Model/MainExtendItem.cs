/*
 * Wraps a named main-window extension control and, when that control is a ComboBoxItem, forwards
 * its Selected routed event as OnSelected, passing this wrapper rather than the ComboBoxItem as
 * sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENRATOR.Model
{
    public class MainExtendItem
    {
        private object _itemControl;
        public event OnSelectedHandler OnSelected;

        public string Name { get; set; }

        public object ItemControl
        {
            get { return _itemControl; }
            set
            {
                _itemControl = value;
                // Other control types are stored with no event hook, so OnSelected never fires for
                // them.
                if (value is ComboBoxItem)
                {
                    ComboBoxItem cc = (ComboBoxItem)_itemControl;
                    cc.Selected += new RoutedEventHandler(_itemControl_Selected);
                }
            }
        }

        void _itemControl_Selected(object sender, RoutedEventArgs e)
        {
            if (OnSelected != null)
                OnSelected(this);
        }

        public delegate void OnSelectedHandler(object sender);
    }

}
