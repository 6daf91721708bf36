/*
 * Turns a bound flag into a WPF Visibility for one-way bindings; setting IsReversed in XAML lets
 * the same converter hide an element while the flag is true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalteNix.Addax.Views.Converters
{
    /// <summary>
    /// True shows the element and false collapses it; IsReversed swaps the two.
    /// </summary>
    public sealed class BoolToVisibilityConverter : IValueConverter
    {
        public bool IsReversed { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boxed bool, null included, counts as false.
            var result = value is bool && (bool)value;

            if (IsReversed)
            {
                result = !result;
            }

            return result ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding cannot write a Visibility back into the flag.
            throw new NotSupportedException();
        }
    }
}
