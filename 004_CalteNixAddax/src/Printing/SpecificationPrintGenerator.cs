/*
 * Lays out a specification document with the same header and seller and customer tables as the
 * bill generators, followed by items, the summary and a VAT summary table. Unlike the bill
 * generators, it adds no payment table, no signature tables and no configured closing text. It
 * also calls AddItemsTable without the asUnitPrice argument, which leaves that choice to the base
 * class. Blocks are appended to the last section in call order, so reordering the calls reorders
 * the page.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;

namespace CalteNix.Addax.Printing
{
    public class SpecificationPrintGenerator : BasePrintGenerator
    {
        public SpecificationPrintGenerator(IPaymentService paymentService) : base(paymentService)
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
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Specification); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // The same Specification resource string is passed for both header texts, so both
            // print the same title.
            AddHeaderTable(document,
                           DocumentStrings.ResourceManager.GetString("Specification",
                                                                     ApplicationContext.CurrentCulture),
                           DocumentStrings.ResourceManager.GetString("Specification",
                                                                     ApplicationContext.CurrentCulture), true);
            AddTopContractorsTables(document,
                                    DocumentStrings.ResourceManager.GetString("SellerHeader",
                                                                              ApplicationContext.CurrentCulture),
                                    DocumentStrings.ResourceManager.GetString("CustomerHeader",
                                                                              ApplicationContext.CurrentCulture));
            AddItemsTable(document);
            AddSummaryTable(document);
            // Among the generators here, only this one adds the VAT summary table.
            AddVatSummaryTable(document);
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
