// Stand-in for BarcodeLib's TYPE enumeration: the symbologies the callers encode.
namespace BarcodeLib
{
    public enum TYPE
    {
        EAN13
    }
}
