/*
 * Prints a payment receipt and a bill correction to PDF and checks their wording through PdfText.
 * The payment generator is internal, so reflection builds and drives it. The correction generator
 * is reached through a subclass that calls its protected steps. In both, the document is prepared
 * first and the later steps add to the object that this first step returns.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Printing;
using NUnit.Framework;
using MigraDocument = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Printouts rendered to PDF through MigraDoc from in-memory documents and read back. The
    /// header and the item and VAT tables read Configuration (the database) and
    /// ApplicationContext (WPF windows), so only the parts that need neither are laid out here.
    /// </summary>
    [TestFixture]
    public class PrintingTests
    {
        /// <summary>
        /// Holds the thread's culture from SetUp to TearDown, so the Polish culture set for one
        /// test does not stay on for others.
        /// </summary>
        private CultureInfo previousCulture;

        [SetUp]
        public void UsePolishCulture()
        {
            previousCulture = Thread.CurrentThread.CurrentCulture;
            // pl-PL writes decimals with a comma, which expected texts such as 123,45 rely on.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
        }

        [TearDown]
        public void RestoreCulture()
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        [Test]
        public void PaymentReceiptShowsThePaidAndTheOutstandingAmountInWords()
        {
            var receipt = new Document
            {
                DocumentNumber = "KP/3/2024",
                PaidValue = 123.45m,
                CreationTime = new DateTime(2024, 3, 6),
                SourceDocument = new Document
                {
                    DocumentNumber = "RS/5/2024",
                    CreationTime = new DateTime(2024, 3, 5),
                    TotalValue = 500m,
                    TotalPaidValue = 123.45m,
                    ReceiverContractor = new Contractor { Name = "Ogród Kowalski" }
                }
            };
            // The receipt generator is internal; its place and seller frames read Configuration.
            var type = typeof(BasePrintGenerator).Assembly.GetType("CalteNix.Addax.Printing.PaymentPrintGenerator");
            // KP is the only constructor argument. The lookups below also search non-public
            // members; a renamed member makes GetProperty or GetMethod return null, and the call
            // then throws NullReferenceException.
            var generator = Activator.CreateInstance(type, PaymentSubtypes.KP);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            type.GetProperty("CurrentPayment", flags).SetValue(generator, receipt);
            // PrepareDocument must run first, because AddMainContent and AddSignatureTables add to
            // the document it returns.
            var document = (MigraDocument)type.GetMethod("PrepareDocument", flags).Invoke(generator, null);
            type.GetMethod("AddMainContent", flags).Invoke(generator, new object[] { document });
            type.GetMethod("AddSignatureTables", flags).Invoke(generator, new object[] { document });

            var text = PdfText.Read(PdfText.Render(document));

            StringAssert.Contains("KP nr KP/3/2024 za dokument nr RS/5/2024.", text);
            StringAssert.Contains("Ogród Kowalski dokonał/-a wpłaty za dokument numer RS/5/2024 z dnia 05.03.2024.", text);
            // 123 ends in 3 and is not a teen, so the amount takes złote, as in NumberAsString.
            StringAssert.Contains("Kwota wpłaty: 123,45 złote (słownie: sto dwadzieścia trzy złote 45/100).", text);
            // A total of 500 minus 123.45 paid leaves 376.55; 376 ends in 6, so the word is
            // złotych.
            StringAssert.Contains("Pozostało do zapłaty za powyższy dokument: 376,55 złotych (słownie: trzysta siedemdziesiąt sześć złotych 55/100).", text);
            StringAssert.Contains("Dziękujemy i zapraszamy ponownie", text);
        }

        [Test]
        public void CorrectionPrintoutShowsTheDifferenceToGiveBackInWords()
        {
            var correction = new Document
            {
                DocumentNumber = "KR/1/2024",
                TotalValue = 80m,
                SourceDocument = new Document { DocumentNumber = "RS/5/2024", TotalValue = 100.50m },
                User = new User { UserName = "Jan", UserSurname = "Nowak" }
            };

            var text = PdfText.Read(PdfText.Render(new CorrectionParts().Lay(correction)));

            // The source total of 100.50 minus the correction's 80 gives 20.50, shown as both the
            // reduction and the amount to give back; 20 takes złotych.
            StringAssert.Contains("Wartość zmniejszona: 20,50 PLN", text);
            StringAssert.Contains("Pozostało do wydania: 20,50 PLN", text);
            StringAssert.Contains("Słownie: dwadzieścia złotych 50/100", text);
            // The issuing user's name and surname are printed together.
            StringAssert.Contains("Jan Nowak", text);
            StringAssert.Contains("Wystawił", text);
        }

        /// <summary>
        /// The correction bill's parts that read neither Configuration nor ApplicationContext.
        /// </summary>
        private class CorrectionParts : BillCorrectionPrintGenerator
        {
            public CorrectionParts() : base(null)
            {
            }

            /// <summary>
            /// Runs the protected steps in order: PrepareDocument builds the document from the
            /// correction, and the difference, payment and signature tables are added to that same
            /// document.
            /// </summary>
            public MigraDocument Lay(Document correction)
            {
                var document = PrepareDocument(correction);
                AddSummaryDifferenceTable(document);
                AddPaymentDifferenceTable(document);
                AddSignatureTables(document, true);
                return document;
            }
        }
    }
}
