namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Subtypes of a receipt (DocumentTypes.Cash).
    /// </summary>
    public enum ReceiptTypes
    {
        Normal = 0
    }
}
