/*
 * Produces the printable customer-order document with MigraDoc, relying on the styles, flags and
 * helpers inherited from BasePrintGenerator. CreateDocumentContent calls AddSpecialHeader for the
 * numbered title block on the right, then AddClientHeader for the receiver's address on the left.
 * It then calls AddClientOrderItemsTable for the priced position table and the inherited
 * AddSummaryTable for the totals. All the builders read the inherited CurrentDocument, which must
 * be assigned before content is created, and they add their content to document.LastSection.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Printing
{
    /// <summary>
    /// Shares its header and address layout with ClientOrderMissingPrintGenerator but fills price
    /// and value columns and ends with a summary table.
    /// </summary>
    public class ClientOrderPrintGenerator : BasePrintGenerator

    {
        /// <summary>
        /// Enables the telephone, container and size flags; the container flag narrows the name
        /// column of the item table by 2 cm.
        /// </summary>
        public ClientOrderPrintGenerator(IPaymentService paymentService)
            : base(paymentService)
        {
            AddContractorTelephone = true;
            AddProductContainer = true;
            AddProductSize = true;
        }

        /// <summary>
        /// Caption offered to shared printing code; the item table below writes its own headers
        /// instead of reading it.
        /// </summary>
        public override string UnitPriceHeader
        {
            get { return "Cena Sug."; }
        }


        /// <summary>
        /// This and the other Possible overrides below return true unconditionally, marking those
        /// options as supported.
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
        /// The counter number is requested for DocumentTypes.CustomerOrder without the second
        /// argument that the missing-items generator passes.
        /// </summary>
        public override int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.CustomerOrder); }
        }


        /// <summary>
        /// Both title arguments come from the same ClientOrder resource, so an original and a
        /// duplicate differ only in the issue date printed by AddSpecialHeader.
        /// </summary>
        public override void CreateDocumentContent(Document document)
        {
            AddSpecialHeader(document, DocumentStrings.ResourceManager.GetString("ClientOrder", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("ClientOrder", ApplicationContext.CurrentCulture), true);
            // Set again just before AddClientHeader reads it, so the phone lines print even if the
            // flag was switched off after construction.
            AddContractorTelephone = true;
            AddClientHeader(document, DocumentStrings.ResourceManager.GetString("SellerHeader", ApplicationContext.CurrentCulture), DocumentStrings.ResourceManager.GetString("CustomerHeader", ApplicationContext.CurrentCulture));
            AddClientOrderItemsTable(document);
            // The summary table comes from the base class and follows the item table in the last
            // section.
            AddSummaryTable(document);
        }


        /// <summary>
        /// Builds the receiver block as one text paragraph in a single 9 cm cell, from mandatory
        /// address lines plus optional tax, REGON, telephone and remarks parts.
        /// </summary>
        public void AddClientHeader(Document document, string documentCreatorTitle, string documentReceiverTitle)
        {
            // Left position is set in code coz  it has to be placed right by the paper edge
            var textFrame = document.LastSection.AddTextFrame();
            textFrame.Left = Unit.FromCentimeter(0);
            textFrame.Top = Unit.FromCentimeter(0);

            //other height has to be set just to keep text vertically centered (font size changes, so normal centering does not work out (initial text vertical center position comes from right contractor data area))
            textFrame.Height = Unit.FromCentimeter(2);
            // Top is taken from the page margin, so the frame sits at the top of the text area
            // however much content precedes it.
            textFrame.RelativeVertical = RelativeVertical.Margin;

            var clientDataTable = textFrame.AddTable();
            clientDataTable.Borders.Width = TableBorderWidth;
            clientDataTable.AddColumn(Unit.FromCentimeter(9));
            var clientDataRow = clientDataTable.AddRow();

            
            // Name, street and post code with city are written unconditionally, each on its own
            // line, with a trailing space after the city.
            var clientDataString = new System.Text.StringBuilder($"{CurrentDocument.ReceiverContractor.Name}\n{CurrentDocument.ReceiverContractor.Street}\n{CurrentDocument.ReceiverContractor.PostCode} {CurrentDocument.ReceiverContractor.City} ");
            if (!string.IsNullOrEmpty(CurrentDocument.ReceiverContractor.Nip))
                clientDataString.Append($"\n{DocumentStrings.TaxIdNumber}: {CurrentDocument.ReceiverContractor.Nip}");
            // REGON is appended after a space, so it continues the tax-id line, or the city line
            // when there is no tax id.
            if (!string.IsNullOrEmpty(CurrentDocument.ReceiverContractor.RegonNumber))
                clientDataString.Append($" {Entities.EntityStrings.Contractor_RegonShort}: {CurrentDocument.ReceiverContractor.RegonNumber}");

            // Phone numbers are checked with IsNullOrWhiteSpace, so a blank-only number is left
            // out, unlike the tax fields checked with IsNullOrEmpty.
            if (AddContractorTelephone && !string.IsNullOrWhiteSpace(CurrentDocument.ReceiverContractor.Telephone1))
                clientDataString.Append($"\ntel:{CurrentDocument.ReceiverContractor.Telephone1}");
            if (AddContractorTelephone && !string.IsNullOrWhiteSpace(CurrentDocument.ReceiverContractor.Telephone2))
                clientDataString.Append($"\ntel2:{CurrentDocument.ReceiverContractor.Telephone2}");

            // No emptiness test applies here; a null Remarks contributes only the line break.
            if (AddContractorRemarks)
                clientDataString.Append("\n" + CurrentDocument.ReceiverContractor.Remarks);

            clientDataRow.Cells[0].AddParagraph(clientDataString.ToString());
        }


        /// <summary>
        /// Lays out a 10 cm, two-column table in a frame starting 9 cm from the left. It holds a
        /// shaded merged title row, a row with the issue place and issue date, and a third row with
        /// the optional pickup date.
        /// </summary>
        public void AddSpecialHeader(Document document, string documentHeader, string documentDuplicateHeader, bool addSaleTime)
        {
            var sellerDataFrame = document.LastSection.AddTextFrame();
            sellerDataFrame.Left = Unit.FromCentimeter(9);
            sellerDataFrame.Top = Unit.FromCentimeter(0);
            // This frame is positioned relative to the current line, while the client frame is
            // positioned relative to the margin.
            sellerDataFrame.RelativeVertical = RelativeVertical.Line;

            var sellerDataTable = sellerDataFrame.AddTable();
            sellerDataTable.Borders.Width = TableBorderWidth;
            sellerDataTable.AddColumn(Unit.FromCentimeter(5));
            sellerDataTable.AddColumn(Unit.FromCentimeter(5));
            var sellerDataRow = sellerDataTable.AddRow();
            sellerDataRow.Shading.Color = TableHeaderShading;
            // PrintDuplicate selects the duplicate title, which is upper-cased and followed by the
            // document number; Order with number ZK/15 prints ORDER: ZK/15.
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

            // Merges the title cell into the second column so it spans the whole table.
            sellerDataRow.Cells[0].MergeRight = 1;

            var indentDescRow = sellerDataTable.AddRow();
            // The place of issue is the Location value of the DocumentsSettings configuration
            // section.
            indentDescRow.Cells[0].AddParagraph(string.Format("Miejsce wystawienia: {0}, PL",
                                                              Config.Configuration.Root["DocumentsSettings"][
                                                                                        "Location"].SimpleValue));
            // The place cell spans down into the third row, so that row has to be added in both
            // branches below.
            indentDescRow.Cells[0].MergeDown = 1;

            // Duplicates show today's date, and originals show CreationTime, both as yyyy-MM-dd.
            if (PrintDuplicate)
                indentDescRow.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", DateTime.Now.Date.ToString("yyyy-MM-dd")));
            else
                indentDescRow.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", CurrentDocument.CreationTime.Date.ToString("yyyy-MM-dd")));

            // The pickup date uses SaleTime and sits in the right cell, because the left cell is
            // occupied by the merged place cell.
            if (addSaleTime)
            {
                indentDescRow = sellerDataTable.AddRow();
                indentDescRow.Cells[1].AddParagraph(string.Format("Data odbioru: {0}",
                                                                  CurrentDocument.SaleTime.Date.ToString("yyyy-MM-dd")));
            }
            else
            {
                // An empty third row, kept so the merged place cell still has a row to cover.
                sellerDataTable.AddRow();
            }
        }

        /// <summary>
        /// Writes one row per position of usedDocument, or of CurrentDocument when none is passed,
        /// in PositionNumber order. Each row holds an ordinal, the name, size text, quantity, an
        /// empty missing cell, price, value and two empty cells.
        /// </summary>
        public virtual void AddClientOrderItemsTable(Document document, Entities.Document usedDocument = null, bool purchaseValues = false, bool showVatColumn = true)
        {
            var table = document.LastSection.AddTable();
            table.Borders.Width = TableBorderWidth;
            if (usedDocument == null)
                usedDocument = CurrentDocument;
            // Name width is 12.9 - 7.5 = 5.4 cm, or 3.4 cm with containers on, as set by the
            // constructor; with that default the nine columns total 17.3 cm.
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
            table.AddColumn(Unit.FromCentimeter(0.8d));

            var headerRow = table.AddRow();
            // A heading-format row is repeated by MigraDoc at the top of each page the table
            // spans.
            headerRow.HeadingFormat = true;
            headerRow.Shading.Color = TableHeaderShading;

            // Captions are written by advancing this index by hand, and they must match the nine
            // columns above one for one.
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

            // The missing-quantity caption comes from the Missing resource; the matching row cell
            // is left blank.
            par = headerRow.Cells[currentColumn].AddParagraph(DocumentStrings.ResourceManager.GetString("Missing",ApplicationContext.CurrentCulture));
            par.Style = TableCenterStyle;
            currentColumn++;
            par = headerRow.Cells[currentColumn].AddParagraph("Cena:");
            par.Style = TableCenterStyle;
            currentColumn++;
            // The value column caption is the inherited PositionValueHeader.
            par = headerRow.Cells[currentColumn].AddParagraph(PositionValueHeader);
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("Usz.");
            par.Style = TableCenterStyle;
            currentColumn++;

            par = headerRow.Cells[currentColumn].AddParagraph("Odbr.");
            par.Style = TableCenterStyle;

            currentColumn = 0;
            // Printed ordinals start at 1 and follow the sorted order, not the stored
            // PositionNumber.
            int position = 1;

            foreach (var it in usedDocument.Positions.OrderBy(po => po.PositionNumber))
            {
                var newRow = table.AddRow();
                // AddNextCellValue writes into currentColumn and returns the next index. The name
                // is written directly instead, so that it can be given a 10 pt font, and the index
                // is then moved on manually.
                currentColumn = AddNextCellValue(newRow, currentColumn, position.ToString(ApplicationContext.CurrentCulture));
                var parName = newRow.Cells[currentColumn].AddParagraph(it.PositionName);
                parName.Format.Font.Size = 10;
                currentColumn++;
                // Size and container are always joined, and a nonzero purchase price is added with
                // the zł suffix; size A, container B and price 12.5 give A; B; 12.5zł.
                var size = it.Size + "; " +it.Container + "; ";
                if (it.PurchasePrice != 0)
                size += it.PurchasePrice + "zł";
                currentColumn = AddNextCellValue(newRow, currentColumn, size, false);

                currentColumn = AddNextCellValue(newRow, currentColumn, it.Quantity.ToString(ApplicationContext.CurrentCulture));
                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);
                // A zero price blanks both the price and the value cells, even when TotalValue is
                // nonzero. Otherwise both are formatted as N2 in the current culture, so 12.5
                // prints as 12.50 or 12,50 depending on that culture.
                currentColumn = AddNextCellValue(newRow, currentColumn, it.Price == 0 ? "" : it.Price.ToString("N2", ApplicationContext.CurrentCulture));
                currentColumn = AddNextCellValue(newRow, currentColumn, it.Price == 0 ? "" : it.TotalValue.ToString("N2", ApplicationContext.CurrentCulture));
                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);
                currentColumn = AddNextCellValue(newRow, currentColumn, " ", true, true);

                // Reset so the next row's first cell is column 0.
                currentColumn = 0;
                position++;
            }
        }
        /// <summary>
        /// Like the overrides above, these report size, container and PKWiU support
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
