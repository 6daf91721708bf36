using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ColorPicker
{
  /// <summary>
  /// Pairs a display name with its brush for the colour picker.
  /// </summary>
  public class FontColor
  {
    #region Properties

    /// <summary>
    ///   Name for identifying the color
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    ///   Brush of that color
    /// </summary>
    public SolidColorBrush Brush { get; set; }

    #endregion

    #region Constructor

    /// <summary>
    ///   To create this class
    /// </summary>
    /// <param name="name">name for identifying the color</param>
    /// <param name="brush">brush of that color</param>
    public FontColor(string name, SolidColorBrush brush)
    {
      Name = name;
      Brush = brush;
    }

    #endregion

    #region Overrides

    /// <summary>
    ///   Equals:  to see if objects are equal
    /// </summary>
    /// <param name="obj">object you are comparing it to</param>
    /// <returns>true if they are the same</returns>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      var fontColor = obj as FontColor;
      if (fontColor == null)
      {
        return false;
      }

      // Both the name and the brush must match. Brush.Equals compares brush instances, so two
      // brushes of the same colour count as different.
      return Name == fontColor.Name && Brush.Equals(fontColor.Brush);
    }

    /// <summary>
    ///   Equals:  to see if objects are equal
    /// </summary>
    /// <param name="p">object you are comparing it to</param>
    /// <returns>true if they are the same</returns>
    public bool Equals(FontColor p)
    {
      // If parameter is null return false:
      if (p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return Name == p.Name && Brush.Equals(p.Brush);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override string ToString()
    {
      // Example: a colour named Red prints as "FontColor [Color=Red, " followed by the brush text
      // and "]".
      return "FontColor [Color=" + Name + ", " + Brush + "]";
    }

    #endregion
  }
}
