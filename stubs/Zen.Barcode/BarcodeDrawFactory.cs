// Stand-in for Zen.Barcode's BarcodeDrawFactory: hands out the barcode drawers the callers use.
namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        private static readonly Code128BarcodeDraw code128WithChecksum = new Code128BarcodeDraw();

        public static Code128BarcodeDraw Code128WithChecksum
        {
            get { return code128WithChecksum; }
        }
    }
}
