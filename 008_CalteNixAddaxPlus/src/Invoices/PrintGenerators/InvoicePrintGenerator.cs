/*
 * Prints a plain VAT invoice. CreateDocumentContent adds, in order, the numbered header with a
 * sale-date row, the seller and customer tables, and one set of item, summary, payment and VAT
 * summary tables, each passed null for the source document. It finishes with the signatures and
 * the configured bottom text.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Config;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Users;
using Document = MigraDocCore.DocumentObjectModel.Document;


namespace CalteNix.Addax.Plus.Invoices.PrintGenerators
{
    class InvoicePrintGenerator : BasePrintGenerator
    {
        public InvoicePrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        { }
        public override bool AddProductCodePossible
        {
            get { return true; }
        }

        public override int HandledCounterNumber
        {
            // Uses the counter for the Invoice type's Vat subtype, the same one the main invoice
            // editor reports.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Vat); }
        }

        public override void CreateDocumentContent(Document document)
        {
            AddHeaderTable(document, InvoiceStrings.InvoiceVAT, InvoiceStrings.InvoiceVATDuplicate, true);
            AddTopContractorsTables(document, DocumentStrings.SellerHeader, DocumentStrings.CustomerHeader);
            // Where the correction generator passes the source document, this passes null, so only
            // one set of tables is printed.
            AddItemsTable(document, null, false, true);
            AddSummaryTable(document, null, false);
            AddPaymentTable(document, null);
            AddVatSummaryTable(document, null, false);
            AddSignatureTables(document, true);
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }
    }
}
