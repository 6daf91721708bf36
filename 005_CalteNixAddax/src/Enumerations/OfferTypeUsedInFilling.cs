/*
 * Declares seven choices of item-state combinations. Each member carries a key into
 * EnumerationStrings for its shown text, and each key is the enum name, an underscore and the
 * member name.
 */
namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Which offer items (by state) fill the document editor's position lists.
    /// </summary>
    public enum OfferTypeUsedInFilling
    {
        /// <summary>
        /// The members have no explicit numbers, so they take 0 to 6 in the order written.
        /// Inserting a member above another shifts the numbers of all members after it.
        /// </summary>
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOn")]
        OfferItemsWithStatusOn,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOff")]
        OfferItemsWithStatusOff,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOnto")]
        OfferItemsWithStatusOnto,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOn")]
        OfferItemsWithStatusOffAndOn,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOnAndOnto")]
        OfferItemsWithStatusOnAndOnto,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOnto")]
        OfferItemsWithStatusOffAndOnto,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferTypeUsedInFilling_OfferItemsAll")]
        OfferItemsAll
    }
}
