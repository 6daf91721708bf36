/*
 * Formats a double length as centimetre text for display: divides by Constants.DotsPerInch,
 * multiplies by Constants.CmInInch and rounds to two decimals. ConvertBack always returns null.
 */
using System;
using System.Windows.Data;


namespace CalteNix.Addax.PlantsManagement.Styles
{
    public class DoubleFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a boxed double.
            double width = (double)value;
            return (Math.Round(width / Constants.DotsPerInch * Constants.CmInInch, 2)) + "cm";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

}
