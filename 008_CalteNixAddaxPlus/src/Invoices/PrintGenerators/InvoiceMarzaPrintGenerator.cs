/*
 * Builds the printed content of a Sale document whose counter number is formed with subtype 2 and
 * whose titles come from the "MarzaInvoice" resource keys. CreateDocumentContent adds the base
 * class's header, seller-then-customer contractor, items, summary, payment, VAT summary and
 * signature blocks, then appends the configured invoice bottom text.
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
    class InvoiceMarzaPrintGenerator : BasePrintGenerator
    {
        public InvoiceMarzaPrintGenerator(IPaymentService paymentService):base(paymentService)
        {
            // Contractor remarks start enabled, consistent with AddContractorRemarksPossible
            // returning true.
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
            // Combines the Sale type with subtype 2; InvoiceControlViewModel.EditInvoice calls the
            // same DocumentHelpers.GetCounterNumber with a document's type and subtype to pick its
            // editor.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Sale, 2); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // The second title comes from the "MarzaInvoiceDuplicate" key; both strings are looked
            // up in the current application culture.
            AddHeaderTable(document, DocumentStrings.ResourceManager.GetString("MarzaInvoice",ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("MarzaInvoiceDuplicate", ApplicationContext.CurrentCulture), true);

            AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));

            AddItemsTable(document, null,false,true);

            AddSummaryTable(document, null, false);

            AddPaymentTable(document, null);

            AddVatSummaryTable(document, null, false);

            AddSignatureTables(document, true);

            // Added to the document's last section, so the configured text follows whatever the
            // calls above placed there.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }
    }
}
