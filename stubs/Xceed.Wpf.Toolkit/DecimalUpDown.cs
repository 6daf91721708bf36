// Stand-in for the Xceed Extended WPF Toolkit's DecimalUpDown: edits a nullable decimal between
// Minimum and Maximum (by default the whole decimal range), stepping by Increment (1 by default).
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : NumericUpDown<decimal>
    {
        static DecimalUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(decimal.MinValue));
            MaximumProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(decimal.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata((decimal)1));
        }

        protected override decimal Add(decimal value, decimal increment)
        {
            return value + increment;
        }

        protected override decimal Subtract(decimal value, decimal increment)
        {
            return value - increment;
        }

        protected override bool TryParse(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
