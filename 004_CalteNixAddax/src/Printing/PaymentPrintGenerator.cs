/*
 * Builds a one-page portrait payment slip (KP) for a payment and its source document with
 * MigraDoc, renders it to PDF and saves it in the temp files folder, returning the saved path, or
 * null when saving hits an IOException. GeneratePrintDocument first stores the payment in
 * CurrentPayment. PrepareDocument then sets up the page, styles and footers, and
 * CreateDocumentContent fills in the body. Every content method reads CurrentPayment, so it must
 * be set before they run. The subtype given to the constructor only selects which document counter
 * HandledCounterNumber reports.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using System.IO;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Documents;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Config;
using CalteNix.Addax.InterfaceTools;
using MigraDocCore.DocumentObjectModel.Fields;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using Document = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Addax.Printing
{
    internal class PaymentPrintGenerator : IPrintGenerator
    {
        /// <summary>
        /// Font size for the built-in Normal style and for two of the custom styles; the margin
        /// constants below are in centimetres and go through Unit.FromCentimeter.
        /// </summary>
        private const int BaseFontSize = 10;
        private const double PageWidthLandscape = 29.7;
        private const double PageWidthPortrait = 21;
        public const double MarginLeft = 1;
        public const double MarginRight = 1;
        public const double MarginTop = 1.2;
        public const double MarginBottom = 2.5;

        /// <summary>
        /// Shared by all content methods and replaced on every GeneratePrintDocument call, so one
        /// instance holds only the payment currently being printed.
        /// </summary>
        private Entities.Document CurrentPayment { get; set; }

        private readonly PaymentSubtypes handledSubtype;

        /// <summary>
        /// Prints the payments of one subtype: KP, or ZD for a payment made with its document.
        /// </summary>
        public PaymentPrintGenerator(PaymentSubtypes handledSubtype = PaymentSubtypes.KP)
        {
            this.handledSubtype = handledSubtype;
        }

       /// <summary>
       /// Looked up again on every read for Payment documents of the handled subtype; nothing is
       /// cached.
       /// </summary>
       public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, handledSubtype); }
        }

        public bool AddContractorRemarks { get; set; }
        public bool AddContractorTelephone { get; set; }
        /// <summary>
        /// The private setter is never called in this class, so this stays false.
        /// </summary>
        public bool AddContractorRemarksPossible { get; private set; }
        public bool AddProductCode { get; set; }
        /// <summary>
        /// The Possible flags are fixed at false, so this generator reports that none of these
        /// options can be applied.
        /// </summary>
        public bool AddProductCodePossible { get { return false; } }
        public bool AddProductSize { get; set; }
        public bool AddProductSizePossible { get { return false; } }
        public bool AddProductContainer { get; set; }
        public bool AddQuantitySummary { get; set; }
        public bool PrintDuplicate { get; set; }
        public bool PrintEuroValuePossible { get { return false; } }
        public bool PrintEuroValue { get; set; }
        public double EuroExchangeRate { get; set; }
        public bool AddProductContainerPossible { get { return false; } }
        public bool AddProductPkwiu { get; set; }
        public bool AddSerialNumber { get; set; }
        public bool AddProductPkwiuPossible { get { return false; } }

        public string GeneratePrintDocument(Entities.Document documentToPrint, string fileNameToUse)
        {
            CurrentPayment = documentToPrint;

            var document = PrepareDocument();
            CreateDocumentContent(document);

            // The true argument asks the renderer for Unicode text, which the Polish characters in
            // the slip need.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true);
            renderer.Document = document;
            renderer.RenderDocument();

            // fileNameToUse is combined as given, so it must carry its own extension.
            var fileToSave = Path.Combine(Constants.TempFilesPath, fileNameToUse);

            // Only IOException is caught, for example when the file is open in another
            // application; any other exception from saving reaches the caller.
            try
            {
                renderer.PdfDocument.Save(fileToSave);
            }
            catch (IOException)
            {
                InteractionHelper.ShowErrorMessage("Nie mogę uzyskać dostępu do pliku " + fileToSave +
                    ". Należy zamknąć aplikacje używające go lub umożliwić jego usunięcie.");
                return null;
            }

            return fileToSave;
        }

        protected Document PrepareDocument()
        {
            Document document = new Document();
            document.Info = CreateDocumentInfo();

            // Changing Normal also changes every custom style added in AddDefaultStyles, since
            // each of them is built on BaseStyle.
            var normalStyle = document.Styles[BaseStyle];
            normalStyle.Font.Size = BaseFontSize;
            normalStyle.ParagraphFormat.LeftIndent = 0;
            normalStyle.ParagraphFormat.FirstLineIndent = 0;
            normalStyle.ParagraphFormat.SpaceBefore = Unit.FromMillimeter(0.5);
            normalStyle.ParagraphFormat.SpaceAfter = Unit.FromMillimeter(0.5);

            AddDefaultStyles(document);

            Section section = document.AddSection();
            section.PageSetup.LeftMargin = Unit.FromCentimeter(MarginLeft);
            section.PageSetup.RightMargin = Unit.FromCentimeter(MarginRight);
            section.PageSetup.TopMargin = Unit.FromCentimeter(MarginTop);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(MarginBottom);
            section.PageSetup.FooterDistance = Unit.FromCentimeter(0.3);

            string footerText = string.Format("Dziękujemy i zapraszamy ponownie");
            // Primary and even-page footers get the same text, so the footer reads the same on
            // every page whichever footer is used.
            Paragraph footer = section.Footers.Primary.AddParagraph(footerText);
            footer.Format.Alignment = ParagraphAlignment.Center;

            footer = section.Footers.EvenPage.AddParagraph(footerText);
            footer.Format.Alignment = ParagraphAlignment.Center;

            // Builds "page/pages" from fields that are filled in at render time, e.g. "1/1" for a
            // single-page slip.
            Paragraph paragraph = new Paragraph();
            paragraph.AddPageField();
            paragraph.AddText("/");
            paragraph.AddNumPagesField();
            paragraph.Format.Alignment = ParagraphAlignment.Right;

            section.Footers.Primary.Add(paragraph);
            // The even-page footer gets a clone, because a MigraDoc object can belong to only one
            // parent collection.
            section.Footers.EvenPage.Add(paragraph.Clone());

            document.FootnoteLocation = FootnoteLocation.BeneathText;
            document.FootnoteNumberingRule = FootnoteNumberingRule.RestartSection;
            document.FootnoteNumberStyle = FootnoteNumberStyle.Arabic;
            document.FootnoteStartingNumber = 1;

            // Orientation is set last but before rendering, so it still applies to the whole
            // section.
            section.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
            return document;
        }

        /// <summary>
        /// Header and seller blocks are placed in text frames at fixed positions, so the main
        /// content that follows them starts with blank lines to move below those frames.
        /// </summary>
        protected void CreateDocumentContent(Document document)
        {
            AddHeaderTable(document);
            AddSellerTable(document);
            AddMainContent(document);
            AddSignatureTables(document);
        }

        protected DocumentInfo CreateDocumentInfo()
        {
            return new DocumentInfo
            {
                Title = "CalteNixDocument Payment",
                Subject = "Standard Payment.",
                Author = "CalteNix"
            };
        }

        /// <summary>
        /// Reads CurrentPayment.SourceDocument throughout, so a payment without a source document
        /// fails here with a NullReferenceException.
        /// </summary>
        private void AddMainContent(Document document)
        {
            // Eight line breaks push the title below the logo and seller frames, which are
            // positioned from the top margin rather than in the text flow.
            document.LastSection.AddParagraph("\n\n\n\n\n\n\n\n");

            var title = document.LastSection.AddParagraph(string.Format("KP nr {0}\n za dokument nr {1}.\n\n\n\n",
                CurrentPayment.DocumentNumber, CurrentPayment.SourceDocument.DocumentNumber));
            title.Format.Alignment = ParagraphAlignment.Center;
            title.Format.Font.Bold = true;
            title.Format.Font.Size = 12;

            var par = document.LastSection.AddParagraph(string.Format("{0} dokonał/-a wpłaty za dokument numer {1} " +
                "z dnia {2:dd.MM.yyyy}.\n\n", CurrentPayment.SourceDocument.ReceiverContractorName,
                 CurrentPayment.SourceDocument.DocumentNumber, CurrentPayment.SourceDocument.CreationTime.Date));

            var par1 = document.LastSection.AddParagraph();
            par1.AddText("Kwota wpłaty: ");
            par1.AddFormattedText(string.Format("{0:N2}", CurrentPayment.PaidValue), TextFormat.Bold);
            // The whole part is spelled out in words and the rest becomes hundredths: for 123.45,
            // Truncate gives 123, which is written in words, and (123.45 - 123) * 100 = 45 prints
            // as "45/100". N0 rounds, so a product such as 44.9999 still prints 45. The currency
            // word comes after both the digits and the words.
            par1.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n",
                NumberAsString.CurrencyString((int)Math.Truncate(CurrentPayment.PaidValue), "PLN"),
                 NumberAsString.ConvertNumberToString((int)Math.Truncate(CurrentPayment.PaidValue)),
                NumberAsString.CurrencyString((int)Math.Truncate(CurrentPayment.PaidValue), "PLN"), (CurrentPayment.PaidValue - Math.Truncate(CurrentPayment.PaidValue)) * 100));
            // The amount left to pay is written the same way as the paid amount, with digits in
            // bold and the amount in words after them.
            par1.AddText(string.Format("Pozostało do zapłaty za powyższy dokument: "));
            par1.AddFormattedText(string.Format("{0:N2}", CurrentPayment.SourceDocument.LeftToPay), TextFormat.Bold);
            par1.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n\n\n\n",
                NumberAsString.CurrencyString((int)Math.Truncate(CurrentPayment.SourceDocument.LeftToPay), "PLN"),
                NumberAsString.ConvertNumberToString((int)Math.Truncate(CurrentPayment.SourceDocument.LeftToPay)),
                NumberAsString.CurrencyString((int)Math.Truncate(CurrentPayment.SourceDocument.LeftToPay), "PLN"),
                (CurrentPayment.SourceDocument.LeftToPay - Math.Truncate(CurrentPayment.SourceDocument.LeftToPay)) * 100));
        }

        /// <summary>
        /// The frame starts 9 cm from the left margin and is 10 cm wide. With portrait A4 at 21 cm
        /// and 1 cm margins (19 cm usable), it ends exactly at the right margin, so right-aligned
        /// text sits flush with it.
        /// </summary>
        public void AddHeaderTable(Document document)
        {
            TextFrame textFrame = document.LastSection.AddTextFrame();
            textFrame.Left = Unit.FromCentimeter(9);
            textFrame.Top = Unit.FromCentimeter(0);
            textFrame.Width = Unit.FromCentimeter(10);
            textFrame.RelativeVertical = RelativeVertical.Line;

            // The place name comes from configuration and the date is the payment's creation date;
            // the trailing line breaks add space below it.
            Paragraph paragraph = textFrame.AddParagraph(string.Format("{0}, {1:dd.MM.yyyy}\n\n\n\n\n\n",
                Configuration.Root["DocumentsSettings"]["Location"].SimpleValue, CurrentPayment.CreationTime.Date));
            paragraph.Format.Alignment = ParagraphAlignment.Right;
        }

        public void AddSellerTable(Document document)
        {
            // The logo frame is added only when the logo file exists; the seller frame below is
            // still placed 2 cm from the top margin, so it keeps its position either way.
            if (File.Exists(Constants.CompanyLogoPath))
            {
                var tf = document.LastSection.AddTextFrame();
                tf.Left = Unit.FromCentimeter(0);
                tf.Top = Unit.FromCentimeter(0);
                tf.Height = Unit.FromCentimeter(2);
                tf.RelativeVertical = RelativeVertical.Margin;

                // The image is 1.9 cm high, slightly less than its 2 cm frame, so it stays within
                // the space above the seller table.
                Image image = tf.AddImage(Helpers.ImageHelper.PdfImageFromFile(Constants.CompanyLogoPath));
                image.Height = Unit.FromCentimeter(1.9);
            }

            TextFrame textFrame = document.LastSection.AddTextFrame();
            textFrame.Left = Unit.FromCentimeter(0);
            textFrame.Top = Unit.FromCentimeter(2);
            textFrame.RelativeVertical = RelativeVertical.Margin;

            Table table = textFrame.AddTable();

            // TableBorderWidth is a plain double, which MigraDoc reads as points.
            table.Borders.Width = TableBorderWidth;
            table.AddColumn(Unit.FromCentimeter(9));

            Row row = table.AddRow();
            row.Shading.Color = TableHeaderShading;
            row.Cells[0].AddParagraph(string.Format("{0}: ", DocumentStrings.PaymentReceiverHeader));

            Row row1 = table.AddRow();

            // The REGON line is printed only when the owner has a REGON number. In both cases the
            // bank account number from configuration is the last line.
            if (string.IsNullOrEmpty(PersonalData.OwnerContractor.RegonNumber))
                row1.Cells[0].AddParagraph(string.Format("{0}\n{1}\n{2} {3}\n{4}: {5}\n{6}",
                PersonalData.OwnerContractor.Name, PersonalData.OwnerContractor.Street, PersonalData.OwnerContractor.PostCode,
                PersonalData.OwnerContractor.City, DocumentStrings.TaxIdNumber, PersonalData.OwnerContractor.Nip,
                Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue));
            else
                row1.Cells[0].AddParagraph(string.Format("{0}\n{1}\n{2} {3}\n{4}: {5} {6}: {7}\n{8}",
                    PersonalData.OwnerContractor.Name, PersonalData.OwnerContractor.Street, PersonalData.OwnerContractor.PostCode,
                    PersonalData.OwnerContractor.City, DocumentStrings.TaxIdNumber, PersonalData.OwnerContractor.Nip,
                    EntityStrings.Contractor_RegonNumber, PersonalData.OwnerContractor.RegonNumber,
                    Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue));
        }

        public void AddSignatureTables(Document document)
        {
            // The receipt line and signature block are right-aligned under the main text; the
            // leading line breaks leave room for a handwritten signature above the rule.
            var par = document.LastSection.AddParagraph("Kwotę powyższą otrzymałem/-am.");
            par.Format.Alignment = ParagraphAlignment.Right;

            par = document.LastSection.AddParagraph("\n\n\n\n_________________________________\nPodpis osoby upoważnionej do wystawienia" +
            "\n potwierdzenia zapłaty" + "\nBez podpisu dokument nieważny!");
            par.Format.Alignment = ParagraphAlignment.Right;
        }


        /// <summary>
        /// Each style is based on Normal and registered in the document under the name from the
        /// matching property, so paragraphs can refer to it by that name.
        /// </summary>
        protected void AddDefaultStyles(Document document)
        {
            Style tableCenterStyle = new Style(TableCenterStyle, BaseStyle) { ParagraphFormat = { SpaceBefore = Unit.FromMillimeter(0.5), Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(0.5) } };
            Style tableRightStyle = new Style(TableRightStyle, BaseStyle) { ParagraphFormat = { SpaceBefore = Unit.FromMillimeter(0.5), SpaceAfter = Unit.FromMillimeter(0.5), Alignment = ParagraphAlignment.Right } };
            Style tableHeaderStyle = new Style(TableHeaderStyle, BaseStyle) { ParagraphFormat = { OutlineLevel = OutlineLevel.Level1, Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(5) }, Font = { Bold = true, Size = 12 } };
            Style tableContentStyle = new Style(TableContentStyle, BaseStyle) { ParagraphFormat = { OutlineLevel = OutlineLevel.Level1, Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(5) }, Font = { Bold = true, Size = 11 } };

            Style topHeaderStyle = new Style(TopHeaderStyle, BaseStyle) { ParagraphFormat = { Alignment = ParagraphAlignment.Center, SpaceAfter = Unit.FromMillimeter(2) }, Font = { Size = 13 } };
            Style paymentDataStyle = new Style(PaymentDataStyle, BaseStyle) { ParagraphFormat = { Alignment = ParagraphAlignment.Left }, Font = { Bold = true, Size = BaseFontSize } };
            Style otherStuffStyle = new Style(OtherStuffStyle, BaseStyle) { ParagraphFormat = { OutlineLevel = OutlineLevel.Level1, Alignment = ParagraphAlignment.Right }, Font = { Name = "Consolas", Size = BaseFontSize } };

            document.Add(tableHeaderStyle);
            document.Add(tableContentStyle);
            document.Add(paymentDataStyle);
            document.Add(otherStuffStyle);
            document.Add(topHeaderStyle);
            document.Add(tableRightStyle);
            document.Add(tableCenterStyle);
        }

        /// <summary>
        /// "Normal" is MigraDoc's built-in default style and is changed directly in
        /// PrepareDocument.
        /// </summary>
        protected string BaseStyle { get { return "Normal"; } }
        protected string TableHeaderStyle { get { return "TableHeaderStyle"; } }
        protected string TableCenterStyle { get { return "TableCenterStyle"; } }
        protected string TableRightStyle { get { return "TableRightStyle"; } }
        protected string TopHeaderStyle { get { return "TopHeaderStyle"; } }
        protected string TableContentStyle { get { return "TableContentStyle"; } }
        protected string PaymentDataStyle { get { return "PaymentDataStyle"; } }
        protected string OtherStuffStyle { get { return "OtherStuffStyle"; } }

        /// <summary>
        /// Background colour of the seller table's header row.
        /// </summary>
        private Color TableHeaderShading = new Color(250, 230, 230, 230);
        private double TableBorderWidth = 0.25;

    }
}
