/*
 * Binding converter that subtracts 220 from a double and truncates to int, e.g. 500.7 gives 280;
 * null gives the string "100", and ConvertBack always returns null.
 */
using System;
using System.Windows.Data;

namespace CalteNix.Addax
{
    internal class ImageMaxHeightConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if( value == null )
                return "100";
            return (int)((double)value - 220);
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
