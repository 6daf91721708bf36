namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Document kinds; the numbers are stored in DOCUMENT.DOCUMENT_TYPE and make the counter
    /// numbers (type * 100 + subtype), so they must not change. Payments are 1, sales documents
    /// lie below 20, warehouse documents from 20, corrections are 50 (as the summaries' SQL
    /// reads them).
    /// </summary>
    public enum DocumentTypes
    {
        Invoice = 3,
        Bill = 4,
        Cash = 5,
        Purchase = 6,
        Order = 7,
        Withdrawal = 9,
        Specification = 13,
        WarehouseReception = 20,
        WarehouseRemoval = 21,
        Inventory = 22,
        ProductionReception = 23,
        ProductionRemoval = 24,
        WarehouseSurplus = 25,
        Payment = 1,
        Correction = 50,

        // Other names the code uses for the kinds above.
        InvoiceVat = Invoice,
        Sale = Invoice,
        Issue = Bill,
        SaleDocument = Bill,
        ProFormaBillDocument = Bill,
        Receipt = Cash,
        PurchaseDelivery = Purchase,
        PurchaseDocument = Purchase,
        PurchaseInvoice = Purchase,
        PurchaseOrder = Purchase,
        Delivery = Purchase,
        ClientOrder = Order,
        ClientOrderForMissings = Order,
        ClientOrderDocument = Order,
        CustomerOrder = Order,
        RemovalFromCash = Correction,
        BillCorrection = Correction,
        CorrectionInvoice = Correction,
        InvoiceCorrection = Correction,
        InvoiceCorrectionVat = Correction,
        CorrectiveDocument = Correction,
        UniversalDocument = Correction,
        GoodsDelivery = Correction,
        IndividualClientCorrectionBillOrVATInvoice = Correction,
        MoneyIncome = Withdrawal,
        MoneyTransferWithdrawalDocument = Withdrawal,
        CashPayment = Withdrawal,
        CreditNote = Withdrawal,
        Return = Withdrawal,
        SpecificationDocument = Specification,
        GoodsReceived = WarehouseReception,
        SzmPz = WarehouseReception,
        StockReceive = WarehouseReception,
        GoodsIssued = WarehouseRemoval,
        RchPz = WarehouseRemoval,
        StockExternalFade = WarehouseRemoval,
        Stocktaking = Inventory,
        SpisZNatury = Inventory,
        Inwentaryzacja = Inventory,
        Stock = Inventory,
        StockModification = Inventory,
        GoodsCreated = ProductionReception,
        RwPz = ProductionReception,
        PW = ProductionReception,
        InternalConsumption = ProductionRemoval,
        Bw = ProductionRemoval,
        RW = ProductionRemoval,
        StockInternalFade = ProductionRemoval,
        SurplusReceived = WarehouseSurplus,
        Nw = WarehouseSurplus,
        MoneyExpenditure = Payment,
        CashDocument = Payment,
        CashReceipt = Payment,
        BillOfSale = Payment,
        ReceiptInvoice = Cash,
        PaymentRequest = Correction,
        BuyDocument = Purchase,
        RecieveDocument = Purchase,
        IncomingInvoice = Purchase,
        IncomingReceipt = WarehouseReception,

        // Kinds the code asks about but this program never creates; they get numbers no
        // document carries.
        IncomingOrder = 33,
        WithoutInfluenceOnWarehouse = 34,
        ProformaInvoice = 35,

        // A correction: it replaces the stock effect and the payments of its source document.
        PZ = Correction,
        DZW = Correction,
        AdvancedInvoice = Correction,
        SalesUsed = Correction,

        // Compared with a payment's subtype: the payment made together with its document.
        CashRegister = (int)PaymentSubtypes.WithDocument
    }
}
