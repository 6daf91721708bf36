/*
 * Runs JpkGenerateXml.CreateXml on small in-memory sales and purchase lists, then reloads the file
 * it writes and checks the header, the company NIP, the sales and purchase rows, their per-rate
 * amounts and the control sums. Each test gets a fresh temporary path in SetUp, which TearDown
 * deletes, and Create fixes the reporting period to March 2024. Documents are built through Doc
 * and Position, so their totals come from the positions' own computed values. Amounts are parsed
 * with the invariant culture and compared as decimals, so "4.6" and "4.60" both match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.Jpk;
using NUnit.Framework;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The JPK_VAT (3) file built from in-memory sales and purchase documents.
    /// </summary>
    [TestFixture]
    public class JpkGenerateXmlTests
    {
        /// <summary>
        /// Every element lookup uses this namespace; a name with another namespace, or with none,
        /// does not match, and Element then returns null.
        /// </summary>
        private static readonly XNamespace Ns = "http://jpk.mf.gov.pl/wzor/2017/11/13/1113/";
        private string filePath;

        [SetUp]
        public void SetUp()
        {
            // A new GUID for each test keeps the files of different tests and runs apart.
            filePath = Path.Combine(Path.GetTempPath(), "jpk-" + Guid.NewGuid() + ".xml");
        }

        [TearDown]
        public void TearDown()
        {
            // Runs after each test whether it passed or failed, so no generated file is left in
            // the temp folder.
            if (File.Exists(filePath)) File.Delete(filePath);
        }

        private static DocumentPosition Position(decimal quantity, decimal price, decimal grossPrice, VatRateTypes vatRate)
        {
            return new DocumentPosition { Quantity = quantity, Price = price, GrossPrice = grossPrice, VatRate = vatRate };
        }

        /// <summary>
        /// The creation and sale dates are the same day, and TotalValue and NetTotalValue are
        /// summed from the positions so the document agrees with its rows.
        /// </summary>
        private static Document Doc(string number, DateTime created, Contractor receiver, params DocumentPosition[] positions)
        {
            return new Document
            {
                DocumentNumber = number,
                CreationTime = created,
                SaleTime = created,
                ReceiverContractor = receiver,
                Positions = positions.ToList(),
                TotalValue = positions.Sum(p => p.TotalValue),
                NetTotalValue = positions.Sum(p => p.TotalNetValue)
            };
        }

        /// <summary>
        /// Writes the file and then reloads it, so the checks read what actually reached the disk.
        /// </summary>
        private XDocument Create(List<Document> sales, List<Document> purchases)
        {
            // This period is what the header's DataOd and DataDo are checked against.
            new JpkGenerateXml().CreateXml(sales, purchases, filePath, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            return XDocument.Load(filePath);
        }

        [Test]
        public void CreateXml_WritesHeaderCompanyRowsAndControlSums()
        {
            var client = new Contractor { Name = "Ogród Sp. z o.o.", Nip = "1234567890", PostCode = "00-001", City = "Warszawa", Street = "Kwiatowa 2" };
            // A NIP of a single space is expected to come out as "brak" in the row's contractor
            // number.
            var cashClient = new Contractor { Name = "Klient detaliczny", Nip = " " };
            var supplier = new Contractor { Name = "Szkółka", Nip = "9876543210", PostCode = "11-111", City = "Kraków", Street = "Polna 3" };

            // FV/2 of 20 March is listed before FV/1 of 5 March.
            var sales = new List<Document>
            {
                Doc("FV/2/2024", new DateTime(2024, 3, 20), cashClient, Position(1, 100m, 108m, VatRateTypes.Vat8Perc)),
                Doc("FV/1/2024", new DateTime(2024, 3, 5), client,
                    Position(2, 10m, 12.30m, VatRateTypes.Vat23Perc), Position(1, 50m, 50m, VatRateTypes.VatFree))
            };
            var purchases = new List<Document>
            {
                Doc("ZAK/7", new DateTime(2024, 3, 10), supplier, Position(10, 4m, 4.92m, VatRateTypes.Vat23Perc))
            };

            var xml = Create(sales, purchases);
            var root = xml.Root;

            Assert.AreEqual(Ns + "JPK", root.Name);
            Assert.AreEqual("JPK_VAT (3)", root.Element(Ns + "Naglowek").Element(Ns + "KodFormularza").Attribute("kodSystemowy").Value);
            Assert.AreEqual("2024-03-01", root.Element(Ns + "Naglowek").Element(Ns + "DataOd").Value);
            Assert.AreEqual("2024-03-31", root.Element(Ns + "Naglowek").Element(Ns + "DataDo").Value);
            // The company block carries the owner's NIP from PersonalData, not the NIP of any
            // document's contractor.
            Assert.AreEqual(PersonalData.OwnerContractor.Nip, root.Element(Ns + "Podmiot1").Element(Ns + "NIP").Value);

            var rows = root.Elements(Ns + "SprzedazWiersz").ToList();
            Assert.AreEqual(2, rows.Count);
            // Rows follow the issue date, not the list order.
            Assert.AreEqual("FV/1/2024", rows[0].Element(Ns + "DowodSprzedazy").Value);
            Assert.AreEqual("1", rows[0].Element(Ns + "LpSprzedazy").Value);
            Assert.AreEqual("1234567890", rows[0].Element(Ns + "NrKontrahenta").Value);
            // The address joins the post code, city and street with a comma and a space.
            Assert.AreEqual("00-001, Warszawa, Kwiatowa 2", rows[0].Element(Ns + "AdresKontrahenta").Value);
            Assert.AreEqual("brak", rows[1].Element(Ns + "NrKontrahenta").Value);

            // Per-rate fields of JPK_VAT(3): exempt in K_10, 8% in K_17/K_18, 23% in K_19/K_20.
            Assert.AreEqual(50m, decimal.Parse(rows[0].Element(Ns + "K_10").Value, System.Globalization.CultureInfo.InvariantCulture));
            // K_19 is 2 × 10 = 20 net, and K_20 is 2 × 12.30 − 20 = 4.60 VAT.
            Assert.AreEqual(20m, decimal.Parse(rows[0].Element(Ns + "K_19").Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.AreEqual(4.60m, decimal.Parse(rows[0].Element(Ns + "K_20").Value, System.Globalization.CultureInfo.InvariantCulture));
            // The cash sale is 1 × 100 net at 8%, with a gross price of 108, which gives 8 VAT.
            Assert.AreEqual(100m, decimal.Parse(rows[1].Element(Ns + "K_17").Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.AreEqual(8m, decimal.Parse(rows[1].Element(Ns + "K_18").Value, System.Globalization.CultureInfo.InvariantCulture));

            var sellCtrl = root.Element(Ns + "SprzedazCtrl");
            Assert.AreEqual("2", sellCtrl.Element(Ns + "LiczbaWierszySprzedazy").Value);
            // Output VAT is summed over the rows: 4.60 + 8 = 12.60, and the exempt 50 adds no tax.
            Assert.AreEqual(12.60m, decimal.Parse(sellCtrl.Element(Ns + "PodatekNalezny").Value, System.Globalization.CultureInfo.InvariantCulture));

            var purchase = root.Element(Ns + "ZakupWiersz");
            Assert.AreEqual("9876543210", purchase.Element(Ns + "NrDostawcy").Value);
            // 10 × 4 = 40 net and 10 × (4.92 − 4) = 9.20 VAT; with one purchase that is also the
            // whole purchase control sum.
            Assert.AreEqual(40m, decimal.Parse(purchase.Element(Ns + "K_45").Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.AreEqual(9.20m, decimal.Parse(purchase.Element(Ns + "K_46").Value, System.Globalization.CultureInfo.InvariantCulture));
            var purchaseCtrl = root.Element(Ns + "ZakupCtrl");
            Assert.AreEqual("1", purchaseCtrl.Element(Ns + "LiczbaWierszyZakupow").Value);
            Assert.AreEqual(9.20m, decimal.Parse(purchaseCtrl.Element(Ns + "PodatekNaliczony").Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Test]
        public void CreateXml_CorrectionWithNegativeAmounts_WritesThemInItsRow()
        {
            var client = new Contractor { Name = "Ogród Sp. z o.o.", Nip = "1234567890" };
            // A quantity of −1 makes the position negative: −100 net, and 100 − 123 = −23 VAT.
            var correction = Doc("KOR/1/2024", new DateTime(2024, 3, 8), client, Position(-1, 100m, 123m, VatRateTypes.Vat23Perc));

            var root = Create(new List<Document> { correction }, new List<Document>()).Root;

            var row = root.Element(Ns + "SprzedazWiersz");
            Assert.AreEqual(-100m, decimal.Parse(row.Element(Ns + "K_19").Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.AreEqual(-23m, decimal.Parse(row.Element(Ns + "K_20").Value, System.Globalization.CultureInfo.InvariantCulture));
            // With a single row, the control tax equals that row's K_20, so the negative value
            // carries straight through.
            Assert.AreEqual(-23m, decimal.Parse(root.Element(Ns + "SprzedazCtrl").Element(Ns + "PodatekNalezny").Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Test]
        public void CreateXml_NoDocuments_WritesEmptySalesControlAndNoPurchaseControl()
        {
            // With both lists empty, the sales control is still written with zeros, while the
            // purchase control is left out.
            var root = Create(new List<Document>(), new List<Document>()).Root;

            Assert.IsEmpty(root.Elements(Ns + "SprzedazWiersz"));
            Assert.AreEqual("0", root.Element(Ns + "SprzedazCtrl").Element(Ns + "LiczbaWierszySprzedazy").Value);
            Assert.AreEqual("0", root.Element(Ns + "SprzedazCtrl").Element(Ns + "PodatekNalezny").Value);
            Assert.IsNull(root.Element(Ns + "ZakupCtrl"));
        }
    }
}
