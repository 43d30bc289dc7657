/*
 * One-way WPF binding converter that turns a catalog type value into a pack URI for its icon.
 * System catalogs get a locked folder, the recovery catalog gets a recycle bin, and every other
 * type gets a plain folder. ConvertBack throws.
 */
using System;
using KnowledgeBase.Model;
using System.Windows.Data;
namespace KnowledgeBase.ValueConverter
{
    public class CatalogIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt32 accepts either an integer or an enum source; numbers with no
            // matching case fall to the default icon.
            KnowledgeCatalog.CatalogTypes catalogType = (KnowledgeCatalog.CatalogTypes)System.Convert.ToInt32(value);


            switch (catalogType)
            {
                case KnowledgeCatalog.CatalogTypes.SystemCatalog: return "/KnowledgeBase;component/Images/FolderSystemLocked.png";
                case KnowledgeCatalog.CatalogTypes.Recovery: return "/KnowledgeBase;component/Images/Recycle.png";
                default: return "/KnowledgeBase;component/Images/Folder.png";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
