/*
 * Defines an attached bool property that moves keyboard focus to an element when a binding or
 * setter turns it true.
 */
using System.Windows;

namespace CalteNix.Addax.Helpers
{
    public class FocusAttacher
    {
        public static readonly DependencyProperty FocusProperty =
            DependencyProperty.RegisterAttached("Focus", typeof (bool), typeof (FocusAttacher),
                new PropertyMetadata(false, FocusChanged));

        public static bool GetFocus(DependencyObject d)
        {
            return (bool) d.GetValue(FocusProperty);
        }

        public static void SetFocus(DependencyObject d, bool value)
        {
            d.SetValue(FocusProperty, value);
        }

        private static void FocusChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true focuses, so setting true again while it is already true does
            // nothing; the target is cast to UIElement.
            if ((bool) e.NewValue)
            {
                ((UIElement) sender).Focus();
            }
        }
    }
}
