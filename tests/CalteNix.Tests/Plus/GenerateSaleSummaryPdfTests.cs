using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.Printing;
using CalteNix.Addax.Users;
using MigraDocCore.Rendering;
using NUnit.Framework;
using MigraDocument = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The sales register table of the monthly sales summary PDF, rendered from in-memory invoices.
    /// The generator reads the culture from ApplicationContext, which holds WPF windows, so this
    /// needs WPF (Windows) and is left out of the Mono run.
    /// </summary>
    [TestFixture]
    [Category("Wpf")]
    public class GenerateSaleSummaryPdfTests
    {
        private static Document Invoice(string number, Contractor receiver, params DocumentPosition[] positions)
        {
            return new Document
            {
                DocumentNumber = number,
                CreationTime = new DateTime(2024, 3, 5),
                SaleTime = new DateTime(2024, 3, 5),
                ReceiverContractor = receiver,
                Positions = positions.ToList(),
                TotalValue = positions.Sum(p => p.TotalValue),
                NetTotalValue = positions.Sum(p => p.TotalNetValue)
            };
        }

        [Test]
        public void AddMainTable_RendersRowsAndTotals()
        {
            if (Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Assert.Ignore("The sales summary reads ApplicationContext, which needs WPF.");

            ApplicationContext.CurrentCulture = CultureInfo.InvariantCulture;
            var client = new Contractor { Name = "Ogrod Kowalski", Nip = "1234567890", PostCode = "00-001", City = "Warszawa", Street = "Kwiatowa 2" };
            var invoices = new List<Document>
            {
                Invoice("FV/1/2024", client,
                    new DocumentPosition { Quantity = 2, Price = 10m, GrossPrice = 12.30m, VatRate = VatRateTypes.Vat23Perc },
                    new DocumentPosition { Quantity = 1, Price = 100m, GrossPrice = 108m, VatRate = VatRateTypes.Vat8Perc }),
                Invoice("FV/2/2024", client,
                    new DocumentPosition { Quantity = 1, Price = 20m, GrossPrice = 21m, VatRate = VatRateTypes.Vat5Perc })
            };

            var generator = new GenerateSaleSummaryPdf(null, null);
            typeof(GenerateSaleSummaryPdf).GetField("documentList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(generator, invoices);

            // The document is prepared as GenerateSummary prepares it: landscape, no footer text.
            var document = (MigraDocument)typeof(GenerateSaleSummaryPdf).BaseType
                .GetMethod("PrepareDocument", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(generator, new object[] { null, true, true });
            generator.AddMainTable(document);

            var renderer = new PdfDocumentRenderer(false) { Document = document };
            renderer.RenderDocument();
            renderer.PdfDocument.Options.NoCompression = true;
            byte[] pdf;
            using (var stream = new MemoryStream())
            {
                renderer.PdfDocument.Save(stream, false);
                pdf = stream.ToArray();
            }

            string text = Encoding.ASCII.GetString(pdf);
            StringAssert.StartsWith("%PDF", text);
            StringAssert.Contains("FV/1/2024", text);
            StringAssert.Contains("FV/2/2024", text);
            StringAssert.Contains("RAZEM:", text);
            // Totals: gross 153.60 with 18.60 VAT; 23% net 20.00 / 4.60, 8% net 100.00 / 8.00, 5% net 20.00 / 1.00.
            StringAssert.Contains("153.60", text);
            StringAssert.Contains("18.60", text);
            StringAssert.Contains("4.60", text);
        }
    }
}
