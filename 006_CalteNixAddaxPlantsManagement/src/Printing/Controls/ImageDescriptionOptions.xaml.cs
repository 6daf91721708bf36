/*
 * Code-behind for a user control with no logic of its own; the constructor only loads the layout
 * defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls
{
    /// <summary>
    /// Interaction logic for ImageDescriptionOptions.xaml
    /// </summary>
    public partial class ImageDescriptionOptions : UserControl
    {
        public ImageDescriptionOptions()
        {
            InitializeComponent();
        }
    }
}
