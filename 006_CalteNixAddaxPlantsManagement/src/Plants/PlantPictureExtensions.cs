/*
 * Builds a picture's file path under Constants.PlantImageFilesPath from its subfolder and file
 * name, and loads that file as an image, removing the watermark through ImageHelper when
 * Watermarked is set.
 */
using System.IO;
using System.Windows.Media;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Entities;

namespace CalteNix.Addax.PlantsManagement.Plants
{
    public static class PlantPictureExtensions
    {
        public static string GetFullPicturePath(this PlantPicture plantPicture)
        {
            return Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder, plantPicture.PicturePath);
        }

        public static string GetFullTempPicturePath(this PlantPicture plantPicture)
        {
            // The prefix goes on the file name, not the folder: PicturePath a.jpg gives tempa.jpg
            // in the same subfolder.
            return Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder, "temp" + plantPicture.PicturePath);
        }

        public static ImageSource GetPictureAsImageSource(this PlantPicture picture)
        {
            return picture.Watermarked
                ? ImageHelper.RemoveWatermark(AdditionalTools.BitmapFromUri(new System.Uri(GetFullPicturePath(picture))))
                : AdditionalTools.BitmapFromUri(new System.Uri(GetFullPicturePath(picture)));
        }
    }
}
