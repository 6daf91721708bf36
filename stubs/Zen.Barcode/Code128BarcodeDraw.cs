// Stand-in for Zen.Barcode's Code128BarcodeDraw: draws text as a Code 128 barcode (the check
// character is always added) in black on white, bars maxBarHeight pixels high and two pixels per
// module. The drawing is done by ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Zen.Barcode
{
    public class Code128BarcodeDraw
    {
        private const int PixelsPerModule = 2;

        public Image Draw(string text, int maxBarHeight)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Height = maxBarHeight, PureBarcode = true }
            };
            // Encoded at its natural width first, so the picture can be drawn at a whole number of
            // pixels per module.
            BitMatrix matrix = writer.Encode(text);
            writer.Options.Width = matrix.Width * PixelsPerModule;
            return writer.Write(text);
        }
    }
}
