// Stand-in for the Xceed Extended WPF Toolkit's IntegerUpDown: edits a nullable int between
// Minimum and Maximum (by default the whole int range), stepping by Increment (1 by default).
using System.Globalization;
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : NumericUpDown<int>
    {
        static IntegerUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(int.MinValue));
            MaximumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(int.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata((int)1));
        }

        protected override int Add(int value, int increment)
        {
            return value + increment;
        }

        protected override int Subtract(int value, int increment)
        {
            return value - increment;
        }

        protected override bool TryParse(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
    }
}
