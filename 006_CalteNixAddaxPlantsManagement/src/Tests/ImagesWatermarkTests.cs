/*
 * Two ignored maintenance tests that rewrite every plant picture in the database. One adds a
 * watermark to pictures not yet marked, and the other removes it from marked ones. Both load the
 * XML configuration, point Constants.PlantImageFilesPath at a Plants folder beside the database
 * file, and resolve IPlantPictureService from the test scope. Each picture is re-encoded as PNG in
 * place, a .jpg file is renamed to .png, and the new flag and path are saved back through the
 * service.
 */
#region

using System;
using System.IO;
using System.Windows.Media.Imaging;
using Autofac;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Tests;
using NUnit.Framework;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Services;

#endregion

namespace CalteNix.Addax.PlantsManagement.Tests
{
    public class ImagesWatermarkTests : BaseDatabaseTests
    {
        [Test]
        [Ignore("Test dodaje znak wodny do wszystkich zdjęć w bazie danych wymaga aby top były jpegi bo sam zapisuje je jako png")]
        public void AddWatermarksToAllImages()
        {
            XmlConfiguration.Init(Constants.PropertyFilePath);
            // For example, a database file at base/db.fdb gives the folder base/Plants, and the
            // image path is that folder plus a trailing separator.
            string path = Path.Combine(Path.GetDirectoryName(XmlConfiguration.get(Constants.DatabasePath)), "Plants");
            Constants.PlantImageFilesPath = path + Path.DirectorySeparatorChar;

            var service = Scope.Resolve<IPlantPictureService>();
            var pictures = service.GetPictureList();
            foreach (PlantPicture pic in pictures)
            {
                if (!pic.Watermarked)
                {
                    BitmapSource source = ImageHelper.AddWatermark(AdditionalTools.BitmapFromUri(new Uri(pic.GetFullPicturePath())));
                    // FileMode.Create overwrites the file at the same path with PNG bytes, even
                    // while its name still ends in .jpg. The rename below then fixes the
                    // extension.
                    using (var stream = new FileStream(pic.GetFullPicturePath(), FileMode.Create))
                    {
                        var encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(source));
                        encoder.Save(stream);
                    }
                    if (pic.PicturePath.EndsWith(".jpg"))
                    {
                        // String.Replace swaps every ".jpg" in the path, not only the extension.
                        // For example, pics/a.jpg becomes pics/a.png.
                        File.Move(pic.GetFullPicturePath(), pic.GetFullPicturePath().Replace(".jpg", ".png"));
                        pic.PicturePath = pic.PicturePath.Replace(".jpg", ".png");
                    }
                    // The flag is set only after the file has been rewritten, so an exception
                    // during encoding leaves the picture still counted as not watermarked.
                    pic.Watermarked = true;
                    service.SavePlantPicture(pic);
                }
            }
        }

        [Test]
        [Ignore("Test usuwa znak wodny ze wszystkich zdjęć w bazie danych wymaga aby top były jpegi bo sam zapisuje je jako png")]
        public void RemoveWatermarksFromAllImages()
        {
            XmlConfiguration.Init(Constants.PropertyFilePath);
            string path = Path.Combine(Path.GetDirectoryName(XmlConfiguration.get(Constants.DatabasePath)), "Plants");
            Constants.PlantImageFilesPath = path + Path.DirectorySeparatorChar;

            var service = Scope.Resolve<IPlantPictureService>();
            var pictures = service.GetPictureList();
            foreach (PlantPicture pic in pictures)
            {
                if (pic.Watermarked)
                {
                    BitmapSource source = ImageHelper.RemoveWatermark(AdditionalTools.BitmapFromUri(new Uri(pic.GetFullPicturePath())));
                    using (var stream = new FileStream(pic.GetFullPicturePath(), FileMode.Create))
                    {
                        var encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(source));
                        encoder.Save(stream);
                    }
                    // Unlike the add test, the flag is cleared before the rename. In both tests
                    // the flag and the path are persisted together by SavePlantPicture.
                    pic.Watermarked = false;
                    if (pic.PicturePath.EndsWith(".jpg"))
                    {
                        File.Move(pic.GetFullPicturePath(), pic.GetFullPicturePath().Replace(".jpg", ".png"));
                        pic.PicturePath = pic.PicturePath.Replace(".jpg", ".png");
                    }
                    service.SavePlantPicture(pic);
                }
            }
        }
    }
}
