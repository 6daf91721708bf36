/*
 * View model holding an ImageDescriptionConfiguration for binding, notifying when it is replaced,
 * plus a fixed list of sizes 1 through 40 for a picker.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  public class ImageDescriptionOptionsViewModel : NotifyObjectBase
  {
    private ImageDescriptionConfiguration configuration;

    public ImageDescriptionConfiguration Configuration
    {
      get { return configuration; }
      set
      {
        configuration = value;

        RaisePropertyChanged("Configuration");
      }
    }


    /// <summary>
    /// A new list is built on each read, so changes made to a returned list do not persist.
    /// </summary>
    public List<uint> SizeValues
    {
      get
      {
        return new List<uint> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40 };
      }
    }

  }
}
