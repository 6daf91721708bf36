/*
 * Lists installed system font families, sorted by first family name once at construction, for a
 * font picker.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  public class TextOptionsViewModel : NotifyObjectBase
  {
    private List<FontFamily> fontNames;

    public TextOptionsViewModel()
    {
      FontNames = new List<FontFamily>(Fonts.SystemFontFamilies);
      // ArrayList.Adapter wraps the list without copying, so the non-generic FontComparer sorts
      // FontNames in place.
      ArrayList.Adapter(FontNames).Sort(new FontComparer());
    }

    public List<FontFamily> FontNames
    {
      get { return fontNames; }
      set
      {
        fontNames = value;
        RaisePropertyChanged("FontNames");
      }
    }
  }
}
