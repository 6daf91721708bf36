/*
 * Purchase subtypes, numbered from 0 in declaration order: Document, Order, Pricing.
 */
namespace CalteNix.Addax.Enumerations
{
    public enum PurchaseSybtypes
    {
        Document,
        Order,
        Pricing
    }
}
