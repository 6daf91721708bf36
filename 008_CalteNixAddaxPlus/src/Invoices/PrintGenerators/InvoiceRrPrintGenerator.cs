/*
 * Builds the printed content of a Sale document whose counter number uses subtype 4, titled from
 * the "RrInvoice" resource keys. CreateDocumentContent follows the same header, contractor, items,
 * summary, payment, VAT summary and signature sequence as the other generators, but passes the
 * customer header before the seller header.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Document = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Addax.Plus.Invoices.PrintGenerators
{
    class InvoiceRrPrintGenerator : BasePrintGenerator
    {
        public InvoiceRrPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
            // Contractor remarks start enabled, matching AddContractorRemarksPossible returning
            // true.
            AddContractorRemarks = true;
        }

        public override bool AddContractorRemarksPossible
        {
            get { return true; }
        }

        public override bool AddProductCodePossible
        {
            get { return true; }
        }

        public override int HandledCounterNumber
        {
            // Subtype 4 of the Sale type; EditInvoice in InvoiceControlViewModel derives the same
            // kind of number from a document's type and subtype.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Sale, 4); }
        }

        public override void CreateDocumentContent(Document document)
        {
            AddHeaderTable(document, DocumentStrings.ResourceManager.GetString("RrInvoice", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("RrInvoiceDuplicate", ApplicationContext.CurrentCulture), true);

            // Customer header first and seller header second, the reverse of the Marza, Mp and pro
            // forma generators, so the first header argument here is the customer one.
            AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture));

            AddItemsTable(document, null, false,true);

            AddSummaryTable(document, null, false);

            AddPaymentTable(document, null);

            AddVatSummaryTable(document, null, false);

            AddSignatureTables(document, true);

            // Placed in the last section, after whatever the preceding calls added there.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }
    }
}
