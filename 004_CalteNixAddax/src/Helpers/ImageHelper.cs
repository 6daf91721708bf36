/*
 * Builds images for PDF documents and produces watermarked or restored photos. The watermark path
 * brightens a horizontal band of the photo by shifting each colour byte, then paints a logo over
 * its bottom-right corner; the removal path shifts the same band back. Pixel work is done on raw
 * Pbgra32 byte arrays copied out of the bitmap and rebuilt into a new BitmapSource.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Properties;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using PdfImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace CalteNix.Addax.Helpers
{
    public class ImageHelper
    {
        /// <summary>
        /// Amount added to or subtracted from each blue, green and red byte inside the band.
        /// </summary>
        private const byte ValueMoved = 50;

        /// <summary>
        /// An image file for the MigraDoc documents, which read images through ImageSharp.
        /// </summary>
        public static PdfImageSource.IImageSource PdfImageFromFile(string path)
        {
            // The MigraDoc image backend is installed on the first call and reused afterwards.
            if (PdfImageSource.ImageSourceImpl == null)
                PdfImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            return PdfImageSource.FromFile(path);
        }
        public static BitmapSource RemoveWatermark(BitmapImage photoImage)
        {
            // Subtracting the same shift reverses the band brightening, because byte arithmetic
            // wraps in both directions.
            return ModifyImage(photoImage, false);
        }
        public static BitmapSource AddWatermark(BitmapImage photoImage)
        {
            return AddWaterMark(ModifyImage(photoImage));
        }

        private static BitmapSource ModifyImage(BitmapImage photoImage, bool addValues = true)
        {
            // Calculate stride of source
            int stride = photoImage.PixelWidth * 4;

            // Create data array to hold source pixel data
            int size = photoImage.PixelHeight * stride;
            // Four bytes per pixel with no padding, so a 100x50 photo needs 100*4*50 = 20000
            // bytes; converting to Pbgra32 first fixes the layout whatever the source format.
            byte[] sourcePixelData = new byte[size];
            // Copy source image pixels to the data array
            new FormatConvertedBitmap(photoImage, PixelFormats.Pbgra32, null, 0).CopyPixels(sourcePixelData, stride, 0);

            int height = 250;
            if (photoImage.PixelHeight < height) height = photoImage.PixelHeight;

            int middleH = 0;
            // The band is at most 250 rows, centred vertically: a 600-row photo gives middleH 175
            // and rows 175 to 424, while a 200-row photo is shifted in full.
            if (photoImage.PixelHeight > height) middleH = (photoImage.PixelHeight - height)/2;

            for (int x = 0; x < photoImage.PixelWidth; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // Byte offset of pixel (x, y+middleH); offsets i to i+2 hold blue, green and
                    // red, and the alpha byte at i+3 is left unchanged.
                    int i = (((y+middleH)*(stride)) + (4*x));
                    if(addValues)
                    {
                        ApplyPixelModifier(sourcePixelData, i, ValueMoved);
                        ApplyPixelModifier(sourcePixelData, i + 1, ValueMoved);
                        ApplyPixelModifier(sourcePixelData, i + 2, ValueMoved);
                    }
                    else
                    {
                        RemovePixelModifier(sourcePixelData, i, ValueMoved);
                        RemovePixelModifier(sourcePixelData, i + 1, ValueMoved);
                        RemovePixelModifier(sourcePixelData, i + 2, ValueMoved);
                    }                                    
                }
            }

            // Convert dataarray to bitmap
            PixelFormat format = PixelFormats.Pbgra32;
            
            BitmapSource result = BitmapSource.Create(
                photoImage.PixelWidth, photoImage.PixelHeight,
                photoImage.DpiX, photoImage.DpiY,
                format,
                null, sourcePixelData, stride);
            return result;
        }

        private static BitmapSource AddWaterMark(BitmapSource photoImage)
        {
            // The logo is read from a pack URI resource of the application assembly on every call.
            var bitLogoiType = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/logotypbialy.png"));


            // Calculate stride of source
            int stride = photoImage.PixelWidth * 4;

            // Create data array to hold source pixel data
            int size = photoImage.PixelHeight * stride;
            byte[] sourcePixelData = new byte[size];
            // Copy source image pixels to the data array
            photoImage.CopyPixels(sourcePixelData, stride, 0);


            // Calculate stride of source
            int strideLogo = bitLogoiType.PixelWidth * 4;

            // Create data array to hold source pixel data
            int sizeLogo = bitLogoiType.PixelHeight * strideLogo;
            byte[] sourceLogoPixelData = new byte[sizeLogo];
            // Copy source image pixels to the data array
            bitLogoiType.CopyPixels(sourceLogoPixelData, strideLogo, 0);


            int height = 250;
            if (photoImage.PixelHeight < height) height = photoImage.PixelHeight;

            int middleH = 0;
            if (photoImage.PixelHeight > height) middleH = (photoImage.PixelHeight - height) / 2;

            for (int xLogo = bitLogoiType.PixelWidth-1; xLogo > 0; xLogo--)
            {
                for (int yLogo = bitLogoiType.PixelHeight-1; yLogo > 0; yLogo--)
                {
                    // Offset in the photo that aligns the logo's bottom-right pixel with the
                    // photo's: for a 100x40 logo on an 800x600 photo, logo pixel (99, 39) lands on
                    // (799, 599) and (1, 1) on (701, 561).
                    int yj = ((photoImage.PixelHeight-1 - (bitLogoiType.PixelHeight-1 - yLogo)) * (stride)) + (4 * (photoImage.PixelWidth-1-(bitLogoiType.PixelWidth-1 - xLogo)));
                    int xj = ((yLogo) * (strideLogo)) + (4 * xLogo);
                    // Only logo pixels with non-zero alpha are copied, so transparent areas keep
                    // the photo's colours; the photo's alpha byte is not overwritten.
                    if (sourceLogoPixelData[xj + 3] > 0)
                    {
                        sourcePixelData[yj] = sourceLogoPixelData[xj];
                        sourcePixelData[yj + 1] = sourceLogoPixelData[xj + 1];
                        sourcePixelData[yj + 2] = sourceLogoPixelData[xj + 2];
                    }
                }
            }

            // Convert dataarray to bitmap
            PixelFormat format = PixelFormats.Pbgra32;

            BitmapSource result = BitmapSource.Create(
                photoImage.PixelWidth, photoImage.PixelHeight,
                photoImage.DpiX, photoImage.DpiY,
                format,
                null, sourcePixelData, stride);
            return result;
        }

        private static void ApplyPixelModifier(byte[] pixels, int index, byte valueMoved)
        {
            // In an unchecked context the byte wraps modulo 256: 230 + 50 gives 24, and the 24 -
            // 50 in RemovePixelModifier gives 230 back.
            pixels[index] += valueMoved;
        }
        private static void RemovePixelModifier(byte[] pixels, int index, byte valueMoved)
        {            
            pixels[index] -= valueMoved;
        }
    }


}
