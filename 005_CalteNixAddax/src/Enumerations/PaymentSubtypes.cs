namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Subtypes of a payment document (KP, ZP, ZD); the number is the document subtype.
    /// </summary>
    public enum PaymentSubtypes
    {
        KP = 0,
        MoneyTransfer = 1,
        WithDocument = 2
    }
}
