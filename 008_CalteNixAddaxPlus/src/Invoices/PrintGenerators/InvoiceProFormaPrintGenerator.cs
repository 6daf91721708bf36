/*
 * Builds the printed content of a Sale document whose counter number uses subtype 3, with titles
 * from the "ProformaInvoice" resource keys. CreateDocumentContent adds the base class's header,
 * seller-then-customer contractor, items, summary, payment, VAT summary and signature blocks and
 * finishes with the configured invoice bottom text.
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
    class InvoiceProFormaPrintGenerator : BasePrintGenerator
    {
        public InvoiceProFormaPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
            // Contractor remarks start enabled; AddContractorRemarksPossible returns true for this
            // generator.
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
            // Subtype 3 of the Sale type, built by the same DocumentHelpers.GetCounterNumber call
            // that EditInvoice in InvoiceControlViewModel uses to choose an editor.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Sale, 3); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // The second string, from "ProformaInvoiceDuplicate", is the duplicate title; both are
            // read in the current application culture.
            AddHeaderTable(document, DocumentStrings.ResourceManager.GetString("ProformaInvoice", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("ProformaInvoiceDuplicate", ApplicationContext.CurrentCulture), true);

            AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));

            AddItemsTable(document, null,false,true);

            AddSummaryTable(document, null, false);

            AddPaymentTable(document, null);

            AddVatSummaryTable(document, null, false);

            AddSignatureTables(document, true);

            // Appended to the last section, so this text comes after everything the calls above
            // added to it.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }
    }
}
