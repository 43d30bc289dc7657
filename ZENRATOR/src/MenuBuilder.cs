/*
 * Builds a WPF ContextMenu from a JSON array of item objects, recursing into each item's "Items"
 * array to make submenus. Each MenuItem keeps its own JSON object as CommandParameter, and all
 * items route Click to one handler. That handler raises OnMenuItemClick with the item, its config
 * and whatever ClickData holds at click time. So ClickData should be set, for example to the
 * clicked row, before the menu opens. ImageMaxWidth must be set before CreateMenu, because it is
 * applied only while icons are created.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using ALRITRA.Common.Serialization;

namespace ZENRATOR
{
    /// <summary>
    /// 菜单创建器
    /// </summary>
    public class MenuBuilder
    {
        private ContextMenu textmenu;

        private MenuItemClickEvent onMenuItemClick;

        /// <summary>
        /// Applied to each icon's MaxWidth when the item is built; a later change does not resize
        /// existing icons.
        /// </summary>
        private int imageMaxWidth = 22;

        //临时存储数据
        private object clickData = null;

        public event MenuItemClickEvent OnMenuItemClick
        {
            add { onMenuItemClick += value; }
            remove { onMenuItemClick -= value; }
        }

        public MenuBuilder()
        {
            textmenu = new ContextMenu();
        }

        public ContextMenu Menu
        {
            get { return textmenu; }
        }

        public object ClickData
        {
            get{return clickData;}
            set { clickData = value; }
        }
        public int ImageMaxWidth
        {
            get{return imageMaxWidth;}
            set { imageMaxWidth = value; }
        }
        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="menuConfig">格式配置：
        /// [
        ///    {"Text":"一级菜单1","Items":[
        ///        { "Text": "二级菜单1"},
        ///        { "Text": "二级菜单2"}
        ///    ]},
        ///    { "Text": "一级菜单2"}
        ///]
        ///</param>
        public void CreateMenu(string menuConfig)
        {
            // The top-level JSON must be an array; a single object here fails the cast with
            // InvalidCastException.
            JArray config = (JArray)JsonHelper.DeserializeObject(menuConfig);
            AddMenuItem(textmenu, config);
        }

        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="menu">ContextMenu, ContextMenu.Items元素，MenuItem, MenuItem.Items元素</param>
        /// <param name="cfg">菜单项配置</param>
        private void AddMenuItem(object menu, JArray cfg)
        {
            // Every array element must be a JSON object, or the cast throws.
            foreach (JObject item in cfg)
            {
                MenuItem mi = new MenuItem();
                mi.Name = JsonHelper.GetString(item, "Name", "");
                // Header gets the JToken itself; WPF shows it through ToString, which for a JSON
                // string gives the plain text.
                mi.Header = item["Text"];
                // The whole config object travels with the item, so click handlers can read any
                // extra keys it carries.
                mi.CommandParameter = item;

                // Items that have submenus get the handler too, so clicking a parent also raises
                // the event.
                mi.Click += new RoutedEventHandler(menu_Click);
                if (JsonHelper.ContainsKey(item, "Icon"))
                {
                    Image icon = new Image();
                    BitmapImage imgLogo = new BitmapImage();
                    imgLogo.BeginInit();
                    string uriPath = item["Icon"].ToString();
                    // The path must be an absolute URI, such as a pack URI or a full file path
                    // like C:\img\a.png; a relative path throws UriFormatException.
                    imgLogo.UriSource = new Uri(uriPath, UriKind.Absolute);

                    // EndInit finishes setup, after which UriSource can no longer be changed.
                    imgLogo.EndInit();
                    icon.Source = imgLogo;
                    icon.MaxWidth = this.imageMaxWidth;
                    mi.Icon = icon;
                }

                // The target is either the ContextMenu or a MenuItem; any other object fails the
                // cast.
                if (menu is ContextMenu)
                {
                    ((ContextMenu)menu).Items.Add(mi);
                }
                else
                {
                    ((MenuItem)menu).Items.Add(mi);
                }

                //添加子菜单
                if (JsonHelper.ContainsKey(item, "Items"))
                {
                    // Recursion goes as deep as the JSON nests; each item is added to its parent
                    // before its own children are built.
                    AddMenuItem(mi, (JArray)item["Items"]);
                }
            }
        }

        private void menu_Click(object sender, RoutedEventArgs e)
        {
            if (onMenuItemClick != null)
            {
                // The sender passed on is the builder, and the MenuItem whose handler runs is
                // passed as the item, together with its stored config and the current ClickData.
                onMenuItemClick(this, (MenuItem)sender, ((MenuItem)sender).CommandParameter, this.ClickData);
            }
            // Click bubbles; handled here so the parent item's handler does not take it again.
            e.Handled = true;
        }

        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(MenuItem item)
        {
            try
            {
                textmenu.Items.Add(item);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// sender is the MenuBuilder, item the clicked MenuItem, menuConfig its JSON object and
        /// data the ClickData value.
        /// </summary>
        public delegate void MenuItemClickEvent(object sender, MenuItem item, object menuConfig, object data);
    }
}
