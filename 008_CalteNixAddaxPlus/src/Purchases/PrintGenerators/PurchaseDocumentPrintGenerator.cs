/*
 * Lays out the printout of a plain purchase document, which is purchase subtype 0. It follows the
 * same section sequence as the order and pricing-request generators: header, contractor tables,
 * items, summary, payment, VAT summary and signatures. It ends with the configured bottom text
 * added to the last section. The only difference from those two generators is the header, whose
 * title and subtitle are both the "PurchaseDocument" string.
 */
using System.Text;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Printing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using Document = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Addax.Plus.Purchases.PrintGenerators
{
    class PurchaseDocumentPrintGenerator : BasePrintGenerator
    {
        public PurchaseDocumentPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
        }
        public override bool AddProductCodePossible
        {
            get
            {
                return true;
            }
        }

        public override int HandledCounterNumber
        {
            get
            {
                // Subtype 0 is the first entry in the editor's type list and the one not claimed
                // by the order (1) or pricing (2) generators.
                return CalteNix.Addax.Helpers.DocumentHelpers.GetCounterNumber(CalteNix.Addax.Enumerations.DocumentTypes.Purchase, 0);
            }
        }

        public override void CreateDocumentContent(Document document)
        {
            // The same resource key is passed as both title and subtitle, so both header texts are
            // the same string.
            base.AddHeaderTable(document,
                PurchaseStrings.ResourceManager.GetString("PurchaseDocument", ApplicationContext.CurrentCulture),
                PurchaseStrings.ResourceManager.GetString("PurchaseDocument", ApplicationContext.CurrentCulture), true);
            base.AddTopContractorsTables(document, DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture),
                DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture));
            AddItemsTable(document, null, true, true);
            base.AddSummaryTable(document, null, true);
            base.AddPaymentTable(document, null);
            base.AddVatSummaryTable(document, null, true);
            base.AddSignatureTables(document, true);
            // The text comes from the DocumentsSettings/InvoiceBottomText setting and is placed in
            // the document's last section after the signature tables.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);
        }

    }
}
