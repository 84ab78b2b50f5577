/*
 * Binding converter that shows an element only for an Item with at least one subitem; anything
 * else, including null or non-Item values, yields Hidden, which keeps the element's layout space.
 */
using System;
using System.Windows.Data;
using MILATOR.Wordwall.Core.ContentDatas;
using System.Windows;

namespace MILATOR.Wordwall.View.Edit.Editors
{
  class SubitemsConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
    {
      Item item = value as Item;
      if( item != null && item.Items != null && item.Items.Count > 0 )
      {
        return Visibility.Visible;
      }
      return Visibility.Hidden;
    }

    public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
    {
      throw new NotImplementedException();
    }
  }
}
