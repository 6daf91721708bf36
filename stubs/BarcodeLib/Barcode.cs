// Stand-in for BarcodeLib's Barcode: encodes a value as a barcode picture in the given colours.
// The drawing is done by ZXing.Net; the code is centred across a 300 x 150 image, with its digits
// printed beneath when IncludeLabel is set.
using System;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public class Barcode
    {
        private const int ImageWidth = 300;
        private const int ImageHeight = 150;

        public AlignmentPositions Alignment { get; set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public TYPE EncodedType { get; set; }

        public bool IncludeLabel { get; set; }

        public Barcode()
        {
            Alignment = AlignmentPositions.CENTER;
            BackColor = Color.White;
            ForeColor = Color.Black;
        }

        public Image Encode(TYPE type, string data)
        {
            EncodedType = type;

            var writer = new BarcodeWriter
            {
                Format = ToFormat(type),
                Options = new EncodingOptions
                {
                    Width = ImageWidth,
                    Height = ImageHeight,
                    PureBarcode = !IncludeLabel
                },
                Renderer = new BitmapRenderer { Foreground = ForeColor, Background = BackColor }
            };
            return writer.Write(data);
        }

        private static BarcodeFormat ToFormat(TYPE type)
        {
            switch (type)
            {
                case TYPE.EAN13:
                    return BarcodeFormat.EAN_13;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
