/*
 * Builds a monthly sales VAT register as a PDF file. GenerateSummary asks the user for a target
 * path, removes any existing file there, loads the month's documents (leaving out those flagged
 * ReceiptInvoice) into documentList and gets a base document from PrepareDocument.
 * CreateDocumentContent then appends a header frame, the contractor tables, the main table and a
 * signature table. The main table reads documentList, so that list must be loaded before content
 * is created. Each document takes two table rows: gross and net values on the upper row and VAT
 * amounts below, with one column pair per rate and a totals pair at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Microsoft.Win32;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Invoices;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Plus.StockDocuments;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;

namespace CalteNix.Addax.Plus.Printing
{
    public class GenerateSaleSummaryPdf : BasePrintGenerator
    {
        #region fields
        /// <summary>
        /// Supplies the month's documents in GenerateSummary; it is set only by the constructor.
        /// </summary>
        private IInvoiceService invoiceService;

        /// <summary>
        /// Documents listed in the main table. It is assigned only in GenerateSummary, so
        /// AddMainTable, which reads Count directly, depends on GenerateSummary having run first.
        /// </summary>
        IList<Entities.Document> documentList;

        #endregion fields
        #region construction and destruction

        /// <summary>
        /// The payment service goes to the base generator; only the invoice service is kept here.
        /// </summary>
        public GenerateSaleSummaryPdf(IInvoiceService invoiceService, Service.IPaymentService paymentService)
            :base(paymentService)
        {
            this.invoiceService = invoiceService;
        }
        #endregion construction and destruction

        /// <summary>
        /// Each step appends to document.LastSection, so the call order is the order in which the
        /// parts appear on the page. The giver and receiver labels come from the stock-document
        /// resources in the current culture.
        /// </summary>
        public void CreateDocumentContent(Document document, DateTime selectedDate)
        {
            AddSummaryHeaderTable(document,selectedDate);
            AddTopContractorsTables(document, StockDocumentsStrings.ResourceManager.GetString("Giver", ApplicationContext.CurrentCulture),
                StockDocumentsStrings.ResourceManager.GetString("Receiver", ApplicationContext.CurrentCulture));
            AddMainTable(document);
            AddSignatureTable(document);
        }

        /// <summary>
        /// Places a two-column title block in a text frame 9 cm from the left. Its vertical
        /// position is taken relative to the current line, so it sits level with whatever the
        /// section holds at that point.
        /// </summary>
        public void AddSummaryHeaderTable(Document document, DateTime selectedDate)
        {
            TextFrame textFrame = document.LastSection.AddTextFrame();

            textFrame.Left = Unit.FromCentimeter(9);
            textFrame.Top = Unit.FromCentimeter(0);
            textFrame.RelativeVertical = RelativeVertical.Line;

            Table topTable = textFrame.AddTable();
            topTable.Borders.Width = TableBorderWidth;

            topTable.AddColumn(Unit.FromCentimeter(5));
            topTable.AddColumn(Unit.FromCentimeter(5));

            var typeRow = topTable.AddRow();
            typeRow.Shading.Color = TableHeaderShading;
            var header = typeRow.Cells[0].AddParagraph(string.Format("Rejestr VAT Sprzedaży"));
            header.Style = base.TopHeaderStyle;
            // Spans the title cell across both 5 cm columns.
            typeRow.Cells[0].MergeRight = 1;

            var placeRow = topTable.AddRow();
            placeRow.Cells[0].AddParagraph(string.Format("Miejsce wystawienia: {0}, PL", (string)Configuration.Root["DocumentsSettings"]["Location"].SimpleValue));
            // The place cell covers two rows, which leaves column 1 free for the month on this row
            // and the issue date on the next.
            placeRow.Cells[0].MergeDown = 1;
            // Month runs 1 to 12 while MonthNames is indexed from zero, so March (3) reads index
            // 2.
            placeRow.Cells[1].AddParagraph(string.Format("Za miesiąc: {0} {1}", selectedDate.Year, MonthPickerView.MonthNames[selectedDate.Month - 1]));

            var creationTimeRow = topTable.AddRow();
            // The issue date is always the last day of the selected month, whatever day the caller
            // passed. A February in a leap year gives DaysInMonth 29, so day 29 is printed.
            DateTime lastMonthDay = new DateTime(selectedDate.Year, selectedDate.Month, DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month));
            creationTimeRow.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", lastMonthDay.ToString("yyyy-MM-dd")));
        }

        /// <summary>
        /// Builds an eleven-column table. Columns 0–6 hold the row number, document number,
        /// creation and sale dates, and contractor name, address and NIP. Columns 7–10 each hold a
        /// pair of values stacked on two rows: gross/VAT total, then net/VAT for 5%, 8% and 23%.
        /// </summary>
        public virtual void AddMainTable(Document document)
        {
            Table mainTable = document.LastSection.AddTable();
            mainTable.Borders.Width = TableBorderWidth;
            mainTable.AddColumn(Unit.FromCentimeter(0.7));
            mainTable.AddColumn(Unit.FromCentimeter(2.5));
            mainTable.AddColumn(Unit.FromCentimeter(2));
            mainTable.AddColumn(Unit.FromCentimeter(2));
            mainTable.AddColumn(Unit.FromCentimeter(5));
            mainTable.AddColumn(Unit.FromCentimeter(5));
            mainTable.AddColumn(Unit.FromCentimeter(2));
            mainTable.AddColumn(Unit.FromCentimeter(2.2));
            mainTable.AddColumn(Unit.FromCentimeter(2.2));
            mainTable.AddColumn(Unit.FromCentimeter(2.2));
            mainTable.AddColumn(Unit.FromCentimeter(2.2));

            // Two header rows are needed because the value columns carry a label on each row.
            // HeadingFormat repeats both rows at the top of every page the table spans.
            Row headerRow = mainTable.AddRow();
            Row valueHeaderRow = mainTable.AddRow();

            headerRow.HeadingFormat = true;
            headerRow.Shading.Color = TableHeaderShading;

            valueHeaderRow.HeadingFormat = true;
            valueHeaderRow.Shading.Color = TableHeaderShading;

            int headerColumn = 0;

            // The first seven header cells are merged down so that one label covers both header
            // rows.
            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow, SharedStrings.ResourceManager.GetString("LpText",ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,DocumentStrings.ResourceManager.GetString("DocumentNumber", ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,DocumentStrings.ResourceManager.GetString("CreationTime", ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,Entities.EntityStrings.ResourceManager.GetString("SaleTime", ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,Entities.EntityStrings.ResourceManager.GetString("Contractor_Name", ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,Entities.EntityStrings.ResourceManager.GetString("Contractor_Address", ApplicationContext.CurrentCulture), ref headerColumn);

            headerRow.Cells[headerColumn].MergeDown = 1;
            AddHeaderToRow(headerRow,Entities.EntityStrings.ResourceManager.GetString("Contractor_Nip", ApplicationContext.CurrentCulture), ref headerColumn);

            AddHeaderToRow(headerRow,DocumentStrings.ResourceManager.GetString("Value", ApplicationContext.CurrentCulture), ref headerColumn);
            // AddHeaderToRow moved the index to 8, so stepping back to 7 puts the VAT label under
            // the value label in the same column. After this pair the index is 8 again for the 5%
            // pair, and the same pattern continues through column 10.
            headerColumn--;
            AddHeaderToRow(valueHeaderRow,DocumentStrings.ResourceManager.GetString("Vat", ApplicationContext.CurrentCulture), ref headerColumn);

            AddHeaderToRow(headerRow,InvoiceStrings.ResourceManager.GetString("NetValueVat5", ApplicationContext.CurrentCulture), ref headerColumn);
            headerColumn--;
            AddHeaderToRow(valueHeaderRow,InvoiceStrings.ResourceManager.GetString("Vat5Value", ApplicationContext.CurrentCulture), ref headerColumn);

            AddHeaderToRow(headerRow,InvoiceStrings.ResourceManager.GetString("NetValueVat8", ApplicationContext.CurrentCulture), ref headerColumn);
            headerColumn--;
            AddHeaderToRow(valueHeaderRow,InvoiceStrings.ResourceManager.GetString("Vat8Value", ApplicationContext.CurrentCulture), ref headerColumn);

            AddHeaderToRow(headerRow,InvoiceStrings.ResourceManager.GetString("NetValueVat23", ApplicationContext.CurrentCulture), ref headerColumn);
            headerColumn--;
            AddHeaderToRow(valueHeaderRow,InvoiceStrings.ResourceManager.GetString("Vat23Value", ApplicationContext.CurrentCulture), ref headerColumn);

            // With no documents the table keeps only its header rows, and no totals rows are
            // added.
            if (documentList.Count > 0)
            {
                headerColumn = 0;
                int counter = 1;

                decimal vat23NetSum = 0;
                decimal vat23ValueSum = 0;
                decimal vat8NetSum = 0;
                decimal vat8ValueSum = 0;
                decimal vat5NetSum = 0;
                decimal vat5ValueSum = 0;
                decimal totalSum = 0;
                decimal vatSum = 0;
                foreach (Entities.Document doc in documentList)
                {
                    // Each document uses a row pair, and merging the descriptive cells down keeps
                    // the pair aligned with the stacked value columns.
                    Row firstRow = mainTable.AddRow();
                    Row secondRow = mainTable.AddRow();
                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, counter.ToString(ApplicationContext.CurrentCulture), false, false);

                    // Tax for a rate is gross minus net, summed over the positions with that rate.
                    // For example, a 23% position with gross 123.00 and net 100.00 adds 23.00 to
                    // sumVat23 and 100.00 to sumNetVat23.
                    decimal sumVat5 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat5Perc).Sum(pos => pos.TotalValue - pos.TotalNetValue);
                    decimal sumNetVat5 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat5Perc).Sum(pos => pos.TotalNetValue);
                    decimal sumVat8 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat8Perc).Sum(pos => pos.TotalValue - pos.TotalNetValue);
                    decimal sumNetVat8 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat8Perc).Sum(pos => pos.TotalNetValue);
                    decimal sumVat23 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat23Perc).Sum(pos => pos.TotalValue - pos.TotalNetValue);
                    decimal sumNetVat23 = doc.Positions.Where(pos => pos.VatRate == VatRateTypes.Vat23Perc).Sum(pos => pos.TotalNetValue);

                    vat23NetSum += sumNetVat23;
                    vat23ValueSum += sumVat23;
                    vat8NetSum += sumNetVat8;
                    vat8ValueSum += sumVat8;
                    vat5NetSum += sumNetVat5;
                    vat5ValueSum += sumVat5;
                    // The totals column uses the document's own gross and net values rather than
                    // the rate sums. Positions at rates other than 5, 8 and 23 therefore count in
                    // the totals but appear in no rate column.
                    totalSum += doc.TotalValue;
                    vatSum += doc.TotalValue - doc.NetTotalValue;


                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.DocumentNumber, false, false);

                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.CreationTime.ToString("yyyy-MM-dd"), false, false);

                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.SaleTime.ToString("yyyy-MM-dd"), false, false);

                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.ReceiverContractorName, false, false);

                    firstRow.Cells[headerColumn].MergeDown = 1;
                    // ReceiverContractor is dereferenced directly, so each listed document needs a
                    // receiver contractor object.
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.ReceiverContractor.Address, false, false);

                    firstRow.Cells[headerColumn].MergeDown = 1;
                    headerColumn = AddNextCellValue(firstRow, headerColumn, doc.ReceiverContractorNip, false, false);

                    // The return value of the upper-row call is discarded and the lower row is
                    // written at the same column index. Only the second call's return is kept as
                    // the next column, which stacks the gross value over the VAT amount.
                    AddNextCellValue(firstRow, headerColumn, doc.TotalValue.ToString("N2", ApplicationContext.CurrentCulture), true);
                    headerColumn = AddNextCellValue(secondRow, headerColumn, (doc.TotalValue - doc.NetTotalValue).ToString("N2", ApplicationContext.CurrentCulture), true);
                    AddNextCellValue(firstRow, headerColumn, sumNetVat5.ToString("N2", ApplicationContext.CurrentCulture), true);
                    headerColumn = AddNextCellValue(secondRow, headerColumn, sumVat5.ToString("N2", ApplicationContext.CurrentCulture), true);
                    AddNextCellValue(firstRow, headerColumn, sumNetVat8.ToString("N2", ApplicationContext.CurrentCulture), true);
                    headerColumn = AddNextCellValue(secondRow, headerColumn, sumVat8.ToString("N2", ApplicationContext.CurrentCulture), true);
                    AddNextCellValue(firstRow, headerColumn, sumNetVat23.ToString("N2", ApplicationContext.CurrentCulture), true);
                    headerColumn = AddNextCellValue(secondRow, headerColumn, sumVat23.ToString("N2", ApplicationContext.CurrentCulture), true);
                    // Resets to column 0 for the next document's row pair and advances the printed
                    // ordinal, which starts at 1.
                    headerColumn = 0;
                    counter++;
                }

                Row sumFirstRow = mainTable.AddRow();
                Row sumSecondRow = mainTable.AddRow();
                // The first seven cells of the totals row pair are merged down so that the label
                // and the empty descriptive columns span both rows.
                sumFirstRow.Cells[0].MergeDown = 1;
                sumFirstRow.Cells[1].MergeDown = 1;
                sumFirstRow.Cells[2].MergeDown = 1;
                sumFirstRow.Cells[3].MergeDown = 1;
                sumFirstRow.Cells[4].MergeDown = 1;
                sumFirstRow.Cells[5].MergeDown = 1;
                sumFirstRow.Cells[6].MergeDown = 1;
                // The totals start at column 7, where the value pairs begin, mirroring the
                // per-document rows.
                headerColumn = 7;

                // The label goes into column 1 of the merged block; column 0 stays blank.
                AddNextCellValue(sumFirstRow, 1, "RAZEM:");
                    
                // Same stacking as in the document rows: sums on the upper row, tax sums below,
                // with the index advanced only by the lower-row call.
                AddNextCellValue(sumFirstRow, headerColumn, totalSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                headerColumn = AddNextCellValue(sumSecondRow, headerColumn, vatSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                AddNextCellValue(sumFirstRow, headerColumn, vat5NetSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                headerColumn = AddNextCellValue(sumSecondRow, headerColumn, vat5ValueSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                AddNextCellValue(sumFirstRow, headerColumn, vat8NetSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                headerColumn = AddNextCellValue(sumSecondRow, headerColumn, vat8ValueSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                AddNextCellValue(sumFirstRow, headerColumn, vat23NetSum.ToString("N2", ApplicationContext.CurrentCulture), true);
                headerColumn = AddNextCellValue(sumSecondRow, headerColumn, vat23ValueSum.ToString("N2", ApplicationContext.CurrentCulture), true);
            }

            // Adds vertical space between the register table and the signature table that follows.
            document.LastSection.AddParagraph("\n\n");
        }

        /// <summary>
        /// Runs the whole export for one month: choose the file, clear the old one, load the data,
        /// build and render the document, then save it. The default file name combines the year and
        /// the localized month name.
        /// </summary>
        public void GenerateSummary(DateTime selectedDate)
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = "Rejestr Sprzedaży " + selectedDate.Year + " " + MonthPickerView.MonthNames[selectedDate.Month - 1],
                DefaultExt = ".pdf",
                Filter = "Excel documents (.pdf)|*.pdf"
            };

            bool? result = dlg.ShowDialog();

            // A null result (dialog closed) and false (cancelled) both end the export before
            // anything is loaded.
            if (result != true) return;

            string filename = dlg.FileName;

            // The existing file is removed before rendering, so a locked or read-only file is
            // reported before any data is loaded.
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // Deletion failed because of an I/O or access error, so the export stops here
                    // without loading data or rendering.
                    InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                    return;
                }
            }

            // The progress view stays up through loading and rendering. A save failure is caught
            // and shown without returning, so HideProgressView still runs in that case.
            InteractionHelper.ShowProgressView();

            // ToList fixes the filtered documents once, so AddMainTable can check Count and
            // enumerate them without querying the service again.
            documentList = invoiceService.GetDocumentsFromMonth(selectedDate).Where(doc => !doc.ReceiptInvoice).ToList();

            Document document = PrepareDocument(null, true, true);

            CreateDocumentContent(document, selectedDate);

            // Passing true asks the renderer for Unicode text output, which the Polish characters
            // in the labels need.
            PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = document;
            pdfRenderer.RenderDocument();

            try
            {
                // Save writes to the path chosen in the dialog. An I/O or access error here is
                // reported with the file name, and the method then continues to hide the progress
                // view.
                pdfRenderer.PdfDocument.Save(filename);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                InteractionHelper.ShowErrorMessage("Nie mogę uzyskać dostępu do pliku " + filename + ". Należy zamknąć aplikacje używające go lub umożliwić jego usunięcie.");
            }

            InteractionHelper.HideProgressView();
        }

        /// <summary>
        /// Puts a one-column table holding the current user's name and a creator caption into the
        /// first cell of a three-column outer table inside a text frame. The outer columns are 7, 5
        /// and 7 cm wide, so the nested 7 cm block fills the left column.
        /// </summary>
        public void AddSignatureTable(Document document)
        {
            TextFrame textFrame = document.LastSection.AddTextFrame();
            Table mainTable = textFrame.AddTable();

            // The clone is taken while the outer table has no columns yet, so the inner table gets
            // its own single column below.
            Table documentCreatorTable = mainTable.Clone();

            mainTable.AddColumn(Unit.FromCentimeter(7));
            mainTable.AddColumn(Unit.FromCentimeter(5));
            mainTable.AddColumn(Unit.FromCentimeter(7));


            documentCreatorTable.AddColumn(Unit.FromCentimeter(7));

            Row signatureRow = documentCreatorTable.AddRow();
            signatureRow.Height = Unit.FromCentimeter(1);
            // The name is printed in italics above a heavier border line, and the caption in the
            // next row acts as the label under that line.
            Paragraph signatureParagraph = signatureRow.Cells[0].AddParagraph(string.Format("{0} {1}", ApplicationContext.CurrentUser.UserName, ApplicationContext.CurrentUser.UserSurname));
            signatureParagraph.Format.Alignment = ParagraphAlignment.Center;
            signatureParagraph.Format.Font.Size = 10;
            signatureParagraph.Format.Font.Italic = true;

            // The row border is 0.4 wider than the shared table border, so the signature line
            // stands out from the rest of the layout.
            signatureRow.Borders.Width = TableBorderWidth + 0.4;
            signatureRow.Borders.Color = Colors.Black;

            signatureRow = documentCreatorTable.AddRow();
            signatureParagraph = signatureRow.Cells[0].AddParagraph(DocumentStrings.ResourceManager.GetString("DocumentCreator", ApplicationContext.CurrentCulture));
            signatureParagraph.Format.Alignment = ParagraphAlignment.Center;
            signatureParagraph.Format.Font.Size = 6;

            // The trailing empty rows and the line-break paragraph add space under the caption.
            documentCreatorTable.AddRow(); //empty row

            signatureRow.Cells[0].AddParagraph("\n\n");

            documentCreatorTable.AddRow(); //empty row

            Row bottomRow = mainTable.AddRow();
            // Nests the finished creator table into the outer table's first cell, which places it
            // on the left of the frame.
            bottomRow.Cells[0].Elements.Add(documentCreatorTable);
        }

        /// <summary>
        /// Reports false to the base generator for this register.
        /// </summary>
        public override bool AddDocumentReceiverData
        {
            get { return false; }
        }

        /// <summary>
        /// Writes a centered header into the cell at columnIndex and advances the index through
        /// ref. Callers step the index back by one when a second label must go into the same column
        /// on the lower header row.
        /// </summary>
        private void AddHeaderToRow(Row headerRow, string header, ref int columnIndex)
        {
            var paragraph = headerRow.Cells[columnIndex].AddParagraph(header);
            paragraph.Style = base.TableCenterStyle;
            columnIndex++;
        }
    }
}
