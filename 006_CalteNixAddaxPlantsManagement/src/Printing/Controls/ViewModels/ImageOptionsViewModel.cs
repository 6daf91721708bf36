/*
 * View model exposing an ImageConfiguration and a list of picture numbers derived from it.
 * Replacing Configuration raises notifications for Configuration, PicturesNumbers and
 * ImageNumberVisible, so bound views re-read values from the new configuration.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  public class ImageOptionsViewModel : NotifyObjectBase
  {
    private const string ConfigurationProperty = "Configuration";
    private const string PicturesNumbersProperty = "PicturesNumbers";

    private ImageConfiguration configuration;

    public ImageConfiguration Configuration
    {
      get { return configuration; }
      set
      {
        configuration = value;

        RaisePropertyChanged(ConfigurationProperty);
        RaisePropertyChanged(PicturesNumbersProperty);
        RaisePropertyChanged("ImageNumberVisible");
      }
    }

    public List<int> PicturesNumbers
    {
      get
      {
        // Builds 1 to AvailablePictures on each read; for example 3 available gives 1, 2, 3, while
        // a null configuration or 0 gives an empty list.
        var result = new List<int>();
        if (Configuration == null) return result;
        for (int i = 1; i <= Configuration.AvailablePictures; i++)
        {
          result.Add(i);
        }
        return result;
      }
      set
      {
        RaisePropertyChanged(PicturesNumbersProperty);
      }
    }
  }
}
