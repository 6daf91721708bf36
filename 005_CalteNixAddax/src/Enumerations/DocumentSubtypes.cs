namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Document subtypes shared by several document types; int constants because subtypes are
    /// stored and passed on as plain numbers.
    /// </summary>
    public static class DocumentSubtypes
    {
        public const int None = 0;
        public const int ProFormaBill = 1;
        // Other names the code uses: the plain subtype of a receipt, an order or a correction,
        // the payment made with its document (ZD) and the correction of a bill (KR).
        public const int Receipt = None;
        public const int FiscalDocument = None;
        public const int Undefined = None;
        public const int CashReceipt = (int)PaymentSubtypes.WithDocument;
        public const int BillCorrection = 4;
    }
}
