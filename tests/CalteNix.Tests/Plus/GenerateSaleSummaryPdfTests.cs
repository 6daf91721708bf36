using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.Printing;
using CalteNix.Addax.Users;
using MigraDocCore.DocumentObjectModel.Tables;
using NUnit.Framework;
using MigraDocument = MigraDocCore.DocumentObjectModel.Document;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;
using Text = MigraDocCore.DocumentObjectModel.Text;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The sales register table of the monthly sales summary PDF, built from in-memory invoices.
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

        private static string CellText(Table table, int row, int column)
        {
            return string.Concat(table.Rows[row].Cells[column].Elements.OfType<Paragraph>()
                .SelectMany(paragraph => paragraph.Elements.OfType<Text>()).Select(text => text.Content));
        }

        [Test]
        public void AddMainTable_PutsEachRatesSumsUnderItsOwnHeader()
        {
            if (Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Assert.Ignore("The sales summary reads ApplicationContext, which needs WPF.");

            ApplicationContext.CurrentCulture = CultureInfo.InvariantCulture;
            var client = new Contractor { Name = "Ogrod Kowalski", Nip = "1234567890", PostCode = "00-001", City = "Warszawa", Street = "Kwiatowa 2" };
            var invoices = new List<Document>
            {
                Invoice("FV/1/12/2026", client,
                    new DocumentPosition { Quantity = 1, Price = 100m, GrossPrice = 123m, VatRate = VatRateTypes.Vat23Perc }),
                Invoice("FV/2/12/2026", client,
                    new DocumentPosition { Quantity = 1, Price = 50m, GrossPrice = 54m, VatRate = VatRateTypes.Vat8Perc },
                    new DocumentPosition { Quantity = 1, Price = 20m, GrossPrice = 21m, VatRate = VatRateTypes.Vat5Perc })
            };

            var generator = new GenerateSaleSummaryPdf(null, null);
            typeof(GenerateSaleSummaryPdf).GetField("documentList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(generator, invoices);

            // The document is prepared as GenerateSummary prepares it: landscape, no footer text.
            var document = (MigraDocument)typeof(GenerateSaleSummaryPdf).BaseType
                .GetMethod("PrepareDocument", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(generator, new object[] { null, true, true });
            generator.AddMainTable(document);
            var table = document.LastSection.Elements.OfType<Table>().Last();

            // Two header rows, two rows for each invoice, then the two totals rows; the rates'
            // net values stand in the first row of a pair and their VAT in the second.
            var expected = new[]
            {
                new[] { "Wartość netto 5%", "VAT 5%", "0.00", "0.00", "20.00", "1.00", "20.00", "1.00" },
                new[] { "Wartość netto 8%", "VAT 8%", "0.00", "0.00", "50.00", "4.00", "50.00", "4.00" },
                new[] { "Wartość netto 23%", "VAT 23%", "100.00", "23.00", "0.00", "0.00", "100.00", "23.00" }
            };
            for (int rate = 0; rate < expected.Length; rate++)
            {
                var column = Enumerable.Range(0, table.Rows.Count).Select(row => CellText(table, row, 8 + rate));
                Assert.That(column, Is.EqualTo(expected[rate]), expected[rate][0]);
            }
            Assert.That(CellText(table, 6, 7), Is.EqualTo("198.00"));
        }
    }
}
