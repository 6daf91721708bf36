namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Which codes fill the document editor's position lists: offer items, products, both or none; stored by name in the configuration.
    /// </summary>
    public enum CodeUsedInFilling
    {
        [LocalizedDescription(typeof(EnumerationStrings), "CodeUsedInFilling_AllOfferCode")]
        AllOfferCode,
        [LocalizedDescription(typeof(EnumerationStrings), "CodeUsedInFilling_OfferCode")]
        OfferCode,
        [LocalizedDescription(typeof(EnumerationStrings), "CodeUsedInFilling_ProductCode")]
        ProductCode,
        [LocalizedDescription(typeof(EnumerationStrings), "CodeUsedInFilling_NoCodeOnList")]
        NoCodeOnList
    }
}
