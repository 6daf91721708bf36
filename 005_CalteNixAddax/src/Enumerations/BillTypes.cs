namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Subtypes of a bill (DocumentTypes.Bill): RS and RF.
    /// </summary>
    public enum BillTypes
    {
        Normal = 0,
        ProForma = 1
    }
}
