/*
 * Shows the paste button only while the bound KnowledgeList has IsEnablePasteButton set,
 * collapsing it otherwise. The parameter and culture are ignored, and ConvertBack throws, so the
 * binding must be one-way.
 */
using System;
using System.Windows.Data;
using KnowledgeBase;
using System.Windows;
using ZENRATOR;

namespace KnowledgeBase.ValueConverter
{
    public class KnowledgeListPasteBtnVisibilityConverter : System.Windows.Data.IValueConverter 
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
             // The bound value must be the KnowledgeList control; another type throws
             // InvalidCastException.
             KnowledgeList listCtl = (KnowledgeList)value;

             if (listCtl.IsEnablePasteButton)
             {
                 return Visibility.Visible;
             }
             else
             {
                 return Visibility.Collapsed;
             }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
