/*
 * Builds the PDF printout of a business document with MigraDoc. GeneratePrintDocument first calls
 * PrepareDocument, which stores the entity in CurrentDocument and sets up the styles, margins and
 * footers, then calls the virtual CreateDocumentContent, where a derived generator appends the
 * parts it needs. Each part builder (header, contractors, items, summary, payment, VAT,
 * signatures) adds to the last section, so parts appear in the order they are called. They read
 * CurrentDocument and the public option flags, so those flags must be set before generation
 * starts. The rendered PDF is saved to the temp folder and its path is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Document = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Addax.Printing
{
    /// <summary>
    /// Base of the document print generators: lays out the printout of CurrentDocument with
    /// MigraDoc and renders it to a PDF file. A derived generator names its counter number and
    /// puts the parts it needs together in CreateDocumentContent; the printing options
    /// (duplicate, extra columns, euro values) are set by the print options view.
    /// </summary>
    public class BasePrintGenerator : IPrintGenerator
    {
        /// <summary>
        /// Point size of the Normal style. The table and payment styles derive from Normal, so they
        /// get 10 pt unless they set their own size, as the header styles do with 12 and 13.
        /// </summary>
        public const int BaseFontSize = 10;
        /// <summary>
        /// Margins are in centimetres and applied through Unit.FromCentimeter in PrepareDocument.
        /// The tables in this class add up to 19 cm in total (9+1+9, 10+5+4, 7+5+7 and the item
        /// columns), which is meant to fit between these side margins.
        /// </summary>
        public const double MarginLeft = 1;
        public const double MarginRight = 1;
        public const double MarginTop = 1.2;
        public const double MarginBottom = 2.5;

        /// <summary>
        /// Used only by AddPaymentTable, to load the payments recorded against the printed
        /// document.
        /// </summary>
        private readonly IPaymentService paymentService;

        /// <summary>
        /// The payment service is the only dependency; the document itself arrives later through
        /// GeneratePrintDocument.
        /// </summary>
        public BasePrintGenerator(IPaymentService paymentService)
        {
            this.paymentService = paymentService;
        }

        /// <summary>
        /// The document being printed; set by PrepareDocument.
        /// </summary>
        protected Entities.Document CurrentDocument { get; set; }

        #region IPrintGenerator

        /// <summary>
        /// AddHeaderTable reads this flag to choose between the duplicate title and the normal
        /// title.
        /// </summary>
        public bool PrintDuplicate { get; set; }

        /// <summary>
        /// Print generators are picked by this number; a generator that prints no document kind
        /// has none.
        /// </summary>
        public virtual int HandledCounterNumber
        {
            // -1 is returned when this generator handles no counter number; a derived generator
            // overrides it with its own number.
            get { return -1; }
        }

        /// <summary>
        /// Both flags are read only by AddTopContractorsTables. They append the receiver's remarks
        /// and telephone lines to the receiver block, and only when those values are present.
        /// </summary>
        public bool AddContractorRemarks { get; set; }
        public bool AddContractorTelephone { get; set; }

        /// <summary>
        /// This property is false in this class and overridable; this class does not read it when
        /// printing.
        /// </summary>
        public virtual bool AddContractorRemarksPossible
        {
            get { return false; }
        }

        /// <summary>
        /// In AddItemsTable this adds a 1.6 cm code column right after the position number, and
        /// takes the same 1.6 cm off the name column.
        /// </summary>
        public bool AddProductCode { get; set; }

        public virtual bool AddProductCodePossible
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a 1.5 cm size column after the name column; the name column gets 1.5 cm narrower to
        /// keep the total width.
        /// </summary>
        public bool AddProductSize { get; set; }

        public virtual bool AddProductSizePossible
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a 1.5 cm container column after the size column, taken from the name column width.
        /// </summary>
        public bool AddProductContainer { get; set; }

        public virtual bool AddProductContainerPossible
        {
            get { return false; }
        }

        /// <summary>
        /// PKWiU adds a 1.5 cm column and the serial number adds a 2 cm column. Both come after the
        /// container column, in this order, and both are taken from the name column.
        /// </summary>
        public bool AddProductPkwiu { get; set; }
        public bool AddSerialNumber { get; set; }

        public virtual bool AddProductPkwiuPossible
        {
            get { return false; }
        }

        /// <summary>
        /// This property is false in this class and overridable; the value actually printed depends
        /// on PrintEuroValue.
        /// </summary>
        public virtual bool PrintEuroValuePossible
        {
            get { return false; }
        }

        /// <summary>
        /// PrintEuroValue adds an EUR row to the summary and an EUR amount in brackets wherever
        /// FormatValue is used. AddQuantitySummary adds a row with the sum of all quantities.
        /// EuroExchangeRate is divided into PLN amounts, for example 430.00 PLN at 4.30 gives
        /// 100.00 EUR.
        /// </summary>
        public bool PrintEuroValue { get; set; }
        public bool AddQuantitySummary { get; set; }
        public double EuroExchangeRate { get; set; }

        /// <summary>
        /// Renders the printout into the temp folder under fileNameToUse and returns the full path,
        /// or null when the file cannot be written, after showing an error to the user.
        /// </summary>
        public string GeneratePrintDocument(Entities.Document documentUsed, string fileNameToUse)
        {
            // PrepareDocument must run first because it sets CurrentDocument, which
            // CreateDocumentContent and every part builder read.
            var document = PrepareDocument(documentUsed);
            CreateDocumentContent(document);

            // Unicode output is needed for the Polish letters.
            var renderer = new PdfDocumentRenderer(true) { Document = document };
            // RenderDocument lays out the pages and fills renderer.PdfDocument, which is saved
            // below.
            renderer.RenderDocument();

            // fileNameToUse is used exactly as given, so the caller supplies the extension.
            var fileToSave = Path.Combine(Constants.TempFilesPath, fileNameToUse);
            try
            {
                // Only an IOException, such as a file held open by another program, is caught
                // here. Any other exception reaches the caller.
                renderer.PdfDocument.Save(fileToSave);
            }
            catch (IOException)
            {
                // The user sees the message in Polish with the full path, and null tells the
                // caller that no file was produced.
                InteractionHelper.ShowErrorMessage("Nie mogę uzyskać dostępu do pliku " + fileToSave +
                    ". Należy zamknąć aplikacje używające go lub umożliwić jego usunięcie.");
                return null;
            }

            return fileToSave;
        }

        #endregion

        public bool AddPositionDescription { get; set; }

        /// <summary>
        /// False leaves the receiver out of the contractor tables.
        /// </summary>
        public virtual bool AddDocumentReceiverData
        {
            // A derived generator that returns false leaves the right-hand contractor cells empty
            // in AddTopContractorsTables.
            get { return true; }
        }

        public virtual string UnitPriceHeader
        {
            // The header text is looked up in ApplicationContext.CurrentCulture each time it is
            // read. Overrides change the price header of AddItemsTable whenever purchase values
            // are not printed.
            get { return DocumentStrings.ResourceManager.GetString("NetPrice", ApplicationContext.CurrentCulture); }
        }

        /// <summary>
        /// Header of the discounted price column; it is used only when a position has a discount.
        /// </summary>
        public virtual string UnitPriceDiscountedHeader
        {
            get { return DocumentStrings.ResourceManager.GetString("NetDiscount", ApplicationContext.CurrentCulture); }
        }

        public virtual string PositionValueHeader
        {
            // Header of the last item column when sale values are printed.
            get { return DocumentStrings.ResourceManager.GetString("GrossValue", ApplicationContext.CurrentCulture); }
        }

        /// <summary>
        /// Lays out the content of the printout; each generator adds its own parts.
        /// </summary>
        public virtual void CreateDocumentContent(Document document)
        {
        }

        /// <summary>
        /// Creates the MigraDoc document with its styles and one section with the footer.
        /// withoutFooterText leaves the closing greeting out, the page numbers stay.
        /// </summary>
        protected Document PrepareDocument(Entities.Document documentUsed, bool landscape = false, bool withoutFooterText = false)
        {
            // Every later part builder reads CurrentDocument, so it is replaced here on each
            // generation and then stays set until the next one.
            CurrentDocument = documentUsed;

            var document = new Document { Info = CreateDocumentInfo() };

            // Normal is MigraDoc's built-in base style, and the styles added by AddDefaultStyles
            // are based on it. Its size and spacing therefore carry into all of them.
            var normalStyle = document.Styles[BaseStyle];
            normalStyle.Font.Size = BaseFontSize;
            normalStyle.ParagraphFormat.LeftIndent = 0;
            normalStyle.ParagraphFormat.FirstLineIndent = 0;
            normalStyle.ParagraphFormat.SpaceBefore = Unit.FromMillimeter(0.5);
            normalStyle.ParagraphFormat.SpaceAfter = Unit.FromMillimeter(0.5);

            // The custom styles are added to the document here, before any part builder gives a
            // paragraph one of their names.
            AddDefaultStyles(document);

            Section section = document.AddSection();
            section.PageSetup.LeftMargin = Unit.FromCentimeter(MarginLeft);
            section.PageSetup.RightMargin = Unit.FromCentimeter(MarginRight);
            section.PageSetup.TopMargin = Unit.FromCentimeter(MarginTop);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(MarginBottom);
            // The footer sits 0.3 cm above the bottom edge, inside the 2.5 cm bottom margin.
            section.PageSetup.FooterDistance = Unit.FromCentimeter(0.3);

            // Only the closing text depends on withoutFooterText; the page number paragraph below
            // is always added.
            if (!withoutFooterText)
            {
                const string footerText = "Dziękujemy i zapraszamy ponownie";
                section.Footers.Primary.AddParagraph(footerText).Format.Alignment = ParagraphAlignment.Center;
                // The same closing text goes into the even page footer too, so both footer
                // variants carry it.
                section.Footers.EvenPage.AddParagraph(footerText).Format.Alignment = ParagraphAlignment.Center;
            }

            // Builds a right-aligned page counter of the form current/total, for example 2/5 on
            // the second page of five.
            var pageNumber = new Paragraph();
            pageNumber.AddPageField();
            pageNumber.AddText("/");
            pageNumber.AddNumPagesField();
            pageNumber.Format.Alignment = ParagraphAlignment.Right;
            section.Footers.Primary.Add(pageNumber);
            // A paragraph can belong to one footer only.
            section.Footers.EvenPage.Add(pageNumber.Clone());

            // Orientation is the last setting; the column widths of the part builders do not
            // change with it.
            section.PageSetup.Orientation = landscape ? Orientation.Landscape : Orientation.Portrait;
            return document;
        }

        protected DocumentInfo CreateDocumentInfo()
        {
            // Fixed PDF metadata, the same for every printout.
            return new DocumentInfo
            {
                Title = "CalteNixDocument",
                Subject = "Standard Document.",
                Author = "CalteNix"
            };
        }

        #region Parts of the printout

        /// <summary>
        /// Title with the document number (the duplicate title when printing a duplicate), place
        /// and date of issue and, if asked, the sale date; placed on the right of the first line.
        /// </summary>
        public void AddHeaderTable(Document document, string documentHeader, string documentDuplicateHeader, bool addSaleTime = false)
        {
            // The frame starts 9 cm from the left, and its two 5 cm columns reach the 19 cm right
            // edge. RelativeVertical.Line with Top 0 places it at the line where it is inserted,
            // not at the top of the page.
            var textFrame = document.LastSection.AddTextFrame();
            textFrame.Left = Unit.FromCentimeter(9);
            textFrame.Top = Unit.FromCentimeter(0);
            textFrame.RelativeVertical = RelativeVertical.Line;

            var table = textFrame.AddTable();
            table.Borders.Width = TableBorderWidth;
            table.AddColumn(Unit.FromCentimeter(5));
            table.AddColumn(Unit.FromCentimeter(5));

            var row = table.AddRow();
            row.Shading.Color = TableHeaderShading;
            // The chosen title is upper-cased and followed by the document number, for example
            // title Invoice and number 12/A print as INVOICE: 12/A.
            var header = row.Cells[0].AddParagraph(string.Format("{0}: {1}",
                (PrintDuplicate ? documentDuplicateHeader : documentHeader).ToUpper(), CurrentDocument.DocumentNumber));
            header.Style = TopHeaderStyle;
            // MergeRight = 1 lets the title cell span both columns of the header table.
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            // The place of issue comes from the DocumentsSettings Location configuration value,
            // with ", PL" appended. The date of issue is printed as yyyy-MM-dd.
            row.Cells[0].AddParagraph(string.Format("Miejsce wystawienia: {0}, PL", Configuration.Root["DocumentsSettings"]["Location"].SimpleValue));
            row.Cells[1].AddParagraph(string.Format("Data wystawienia: {0}", CurrentDocument.CreationTime.Date.ToString("yyyy-MM-dd")));

            // The sale date row fills only the right cell; its left cell stays empty.
            if (addSaleTime)
            {
                row = table.AddRow();
                row.Cells[1].AddParagraph(string.Format("Data sprzedaży: {0}", CurrentDocument.SaleTime.Date.ToString("yyyy-MM-dd")));
            }
        }

        /// <summary>
        /// The company logo, if there is one, at the top left, then the document creator (the
        /// owner's data) on the left and the receiver on the right, each under its title.
        /// </summary>
        public void AddTopContractorsTables(Document document, string documentCreatorTitle, string documentReceiverTitle)
        {
            // The logo is drawn only when the logo file exists. Its frame is placed relative to
            // the margin, so it sits at the top left of the body, 2 cm high with a 1.9 cm image.
            if (File.Exists(Constants.CompanyLogoPath))
            {
                var logoFrame = document.LastSection.AddTextFrame();
                logoFrame.Left = Unit.FromCentimeter(0);
                logoFrame.Top = Unit.FromCentimeter(0);
                logoFrame.Height = Unit.FromCentimeter(2);
                logoFrame.RelativeVertical = RelativeVertical.Margin;
                logoFrame.AddImage(Helpers.ImageHelper.PdfImageFromFile(Constants.CompanyLogoPath)).Height = Unit.FromCentimeter(1.9);
            }

            // An empty paragraph leaves a line of space between the logo area and the contractor
            // table.
            document.LastSection.AddParagraph();

            // Two 9 cm columns with a 1 cm gap column between them; the gap column is never
            // filled.
            var table = document.LastSection.AddTable();
            table.AddColumn(Unit.FromCentimeter(9));
            table.AddColumn(Unit.FromCentimeter(1));
            table.AddColumn(Unit.FromCentimeter(9));
            var titleRow = table.AddRow();
            var dataRow = table.AddRow();

            // The creator block is built from the owner contractor: name, street, post code with
            // city, and tax id. The REGON is added on the same line as the tax id, and the bank
            // account goes on its own line when it is configured.
            var owner = PersonalData.OwnerContractor;
            var creatorData = new StringBuilder(string.Format("{0}\n{1}\n{2} {3}\n{4}: {5}", owner.Name, owner.Street, owner.PostCode,
                owner.City, DocumentStrings.TaxIdNumber, owner.Nip));
            if (!string.IsNullOrEmpty(owner.RegonNumber))
                creatorData.Append(string.Format(" {0}: {1}", EntityStrings.Contractor_RegonShort, owner.RegonNumber));
            if (!string.IsNullOrEmpty(Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue))
                creatorData.Append("\n" + Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue);
            AddContractorCells(titleRow.Cells[0], dataRow.Cells[0], documentCreatorTitle, creatorData.ToString());

            // If this condition fails, the right-hand cells are left empty, without shading,
            // borders or title.
            if (AddDocumentReceiverData && CurrentDocument.ReceiverContractor != null)
            {
                var receiver = CurrentDocument.ReceiverContractor;
                var receiverData = new StringBuilder(string.Format("{0}\n{1}\n{2} {3}", receiver.Name, receiver.Street, receiver.PostCode, receiver.City));
                // The receiver's tax id is optional and goes on its own line; the REGON follows it
                // on that line.
                if (!string.IsNullOrEmpty(receiver.Nip))
                    receiverData.Append(string.Format("\n{0}: {1}", DocumentStrings.TaxIdNumber, receiver.Nip));
                if (!string.IsNullOrEmpty(receiver.RegonNumber))
                    receiverData.Append(string.Format(" {0}: {1}", EntityStrings.Contractor_RegonShort, receiver.RegonNumber));
                // Telephone lines need both the flag and a value that is not just whitespace. The
                // remarks line needs its flag and a non-empty value.
                if (AddContractorTelephone && !string.IsNullOrWhiteSpace(receiver.Telephone1))
                    receiverData.Append("\ntel:" + receiver.Telephone1);
                if (AddContractorTelephone && !string.IsNullOrWhiteSpace(receiver.Telephone2))
                    receiverData.Append("\ntel2:" + receiver.Telephone2);
                if (AddContractorRemarks && !string.IsNullOrEmpty(receiver.Remarks))
                    receiverData.Append("\n" + receiver.Remarks);
                AddContractorCells(titleRow.Cells[2], dataRow.Cells[2], documentReceiverTitle, receiverData.ToString());
            }

            // A spacer paragraph so the next part does not touch the contractor table.
            document.LastSection.AddParagraph();
        }

        private void AddContractorCells(Cell titleCell, Cell dataCell, string title, string data)
        {
            // The title cell is shaded and bordered and gets a colon after its title; the data
            // cell is bordered and takes the multi-line text as it is.
            titleCell.Shading.Color = TableHeaderShading;
            titleCell.Borders.Width = TableBorderWidth;
            titleCell.AddParagraph(string.Format("{0}:", title));
            dataCell.Borders.Width = TableBorderWidth;
            dataCell.AddParagraph(data);
        }

        /// <summary>
        /// The positions of usedDocument (CurrentDocument when null). The optional columns follow
        /// the printing options; the discount columns appear only when a position has a discount.
        /// purchaseValues prints purchase prices and values; asUnitPrice false prints gross prices
        /// instead of net unit prices.
        /// </summary>
        public void AddItemsTable(Document document, Entities.Document usedDocument = null, bool purchaseValues = false, bool showVatColumn = false, bool asUnitPrice = true)
        {
            if (usedDocument == null)
                usedDocument = CurrentDocument;
            // Discount columns appear only if some position has Discount > 0, and never when
            // purchase values are printed.
            var isWithDiscounts = !purchaseValues && usedDocument.Positions.Any(it => it.Discount > 0);

            var table = document.LastSection.AddTable();
            table.Borders.Width = TableBorderWidth;

            // The name column gets what the other columns leave of the 19 cm line.
            var nameWidth = 19 - 0.7 - 1 - 1.3 - 2 - 2.2;
            // Each subtraction matches the width of a column added below, which keeps the row at
            // 19 cm. The base width is 19 − 0.7 − 1 − 1.3 − 2 − 2.2 = 11.8 cm, and with a code
            // column and discounts it becomes 11.8 − 1.6 − 3.2 = 7.0 cm.
            if (AddProductCode) nameWidth -= 1.6;
            if (AddProductSize) nameWidth -= 1.5;
            if (AddProductContainer) nameWidth -= 1.5;
            if (AddProductPkwiu) nameWidth -= 1.5;
            if (AddSerialNumber) nameWidth -= 2;
            if (isWithDiscounts) nameWidth -= 1.2 + 2;
            if (showVatColumn) nameWidth -= 1.1;

            // Headers and AddColumn calls must stay in the same order. Header i goes into cell i,
            // and the row loop below fills the cells in this same order.
            var headers = new List<string> { SharedStrings.LpText };
            table.AddColumn(Unit.FromCentimeter(0.7));
            if (AddProductCode)
            {
                headers.Add(OfferStrings.ResourceManager.GetString("OfferCode", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.6));
            }
            headers.Add(DocumentStrings.ResourceManager.GetString("Name", ApplicationContext.CurrentCulture));
            table.AddColumn(Unit.FromCentimeter(nameWidth));
            if (AddProductSize)
            {
                headers.Add(OfferStrings.ResourceManager.GetString("Size", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.5));
            }
            if (AddProductContainer)
            {
                headers.Add(OfferStrings.ResourceManager.GetString("Container", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.5));
            }
            if (AddProductPkwiu)
            {
                headers.Add(SharedStrings.ResourceManager.GetString("Pkwiu", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.5));
            }
            if (AddSerialNumber)
            {
                headers.Add(OfferStrings.ResourceManager.GetString("OfferSerialNumber", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(2));
            }
            headers.Add(DocumentStrings.ResourceManager.GetString("MeasUnit", ApplicationContext.CurrentCulture));
            table.AddColumn(Unit.FromCentimeter(1));
            headers.Add(DocumentStrings.ResourceManager.GetString("Quantity", ApplicationContext.CurrentCulture));
            table.AddColumn(Unit.FromCentimeter(1.3));
            headers.Add(purchaseValues ? DocumentStrings.ResourceManager.GetString("PurchasePrice", ApplicationContext.CurrentCulture) : UnitPriceHeader);
            table.AddColumn(Unit.FromCentimeter(2));
            if (isWithDiscounts)
            {
                headers.Add(DocumentStrings.ResourceManager.GetString("Discount", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.2));
                headers.Add(UnitPriceDiscountedHeader);
                table.AddColumn(Unit.FromCentimeter(2));
            }
            if (showVatColumn)
            {
                headers.Add(DocumentStrings.ResourceManager.GetString("Vat", ApplicationContext.CurrentCulture));
                table.AddColumn(Unit.FromCentimeter(1.1));
            }
            headers.Add(purchaseValues ? DocumentStrings.ResourceManager.GetString("Value", ApplicationContext.CurrentCulture) : PositionValueHeader);
            table.AddColumn(Unit.FromCentimeter(2.2));

            var headerRow = table.AddRow();
            // HeadingFormat makes MigraDoc repeat this row at the top of each page the table
            // continues onto.
            headerRow.HeadingFormat = true;
            headerRow.Shading.Color = TableHeaderShading;
            for (int i = 0; i < headers.Count; i++)
                headerRow.Cells[i].AddParagraph(headers[i] ?? "").Style = TableCenterStyle;

            // The printed number runs from 1 in PositionNumber order.
            int position = 1;
            foreach (var it in usedDocument.Positions.OrderBy(po => po.PositionNumber))
            {
                var row = table.AddRow();
                // Each call returns the next cell index, so the optional cells shift the later
                // ones exactly as the optional columns do. Numbers are right-aligned, text is
                // left-aligned.
                int column = AddNextCellValue(row, 0, position.ToString(ApplicationContext.CurrentCulture));
                if (AddProductCode)
                    column = AddNextCellValue(row, column, it.PositionCode, false);
                column = AddNextCellValue(row, column, it.PositionName, false);
                if (AddProductSize)
                    column = AddNextCellValue(row, column, it.Size, false);
                if (AddProductContainer)
                    column = AddNextCellValue(row, column, it.Container, false);
                if (AddProductPkwiu)
                    column = AddNextCellValue(row, column, it.Pkwiu, false);
                if (AddSerialNumber)
                    column = AddNextCellValue(row, column, it.SerialNumber, false);
                // The short localized name of the measure unit is printed.
                column = AddNextCellValue(row, column, it.MeasureUnit.GetEnumDisplayShortString(ApplicationContext.CurrentCulture), false);
                column = AddNextCellValue(row, column, it.Quantity.ToString(ApplicationContext.CurrentCulture));

                // The price is the purchase price, or for sale values the net unit price or the
                // gross price, depending on asUnitPrice.
                decimal price;
                if (purchaseValues)
                    price = it.PurchasePrice;
                else
                    price = asUnitPrice ? it.Price : it.GrossPrice;
                column = AddNextCellValue(row, column, price.ToString("N2", ApplicationContext.CurrentCulture));
                if (isWithDiscounts)
                {
                    column = AddNextCellValue(row, column, it.Discount.ToString(ApplicationContext.CurrentCulture) + "%");
                    // For gross prices the discounted value is computed here. For example
                    // GrossPrice 123.00 with Discount 10 gives 123 × 90 / 100 = 110.70. Math.Round
                    // on a decimal rounds a midpoint to even, so 10.005 becomes 10.00.
                    var discounted = asUnitPrice ? it.PriceDiscounted : Math.Round(it.GrossPrice * (100 - it.Discount) / 100, 2);
                    column = AddNextCellValue(row, column, discounted.ToString("N2", ApplicationContext.CurrentCulture));
                }
                if (showVatColumn)
                    column = AddNextCellValue(row, column, it.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture));
                // The last column holds the position total; no index is needed after it.
                AddNextCellValue(row, column, (purchaseValues ? it.TotalPurchaseValue : it.TotalValue).ToString("N2", ApplicationContext.CurrentCulture));

                position++;
            }

            document.LastSection.AddParagraph();
        }

        /// <summary>
        /// Writes the value into the given cell of the row and returns the index of the next
        /// cell, so the calls can be chained along the row.
        /// </summary>
        protected int AddNextCellValue(Row row, int columnIndex, string value, bool alignRight = true, bool bold = false)
        {
            // Null values print as an empty cell, so the following cells keep their places.
            var paragraph = row.Cells[columnIndex].AddParagraph(value ?? "");
            paragraph.Format.Alignment = alignRight ? ParagraphAlignment.Right : ParagraphAlignment.Left;
            paragraph.Format.Font.Bold = bold;
            return columnIndex + 1;
        }

        /// <summary>
        /// Total value of usedDocument (CurrentDocument when null), in words too; the purchase
        /// total, the number of items and the euro values when asked.
        /// </summary>
        public void AddSummaryTable(Document document, Entities.Document usedDocument = null, bool purchaseValues = false)
        {
            if (usedDocument == null)
                usedDocument = CurrentDocument;
            // The purchase total is summed from the positions, while the sale total is the
            // document's own TotalValue.
            var totalValue = purchaseValues ? usedDocument.Positions.Sum(pos => pos.TotalPurchaseValue) : usedDocument.TotalValue;

            var table = CreateSummaryTable(document);
            // The PLN total always comes first. The euro row reuses the Total label, with EUR
            // after the amount.
            AddSummaryRow(table, purchaseValues ? DocumentStrings.TotalPurchaseSummary : DocumentStrings.Total, string.Format("{0:N2} PLN", totalValue));
            if (PrintEuroValue)
                AddSummaryRow(table, DocumentStrings.Total, string.Format("{0:N2} EUR", GetEuroValue(totalValue)));
            if (AddQuantitySummary)
                AddSummaryRow(table, DocumentStrings.TotalNumberOfItems, usedDocument.Positions.Sum(pos => pos.Quantity).ToString(ApplicationContext.CurrentCulture));

            // The amount in words is a paragraph right after the table; no spacer paragraph
            // follows it.
            document.LastSection.AddParagraph(string.Format("{0}: {1}", DocumentStrings.Literally, ValueInWords(totalValue)));
        }

        /// <summary>
        /// What is paid for usedDocument (CurrentDocument when null), by payment type, and what is
        /// left to pay with the payment date.
        /// </summary>
        public void AddPaymentTable(Document document, Entities.Document usedDocument = null)
        {
            if (usedDocument == null)
                usedDocument = CurrentDocument;

            var table = CreateSummaryTable(document);
            // Payments are loaded only when something is paid. Each distinct payment type, in
            // order of first appearance, gets one row with its summed amount, for example cash 50
            // + 30 and transfer 20 give rows 80.00 and 20.00.
            if (usedDocument.PaidValue > 0)
            {
                // A document without an Id is looked up as id 0.
                var payments = paymentService.GetPaymentsByDocumentId(usedDocument.Id.GetValueOrDefault());
                foreach (var paymentType in payments.Select(pay => pay.PaymentType).Distinct())
                {
                    var paid = payments.Where(pay => pay.PaymentType == paymentType).Sum(pay => pay.PaidValue);
                    AddSummaryRow(table, paymentType.GetEnumDisplayString(ApplicationContext.CurrentCulture), FormatValue(paid));
                }
            }

            // The left-to-pay row and the payment date appear only while PaidValue is below
            // TotalValue, and the date only when PaymentTime is set.
            if (usedDocument.PaidValue < usedDocument.TotalValue)
            {
                AddSummaryRow(table, DocumentStrings.LeftToPay, FormatValue(usedDocument.TotalValue - usedDocument.PaidValue));
                if (usedDocument.PaymentTime.HasValue)
                    AddSummaryRow(table, DocumentStrings.PaymentTillDate, string.Format("{0:dd.MM.yyyy}", usedDocument.PaymentTime.Value.Date));
            }

            document.LastSection.AddParagraph();
        }

        /// <summary>
        /// Net, VAT and gross values per VAT rate and in total, from the sale or the purchase
        /// values of usedDocument (CurrentDocument when null).
        /// </summary>
        public void AddVatSummaryTable(Document document, Entities.Document usedDocument = null, bool purchaseValues = false)
        {
            if (usedDocument == null)
                usedDocument = CurrentDocument;
            // The entity builds the per-rate rows, from either purchase or sale values;
            // AddVatTable only lays them out.
            AddVatTable(document, purchaseValues ? usedDocument.CreateVatPurchaseSummary() : usedDocument.CreateVatSummary());
        }

        /// <summary>
        /// The VAT summary of the difference between a correction and its source document.
        /// </summary>
        public void AddVatSummaryDifferenceTable(Document document)
        {
            // CurrentDocument is expected to be a correction; the entity computes the difference
            // rows.
            AddVatTable(document, CurrentDocument.CreateVatDifferenceSummary());
        }

        /// <summary>
        /// By how much the correction raises or lowers the value of its source document.
        /// </summary>
        public void AddSummaryDifferenceTable(Document document)
        {
            // SourceDocument must be set. For example 800.00 against a source of 1000.00 gives
            // −200, which prints the decreased label with 200.00 PLN; a zero difference counts as
            // additional.
            var difference = CurrentDocument.TotalValue - CurrentDocument.SourceDocument.TotalValue;
            var table = CreateSummaryTable(document);
            AddSummaryRow(table, difference >= 0 ? DocumentStrings.AdditionalValue : DocumentStrings.DecreasedValue, FormatValue(Math.Abs(difference)));
            document.LastSection.AddParagraph();
        }

        /// <summary>
        /// What is to be paid, or to be paid back, because of the correction, in words too.
        /// </summary>
        public void AddPaymentDifferenceTable(Document document)
        {
            // The same difference as in AddSummaryDifferenceTable. A negative value selects the
            // withdraw label, and the absolute amount is printed, also in words.
            var difference = CurrentDocument.TotalValue - CurrentDocument.SourceDocument.TotalValue;
            var table = CreateSummaryTable(document);
            AddSummaryRow(table, difference >= 0 ? DocumentStrings.ValueToPay : DocumentStrings.LeftToWithdraw, FormatValue(Math.Abs(difference)));
            document.LastSection.AddParagraph(string.Format("{0}: {1}", DocumentStrings.Literally, ValueInWords(Math.Abs(difference))));
        }

        /// <summary>
        /// Signature fields: the issuing user on the left, the receiver on the right when asked.
        /// </summary>
        public void AddSignatureTables(Document document, bool addReceiverSignature)
        {
            // Two blank lines give room above the signature fields.
            document.LastSection.AddParagraph("\n\n");

            var table = document.LastSection.AddTable();
            // 7 cm signature fields on both sides with a 5 cm gap, 19 cm in total.
            table.AddColumn(Unit.FromCentimeter(7));
            table.AddColumn(Unit.FromCentimeter(5));
            table.AddColumn(Unit.FromCentimeter(7));

            var signatureRow = table.AddRow();
            // The 1 cm height with bottom alignment puts the creator's name right on the bottom
            // border, which is the signature line.
            signatureRow.Height = Unit.FromCentimeter(1);
            signatureRow.VerticalAlignment = VerticalAlignment.Bottom;
            var captionRow = table.AddRow();

            var user = CurrentDocument.User;
            // Without a user the name is empty, but the signature line and caption are still
            // drawn.
            var creator = signatureRow.Cells[0].AddParagraph(user == null ? "" : string.Format("{0} {1}", user.UserName, user.UserSurname));
            creator.Format.Alignment = ParagraphAlignment.Center;
            creator.Format.Font.Italic = true;
            signatureRow.Cells[0].Borders.Bottom.Width = TableBorderWidth;
            AddSignatureCaption(captionRow.Cells[0], DocumentStrings.DocumentCreator);

            // Without a receiver signature, the right column stays empty and shows no line.
            if (addReceiverSignature)
            {
                signatureRow.Cells[2].Borders.Bottom.Width = TableBorderWidth;
                AddSignatureCaption(captionRow.Cells[2], DocumentStrings.DocumentReceiver);
            }

            document.LastSection.AddParagraph();
        }

        private static void AddSignatureCaption(Cell cell, string caption)
        {
            var paragraph = cell.AddParagraph(caption);
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            // Captions are set small at 6 pt, under the signature lines.
            paragraph.Format.Font.Size = 6;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A label and value table at the right of the page.
        /// </summary>
        private Table CreateSummaryTable(Document document)
        {
            // The first 10 cm column stays empty so that label and value sit at the right. The
            // label goes in the 5 cm column and the value in the 4 cm column.
            var table = document.LastSection.AddTable();
            table.AddColumn(Unit.FromCentimeter(10));
            table.AddColumn(Unit.FromCentimeter(5));
            table.AddColumn(Unit.FromCentimeter(4));
            return table;
        }

        private void AddSummaryRow(Table table, string label, string value)
        {
            var row = table.AddRow();
            // The label gets a colon and the bold left-aligned style; the value is right-aligned.
            row.Cells[1].AddParagraph(string.Format("{0}:", label)).Style = PaymentDataStyle;
            row.Cells[2].AddParagraph(value).Style = TableRightStyle;
        }

        private void AddVatTable(Document document, IList<VatSummaryPosition> vatSummary)
        {
            document.LastSection.AddParagraph(DocumentStrings.VatSummaryTitle).Style = PaymentDataStyle;

            var table = document.LastSection.AddTable();
            table.Borders.Width = TableBorderWidth;
            // A 9 cm indent plus four 2.5 cm columns ends the table at 19 cm.
            table.Rows.LeftIndent = Unit.FromCentimeter(9);
            foreach (var width in new[] { 2.5, 2.5, 2.5, 2.5 })
                table.AddColumn(Unit.FromCentimeter(width));

            var headerRow = table.AddRow();
            headerRow.Shading.Color = TableHeaderShading;
            var column = 0;
            // The four headers fill the four columns from left to right.
            foreach (var header in new[] { DocumentStrings.TaxPercent, DocumentStrings.NetValue, DocumentStrings.Vat, DocumentStrings.GrossValue })
                headerRow.Cells[column++].AddParagraph(header).Style = TableCenterStyle;

            foreach (var vatPosition in vatSummary)
            {
                var row = table.AddRow();
                // The total row has no rate but a row header.
                column = AddNextCellValue(row, 0, string.IsNullOrEmpty(vatPosition.VatValue) ? vatPosition.RowHeader : vatPosition.VatValue, false);
                column = AddNextCellValue(row, column, vatPosition.NetSummary.ToString("N2", ApplicationContext.CurrentCulture));
                column = AddNextCellValue(row, column, vatPosition.VatSummary.ToString("N2", ApplicationContext.CurrentCulture));
                AddNextCellValue(row, column, vatPosition.GrossSummary.ToString("N2", ApplicationContext.CurrentCulture));
            }

            document.LastSection.AddParagraph();
        }

        /// <summary>
        /// The value in PLN, followed by its euro value when euro values are printed.
        /// </summary>
        private string FormatValue(decimal value)
        {
            // Used in the payment and correction tables. The total in AddSummaryTable prints euros
            // on a separate row instead.
            return PrintEuroValue
                ? string.Format("{0:N2} PLN ({1:N2} EUR)", value, GetEuroValue(value))
                : string.Format("{0:N2} PLN", value);
        }

        /// <summary>
        /// Converts PLN to EUR at EuroExchangeRate, rounded to two places.
        /// </summary>
        private decimal GetEuroValue(decimal value)
        {
            // A zero amount returns 0 without using EuroExchangeRate.
            if (value == 0) return 0;
            // The division runs in double and is rounded to two places before being turned back
            // into a decimal, for example 430 / 4.3 = 100.00.
            return (decimal)Math.Round((double)value / EuroExchangeRate, 2);
        }

        /// <summary>
        /// For example 123.45 gives the words for 123, the currency word and "45/100".
        /// </summary>
        private static string ValueInWords(decimal value)
        {
            // Truncate cuts toward zero. The fraction times 100 is formatted with N0, so 10.5
            // gives 50/100 and 123.456 gives 46/100.
            var whole = (int)Math.Truncate(value);
            return string.Format("{0} {1} {2:N0}/100", NumberAsString.ConvertNumberToString(whole),
                NumberAsString.CurrencyString(whole, "PLN"), (value - whole) * 100);
        }

        protected void AddDefaultStyles(Document document)
        {
            // All five styles are based on Normal, so they inherit its 10 pt font and its spacing,
            // except where they set their own.
            var tableCenterStyle = new Style(TableCenterStyle, BaseStyle) { ParagraphFormat = { SpaceBefore = Unit.FromMillimeter(0.5), Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(0.5) } };
            var tableRightStyle = new Style(TableRightStyle, BaseStyle) { ParagraphFormat = { SpaceBefore = Unit.FromMillimeter(0.5), SpaceAfter = Unit.FromMillimeter(0.5), Alignment = ParagraphAlignment.Right } };
            var tableHeaderStyle = new Style(TableHeaderStyle, BaseStyle) { ParagraphFormat = { OutlineLevel = OutlineLevel.Level1, Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(5) }, Font = { Bold = true, Size = 12 } };
            var topHeaderStyle = new Style(TopHeaderStyle, BaseStyle) { ParagraphFormat = { Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(2) }, Font = { Size = 13 } };
            var paymentDataStyle = new Style(PaymentDataStyle, BaseStyle) { ParagraphFormat = { Alignment = ParagraphAlignment.Left }, Font = { Bold = true, Size = BaseFontSize } };

            // Paragraphs refer to these styles by name, so each one must be in the document's
            // style collection before rendering.
            document.Add(tableHeaderStyle);
            document.Add(paymentDataStyle);
            document.Add(topHeaderStyle);
            document.Add(tableRightStyle);
            document.Add(tableCenterStyle);
        }

        /// <summary>
        /// These names must match the names given to the Style objects in AddDefaultStyles; Normal
        /// is MigraDoc's built-in style.
        /// </summary>
        protected string BaseStyle { get { return "Normal"; } }
        protected string TableHeaderStyle { get { return "TableHeaderStyle"; } }
        protected string TableCenterStyle { get { return "TableCenterStyle"; } }
        protected string TableRightStyle { get { return "TableRightStyle"; } }
        protected string TopHeaderStyle { get { return "TopHeaderStyle"; } }
        protected string PaymentDataStyle { get { return "PaymentDataStyle"; } }

        /// <summary>
        /// Light grey shading for header rows and contractor title cells.
        /// </summary>
        protected readonly Color TableHeaderShading = new Color(250, 230, 230, 230);
        /// <summary>
        /// A double given as a MigraDoc Unit is in points, so borders are a quarter point wide.
        /// </summary>
        protected readonly double TableBorderWidth = 0.25;

        #endregion
    }
}
