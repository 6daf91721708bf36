/*
 * Writes a JPK_VAT file in form variant 2, following the same flow as JpkGenerateXml. CreateXml
 * builds the JPK root with the etd prefix declared, then adds the header, the owner entity, the
 * sales rows with their control element, and the purchase rows with a control element when any
 * exist, and saves to the given path. Sales amounts are summed per VAT rate from the positions,
 * while purchases use document totals. This version differs in its schema namespace and header
 * content, its nested owner identification and address, a typ attribute on each row, and keeping
 * documents in input order instead of sorting them.
 */
namespace CalteNix.Addax.Plus.Jpk
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Entities;
    using Enumerations;
    using static Additional.PersonalData;

    internal class JpkGenerateXmlV2
    {
        private XNamespace etdNs = XNamespace.Get("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/");
        private XNamespace basicNs = XNamespace.Get("http://jpk.mf.gov.pl/wzor/2016/10/26/10261/");
        private static Dictionary<String, String> parameters = null;
        /// <summary>
        /// document and configurationPath are static, so they are shared by every instance and
        /// overwritten by each CreateXml call.
        /// </summary>
        private static XDocument document = null;
        private static String configurationPath;

        public void CreateXml(List<Document> salesDocuments, List<Document> purchaseDocuments, string filePath, DateTime dateFrom, DateTime dateTo)
        {
            configurationPath = filePath;

            document = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));

            XNamespace etdns = XNamespace.Get("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/");
            XElement root = new XElement(
                basicNs + "JPK",
                new XAttribute(XNamespace.Xmlns + "etd", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/"));
            document.Add(root);

            // DateTime.Now gives the local time of generation. The period bounds are written as
            // dates only.
            XElement headerTag = CreateHeader(DateTime.Now, dateFrom, dateTo);
            root.Add(headerTag);

            // These Add calls fix the element order in the file. Each array is appended as
            // separate children.
            root.Add(CreateMainContractor());
            root.Add(CreateSellNodes(salesDocuments));
            root.Add(CreatePurchaseNodes(purchaseDocuments));

            // An exception from any builder above, such as an unsupported VAT rate, leaves this
            // line unreached, so no file is written.
            root.Save(filePath);
        }

        private XElement CreateHeader(DateTime creationDate, DateTime dateFrom, DateTime dateTo)
        {
            // All header values for this variant are fixed literals: schema version 1-0, variant
            // 2, CelZlozenia 1, currency PLN and a fixed KodUrzedu. Unlike variant 3, there is no
            // NazwaSystemu element.
            XElement headerTag = new XElement(basicNs + "Naglowek",
                new XElement(basicNs + "KodFormularza",
                    new XAttribute("kodSystemowy", "JPK_VAT (2)"),
                    new XAttribute("wersjaSchemy", "1-0"),
                    "JPK_VAT"
                ),
                new XElement(basicNs + "WariantFormularza", 2),
                new XElement(basicNs + "CelZlozenia", 1),
                new XElement(basicNs + "DataWytworzeniaJPK", creationDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "DataOd", dateFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "DataDo", dateTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "DomyslnyKodWaluty", "PLN"),
                new XElement(basicNs + "KodUrzedu", "0202")
           );

            return headerTag;
        }

        private XElement CreateMainContractor()
        {
            // The identification elements use etdNs, which the root declares, so they serialize
            // with the etd prefix while the address stays in basicNs. NIP, PelnaNazwa and REGON
            // come from OwnerContractor. Every AdresPodmiotu value is a fixed literal and is not
            // read from OwnerContractor.
            XElement contractorTag = new XElement(
                basicNs + "Podmiot1",
                new XElement(basicNs + "IdentyfikatorPodmiotu",
                    new XElement(etdNs + "NIP", OwnerContractor.Nip),
                    new XElement(etdNs + "PelnaNazwa", OwnerContractor.Name),
                    new XElement(etdNs + "REGON", OwnerContractor.RegonNumber)),

                 new XElement(basicNs + "AdresPodmiotu",
                    new XElement(basicNs + "KodKraju", "PL"),
                    new XElement(basicNs + "Wojewodztwo", "PRZYKLADOWE"),
                    new XElement(basicNs + "Powiat", "PRZYKLADOWY"),
                    new XElement(basicNs + "Gmina", "PRZYKLADOWO"),
                    new XElement(basicNs + "Ulica", "PRZYKLADOWA"),
                    new XElement(basicNs + "NrDomu", "1"),
                    new XElement(basicNs + "Miejscowosc", "WZOROWO"),
                    new XElement(basicNs + "KodPocztowy", "00-000"),
                    new XElement(basicNs + "Poczta", "PRZYKLADOWO"))
             );

            return contractorTag;
        }

        private XElement[] CreateSellNodes(List<Document> salesDocuments)
        {
            // Documents are not sorted here, so row numbers follow the order of the list passed
            // in.
            int salesRowCounter = 0;
            decimal totalSalesVatValue = decimal.Zero;
            var tagList = new List<XElement>();
            foreach (Document doc in salesDocuments)
            {
                // The counter is incremented before the row is built, so rows are numbered from 1
                // and the final count equals the number of sales documents.
                salesRowCounter++;

                decimal vat23NetValue = decimal.Zero;
                decimal vat23Value = decimal.Zero;
                decimal vat8NetValue = decimal.Zero;
                decimal vat8Value = decimal.Zero;
                decimal vat5NetValue = decimal.Zero;
                decimal vat5Value = decimal.Zero;
                decimal vatExemptNetValue = decimal.Zero;
                
                // Tax for each rate is the sum of gross minus net over that rate's positions.
                // Exempt positions add only net.
                foreach (var pos in doc.Positions)
                {
                    if (pos.VatRate == VatRateTypes.Vat23Perc)
                    {
                        vat23NetValue += pos.TotalNetValue;
                        vat23Value += pos.TotalValue - pos.TotalNetValue;
                    }
                    else if (pos.VatRate == VatRateTypes.Vat8Perc)
                    {
                        vat8NetValue += pos.TotalNetValue;
                        vat8Value += pos.TotalValue - pos.TotalNetValue;
                    }
                    else if (pos.VatRate == VatRateTypes.VatFree)
                    {
                        vatExemptNetValue += pos.TotalNetValue;
                    }
                    else if (pos.VatRate == VatRateTypes.Vat5Perc)
                    {
                        vat5NetValue += pos.TotalNetValue;
                        vat5Value += pos.TotalValue - pos.TotalNetValue;
                    }
                    else
                    {
                        // Any other rate aborts the whole export before the file is saved.
                        throw new NotImplementedException("Stawka vat: " + pos.VatRateAsString + " Nie obsłużona");
                    }
                }


                // Each row carries typ="G". NrKontrahenta takes Nip as it is, with no "brak"
                // substitution. A null Nip yields an empty element, because LINQ to XML ignores
                // null content.
                var tag = new XElement(
                                        basicNs + "SprzedazWiersz",
                                        new XAttribute("typ", "G"),
                                        new XElement(basicNs + "LpSprzedazy", salesRowCounter),
                                        new XElement(basicNs + "NrKontrahenta", doc.ReceiverContractor.Nip),
                                        new XElement(basicNs + "NazwaKontrahenta", doc.ReceiverContractor.Name),
                                        new XElement(basicNs + "AdresKontrahenta", doc.ReceiverContractor.Address),
                                        new XElement(basicNs + "DowodSprzedazy", doc.DocumentNumber),
                                        new XElement(basicNs + "DataWystawienia", doc.CreationTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                                        new XElement(basicNs + "DataSprzedazy", doc.SaleTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    );

                // As in variant 3, a rate is written only when its net sum is not zero. Negative
                // totals, as in a correction, are written as they are.
                if (vatExemptNetValue != decimal.Zero)
                {
                    // Exempt sales get only K_10. For example, one exempt position of net 50 gives
                    // K_10 = 50 and no tax field.
                    tag.Add(new XElement(basicNs + "K_10", vatExemptNetValue.ToString(CultureInfo.InvariantCulture)));
                }

                if (vat5NetValue != decimal.Zero)
                {
                    tag.Add(new XElement(basicNs + "K_15", vat5NetValue.ToString(CultureInfo.InvariantCulture)));
                    tag.Add(new XElement(basicNs + "K_16", vat5Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (vat8NetValue != decimal.Zero)
                {
                    tag.Add(new XElement(basicNs + "K_17", vat8NetValue.ToString(CultureInfo.InvariantCulture)));
                    tag.Add(new XElement(basicNs + "K_18", vat8Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (vat23NetValue != decimal.Zero)
                {
                    tag.Add(new XElement(basicNs + "K_19", vat23NetValue.ToString(CultureInfo.InvariantCulture)));
                    // For example, one 23% position with net 100 and gross 123 gives K_19 = 100
                    // and K_20 = 23. Decimal formatting keeps the scale, so 23.00 is written as
                    // 23.00.
                    tag.Add(new XElement(basicNs + "K_20", vat23Value.ToString(CultureInfo.InvariantCulture)));
                }

                // The control tax is built from document-level totals, not the per-rate sums
                // above. It agrees with those sums only when each document's totals match its
                // positions.
                totalSalesVatValue += doc.TotalValue - doc.NetTotalValue;
                tagList.Add(tag);
            }

            // The sales control element is always added, even for an empty sales list, which gives
            // a row count of 0 and a tax of 0.
            var tagSell = new XElement(
                                    basicNs + "SprzedazCtrl",

                                    new XElement(basicNs + "LiczbaWierszySprzedazy", salesRowCounter),
                                    new XElement(basicNs + "PodatekNalezny", totalSalesVatValue.ToString(CultureInfo.InvariantCulture))
                                );
            tagList.Add(tagSell);

            return tagList.ToArray();
        }

        private XElement[] CreatePurchaseNodes(List<Document> purchaseDocuments)
        {
            // As with sales, purchases are numbered in the order they are passed in.
            int purchaseRowCounter = 0;
            decimal totalPurchaseVatValue = decimal.Zero;
            var tagList = new List<XElement>();
            foreach (Document doc in purchaseDocuments)
            {
                purchaseRowCounter++;
                // Each row carries typ="G". The supplier fields are read from ReceiverContractor,
                // and Nip is written as it is.
                var tag = new XElement(
                                        basicNs + "ZakupWiersz",
                                        new XAttribute("typ", "G"),
                                        new XElement(basicNs + "LpZakupu", purchaseRowCounter),
                                        new XElement(basicNs + "NrDostawcy", doc.ReceiverContractor.Nip),
                                        new XElement(basicNs + "NazwaDostawcy", doc.ReceiverContractor.Name),
                                        new XElement(basicNs + "AdresDostawcy", doc.ReceiverContractor.Address),
                                        new XElement(basicNs + "DowodZakupu", doc.DocumentNumber),
                                        new XElement(basicNs + "DataZakupu", doc.CreationTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                                        new XElement(basicNs + "DataWplywu", doc.SaleTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    );

                // No rate split is done: K_45 is the net total and K_46 is gross minus net. For
                // example, net 200 and gross 246 give 200 and 46. Purchases therefore never hit
                // the unsupported-rate exception.
                tag.Add(new XElement(basicNs + "K_45", doc.NetTotalValue.ToString(CultureInfo.InvariantCulture)));
                tag.Add(new XElement(basicNs + "K_46", (doc.TotalValue - doc.NetTotalValue).ToString(CultureInfo.InvariantCulture)));

                totalPurchaseVatValue += doc.TotalValue - doc.NetTotalValue;

                tagList.Add(tag);
            }

            // The purchase control element appears only when at least one purchase row was
            // written.
            if (purchaseRowCounter > 0)
            {
                var summary = new XElement(
                                        basicNs + "ZakupCtrl",

                                        new XElement(basicNs + "LiczbaWierszyZakupow", purchaseRowCounter),
                                        new XElement(basicNs + "PodatekNaliczony", totalPurchaseVatValue.ToString(CultureInfo.InvariantCulture))
                                    );
                tagList.Add(summary);
            }

            return tagList.ToArray();
        }
    }
}
