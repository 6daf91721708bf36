/*
 * Prints a VAT invoice correction as a MigraDoc document on top of BasePrintGenerator.
 * CreateDocumentContent adds a header frame and the seller and customer tables. It then renders
 * the source document's items, totals, payment and VAT summary under one heading, and the same
 * four tables with null instead of a source under a second heading. After both blocks come the
 * difference tables, the signatures and the configured bottom text. AddCorrectionHeaderTable reads
 * both CurrentDocument and its SourceDocument, so both must be set before printing.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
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
    public class InvoiceCorrectionPrintGenerator : BasePrintGenerator
    {
        public InvoiceCorrectionPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        { }

        /// <summary>
        /// Returns true unconditionally, as do the size, container and Pkwiu flags at the end of
        /// the class.
        /// </summary>
        public override bool AddProductCodePossible
        {
            get { return true; }
        }

        public override int HandledCounterNumber
        {
            // Subtype 3 is passed as a bare number here, while the other generators pass an
            // InvoiceTypes value.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.InvoiceCorrection, 3); }
        }

        public override void CreateDocumentContent(Document document)
        {
            // Uses the correction labels from DocumentStrings, and true requests the extra
            // sale-date row in the header.
            AddCorrectionHeaderTable(document, DocumentStrings.InvoiceVatCorrection, DocumentStrings.InvoiceVatCorrectionDuplicate, true);
            AddTopContractorsTables(document, DocumentStrings.SellerHeader, DocumentStrings.CustomerHeader);

            // Heading of the first block, whose tables are built from the corrected source
            // document.
            Paragraph paragraph = document.LastSection.AddParagraph("BYŁO:");
            paragraph.Style = TableHeaderStyle;

            // Passing SourceDocument makes all four tables of this block describe the document
            // being corrected.
            AddItemsTable(document, CurrentDocument.SourceDocument, false, true);
            AddSummaryTable(document, CurrentDocument.SourceDocument, false);
            AddPaymentTable(document, CurrentDocument.SourceDocument);
            AddVatSummaryTable(document, CurrentDocument.SourceDocument, false);

            // Heading of the second block. Its tables receive null instead of a source document,
            // the same argument InvoicePrintGenerator uses for its only set of tables.
            Paragraph paragraph2 = document.LastSection.AddParagraph("WINNO BYĆ:");
            paragraph2.Style = TableHeaderStyle;

            AddItemsTable(document, null, false, true);
            AddSummaryTable(document, null, false);
            AddPaymentTable(document, null);
            AddVatSummaryTable(document, null, false);

            // These come after both blocks and take no document argument.
            AddSummaryDifferenceTable(document);
            AddPaymentDifferenceTable(document);
            AddVatSummaryDifferenceTable(document);

            AddSignatureTables(document, true);

            // The footer is the configured DocumentsSettings/InvoiceBottomText, the same value the
            // plain invoice print uses.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["InvoiceBottomText"].SimpleValue);

        }

        public void AddCorrectionHeaderTable(Document document, string documentHeader,
            string documentDuplicateHeader, bool addSaleTime)
        {
            // The header lives in a text frame 9 cm from the left. Its top of 0 is measured
            // relative to the current line, not the page.
            var frame = document.LastSection.AddTextFrame();
            frame.Left = (LeftPosition)Unit.FromCentimeter(9);
            frame.Top = (TopPosition)Unit.FromCentimeter(0);
            frame.RelativeVertical = RelativeVertical.Line;

            Table table = frame.AddTable();
            table.Borders.Width = TableBorderWidth;


            // Two 5 cm columns make the table 10 cm wide.
            table.AddColumn(Unit.FromCentimeter(5));
            table.AddColumn(Unit.FromCentimeter(5));

            Row row = table.AddRow();
            row.Shading.Color = TableHeaderShading;
            // Only a PrintDuplicate equal to true selects the duplicate label; otherwise the
            // original label is used. The label is upper-cased and joined to the number, so a
            // label "abc" with number "12" gives "ABC: 12".
            var headerParagraph = PrintDuplicate == true
                ? row.Cells[0].AddParagraph(string.Format("{0}: {1}", documentDuplicateHeader.ToUpper(),
                                                          CurrentDocument.DocumentNumber))
                : row.Cells[0].AddParagraph(string.Format("{0}: {1}", documentHeader.ToUpper(),
                                                          CurrentDocument.DocumentNumber));
            headerParagraph.Style = TopHeaderStyle;
            // MergeRight = 1 joins the title cell with the second column so the title spans both.
            row.Cells[0].MergeRight = 1;

            Row nextRow = table.AddRow();
            // The issue place comes from DocumentsSettings/Location with ", PL" appended, and
            // every date in this table uses the yyyy-MM-dd pattern.
            nextRow.Cells[0].AddParagraph(
                string.Format("Miejsce wystawienia: {0}, PL", Configuration.Root["DocumentsSettings"]["Location"].SimpleValue));
            nextRow.Cells[1].AddParagraph(
                string.Format("Data wystawienia: {0}", CurrentDocument.CreationTime.Date.ToString("yyyy-MM-dd")));

            // When addSaleTime is true, an extra row carries the sale date in its second cell and
            // leaves the first cell empty.
            if (addSaleTime)
            {
                nextRow = table.AddRow();
                nextRow.Cells[1].AddParagraph(
                    string.Format("Data sprzedaży: {0}",
                                  CurrentDocument.SaleTime.Date.ToString("yyyy-MM-dd")));
            }

            // Requires CurrentDocument.SourceDocument to be non-null. Its number and creation date
            // identify the corrected document.
            nextRow = table.AddRow();
            nextRow.Cells[0].AddParagraph(
                string.Format("Dla dokumentu: {0}", CurrentDocument.SourceDocument.DocumentNumber));
            nextRow.Cells[1].AddParagraph(
                string.Format("Data wystawienia : {0}",
                              CurrentDocument.SourceDocument.CreationTime.Date.ToString("yyyy-MM-dd")));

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
