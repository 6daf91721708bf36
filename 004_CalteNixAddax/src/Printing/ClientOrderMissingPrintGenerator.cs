/*
 * Builds a printable customer-order document listing missing items as a MigraDoc document, using
 * the settings, styles and helpers inherited from BasePrintGenerator. CreateDocumentContent drives
 * the work. AddSpecialHeader places the numbered title and dates in a frame 9 cm from the left,
 * AddClientHeader places the receiver's address block in a frame at the left margin, and
 * AddClientOrderItemsTable appends a nine-column position table. The document remarks, if any,
 * follow as a plain paragraph. Every builder reads the inherited CurrentDocument, so it has to be
 * assigned before CreateDocumentContent is called.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Printing
{
    /// <summary>
    /// Compared with ClientOrderPrintGenerator, it uses a different title resource and counter
    /// call, leaves the columns after quantity empty on each row, and prints remarks where that
    /// class prints a summary table.
    /// </summary>
    public class ClientOrderMissingPrintGenerator : BasePrintGenerator

    {
        /// <summary>
        /// Turns on the telephone, container and size flags; AddProductContainer being true also
        /// takes 2 cm from the name column in AddClientOrderItemsTable.
        /// </summary>
        public ClientOrderMissingPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
            AddContractorTelephone = true;
            AddProductContainer = true;
            AddProductSize = true;
        }

        /// <summary>
        /// Caption read by shared printing code; the item table in this class writes its own
        /// literal headers and does not use it.
        /// </summary>
        public override string UnitPriceHeader
        {
            get { return "Cena Sug."; }
        }


        /// <summary>
        /// This and the other Possible overrides report which optional columns the generator
        /// supports, each returning true unconditionally.
        /// </summary>
        public override bool AddProductCodePossible
        {
            get { return true; }
        }

        public override bool PrintEuroValuePossible
        {
            get { return true; }
        }

        /// <summary>
        /// The extra argument 1 is the only difference from the counter call in
        /// ClientOrderPrintGenerator, so the two generators obtain their counters from different
        /// calls.
        /// </summary>
        public override int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.CustomerOrder,1); }
        }


        /// <summary>
        /// The same resource string is passed as both the normal and the duplicate title, so a
        /// duplicate print shows the same caption and differs only in its issue date.
        /// </summary>
        public override void CreateDocumentContent(Document document)
        {
            AddSpecialHeader(document, DocumentStrings.ResourceManager.GetString("ClientOrderMissing", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("ClientOrderMissing", ApplicationContext.CurrentCulture), true);
            // Reassigned right before AddClientHeader, which reads it, so the telephone lines are
            // printed even if the flag was cleared after construction.
            AddContractorTelephone = true;
            AddClientHeader(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));
            AddClientOrderItemsTable(document);
                    // Remarks are skipped only when null; an empty string still adds an empty
                    // paragraph after the table.
                    if (CurrentDocument.Remarks != null)
            document.LastSection.AddParagraph(CurrentDocument.Remarks);

        }


        /// <summary>
        /// Packs the receiver's data into a single 9 cm cell. Name, street, and post code with city
        /// each take their own line, followed by the optional tax id, REGON, telephone and remarks
        /// parts.
        /// </summary>
        public void AddClientHeader(Document document, string documentCreatorTitle, string documentReceiverTitle)
        {
            // Left position is set in code coz  it has to be placed right by the paper edge
            var textFrame = document.LastSection.AddTextFrame();
            textFrame.Left = Unit.FromCentimeter(0);
            textFrame.Top = Unit.FromCentimeter(0);

            //other height has to be set just to keep text vertically centered (font size changes, so normal centering does not work out (initial text vertical center position comes from right contractor data area))
            textFrame.Height = Unit.FromCentimeter(2);
            // Measuring Top from the page margin puts this frame at the top of the text area,
            // whatever was added to the section before it.
            textFrame.RelativeVertical = RelativeVertical.Margin;

            var clientDataTable = textFrame.AddTable();
            clientDataTable.Borders.Width = TableBorderWidth;
            clientDataTable.AddColumn(Unit.FromCentimeter(9));
            var clientDataRow = clientDataTable.AddRow();

            // A trailing space is left after the city, so any REGON text appended with its own
            // leading space sits two spaces after it.
            var clientDataString = new System.Text.StringBuilder($"{CurrentDocument.ReceiverContractor.Name}\n{CurrentDocument.ReceiverContractor.Street}\n{CurrentDocument.ReceiverContractor.PostCode} {CurrentDocument.ReceiverContractor.City} ");
            if (!string.IsNullOrEmpty(CurrentDocument.ReceiverContractor.Nip))
                clientDataString.Append($"\n{DocumentStrings.TaxIdNumber}: {CurrentDocument.ReceiverContractor.Nip}");
            // REGON is appended after a space, not a newline, so it shares the tax-id line; with
            // Nip empty and RegonNumber 123 the city line ends with two spaces, the short REGON
            // label, a colon and 123.
            if (!string.IsNullOrEmpty(CurrentDocument.ReceiverContractor.RegonNumber))
                clientDataString.Append($" {Entities.EntityStrings.Contractor_RegonShort}: {CurrentDocument.ReceiverContractor.RegonNumber}");

            // Telephones are tested with IsNullOrWhiteSpace, unlike the tax fields above, so a
            // number made only of blanks is left out.
            if (AddContractorTelephone && !string.IsNullOrWhiteSpace(CurrentDocument.ReceiverContractor.Telephone1))
                clientDataString.Append($"\ntel:{CurrentDocument.ReceiverContractor.Telephone1}");
            if (AddContractorTelephone && !string.IsNullOrWhiteSpace(CurrentDocument.ReceiverContractor.Telephone2))
                clientDataString.Append($"\ntel2:{CurrentDocument.ReceiverContractor.Telephone2}");

            // Unlike the fields above, remarks are not tested for emptiness; a null value adds
            // just the line break.
            if (AddContractorRemarks)
                clientDataString.Append("\n" + CurrentDocument.ReceiverContractor.Remarks);

            clientDataRow.Cells[0].AddParagraph(clientDataString.ToString());
        }

        /// <summary>
        /// Creates a 10 cm, two-column table inside a frame: a shaded title row merged across both
        /// columns, a row with place and date of issue, and a third row. The place cell merges down
        /// into the third row, which is why a row is added even when addSaleTime is false.
        /// </summary>
        public void AddSpecialHeader(Document document, string documentHeader, string documentDuplicateHeader, bool addSaleTime)
        {
            var sellerDataFrame = document.LastSection.AddTextFrame();
            sellerDataFrame.Left = Unit.FromCentimeter(9);
            sellerDataFrame.Top = Unit.FromCentimeter(0);
            // Vertical position is taken relative to the current line, while the client frame uses
            // the margin.
            sellerDataFrame.RelativeVertical = RelativeVertical.Line;

            var sellerDataTable = sellerDataFrame.AddTable();
            sellerDataTable.Borders.Width = TableBorderWidth;
            sellerDataTable.AddColumn(Unit.FromCentimeter(5));
            sellerDataTable.AddColumn(Unit.FromCentimeter(5));
            var sellerDataRow = sellerDataTable.AddRow();
            sellerDataRow.Shading.Color = TableHeaderShading;
            // The chosen title is upper-cased and joined to the document number, so a title of
            // Order with number ZK/15 prints ORDER: ZK/15.
            var headerParagraph = PrintDuplicate
                                      ? sellerDataRow.Cells[0].AddParagraph(string.Format(
                                          "{0}: {1}",
                                          documentDuplicateHeader.ToUpper(),
                                          CurrentDocument.DocumentNumber))
                                      : sellerDataRow.Cells[0].AddParagraph(string.Format(
                                          "{0}: {1}",
                                          documentHeader.ToUpper(),
                                          CurrentDocument.DocumentNumber));
            headerParagraph.Style = TopHeaderStyle;

            // Spans the title cell across the second column, the full 10 cm.
            sellerDataRow.Cells[0].MergeRight = 1;

            var indentDescRow = sellerDataTable.AddRow();
            // The place of issue comes from the Location entry in the DocumentsSettings
            // configuration section, followed by the fixed country suffix.
            indentDescRow.Cells[0].AddParagraph(string.Format("Miejsce wystawienia: {0}, PL",
                                                              Config.Configuration.Root["DocumentsSettings"][
                                                                                        "Location"].SimpleValue));
            // MergeDown needs a following row to cover, and both branches below add one.
            indentDescRow.Cells[0].MergeDown = 1;

            // A duplicate prints today's date as the issue date, while an original prints the
            // document's creation date, both formatted as yyyy-MM-dd.
            if (PrintDuplicate)
                indentDescRow.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", DateTime.Now.Date.ToString("yyyy-MM-dd")));
            else
                indentDescRow.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", CurrentDocument.CreationTime.Date.ToString("yyyy-MM-dd")));

            // The pickup date goes in the right cell of the third row, because the left cell there
            // is covered by the merged place cell.
            if (addSaleTime)
            {
                indentDescRow = sellerDataTable.AddRow();
                indentDescRow.Cells[1].AddParagraph(string.Format("Data odbioru: {0}",
                                                                  CurrentDocument.SaleTime.Date.ToString("yyyy-MM-dd")));
            }
            else
            {
                // An empty row that still gives the merged place cell a row to span.
                sellerDataTable.AddRow();
            }
        }

        /// <summary>
        /// Builds the positions table, taking its rows from usedDocument, which falls back to
        /// CurrentDocument when null. Positions are sorted by PositionNumber, and each gets an
        /// ordinal, the name, size text and quantity, then five blank cells.
        /// </summary>
        public virtual void AddClientOrderItemsTable(Document document, Entities.Document usedDocument = null, bool purchaseValues = false, bool showVatColumn = true)
        {
            var table = document.LastSection.AddTable();
            table.Borders.Width = TableBorderWidth;
            if (usedDocument == null)
                usedDocument = CurrentDocument;
            // Name column width starts at 12.9 - 7.5 = 5.4 cm and drops to 3.4 cm with containers
            // on, the constructor default. Together with the other eight columns that default
            // gives a table 17.5 cm wide.
            var remainingWidth = 12.9;
            remainingWidth -= 7.5;
            if (AddProductContainer)
                remainingWidth -= 2;
            if (AddPositionDescription)
                remainingWidth -= 4;

            table.AddColumn(Unit.FromCentimeter(0.7d));
            table.AddColumn(Unit.FromCentimeter(remainingWidth));
            table.AddColumn(Unit.FromCentimeter(5.6));
            table.AddColumn(Unit.FromCentimeter(1d));
            table.AddColumn(Unit.FromCentimeter(1.5));
            table.AddColumn(Unit.FromCentimeter(1.6));
            table.AddColumn(Unit.FromCentimeter(2));
            table.AddColumn(Unit.FromCentimeter(0.7d));
            table.AddColumn(Unit.FromCentimeter(1d));
            

            var headerRow = table.AddRow();
            // HeadingFormat makes MigraDoc repeat this row at the top of every page the table runs
            // onto.
            headerRow.HeadingFormat = true;
            headerRow.Shading.Color = TableHeaderShading;

            // The column index is advanced by hand after each caption, so the nine captions below
            // must stay in step with the nine columns added above.
            int currentColumn = 0;

            Paragraph par = headerRow.Cells[currentColumn].AddParagraph(SharedStrings.LpText);
            par.Style = TableCenterStyle;
            currentColumn++;
            par = headerRow.Cells[currentColumn].AddParagraph(DocumentStrings.ResourceManager.GetString("Name", ApplicationContext.CurrentCulture));
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("Wielkość  i cena sug.");
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph(DocumentStrings.ResourceManager.GetString("Quantity",
                                                                                                        ApplicationContext.
                                                                                                            CurrentCulture));
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("Dostępna ilość");
            par.Style = TableCenterStyle;
            currentColumn++;
            par = headerRow.Cells[currentColumn].AddParagraph("Cena detal:");
            par.Style = TableCenterStyle;
            currentColumn++;
            par = headerRow.Cells[currentColumn].AddParagraph("Notes");
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("bedz.");
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("Data.");
            par.Style = TableCenterStyle;

            currentColumn = 0;
            // Printed ordinals count from 1 in sorted order, whatever the stored PositionNumber
            // values are.
            int position = 1;

            foreach (var it in usedDocument.Positions.OrderBy(po => po.PositionNumber))
            {
                var newRow = table.AddRow();
                // AddNextCellValue fills the cell at currentColumn and returns the index that the
                // next cell uses. The name cell is written directly so that its font can be set to
                // 10 pt, and the index is then advanced by hand.
                currentColumn = AddNextCellValue(newRow, currentColumn, position.ToString(ApplicationContext.CurrentCulture));
                var parName = newRow.Cells[currentColumn].AddParagraph(it.PositionName);
                parName.Format.Font.Size = 10;
                currentColumn++;
                // Size text joins size and container and appends the purchase price only when it
                // is nonzero. Size A, container B and price 12.5 give A; B; 12.5zł, and a zero
                // price leaves the text ending in a semicolon and a space.
                var size = it.Size + "; " + it.Container + "; ";
                if (it.PurchasePrice != 0)
                    size += it.PurchasePrice + "zł";
                currentColumn = AddNextCellValue(newRow, currentColumn, size, false);

                currentColumn = AddNextCellValue(newRow, currentColumn, it.Quantity.ToString(ApplicationContext.CurrentCulture));
                // These five calls only pad the row to nine cells, under the available-quantity,
                // retail-price, notes and last two captions.
                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);
                currentColumn = AddNextCellValue(newRow, currentColumn, "", true, true);
                currentColumn = AddNextCellValue(newRow, currentColumn, "", true, true);
                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);

                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);

                // The index is reset so the next position starts again at column 0.
                currentColumn = 0;
                position++;
            }
        }
        /// <summary>
        /// These three overrides likewise report support for size, container and PKWiU output
        /// unconditionally.
        /// </summary>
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
