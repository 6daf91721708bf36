/*
 * Lays out a printed bill correction as a MigraDoc document. It begins with a header frame naming
 * the correction and the document it corrects, then the seller and customer tables. Next come two
 * labelled blocks of item, summary and payment tables, the first for the source document and the
 * second for the corrected state, then difference tables, signatures and a configured footer. Each
 * Add call appends to the document's last section, so the order of calls in CreateDocumentContent
 * is the printed order. Both CurrentDocument and its SourceDocument are read, so both must be set
 * before content is created.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;
using MigraDocCore.DocumentObjectModel;
using CalteNix.Addax.Helpers;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using CalteNix.Addax.InterfaceTools;
using System;
using CalteNix.Addax.Users;
using Document = MigraDocCore.DocumentObjectModel.Document;
namespace CalteNix.Addax.Printing
{
    public class BillCorrectionPrintGenerator : BasePrintGenerator
    {
        public BillCorrectionPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
        }

        /// <summary>
        /// Counter number for the individual-client correction bill or VAT invoice document type,
        /// taken from DocumentHelpers.GetCounterNumber with the second argument passed as is.
        /// </summary>
        public override int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.IndividualClientCorrectionBillOrVATInvoice, 4); }
        }

        /// <summary>
        /// Corrections enable the product code column, and the size, container and PKWiU flags
        /// further down also return true.
        /// </summary>
        public override bool AddProductCodePossible
        {
            get
            {
                return true;
            }
        }

        public override void CreateDocumentContent(Document document)
        {
            AddCorrectionHeaderTable (document,
                                 DocumentStrings.ResourceManager.GetString("BillCorrection", Users.ApplicationContext.CurrentCulture),
                                 DocumentStrings.ResourceManager.GetString("BillCorrectionDuplicate", Users.ApplicationContext.CurrentCulture),
                                 true);

            AddTopContractorsTables (document, DocumentStrings.ResourceManager.GetString("SellerHeader", Users.ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", Users.ApplicationContext.CurrentCulture));

            // The block headed with the Polish for "was" prints the items, summary and payments of
            // the source document being corrected.
            var paragraph = document.LastSection.AddParagraph("BYŁO:");
            paragraph.Style = TableHeaderStyle;
            AddItemsTable (document, CurrentDocument.SourceDocument, false);
            AddSummaryTable (document, CurrentDocument.SourceDocument, false);
            AddPaymentTable(document, CurrentDocument.SourceDocument);

            // The block headed with the Polish for "should be" calls the same three methods with
            // null in place of the source document.
            paragraph = document.LastSection.AddParagraph("WINNO BYĆ:");
            paragraph.Style = TableHeaderStyle;
            AddItemsTable (document, null, false);
            AddSummaryTable (document, null, false);
            AddPaymentTable (document, null);

            AddSummaryDifferenceTable (document);
            AddPaymentDifferenceTable (document);

            AddSignatureTables (document, true);
            // The final paragraph is the footer text from the DocumentsSettings/BillBottomText
            // configuration entry.
            document.LastSection.AddParagraph(Configuration.Root["DocumentsSettings"]["BillBottomText"].SimpleValue);
        }

        public void AddCorrectionHeaderTable(Document document, string documentHeader, string documentDuplicateHeader, bool addSaleTime)
        {
            // The header sits in a text frame 9 cm from the left, positioned vertically relative
            // to the current line, and holds a table of two 5 cm columns.
            var textFrame = document.LastSection.AddTextFrame ();
            textFrame.Left = Unit.FromCentimeter (9);
            textFrame.Top = Unit.FromCentimeter (0);
            textFrame.RelativeVertical = RelativeVertical.Line;


            var table = textFrame.AddTable ();
            table.Borders.Width = TableBorderWidth;

            // Before you can add a row, you must define the columns
            Column column = table.AddColumn (Unit.FromCentimeter (5));
            column = table.AddColumn (Unit.FromCentimeter (5));
            // Create the header of the table
            Row row = table.AddRow ();
            row.Shading.Color = TableHeaderShading;

            // PrintDuplicate picks the duplicate heading, and either heading is upper-cased and
            // followed by the correction's number; for example, heading "Correction" with number
            // 12/K prints "CORRECTION: 12/K".
            Paragraph 
            corrText = PrintDuplicate
                ? row.Cells[0].AddParagraph (string.Format ("{0}: {1}", documentDuplicateHeader.ToUpper (), CurrentDocument.DocumentNumber))
                : row.Cells[0].AddParagraph (string.Format ("{0}: {1}", documentHeader.ToUpper (), CurrentDocument.DocumentNumber));

            corrText.Style = TopHeaderStyle;
            // MergeRight = 1 widens the title cell across both columns.
            row.Cells [0].MergeRight = 1;

            Row authorLocalizationRow = table.AddRow ();
            // Place of issue comes from configuration with ", PL" appended, and the issue date in
            // the next cell is formatted yyyy-MM-dd, which drops the time of day.
            authorLocalizationRow.Cells [0].AddParagraph(string.Format("Miejsce wystawienia: {0}, PL", Configuration.Root["DocumentsSettings"]["Location"].SimpleValue));

            Cell datesCell = authorLocalizationRow.Cells [1];
            datesCell.AddParagraph (string.Format ("Data wystawienia: {0}", CurrentDocument.CreationTime.Date.ToString ("yyyy-MM-dd")));
            // The sale date gets a row of its own, with only the right-hand cell filled.
            if (addSaleTime) {
                Row dateRow = table.AddRow ();
                Cell saleDatesCell = dateRow.Cells [1];
                saleDatesCell.AddParagraph (string.Format ("Data sprzedaży: {0}", CurrentDocument.SaleTime.Date.ToString ("yyyy-MM-dd")));
            }
            // The last row names the corrected document and its creation date; SourceDocument is
            // dereferenced without a check, so it must be present.
            var sourceDateRow = table.AddRow ();
            sourceDateRow.Cells [0].AddParagraph (string.Format ("Dla dokumentu: {0}", CurrentDocument.SourceDocument.DocumentNumber));
            Cell sourceDateCell = sourceDateRow.Cells [1];
            sourceDateCell.AddParagraph (string.Format ("Data wystawienia : {0}", CurrentDocument.SourceDocument.CreationTime.Date.ToString ("yyyy-MM-dd")));
        }
        
        public override bool AddProductSizePossible
        {
            get
            {
                return true;
            }
        }

        public override bool AddProductContainerPossible
        {
            get
            {
                return true;
            }
        }
        
        public override bool AddProductPkwiuPossible
        {
            get
            {
                return true;
            }
        }

    }

}
