/*
 * Code-behind for a shape options panel: the given Shape is wrapped in a ShapesOptionsViewModel as
 * DataContext, and each colour-picker change passes the chosen brush to the view model, which
 * writes it to the shape's Stroke.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls
{
  /// <summary>
  ///   Interaction logic for ShapesOptions.xaml
  /// </summary>
  public partial class ShapesOptions : UserControl
  {
    public ShapesOptions(Shape content)
    {
      InitializeComponent();
      DataContext = new ShapesOptionsViewModel(content);
    }

    private void FontColorComboSelectionChanged(object sender, RoutedEventArgs e)
    {
      var datacontext = (ShapesOptionsViewModel) DataContext;

      datacontext.SelectedColor = fontColorCombo.SelectedColor.Brush;
    }
  }
}
