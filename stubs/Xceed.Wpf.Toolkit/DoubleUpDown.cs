// Stand-in for the Xceed Extended WPF Toolkit's DoubleUpDown: edits a nullable double between
// Minimum and Maximum (by default the whole double range), stepping by Increment (1 by default).
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public class DoubleUpDown : NumericUpDown<double>
    {
        static DoubleUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MinValue));
            MaximumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata((double)1));
        }

        protected override double Add(double value, double increment)
        {
            return value + increment;
        }

        protected override double Subtract(double value, double increment)
        {
            return value - increment;
        }

        protected override bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
        }
    }
}
