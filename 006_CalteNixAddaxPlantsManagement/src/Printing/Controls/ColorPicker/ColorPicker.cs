/*
 * A combo box built entirely in code. The constructor reads every public static property of Colors
 * by reflection into a FontColor list, makes that list the items source, and builds the item
 * template. SetSelectedColor finds an entry by colour value, or appends one, then selects it.
 * SelectedColor reads the selected entry back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ColorPicker
{
  /// <summary>
  ///   A combo box listing the named colours of System.Windows.Media.Colors, each shown as a
  ///   swatch with its name. A colour set from outside that is not in the list is added to it.
  /// </summary>
  public class ColorPicker : ComboBox
  {
    private readonly List<FontColor> colors;

    public ColorPicker()
    {
      // GetValue(null, null) reads a static property with no indexer arguments. Each property of
      // Colors is a Color, so the cast holds.
      colors = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
        .Select(prop => new FontColor(prop.Name, new SolidColorBrush((Color) prop.GetValue(null, null))))
        .ToList();
      ItemsSource = colors;

      // The template puts a 14 by 14 swatch filled from the item's Brush beside a text block bound
      // to its Name.
      var swatch = new FrameworkElementFactory(typeof(Rectangle));
      swatch.SetBinding(Shape.FillProperty, new System.Windows.Data.Binding("Brush"));
      swatch.SetValue(WidthProperty, 14.0);
      swatch.SetValue(HeightProperty, 14.0);
      swatch.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
      var name = new FrameworkElementFactory(typeof(TextBlock));
      name.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
      var panel = new FrameworkElementFactory(typeof(StackPanel));
      panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      panel.AppendChild(swatch);
      panel.AppendChild(name);
      ItemTemplate = new DataTemplate { VisualTree = panel };
    }

    /// <summary>
    /// Null when nothing is selected, because the as cast gives null.
    /// </summary>
    public FontColor SelectedColor
    {
      get { return SelectedItem as FontColor; }
    }

    public void SetSelectedColor(Color color)
    {
      // Some names share one colour value, such as Aqua and Cyan, so whichever comes first in the
      // list is selected.
      var fontColor = colors.FirstOrDefault(col => col.Brush.Color == color);
      if (fontColor == null)
      {
        // The added entry is named by Color.ToString, which gives hex text such as #FF123456. It
        // stays in the list for later calls.
        fontColor = new FontColor(color.ToString(), new SolidColorBrush(color));
        colors.Add(fontColor);
        // A List raises no change notice, so the view is refreshed to show the appended entry.
        Items.Refresh();
      }
      SelectedItem = fontColor;
    }
  }
}
