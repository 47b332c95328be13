/*
 * Returns true when the bound TreeViewItem is the last container of its parent ItemsControl, so
 * the connector line can end there; converting back always gives false.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Converters
{
    /// <summary>
    /// Path convertor - the tree view connector displayed
    /// </summary>
    public class TreeViewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = (TreeViewItem)value;
            var ic = ItemsControl.ItemsControlFromItemContainer(item);
            // With three items, index 2 gives true and indexes 0 and 1 give false.
            return ic.ItemContainerGenerator.IndexFromContainer(item) == ic.Items.Count - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
