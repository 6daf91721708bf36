using System.Windows;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  /// <summary>
  ///   One choice of the picture scale list in ImageOptions. A Freezable, so that the bound
  ///   instance set as SelectedItem reads the options' DataContext.
  /// </summary>
  public class RadioButtonScale : Freezable
  {
    public static readonly DependencyProperty DisplayNameProperty =
      DependencyProperty.Register("DisplayName", typeof(string), typeof(RadioButtonScale));

    public static readonly DependencyProperty ScaleProperty =
      DependencyProperty.Register("Scale", typeof(double), typeof(RadioButtonScale));

    public string DisplayName
    {
      get { return (string) GetValue(DisplayNameProperty); }
      set { SetValue(DisplayNameProperty, value); }
    }

    public double Scale
    {
      get { return (double) GetValue(ScaleProperty); }
      set { SetValue(ScaleProperty, value); }
    }

    protected override Freezable CreateInstanceCore()
    {
      return new RadioButtonScale();
    }
  }
}
