/*
 * Writes one document to a single Excel worksheet: an export stamp, an optional header, seller and
 * buyer blocks, a table of positions, totals, remarks and payments. CreateDocumentContent is the
 * entry point. It resets the row cursor, creates the sheet, stores the document and export
 * parameters in fields, and then calls the section writers in a fixed order. Every section writes
 * at the shared currentCellRow and moves it past what it wrote, so changing the call order moves
 * whole sections on the sheet. The public section methods rely on sheet, currentDocument and
 * parameters already having been set by CreateDocumentContent. Columns are auto-fitted only after
 * all content is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using OfficeOpenXml.Style;
using System.Drawing;
using System.Text;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Products;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using OfficeOpenXml;
using OfficeOpenXml.Table.PivotTable;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Exports.Excel
{
    public class ExcelDocumentBuilder : ExcelDocumentBuilderBase<Entities.Document, DocumentExportParameters>
    {
        /// <summary>
        /// Row cursor shared by all section writers. It starts at 1 because EPPlus rows are
        /// 1-based. Each section writes from here and leaves it at the next free row.
        /// </summary>
        private int currentCellRow;
        /// <summary>
        /// Set on each CreateDocumentContent call and read by every section writer, so the public
        /// Add methods only work after that call.
        /// </summary>
        private Entities.Document currentDocument;
        private ExcelWorksheet sheet;
        private IBrowserCellsFormatter browserCellsFormatter;
        private DocumentExportParameters parameters;
        /// <summary>
        /// Used only by GetAllWithDocumentPayments to load the payment documents tied to the
        /// exported document.
        /// </summary>
        private IPaymentService paymentService;

        public ExcelDocumentBuilder(IBrowserCellsFormatter browserCellsFormatter, ExcelPurifier excelPurifier,
            IPaymentService paymentService) : base(excelPurifier)
        {
            this.browserCellsFormatter = browserCellsFormatter;
            this.paymentService = paymentService;
        }

        protected override void CreateDocumentContent(ExcelPackage document, Entities.Document source, DocumentExportParameters parameter)
        {
            // Reset so that reusing the same builder for another export starts again at the top
            // row instead of continuing below the previous content.
            currentCellRow = 1;

            var preparedSheetName = ExcelPurifier.CreateSheetName("dokument");
            sheet = document.Workbook.Worksheets.Add(preparedSheetName);
            // The font size applies to every cell. The same parameter also sets the row height of
            // the contractor address rows, which keeps text size and row height in step.
            sheet.Cells.Style.Font.Size = (float)parameter.FontSize;

            currentDocument = source;
            parameters = parameter;

            // The export stamp goes on row 1, in columns 2 and 3. The cursor is not advanced here,
            // so the header block that follows starts on this same row, in columns 6 to 10.
            var exportedOn = String.Format(ExportStrings.ResourceManager.GetString("DataExportedOn", ApplicationContext.CurrentCulture), DateTime.Now.ToShortDateString());
            sheet.Cells[currentCellRow, 2].Value = exportedOn;
            sheet.Cells[currentCellRow, 3].Value = parameter.UserName;
            // Sections are written top to bottom in this order, each using the cursor left by the
            // previous one.
            AddHeaderTable(DocumentHelpers.GetDocumentName(source.DocumentType, source.DocumentSubtype));
            AddTopContractorsTables();
            AddItemsTable();
            AddSummaryTable();
            AddRemarks();
            AddPaymentTable();
            
            // Auto-fit runs last so that column widths account for all written content.
            sheet.Cells.AutoFitColumns(0);
        }

        #region Contractors
        /// <summary>
        /// The creator block (columns 2-4) and the receiver block (columns 6-10) sit side by side
        /// on the same two rows. Neither block moves the cursor itself, so it is advanced once here
        /// by 3: a title row, an address row and one blank row. The advance happens whenever either
        /// flag is set, even if the receiver block returns early because there is no receiver
        /// contractor.
        /// </summary>
        public void AddTopContractorsTables()
        {
            if (parameters.AddDocumentCreator)
                AddCreatorTable(DocumentStrings.ResourceManager.GetString("DocumentCreator"));

            if (parameters.AddDocumentReceiver)
                AddReceiverTable(DocumentStrings.ResourceManager.GetString("DocumentReceiver"));

            if (parameters.AddDocumentCreator || parameters.AddDocumentReceiver)
                currentCellRow = currentCellRow + 3;
        }
        public void AddCreatorTable(string documentCreatorTitle)
        {
            // The seller block is built from PersonalData.OwnerContractor and the bank account
            // setting. Name, street, post code with city, and tax id each start a line. The regon
            // number is appended to the tax id line after a space, while the bank account and
            // remarks each get a new line, and each only when non-empty.
            var contractorAddresses = new StringBuilder();
            contractorAddresses.Append(String.Format("{0}\n{1}\n{2} {3}\n{4}: {5}", PersonalData.OwnerContractor.Name, PersonalData.OwnerContractor.Street, PersonalData.OwnerContractor.PostCode,
                   PersonalData.OwnerContractor.City, CalteNix.Addax.Documents.DocumentStrings.TaxIdNumber, PersonalData.OwnerContractor.Nip));
            if (!string.IsNullOrEmpty(PersonalData.OwnerContractor.RegonNumber))
                contractorAddresses.Append(String.Format(" {0}: {1}", EntityStrings.Contractor_RegonShort, PersonalData.OwnerContractor.RegonNumber));
            if (!String.IsNullOrEmpty(Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue))
                contractorAddresses.Append(String.Format("\n{0}", Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue));
            if (!String.IsNullOrEmpty(PersonalData.OwnerContractor.Remarks))
                contractorAddresses.Append(String.Format("\n{0}", PersonalData.OwnerContractor.Remarks));

            sheet.Row(currentCellRow + 1).CustomHeight = true;
            // The row height is five times the font size to fit about five text lines; for
            // example, a font size of 10 gives a height of 50. CustomHeight is set so the explicit
            // height is used.
            sheet.Row(currentCellRow + 1).Height = parameters.FontSize * 5;

            sheet.Cells[currentCellRow, 2, currentCellRow, 4].Merge = true;
            sheet.Cells[currentCellRow + 1, 2, currentCellRow + 1, 4].Merge = true;

            sheet.Cells[currentCellRow, 2].Value = documentCreatorTitle;
            sheet.Cells[currentCellRow + 1, 2].Value = contractorAddresses.ToString();
            // WrapText is needed so the "\n" separators in the address text show as line breaks
            // inside the merged cell.
            sheet.Cells[currentCellRow + 1, 2].Style.WrapText = true;
        }
        public void AddReceiverTable(string documentReceiverTitle)
        {
            // With no receiver contractor, nothing is written for the receiver block.
            if (currentDocument.ReceiverContractor == null) return;

            // Unlike the creator block, the tax id here is optional and goes on its own line only
            // when present. The regon number, if any, is then appended to whatever line is last.
            var contractorAddresses = new StringBuilder(String.Format("{0}\n{1}\n{2} {3} ", currentDocument.ReceiverContractor.Name, currentDocument.ReceiverContractor.Street, currentDocument.ReceiverContractor.PostCode,
                currentDocument.ReceiverContractor.City));
            if (!string.IsNullOrEmpty(currentDocument.ReceiverContractor.Nip))
                contractorAddresses.Append(String.Format("\n{0}: {1}", CalteNix.Addax.Documents.DocumentStrings.TaxIdNumber, currentDocument.ReceiverContractor.Nip));
            if (!string.IsNullOrEmpty(currentDocument.ReceiverContractor.RegonNumber))
                contractorAddresses.Append(String.Format(" {0}: {1}", EntityStrings.Contractor_RegonShort, currentDocument.ReceiverContractor.RegonNumber));

            sheet.Row(currentCellRow + 1).CustomHeight = true;
            sheet.Row(currentCellRow + 1).Height = parameters.FontSize * 5;

            sheet.Cells[currentCellRow, 6, currentCellRow, 10].Merge = true;
            sheet.Cells[currentCellRow + 1, 6, currentCellRow + 1, 10].Merge = true;

            sheet.Cells[currentCellRow, 6].Value = documentReceiverTitle;
            sheet.Cells[currentCellRow + 1, 6].Value = contractorAddresses.ToString();
            sheet.Cells[currentCellRow + 1, 6].Style.WrapText = true;
        }
        #endregion

        #region Headers,Creator,Reciver etc.
        /// <summary>
        /// When enabled, this writes four merged lines in columns 6-10: the upper-cased document
        /// name with its number, the place of issue from the DocumentsSettings configuration, the
        /// creation date and the sale date, both as yyyy-MM-dd. The cursor then moves by 5, leaving
        /// one blank row. When disabled, the cursor stays put and the following sections start on
        /// the export stamp row.
        /// </summary>
        public void AddHeaderTable(string documentHeader)
        {
            if (!parameters.AddHeader) return;

            sheet.Cells[currentCellRow, 6, currentCellRow, 10].Merge = true;
            sheet.Cells[currentCellRow + 1, 6, currentCellRow + 1, 10].Merge = true;
            sheet.Cells[currentCellRow + 2, 6, currentCellRow + 2, 10].Merge = true;
            sheet.Cells[currentCellRow + 3, 6, currentCellRow + 3, 10].Merge = true;
            sheet.Cells[currentCellRow, 6].Value = String.Format("{0}: {1}", documentHeader.ToUpper(), currentDocument.DocumentNumber);
            sheet.Cells[currentCellRow + 1, 6].Value = String.Format("Miejsce wystawienia: {0}, PL", Configuration.Root["DocumentsSettings"]["Location"].SimpleValue);
            sheet.Cells[currentCellRow + 2, 6].Value = String.Format("Data wystawienia: {0}", currentDocument.CreationTime.Date.ToString("yyyy-MM-dd"));
            sheet.Cells[currentCellRow + 3, 6].Value = String.Format("Data sprzedaży: {0}", currentDocument.SaleTime.Date.ToString("yyyy-MM-dd"));
            currentCellRow = currentCellRow + 5;
        }
        public virtual void AddItemsTable()
        {
            // The discount and discounted-price columns appear only if at least one position has a
            // discount above zero and the parameter allows them. The same check is used for both
            // the header and the data rows.
            var isWithDiscounts = currentDocument.Positions.Any(it => it.Discount > 0);
            var currentColumn = 1;
            //adding header

            //lp
            sheet.Cells[currentCellRow, currentColumn].Value = SharedStrings.LpText;
            // The column counter advances only for columns that are actually written. The data
            // loop below must test the same flags in the same order, or values will land under the
            // wrong headers, so any new column has to be added in both places. With no optional
            // columns, the headers are Lp(1), Name(2), MeasUnit(3), Quantity(4) and VatRate(5),
            // and the counter ends at 6.
            currentColumn++;
            //Code column
            if (parameters.AddCodeColumn)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = OfferStrings.ResourceManager.GetString("OfferCode", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //Name column
            sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("Name", ApplicationContext.CurrentCulture);
            currentColumn++;
            //Size column
            if (parameters.AddSizeColumn)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = OfferStrings.ResourceManager.GetString("Size", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //ContainerColumn
            if (parameters.AddContainerColumn)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = OfferStrings.ResourceManager.GetString("Container", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //PkwiuColumn
            if (parameters.AddPkwiuColumn)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = SharedStrings.ResourceManager.GetString("Pkwiu", ApplicationContext.CurrentCulture);
                currentColumn++;
            }

            //MeasUnit Column
            sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("MeasUnit", ApplicationContext.CurrentCulture);
            currentColumn++;
            //Quantity column
            sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("Quantity", ApplicationContext.CurrentCulture);
            currentColumn++;
            //Price column
            if (parameters.AddPricesColumns)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("NetPrice", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //Discount column
            if (isWithDiscounts && parameters.AddDiscountColumn)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("Discount", ApplicationContext.CurrentCulture);
                currentColumn++;
                //PriceWithDiscount
                sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("NetDiscount", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //Vat rate column
            sheet.Cells[currentCellRow, currentColumn].Value = ProductStrings.ResourceManager.GetString("ProductVatRate", ApplicationContext.CurrentCulture);
            currentColumn++;
            //Total price column
            if (parameters.AddPricesColumns)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = DocumentStrings.ResourceManager.GetString("GrossValue", ApplicationContext.CurrentCulture);
                currentColumn++;
            }
            //PurchasePrice column
            if (parameters.AddPurchasePriceColumns)
            {
                sheet.Cells[currentCellRow, currentColumn].Value = SharedStrings.ResourceManager.GetString("PurchasePrice", ApplicationContext.CurrentCulture);
                currentColumn++;
                //PurchaseValue column
                sheet.Cells[currentCellRow, currentColumn].Value = SharedStrings.ResourceManager.GetString("PurchaseValue", ApplicationContext.CurrentCulture);
                currentColumn++;
            }

            // The counter points one past the last header column, so currentColumn - 1 is the last
            // written header. The header styling (hair borders, gray fill and centered text)
            // covers exactly columns 1 to that column.
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.Border.BorderAround(ExcelBorderStyle.Hair);
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.Border.Left.Style = ExcelBorderStyle.Hair;
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.Border.Right.Style = ExcelBorderStyle.Hair;
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.Fill.PatternType = ExcelFillStyle.Solid;
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
            sheet.Cells[currentCellRow, 1, currentCellRow, currentColumn - 1].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

            //adding items
            var rowNumber = 1;
            // Data rows start on the row directly below the header.
            currentCellRow++;
            // Positions are written in PositionNumber order, but the Lp value is a separate
            // counter starting at 1. It therefore stays continuous even if the position numbers
            // have gaps.
            foreach (var documentPosition in currentDocument.Positions.OrderBy(po=> po.PositionNumber))
            {
                currentColumn = 1;
                //lp
                currentColumn = AddNextCellValue(currentColumn, rowNumber.ToString(ApplicationContext.CurrentCulture), true);
                //Code column
                if (parameters.AddCodeColumn)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.PositionCode);
                }
                //Name column
                currentColumn = AddNextCellValue(currentColumn, documentPosition.PositionName);
                //Size column
                if (parameters.AddSizeColumn)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.Size);
                }
                //Container column
                if (parameters.AddContainerColumn)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.Container);
                }
                //Pkwiu column
                if (parameters.AddPkwiuColumn)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.Pkwiu);
                }
                //Measurment column
                currentColumn = AddNextCellValue(currentColumn, documentPosition.MeasureUnit.GetEnumDisplayShortString(ApplicationContext.CurrentCulture));
                //Quantity
                currentColumn = AddNextCellValue(currentColumn, documentPosition.Quantity.ToString(ApplicationContext.CurrentCulture), true);
                //Price
                if (parameters.AddPricesColumns)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.Price.ToString("N2", ApplicationContext.CurrentCulture), true);
                }
                //Discount column
                if (isWithDiscounts && parameters.AddDiscountColumn)
                {
                    //discount
                    currentColumn = AddNextCellValue(currentColumn, (documentPosition.Discount.ToString(ApplicationContext.CurrentCulture) + "%"));
                    //discounted price
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.PriceDiscounted.ToString("N2", ApplicationContext.CurrentCulture), true);
                }
                //Vat rate
                currentColumn = AddNextCellValue(currentColumn, documentPosition.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture));
                //Total
                if (parameters.AddPricesColumns)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.TotalValue.ToString("N2", ApplicationContext.CurrentCulture), true);
                }
                //Purchase price
                if (parameters.AddPurchasePriceColumns)
                {
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.PurchasePrice.ToString("N2", ApplicationContext.CurrentCulture), true);
                    currentColumn = AddNextCellValue(currentColumn, documentPosition.TotalPurchaseValue.ToString("N2", ApplicationContext.CurrentCulture), true);
                }

                rowNumber++;
                currentCellRow++;
            }
            // The row range runs from the first data row (the cursor minus the number of
            // positions) to the last written data row, and receives bottom, left and right hair
            // borders.
            sheet.Cells[currentCellRow - currentDocument.Positions.Count, 1, currentCellRow - 1, currentColumn].Style.Border.Bottom.Style = ExcelBorderStyle.Hair;
            sheet.Cells[currentCellRow - currentDocument.Positions.Count, 1, currentCellRow - 1, currentColumn].Style.Border.Left.Style = ExcelBorderStyle.Hair;
            sheet.Cells[currentCellRow - currentDocument.Positions.Count, 1, currentCellRow - 1, currentColumn].Style.Border.Right.Style = ExcelBorderStyle.Hair;
            // This leaves one blank row between the positions table and the summary.
            currentCellRow++;

        }
        /// <summary>
        /// Writes one text cell at the current row and returns the next column index, which lets
        /// the caller chain calls through the row. A null value is replaced by an empty string, so
        /// the cell still gets a value and the column is still consumed.
        /// </summary>
        private int AddNextCellValue(int columnIndex, string stringToAdd, bool alignRight = false)
        {
            if (stringToAdd == null) stringToAdd = "";
            sheet.Cells[currentCellRow, columnIndex].Value = stringToAdd;
            if (alignRight) sheet.Cells[currentCellRow, columnIndex].Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;

            columnIndex++;
            return columnIndex;
        }
        /// <summary>
        /// Each summary line has its label in merged columns 5-7 and its value in column 8, one
        /// line per row. The lines are: the PLN total, an optional PLN purchase total, the item
        /// count, and then EUR versions of the totals when euro values are enabled.
        /// </summary>
        public void AddSummaryTable()
        {
            if (!parameters.AddSummary) return;
            //Value summary
            //Label
            sheet.Cells[currentCellRow, 5, currentCellRow, 7].Merge = true;
            sheet.Cells[currentCellRow, 5].Value = String.Format("{0}: ", DocumentStrings.Total);
            //Value
            var totalValue = currentDocument.TotalValue;
            // The purchase total is summed up front but is only written when purchase price
            // columns are enabled.
            var totalPurchaseValue = currentDocument.Positions.Sum(pos => pos.TotalPurchaseValue);
            sheet.Cells[currentCellRow, 8].Value = String.Format("{0:N2} PLN", totalValue);

            currentCellRow++;
            //Purchase value summary
            if (parameters.AddPurchasePriceColumns)
            {
                //Label
                sheet.Cells[currentCellRow, 5, currentCellRow, 7].Merge = true;
                sheet.Cells[currentCellRow, 5].Value = String.Format("{0}: ", DocumentStrings.TotalPurchaseSummary);
                //Value
                sheet.Cells[currentCellRow, 8].Value = String.Format("{0:N2} PLN", totalPurchaseValue);
                currentCellRow++;
            }
            //Quantity summary
            //Label
            sheet.Cells[currentCellRow, 5, currentCellRow, 7].Merge = true;
            sheet.Cells[currentCellRow, 5].Value = String.Format("{0}: ", DocumentStrings.TotalNumberOfItems);
            //Value
            sheet.Cells[currentCellRow, 8].Value = currentDocument.Positions.Sum(pos => pos.Quantity);
            currentCellRow++;
            if (parameters.AddEuroValues)
            {
                //Value summary
                //Label
                sheet.Cells[currentCellRow, 5, currentCellRow, 7].Merge = true;
                // The EUR line reuses the same "Total" label as the PLN line; only the currency
                // suffix on the value tells them apart.
                sheet.Cells[currentCellRow, 5].Value = String.Format("{0}: ", DocumentStrings.Total);
                //Value
                var euroValue = GetEuroValue(currentDocument.TotalValue);
                sheet.Cells[currentCellRow, 8].Value = String.Format("{0:N2} EUR", euroValue);

                currentCellRow++;
                //Purchase value summary
                if (parameters.AddPurchasePriceColumns)
                {
                    euroValue = GetEuroValue(currentDocument.Positions.Sum(pos => pos.TotalPurchaseValue));
                    //Label
                    sheet.Cells[currentCellRow, 5, currentCellRow, 7].Merge = true;
                    sheet.Cells[currentCellRow, 5].Value = String.Format("{0}: ", DocumentStrings.TotalPurchaseSummary);
                    //Value
                    sheet.Cells[currentCellRow, 8].Value = String.Format("{0:N2} EUR", euroValue);

                    currentCellRow++;
                }
            }
        }

        public void AddRemarks()
        {
            // Remarks are written only when they are not null and enabled. An empty string still
            // takes a merged row (columns 2-8) and moves the cursor.
            if (currentDocument.Remarks != null && parameters.AddRemarks)
            {
                sheet.Cells[currentCellRow, 2, currentCellRow, 8].Merge = true;
                sheet.Cells[currentCellRow, 2].Value = currentDocument.Remarks;
                currentCellRow++;
            }
        }

        /// <summary>
        /// A zero amount returns 0 without dividing. Otherwise the amount is converted to double,
        /// divided by the exchange rate and rounded to 2 decimals with Math.Round's default
        /// midpoint-to-even rule. For example, 1000 at a rate of 4.25 gives 235.294..., which
        /// becomes 235.29.
        /// </summary>
        private decimal GetEuroValue(decimal summaryValue)
        {
            if (summaryValue == 0) return 0;
            return (decimal)Math.Round((double)summaryValue / parameters.EuroExchangeRate, 2);
        }

        public void AddPaymentTable()
        {
            if (!parameters.AddPayments) return;

            // The paid section appears only when something has been paid. It writes one row per
            // payment type: the type name in column 2, the summed PaidValue in PLN in column 3
            // and, optionally, EUR in column 4. For example, cash payments of 100 and 50 plus a
            // transfer of 200 give two rows: cash 150.00 and transfer 200.00.
            if (currentDocument.PaidValue > 0)
            {
                IEnumerable<Entities.Document> payments = GetAllWithDocumentPayments(currentDocument);

                // The type order follows the first appearance of each type in the list returned by
                // GetAllWithDocumentPayments.
                var usedTypes = payments.Select(pay => pay.PaymentType).Distinct();
                foreach (var paymentType in usedTypes)
                {
                    decimal summaryValueForPaymentType = payments.Where(doc => doc.PaymentType == paymentType).Sum(doc => doc.PaidValue);

                    sheet.Cells[currentCellRow, 2].Value = string.Format("{0}: ", paymentType.GetEnumDisplayString(ApplicationContext.CurrentCulture));
                    sheet.Cells[currentCellRow, 3].Value = string.Format("{0:N2} PLN", summaryValueForPaymentType);
                    if (parameters.AddEuroValues)
                        sheet.Cells[currentCellRow, 4].Value = string.Format("{0:N2} EUR", GetEuroValue(summaryValueForPaymentType));

                    currentCellRow++;
                }
            }

            // The outstanding rows appear only while the document is not fully paid and the
            // payment date is at most 99 days before the creation date. A missing PaymentTime
            // becomes DateTime.MinValue, which makes the day difference far below -100, so no
            // outstanding rows are written in that case.
            if (currentDocument.PaidValue < currentDocument.TotalValue && (currentDocument.PaymentTime.GetValueOrDefault().Date - currentDocument.CreationTime.Date).Days > -100)
            {
                sheet.Cells[currentCellRow, 2].Value = string.Format("{0}: ", DocumentStrings.LeftToPay);
                // This is the remaining amount, TotalValue minus PaidValue, shown in PLN and
                // optionally in EUR.
                sheet.Cells[currentCellRow, 3].Value = string.Format("{0:N2} PLN", currentDocument.TotalValue - currentDocument.PaidValue);
                if (parameters.AddEuroValues)
                    sheet.Cells[currentCellRow, 4].Value = string.Format("{0:N2} EUR", GetEuroValue(currentDocument.TotalValue - currentDocument.PaidValue));

                currentCellRow++;

                sheet.Cells[currentCellRow, 2].Value = string.Format("{0}: ", DocumentStrings.PaymentTillDate);
                // The payment term is the whole-day difference between the payment date and the
                // creation date. For example, a payment date 14 days after creation gives "14
                // dni", and column 4 then shows the payment date as dd.MM.yyyy.
                sheet.Cells[currentCellRow, 3].Value = string.Format("{0} dni", (currentDocument.PaymentTime.GetValueOrDefault().Date - currentDocument.CreationTime.Date).Days);
                sheet.Cells[currentCellRow, 4].Value = String.Format("{0:dd.MM.yyyy}", currentDocument.PaymentTime.GetValueOrDefault().Date);

                currentCellRow++;
            }

        }

        private IEnumerable<Entities.Document> GetAllWithDocumentPayments(Entities.Document usedDocument)
        {
            // The service is queried with the document id, or 0 when the id is null.
            IList<Entities.Document> payments = paymentService.GetPaymentsByDocumentId(usedDocument.Id.GetValueOrDefault());
            // The result first lists the payments whose source is this document and whose subtype
            // equals 2, then every payment whose source is another document. Payments sourced from
            // this document with any other subtype are left out. A List is returned, so the
            // repeated Select, Where and Sum calls in AddPaymentTable do not run the filters
            // again.
            var result = payments.Where(pay => pay.SourceDocument.Id == usedDocument.Id && pay.DocumentSubtype == 2).ToList();
            result.AddRange(payments.Where(pay => pay.SourceDocument.Id != usedDocument.Id.GetValueOrDefault()));
            return result;
        }
        #endregion
    }
}
