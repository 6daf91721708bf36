/*
 * A control whose whole look comes from a default style keyed by its own type, which the static
 * constructor sets up.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalteNix.Addax.PlantsManagement.Styles
{
    public class ResizeRotateChrome : Control
    {
        static ResizeRotateChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeRotateChrome),
                new FrameworkPropertyMetadata(typeof(ResizeRotateChrome)));
        }
    }
}
