/*
 * Code-behind for a text formatting panel that edits a TextBlock held inside the selected control.
 * Each handler reaches that TextBlock by casting selectedControl.Content to Border and its Child
 * to TextBlock, then changes one property directly; when selectedControl is null the handlers do
 * nothing. The content box and its label start hidden and are shown only through ShowContentBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls
{
  /// <summary>
  ///   Interaction logic for TextOptions.xaml
  /// </summary>
  public partial class TextOptions : UserControl
  {
    /// <summary>
    /// May be null; every handler checks it before casting, and a non-null control whose Content is
    /// not a Border holding a TextBlock makes the cast throw.
    /// </summary>
    private readonly ContentControl selectedControl;

    public TextOptions(ContentControl selectedControl)
    {
      this.selectedControl = selectedControl;
      InitializeComponent();

      // Fills the size list with whole values from 4 up to 263, boxed as double so the selection
      // handler can unbox them with a (double) cast.
      for (double i = 4; i < 264; i++)
      {
        fontSizeCombo.Items.Add(i);
      }

      ContentBox.Visibility = Visibility.Collapsed;
      ContentLabel.Visibility = Visibility.Collapsed;

      DataContext = new TextOptionsViewModel();
    }

    /// <summary>
    /// Toggles the weight: Bold becomes Normal, and any other weight, such as SemiBold, becomes
    /// Bold.
    /// </summary>
    private void BoldButtonClick(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null)
        ((TextBlock) ((Border) selectedControl.Content).Child).FontWeight =
          ((TextBlock) ((Border) selectedControl.Content).Child).FontWeight == FontWeights.Bold
            ? FontWeights.Normal
            : FontWeights.Bold;
    }

    private void ItalicButtonClick(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null)
        ((TextBlock) ((Border) selectedControl.Content).Child).FontStyle =
          ((TextBlock) ((Border) selectedControl.Content).Child).FontStyle == FontStyles.Italic
            ? FontStyles.Normal
            : FontStyles.Italic;
    }

    private void LeftAlignClick(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null)
        ((TextBlock) ((Border) selectedControl.Content).Child).TextAlignment = TextAlignment.Left;
    }

    private void CenterAlignClick(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null)
        ((TextBlock) ((Border) selectedControl.Content).Child).TextAlignment = TextAlignment.Center;
    }

    private void RightAlignClick(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null)
        ((TextBlock) ((Border) selectedControl.Content).Child).TextAlignment = TextAlignment.Right;
    }

    private void FontSizeComboSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (selectedControl != null) ((TextBlock) ((Border) selectedControl.Content).Child).FontSize = (double) fontSizeCombo.SelectedItem;
    }

    private void FontFamilyComboSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (selectedControl != null) ((TextBlock) ((Border) selectedControl.Content).Child).FontFamily = (FontFamily) FontFamilyCombo.SelectedItem;
    }

    private void FontColorComboSelectionChanged(object sender, RoutedEventArgs e)
    {
      if (selectedControl != null) ((TextBlock) ((Border) selectedControl.Content).Child).Foreground = fontColorCombo.SelectedColor.Brush;
    }

    /// <summary>
    /// Copies the whole box text into the TextBlock on every change, replacing what was there.
    /// </summary>
    private void ContentBoxTextChanged(object sender, TextChangedEventArgs e)
    {
      if (selectedControl != null) ((TextBlock) ((Border)selectedControl.Content).Child).Text = ContentBox.Text;
    }

    /// <summary>
    /// Counterpart to the constructor, which collapses the box and label; the caller decides when
    /// text content becomes editable.
    /// </summary>
    public void ShowContentBox()
    {
      ContentBox.Visibility = Visibility.Visible;
      ContentLabel.Visibility = Visibility.Visible;
    }
  }
}
