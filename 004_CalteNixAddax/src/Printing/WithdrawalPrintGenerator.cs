/*
 * Prints a payout confirmation for a payment made against another document, using CurrentDocument
 * and its SourceDocument. CreateDocumentContent uses this class's one-argument AddHeaderTable and
 * AddSignatureTables, which draw a place-and-date frame and a right-aligned receipt line with room
 * to sign. These surround the base contractor tables and AddMainContent. The main content states
 * the paid amount and the remaining balance, each as a bold figure and in words through
 * NumberAsString, and the source document's type chooses which values are used. All product code,
 * size, container and Pkwiu columns are switched off, while contractor remarks are allowed.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using Shapes = MigraDocCore.DocumentObjectModel.Shapes;

namespace CalteNix.Addax.Printing
{
    internal class WithdrawalPrintGenerator : BasePrintGenerator
    {
        public WithdrawalPrintGenerator(IPaymentService paymentService) : base(paymentService)
        {
        }

        public override int HandledCounterNumber
        {
            // Registered under the Withdrawal type with subtype 0 for the factory lookup.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Withdrawal, 0); }
        }

        public override bool AddContractorRemarksPossible
        {
            get { return true; }
        }

        public override bool AddProductCodePossible
        {
            get { return false; }
        }

        public override bool AddProductSizePossible
        {
            get { return false; }
        }

        public override bool AddProductContainerPossible
        {
            get { return false; }
        }

        public override bool AddProductPkwiuPossible
        {
            get { return false; }
        }

        public override void CreateDocumentContent(Document document)
        {
            // Calls the one-argument header defined below rather than the titled header the other
            // generators use.
            AddHeaderTable(document);
            AddTopContractorsTables(document,
                                    DocumentStrings.ResourceManager.GetString("WithdrawGiverHeader",
                                                                              ApplicationContext.CurrentCulture),
                                    DocumentStrings.ResourceManager.GetString("WithdrawTakerHeader",
                                                                              ApplicationContext.CurrentCulture));
            AddMainContent(document);
            AddSignatureTables(document);
        }

        /// <summary>
        /// Requires CurrentDocument.SourceDocument to be set, because every text below reads its
        /// number, contractor name, creation date or balance from it.
        /// </summary>
        private void AddMainContent(Document document)
        {
            // Eight line breaks leave vertical space before the centred heading.
            document.LastSection.AddParagraph("\n\n\n\n\n\n\n\n");
            // The heading combines this document's number with the source document's number,
            // printed centred, bold and at 10 points.
            Paragraph header = document.LastSection.AddParagraph(string.Format("KW nr {0}\n za dokument nr {1}.\n\n\n\n",
                                                                               CurrentDocument.DocumentNumber,
                                                                               CurrentDocument.SourceDocument.
                                                                                   DocumentNumber));
            header.Format.Alignment = ParagraphAlignment.Center;
            header.Format.Font.Bold = true;
            header.Format.Font.Size = (Unit) (10);
            // The date is the date part of the source document's creation time, written with
            // literal dots as day.month.year whatever the culture.
            Paragraph withdrawalText =
                document.LastSection.AddParagraph(
                    string.Format(
                        "{0} otrzymał/-a wypłatę za dokument numer {1} z dnia {2:dd.MM.yyyy}.\n\n",
                        CurrentDocument.SourceDocument.ReceiverContractorName,
                        CurrentDocument.SourceDocument.DocumentNumber,
                        CurrentDocument.SourceDocument.CreationTime.Date));
            Paragraph valueText = document.LastSection.AddParagraph();
            valueText.AddText("Kwota wypłaty: ");
            // When the source document's type is 50, the paid value is negated before printing and
            // the balance comes from LeftToPay; otherwise PaidValue is printed unchanged and the
            // balance comes from LeftToPayPurchase.
            if (CurrentDocument.SourceDocument.DocumentType == 50)
            {
                valueText.AddFormattedText(string.Format("{0:N2}", -CurrentDocument.PaidValue),
                                           TextFormat.Bold);
                // The amount is split into an integer part and hundredths. For a paid value of
                // -123.45, negation gives 123.45 and Math.Truncate gives 123, which is cast to int
                // and spelled out, with the PLN currency word after both the figure and the words.
                // (123.45 - 123) * 100 = 45 is formatted with N0 as the /100 part.
                valueText.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n",
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(-CurrentDocument.PaidValue), "PLN"),
                                                NumberAsString.ConvertNumberToString(
                                                    (int) Math.Truncate(-CurrentDocument.PaidValue)),
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(-CurrentDocument.PaidValue), "PLN"),
                                                ((-CurrentDocument.PaidValue -
                                                  Math.Truncate(-CurrentDocument.PaidValue)))*100));
                valueText.AddText(string.Format("Pozostało do zapłaty za powyższy dokument: "));
                valueText.AddFormattedText(string.Format("{0:N2}", CurrentDocument.SourceDocument.LeftToPay),
                                           TextFormat.Bold);
                // The words and hundredths use the absolute value, so a LeftToPay of -80.50 is
                // spelled as 80 and 50/100, while the bold figure above keeps its minus sign.
                valueText.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n\n\n\n",
                                                NumberAsString.CurrencyString(
                                                    (int)Math.Truncate(Math.Abs(CurrentDocument.SourceDocument.LeftToPay)), "PLN"),
                                                NumberAsString.ConvertNumberToString(
                                                    (int)Math.Truncate(Math.Abs(CurrentDocument.SourceDocument.LeftToPay))),
                                                NumberAsString.CurrencyString(
                                                    (int)Math.Truncate(Math.Abs(CurrentDocument.SourceDocument.LeftToPay)), "PLN"),
                                                ((Math.Abs(CurrentDocument.SourceDocument.LeftToPay) -
                                                  Math.Truncate(Math.Abs(CurrentDocument.SourceDocument.LeftToPay))))*100));
            }
            else
            {
                // Uses the same integer-and-hundredths split as the other branch but without
                // negation; the (int) cast needs the integer part to fit in an int.
                valueText.AddFormattedText(string.Format("{0:N2}", CurrentDocument.PaidValue),
                                           TextFormat.Bold);
                valueText.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n",
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(CurrentDocument.PaidValue), "PLN"),
                                                NumberAsString.ConvertNumberToString(
                                                    (int) Math.Truncate(CurrentDocument.PaidValue)),
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(CurrentDocument.PaidValue), "PLN"),
                                                ((CurrentDocument.PaidValue - Math.Truncate(CurrentDocument.PaidValue)))*
                                                100));
                valueText.AddText(string.Format("Pozostało do zapłaty za powyższy dokument: "));
                valueText.AddFormattedText(string.Format("{0:N2}", CurrentDocument.SourceDocument.LeftToPayPurchase),
                                           TextFormat.Bold);
                // Unlike the type-50 branch, the balance is split as it stands, without taking its
                // absolute value.
                valueText.AddText(string.Format(" {0} (słownie: {1} {2} {3:N0}/100).\n\n\n\n",
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(CurrentDocument.SourceDocument.LeftToPayPurchase), "PLN"),
                                                NumberAsString.ConvertNumberToString(
                                                    (int) Math.Truncate(CurrentDocument.SourceDocument.LeftToPayPurchase)),
                                                NumberAsString.CurrencyString(
                                                    (int) Math.Truncate(CurrentDocument.SourceDocument.LeftToPayPurchase), "PLN"),
                                                ((CurrentDocument.SourceDocument.LeftToPayPurchase -
                                                  Math.Truncate(CurrentDocument.SourceDocument.LeftToPayPurchase)))*100));
            }
            
        }

        /// <summary>
        /// Adds a floating text frame 9 cm from the left, 10 cm wide and positioned relative to the
        /// current line. It holds the configured DocumentsSettings Location and this document's
        /// creation date, right-aligned, and its trailing line breaks add space inside the frame.
        /// </summary>
        public void AddHeaderTable(Document document)
        {
            Shapes.TextFrame shape = document.LastSection.AddTextFrame();
            shape.Left = (Shapes.LeftPosition) Unit.FromCentimeter(9);
            shape.Top = (Shapes.TopPosition) Unit.FromCentimeter(0);
            shape.Width = Unit.FromCentimeter(10);
            shape.RelativeVertical = Shapes.RelativeVertical.Line;
            var dateText = shape.AddParagraph(string.Format("{0}, {1:dd.MM.yyyy}\n\n\n\n\n\n",
                                                             Configuration.Root["DocumentsSettings"]["Location"].
                                                                 SimpleValue,
                                                             CurrentDocument.CreationTime.Date));
            dateText.Format.Alignment = ParagraphAlignment.Right;
        }

        /// <summary>
        /// Adds a right-aligned receipt sentence, then a signature line with its caption; the
        /// leading line breaks leave room to sign above the line.
        /// </summary>
        public void AddSignatureTables(Document document)
        {
            Paragraph paymentText = document.LastSection.AddParagraph("Kwotę powyższą otrzymałem/-am.");
            paymentText.Format.Alignment = ParagraphAlignment.Right;

            paymentText = document.LastSection.AddParagraph(
                    "\n\n\n\n_________________________________\nPodpis osoby upoważnionej do otrzymania\n potwierdzenia wypłaty\n");
            paymentText.Format.Alignment = ParagraphAlignment.Right;
        }
    }
}
