using System.Windows;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  /// <summary>
  ///   One choice of the size list in ImageDescriptionOptions. A Freezable, so that the bound
  ///   instance set as SelectedItem reads the options' DataContext.
  /// </summary>
  public class RadioButtonSize : Freezable
  {
    public static readonly DependencyProperty DisplayNameProperty =
      DependencyProperty.Register("DisplayName", typeof(string), typeof(RadioButtonSize));

    public static readonly DependencyProperty SizeProperty =
      DependencyProperty.Register("Size", typeof(string), typeof(RadioButtonSize));

    public string DisplayName
    {
      get { return (string) GetValue(DisplayNameProperty); }
      set { SetValue(DisplayNameProperty, value); }
    }

    public string Size
    {
      get { return (string) GetValue(SizeProperty); }
      set { SetValue(SizeProperty, value); }
    }

    protected override Freezable CreateInstanceCore()
    {
      return new RadioButtonSize();
    }
  }
}
