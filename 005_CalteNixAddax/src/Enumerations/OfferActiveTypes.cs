namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// State of an offer item; stored by name (ACTIVITY_STATUS_AS_STRING). Deleted items stay as the product's placeholder entry.
    /// </summary>
    public enum OfferActiveTypes
    {
        [LocalizedDescription(typeof(EnumerationStrings), "OfferActiveTypes_Active")]
        Active,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferActiveTypes_Inactive")]
        Inactive,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferActiveTypes_Deleted")]
        Deleted,
        [LocalizedDescription(typeof(EnumerationStrings), "OfferActiveTypes_Unknown")]
        Unknown
    }
}
