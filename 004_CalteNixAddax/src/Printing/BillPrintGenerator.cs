/*
 * Lays out a printed bill by filling a MigraDoc document through the helpers inherited from
 * BasePrintGenerator, and declares which optional product columns and values a bill may show. The
 * factory picks this generator by matching HandledCounterNumber against the counter number built
 * from a document's type and subtype. CreateDocumentContent appends each block to the document's
 * last section, so the call order is the page order: header, seller and customer tables, items,
 * summary, payment, signatures, and a configured closing text.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Printing
{
    public class BillPrintGenerator : BasePrintGenerator
    {
        public BillPrintGenerator(IPaymentService paymentService) : base(paymentService)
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
            // Built from the Bill type alone, while the pro forma generator uses Bill with subtype
            // 1; if the two numbers ever coincided, the factory's ToDictionary would throw on the
            // duplicate key.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Bill); }
        }

        public override void CreateDocumentContent(Document document)
        {
            AddHeaderTable(document,
                           DocumentStrings.ResourceManager.GetString("BillHeader",
                                                                     ApplicationContext.CurrentCulture),
                           DocumentStrings.ResourceManager.GetString("BillHeaderDuplicate",
                                                                     ApplicationContext.CurrentCulture), true);
            AddTopContractorsTables(document,
                                    DocumentStrings.ResourceManager.GetString("SellerHeader",
                                                                              ApplicationContext.CurrentCulture),
                                    DocumentStrings.ResourceManager.GetString("CustomerHeader",
                                                                              ApplicationContext.CurrentCulture));
            // asUnitPrice is passed explicitly as false, whereas the specification generator calls
            // AddItemsTable without it.
            AddItemsTable(document, asUnitPrice: false);
            AddSummaryTable(document);
            AddPaymentTable(document);
            AddSignatureTables(document, true);
            // The closing text is read from the configuration section DocumentsSettings, key
            // BillBottomText, and lands below the signatures because it is appended last.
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

        /// <summary>
        /// Each header is looked up on every read, so a change to ApplicationContext.CurrentCulture
        /// shows on the next print.
        /// </summary>
        public override string UnitPriceHeader
        {
            get { return DocumentStrings.ResourceManager.GetString("UnitPrice", ApplicationContext.CurrentCulture); }
        }

        public override string UnitPriceDiscountedHeader
        {
            get { return DocumentStrings.ResourceManager.GetString("UnitPriceDiscounted", ApplicationContext.CurrentCulture); }
        }

        public override string PositionValueHeader
        {
            get { return DocumentStrings.ResourceManager.GetString("Value", ApplicationContext.CurrentCulture); }
        }
    }
}
