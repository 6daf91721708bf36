namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Subtypes of an invoice (DocumentTypes.Invoice): FV, MP (cash method), margin (Marza), PF and RR.
    /// </summary>
    public enum InvoiceTypes
    {
        Vat = 0,
        VatMp = 1,
        Marza = 2,
        ProForma = 3,
        RR = 4
    }
}
