namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Subtypes of a client order (DocumentTypes.Order): ZK and KB (order of missing items).
    /// </summary>
    public enum ClientOrderDocumentSubtypes
    {
        MissingOrder = 1
    }
}
