/*
 * Lists the kinds of value an imported document position can hold, with None = 0 for no value.
 * Each member's LocalizedDescription attribute names a resource class and key for its display
 * text.
 */
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Products;

namespace CalteNix.Addax.Documents.Import
{
	public enum DocumentPositionDataType
    {
        [LocalizedDescription(typeof(DocumentStrings), "NoValueColumn")]
        None = 0,
        /// <summary>
        /// PlantName takes its display text from the ProductName key of ProductStrings, not from a
        /// plant-specific key.
        /// </summary>
        [LocalizedDescription(typeof(ProductStrings), "ProductName")]
        PlantName = 1,
        [LocalizedDescription(typeof(OfferStrings), "Container")]
        Container = 2,
        [LocalizedDescription(typeof(OfferStrings), "Size")]
        Size = 3,
        [LocalizedDescription(typeof(DocumentStrings), "Quantity")]
        Quantity = 4,
        [LocalizedDescription(typeof(DocumentStrings), "NetPrice")]
        NetPrice = 5,
        [LocalizedDescription(typeof(DocumentStrings), "GrossPrice")]
        GrossPrice = 6,
        [LocalizedDescription(typeof(DocumentStrings), "PurchaseNetPrice")]
        PurchaseNetPrice = 7
    }
}
