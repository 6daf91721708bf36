/*
 * Lays out a pro forma bill, registered under the Bill type with subtype 1 so the factory's lookup
 * keeps it apart from the ordinary bill generator. The content order and all product-column flags
 * match the bill generator: header, seller and customer tables, items with asUnitPrice false,
 * summary, payment, signatures and a closing paragraph. Only the two header resource keys differ.
 * It does not override the unit-price and value column headers, so those come from the base class.
 */
using System.Text;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace CalteNix.Addax.Printing
{
    public class ProFormaBillPrintGenerator : BasePrintGenerator
    {
        public ProFormaBillPrintGenerator(IPaymentService paymentService) : base(paymentService)
        {
        }

        public override bool AddProductCodePossible
        {
            get { return true; }
        }

        public override bool PrintEuroValuePossible
        {
            get { return true; }
        }

        public override int HandledCounterNumber
        {
            // A document whose type is Bill and whose subtype is 1 resolves to this generator
            // through the factory lookup.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Bill, 1); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // Header texts come from the ProFormaBill and ProFormaBillDuplicate resource keys in
            // the current culture.
            AddHeaderTable(document,
                           DocumentStrings.ResourceManager.GetString("ProFormaBill",
                                                                     ApplicationContext.CurrentCulture),
                           DocumentStrings.ResourceManager.GetString("ProFormaBillDuplicate",
                                                                     ApplicationContext.CurrentCulture), true);
            AddTopContractorsTables(document,
                                    DocumentStrings.ResourceManager.GetString("SellerHeader",
                                                                              ApplicationContext.CurrentCulture),
                                    DocumentStrings.ResourceManager.GetString("CustomerHeader",
                                                                              ApplicationContext.CurrentCulture));
            AddItemsTable(document, asUnitPrice : false);
            AddSummaryTable(document);
            AddPaymentTable(document);
            AddSignatureTables(document, true);
            // Reuses the bill's BillBottomText setting; no separate pro forma closing text is
            // read.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["BillBottomText"].SimpleValue);
        }

        public override bool AddProductSizePossible
        {
            get { return true; }
        }

        public override bool AddProductContainerPossible
        {
            get { return true; }
        }

        public override bool AddProductPkwiuPossible
        {
            get { return true; }
        }
    }
}
