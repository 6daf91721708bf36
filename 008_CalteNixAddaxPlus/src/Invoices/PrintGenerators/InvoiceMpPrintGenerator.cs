/*
 * Builds the printed content of a Sale document whose counter number uses subtype 1, titled from
 * the "MpInvoice" resource keys. CreateDocumentContent runs the base class's header,
 * seller-then-customer contractor, items, summary, payment, VAT summary and signature steps, and
 * then appends the configured invoice bottom text.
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
    class InvoiceMpPrintGenerator : BasePrintGenerator
    {
        public InvoiceMpPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
            // Contractor remarks are switched on from the start, matching
            // AddContractorRemarksPossible, which returns true.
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
            // Subtype 1 of the Sale type; EditInvoice in InvoiceControlViewModel builds the same
            // kind of number from a document's type and subtype.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Sale, 1); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // The duplicate title is read from "MpInvoiceDuplicate"; both lookups use the current
            // application culture.
            AddHeaderTable(document, DocumentStrings.ResourceManager.GetString("MpInvoice", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("MpInvoiceDuplicate", ApplicationContext.CurrentCulture), true);

            AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));

            AddItemsTable(document, null, false,true);

            AddSummaryTable(document, null, false);

            AddPaymentTable(document, null);

            AddVatSummaryTable(document, null, false);

            AddSignatureTables(document, true);

            // Goes into the document's last section, after whatever the preceding calls put there.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }
    }
}
