/*
 * Writes a JPK_VAT file in form variant 3 from lists of sales and purchase documents. CreateXml
 * builds the JPK root in basicNs with the etd prefix declared, then appends the header and the
 * owner entity. It then adds one sales row per document followed by the sales control element, and
 * one purchase row per document followed by a purchase control element when there is at least one
 * purchase, and saves to the given path. Sales amounts are split by VAT rate from the document
 * positions, while purchases are written from document totals only. All dates and amounts are
 * formatted with the invariant culture.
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

    internal class JpkGenerateXml
    {
        private XNamespace etdNs = XNamespace.Get("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/");
        private XNamespace basicNs = XNamespace.Get("http://jpk.mf.gov.pl/wzor/2017/11/13/1113/");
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

            // DateTime.Now gives the local time of generation. dateFrom and dateTo are written as
            // dates only, so their time parts are dropped.
            XElement headerTag = CreateHeader(DateTime.Now, dateFrom, dateTo);
            root.Add(headerTag);

            // The order of these Add calls sets the order of the elements in the file. Adding an
            // array appends each of its elements as a separate child.
            root.Add(CreateMainContractor());
            root.Add(CreateSellNodes(salesDocuments));
            root.Add(CreatePurchaseNodes(purchaseDocuments));

            // Any exception from the builders above, such as an unsupported VAT rate, leaves this
            // line unreached, so no file is written.
            root.Save(filePath);
        }

        private XElement CreateHeader(DateTime creationDate, DateTime dateFrom, DateTime dateTo)
        {
            // The form code, schema version 1-1 and variant 3 are fixed literals. The custom
            // pattern copies the T as it is, giving year-month-day, then T, then 24-hour time with
            // seconds.
            XElement headerTag = new XElement(basicNs + "Naglowek",
                new XElement(basicNs + "KodFormularza",
                    new XAttribute("kodSystemowy", "JPK_VAT (3)"),
                    new XAttribute("wersjaSchemy", "1-1"),
                    "JPK_VAT"
                ),
                new XElement(basicNs + "WariantFormularza", 3),
                new XElement(basicNs + "CelZlozenia", 0),
                new XElement(basicNs + "DataWytworzeniaJPK", creationDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "DataOd", dateFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "DataDo", dateTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement(basicNs + "NazwaSystemu", "Addax")
           );

            return headerTag;
        }

        private XElement CreateMainContractor()
        {
            // Both values come from OwnerContractor, brought in by the static import of
            // PersonalData, and not from any document.
            XElement contractorTag = new XElement(basicNs + "Podmiot1",
                 new XElement(basicNs + "NIP", OwnerContractor.Nip),
                 new XElement(basicNs + "PelnaNazwa", OwnerContractor.Name)
             );

            return contractorTag;
        }

        private XElement[] CreateSellNodes(List<Document> salesDocuments)
        {
            // OrderBy is stable, so documents with the same CreationTime keep their input order. A
            // new list is built, so the caller's list is not reordered.
            salesDocuments = salesDocuments.OrderBy(doc => doc.CreationTime).ToList();
            int salesRowCounter = 0;
            decimal totalSalesVatValue = decimal.Zero;
            var tagList = new List<XElement>();
            foreach (Document doc in salesDocuments)
            {
                // The counter is incremented before the row is built, so numbering starts at 1 and
                // the final value equals the number of sales rows.
                salesRowCounter++;

                decimal vat23NetValue = decimal.Zero;
                decimal vat23Value = decimal.Zero;
                decimal vat8NetValue = decimal.Zero;
                decimal vat8Value = decimal.Zero;
                decimal vat5NetValue = decimal.Zero;
                decimal vat5Value = decimal.Zero;
                decimal vatExemptNetValue = decimal.Zero;
                
                // Each position falls into exactly one rate bucket. For example, a 23% position
                // with net 100 and gross 123 plus an exempt position with net 50 give
                // vat23NetValue 100, vat23Value 23 and vatExemptNetValue 50.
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
                        // Any other rate stops the whole export, because the exception leaves
                        // CreateXml before the file is saved.
                        throw new NotImplementedException("Stawka vat: " + pos.VatRateAsString + " Nie obsłużona");
                    }
                }

                // DataWystawienia comes from CreationTime and DataSprzedazy from SaleTime. Both
                // are written without a time part.
                var tag = new XElement(
                                        basicNs + "SprzedazWiersz",
                                        new XElement(basicNs + "LpSprzedazy", salesRowCounter),
                    // dokumenty gotówkowe maja nip = "", aby tego uniknąć sprawdz i jeśli pusty to "brak"
                                        new XElement(basicNs + "NrKontrahenta", string.IsNullOrWhiteSpace(doc.ReceiverContractor.Nip) ? "brak" : doc.ReceiverContractor.Nip),
                                        new XElement(basicNs + "NazwaKontrahenta", doc.ReceiverContractor.Name),
                                        new XElement(basicNs + "AdresKontrahenta", doc.ReceiverContractor.Address),
                                        new XElement(basicNs + "DowodSprzedazy", doc.DocumentNumber),
                                        new XElement(basicNs + "DataWystawienia", doc.CreationTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                                        new XElement(basicNs + "DataSprzedazy", doc.SaleTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    );

                // A rate's fields are written only when its net sum is not zero, so a correction
                // with negative amounts reports them as negative.
                if (vatExemptNetValue != decimal.Zero)
                {
                    // Exempt sales get only K_10 and no tax field. In the example above this is
                    // K_10 = 50.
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

                // The 23% net and its gross-minus-net difference go to K_19 and K_20.
                if (vat23NetValue != decimal.Zero)
                {
                    tag.Add(new XElement(basicNs + "K_19", vat23NetValue.ToString(CultureInfo.InvariantCulture)));
                    tag.Add(new XElement(basicNs + "K_20", vat23Value.ToString(CultureInfo.InvariantCulture)));
                }

                // The control tax uses document-level totals, not the per-rate sums. It matches
                // the sum of K_16, K_18 and K_20 only when each document's totals agree with its
                // positions.
                totalSalesVatValue += doc.TotalValue - doc.NetTotalValue;
                tagList.Add(tag);
            }

            // The sales control element is always added, so an empty sales list still yields a row
            // count of 0 and a tax of 0.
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
            // Sorted the same way as the sales, so purchase rows are numbered by CreationTime.
            purchaseDocuments = purchaseDocuments.OrderBy(doc => doc.CreationTime).ToList();
            int purchaseRowCounter = 0;
            decimal totalPurchaseVatValue = decimal.Zero;
            var tagList = new List<XElement>();
            foreach (Document doc in purchaseDocuments)
            {
                purchaseRowCounter++;
                // The supplier fields are taken from ReceiverContractor. An empty Nip is written
                // as it is, without the "brak" substitution used for sales.
                var tag = new XElement(
                                        basicNs + "ZakupWiersz",
                                        new XElement(basicNs + "LpZakupu", purchaseRowCounter),
                                        new XElement(basicNs + "NrDostawcy", doc.ReceiverContractor.Nip),
                                        new XElement(basicNs + "NazwaDostawcy", doc.ReceiverContractor.Name),
                                        new XElement(basicNs + "AdresDostawcy", doc.ReceiverContractor.Address),
                                        new XElement(basicNs + "DowodZakupu", doc.DocumentNumber),
                                        new XElement(basicNs + "DataZakupu", doc.CreationTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                                        new XElement(basicNs + "DataWplywu", doc.SaleTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    );

                // Purchases are not split by rate: K_45 is the document net total and K_46 is
                // gross minus net. For example, net 200 and gross 246 give 200 and 46. No rate is
                // checked, so purchases never raise the unsupported-rate exception.
                tag.Add(new XElement(basicNs + "K_45", doc.NetTotalValue.ToString(CultureInfo.InvariantCulture)));
                tag.Add(new XElement(basicNs + "K_46", (doc.TotalValue - doc.NetTotalValue).ToString(CultureInfo.InvariantCulture)));

                totalPurchaseVatValue += doc.TotalValue - doc.NetTotalValue;

                tagList.Add(tag);
            }

            // Unlike the sales control, the purchase control element is left out entirely when
            // there are no purchase documents.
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
