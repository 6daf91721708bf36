/*
 * Lays out the printed receipt with the shared print generator's table builders: a header with
 * original and duplicate titles, seller and customer tables, items, summary, payment, VAT summary
 * and signatures. Titles and headers are looked up in the current culture. Receiver data is
 * reported only when the document being rendered has a receiver contractor.
 */
using System.Resources;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Printing;
using MigraDocCore.DocumentObjectModel;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.Receipts.PrintGenerators
{
    class ReceiptPrintGenerator : BasePrintGenerator
    {
        private bool addDocumentReceiverData;

        public ReceiptPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
        }

        public override bool AddDocumentReceiverData
        {
            get { return addDocumentReceiverData; }
        }

        public override bool AddProductCodePossible
        {
			get { return true; }
        }

        public override int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt); }
        }

        public override void CreateDocumentContent(Document document)
        {
            AddHeaderTable(document, ReceiptStrings.ResourceManager.GetString("Receipt", ApplicationContext.CurrentCulture), ReceiptStrings.ResourceManager.GetString("ReceiptDuplicate", ApplicationContext.CurrentCulture));
            // This is set on each render from CurrentDocument, before the contractor tables are
            // added, so the AddDocumentReceiverData value matches this document. It stays false
            // until the first call.
            addDocumentReceiverData = CurrentDocument.ReceiverContractor != null;
            AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));
            AddItemsTable(document, null, false, true);
            AddSummaryTable(document, null, false);
            AddPaymentTable(document, null);
            AddVatSummaryTable(document, null, false);
            AddSignatureTables(document, true);
        }
    }
}
