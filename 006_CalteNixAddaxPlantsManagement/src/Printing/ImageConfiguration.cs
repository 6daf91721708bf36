/*
 * Holds the image settings used when printing as bindable properties: which picture to use, how it
 * is stretched, how many pictures can be chosen from, and whether the picture-number selector is
 * shown. Each setter stores the value and then calls RaisePropertyChanged with that property's
 * name. The constructor sets defaults through the setters, so notifications are raised during
 * construction as well.
 */
using System.Linq;
using CalteNix.Addax.Entities;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    public class ImageConfiguration : NotifyObjectBase
    {
        /// <summary>
        /// These strings are the names passed to RaisePropertyChanged, so each must stay identical
        /// to its property name; renaming a property means updating its constant too.
        /// </summary>
        public const string PictureNumberProperty = "PictureNumber";
        public const string PictureStretchProperty = "PictureStretch";
        public const string AvailablePicturesProperty = "AvailablePictures";

        #region Public properties

        private int pictureNumber;
        public int PictureNumber
        {
            get
            {
                return pictureNumber;
            }
            set
            {
                // Any int is accepted, and the notification is raised even when the new value
                // equals the old one.
                pictureNumber = value;
                RaisePropertyChanged(PictureNumberProperty);
            }
        }
        private Stretch pictureStretch;
        public Stretch PictureStretch
        {
            get
            {
                return pictureStretch;
            }
            set
            {
                pictureStretch = value;
                RaisePropertyChanged(PictureStretchProperty);
            }
        }

        private int availablePictures;
        public int AvailablePictures
        {
            get
            {
                return availablePictures;
            }
            set
            {
                availablePictures = value;
                RaisePropertyChanged(AvailablePicturesProperty);
            }
        }
        #endregion

        #region Constructors
        public ImageConfiguration()
        {
            // Defaults are picture 1 out of 5 available, drawn with Stretch.Fill so the image
            // fills its area without keeping its aspect ratio.
            this.PictureNumber = 1;

            this.AvailablePictures = 5;

            this.PictureStretch = Stretch.Fill;

        }
        #endregion

        private System.Windows.Visibility imageNumberVisible = System.Windows.Visibility.Visible;
        /// <summary>
        /// Show the ediatble radiobutton to select apicture from Picture Files
        /// </summary>
        public System.Windows.Visibility ImageNumberVisible
        {
            get
            {
                return imageNumberVisible;
            }
            set
            {
                imageNumberVisible = value;
                // Unlike the other properties, this one passes a literal name, so it must be
                // edited by hand if the property is renamed.
                RaisePropertyChanged("ImageNumberVisible");
            }
        }
    }
}
