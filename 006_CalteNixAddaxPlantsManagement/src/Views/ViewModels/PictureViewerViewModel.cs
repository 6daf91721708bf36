using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;

namespace CalteNix.Addax.PlantsManagement.Views.ViewModels
{
    /// <summary>
    /// View model of the picture viewer. It shows the pictures of one plant in PictureNumber order.
    /// </summary>
    public class PictureViewerViewModel : NotifyObjectBase
    {
        public const string PicturesProperty = "Pictures";
        public const string ImagesProperty = "Images";

        private IList<PlantPicture> pictures;

        public IList<PlantPicture> Pictures
        {
            get { return pictures; }
            set
            {
                pictures = value;
                RaisePropertyChanged(PicturesProperty);
                RaisePropertyChanged(ImagesProperty);
            }
        }

        /// <summary>
        /// The pictures as images, watermarks removed, read from the picture folder on every read.
        /// </summary>
        public IList<ImageSource> Images
        {
            get
            {
                if (pictures == null) return new List<ImageSource>();
                return pictures.OrderBy(pic => pic.PictureNumber).Select(pic => pic.GetPictureAsImageSource()).ToList();
            }
        }
    }
}
