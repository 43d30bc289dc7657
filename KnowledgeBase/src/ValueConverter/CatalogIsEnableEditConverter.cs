/*
 * One-way converter that hides an edit control when the bound KnowledgeCatalog has IsLocked equal
 * to 1 and shows it for any other value. The bound value is cast directly, so it must be a
 * KnowledgeCatalog.
 */
using System;
using KnowledgeBase.Model;
using System.Windows.Data;
using System.Windows;

namespace KnowledgeBase.ValueConverter
{
    public class CatalogIsEnableEditConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            KnowledgeCatalog catalog = (KnowledgeCatalog)value;

            if (catalog.IsLocked == 1)
                return Visibility.Hidden;

            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
