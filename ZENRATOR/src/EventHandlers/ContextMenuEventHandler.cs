/*
 * Defines the callback signature for clicks on WPF context-menu items.
 */
using System.Windows.Controls;

namespace ZENRATOR.EventHandlers
{
    public class ContextMenuEventHandler
    {
        public delegate void MenuItemClickHandler(object sender, MenuItem menuItem);
    }
}
