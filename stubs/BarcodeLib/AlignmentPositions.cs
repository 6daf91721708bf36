// Stand-in for BarcodeLib's AlignmentPositions: where the code sits across the image width.
namespace BarcodeLib
{
    public enum AlignmentPositions
    {
        CENTER
    }
}
