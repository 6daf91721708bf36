/*
 * Code-behind that turns the stretch combo box's selection into the picture stretch mode stored on
 * the bound view model's configuration.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls
{
    /// <summary>
    /// Interaction logic for ImageOptions.xaml
    /// </summary>
    public partial class ImageOptions : UserControl
    {
        public ImageOptions()
        {
            InitializeComponent();
        }

        private void StretchTypeCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // DataContext must already be an ImageOptionsViewModel when the selection changes, or
            // this cast throws.
            var viewContext = (ImageOptionsViewModel)DataContext;
            // Index 0 gives Fill; any other index, or a sender that isn't a ComboBox, gives
            // Uniform.
            viewContext.Configuration.PictureStretch = combo != null && combo.SelectedIndex == 0 ? Stretch.Fill : Stretch.Uniform;
        }
    }
}
