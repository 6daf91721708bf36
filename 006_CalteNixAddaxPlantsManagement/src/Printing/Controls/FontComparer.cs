/*
 * Orders FontFamily objects by the first entry of FamilyNames, compared ordinally and so
 * case-sensitively; the object overload casts with as and forwards to the typed one.
 */
using System.Collections;
using System.Linq;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls
{
  public class FontComparer : IComparer
  {
    public int Compare(FontFamily x, FontFamily y)
    {
      return string.Compare(x.FamilyNames.FirstOrDefault().Value,
        y.FamilyNames.FirstOrDefault().Value,
        System.StringComparison.Ordinal);
    }

    public int Compare(object x, object y)
    {
      return Compare(x as FontFamily, y as FontFamily);
    }
  }
}
