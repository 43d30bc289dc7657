/*
 * Decides the visibility of a KnowledgeList's edit buttons from its mode flags, with the converter
 * parameter naming the button. Outside edit mode every button is collapsed. In recycle mode the
 * button named "Recycle" is collapsed, otherwise the one named "Del"; all others are visible. For
 * example, edit mode off recycle mode with parameter "Del" gives Collapsed, while parameter
 * "Recycle" gives Visible.
 */
using System;
using System.Windows.Data;
using KnowledgeBase;
using System.Windows;
using ZENRATOR;

namespace KnowledgeBase.ValueConverter
{
    public class KnowledgeListBtnVisibilityConverter : System.Windows.Data.IValueConverter 
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be the KnowledgeList itself; another type throws
            // InvalidCastException, and null fails on the next line.
            KnowledgeList listCtl = (KnowledgeList)value;

            if (listCtl.IsEditMode == false)
            {
                return Visibility.Collapsed;
            }

            if (listCtl.IsRecycleMode)
            {
                if (parameter != null && parameter.ToString() == "Recycle")
                {
                    return Visibility.Collapsed;
                }
            }
            else
            {
                if (parameter != null && parameter.ToString() == "Del")
                {
                    return Visibility.Collapsed;
                }
            }

            return Visibility.Visible;
            
        }

        /// <summary>
        /// Binding must be one-way, since converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
