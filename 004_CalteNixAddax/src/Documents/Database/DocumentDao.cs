/*
 * Runs NHibernate reads and writes on Document entities and builds report summaries from raw SQL
 * aggregates over the document, contractor and document position tables. The summary methods run
 * grouped SQL queries and turn each object[] result row into a list of decimals through
 * ConvertResultToList and CastToDecimal. SummariseListResults or SummariseListResultsAnnually then
 * fill the period range with zero rows, add the rows from a correction query and subtract the rows
 * from a correction-source query. AnnuallyDocumentsContractorsSummary keeps contractor names as
 * strings through ConvertResultToObjectList, and SummarizeSalesAnnually returns a DataTable whose
 * column headers come from resource strings. The class has no fields, so each public method works
 * only through the ISession passed to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Products;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace CalteNix.Addax.Documents.Database
{
    /// <summary>
    /// Klasa do sprawdzania w bazie operacji na dokumentach.
    /// </summary>
    public class DocumentDao : IDocumentDao
    {
        /// <summary>
        /// Loads every Document and eagerly fetches the receiver contractor, source contractor and
        /// user in the same query, so those references arrive with the documents instead of as lazy
        /// proxies.
        /// </summary>
        public IList<Document> GetAllDocuments(ISession session)
        {
            return session.QueryOver<Document>()
                .Fetch(doc => doc.ReceiverContractor)
                .Eager
                .Fetch(doc => doc.SourceContractor)
                .Eager
                .Fetch(doc => doc.User)
                .Eager
                .List();
        }

        /// <summary>
        /// Metoda służaca do umieszczenia w bazie dokumentu.
        /// </summary>
        /// <param name="document">Dokument do umieszczenia w bazie.</param>
        /// <param name="session">Sesja z bazą danych.</param>
        public void InsertDocument(Document document, ISession session)
        {
            // Save attaches the document to the session and assigns its identifier; NHibernate may
            // defer the actual INSERT until the session is flushed or the transaction commits.
            session.Save(document);
        }

        /// <summary>
        /// Metoda służaca do pobrania z bazy podsumowania rachunków.
        /// </summary>
        /// <param name="session">Sesja z bazą danych.</param>
        /// <returns>Lista w liście wartości decymalnych będących sumami wartości rachunków.</returns>
        public IList<List<decimal>> GetDailyBillSummary(ISession session)
        {
            // Groups documents with DOCUMENT_TYPE 4 and DOCUMENT_SUBTYPE 0 by year, month and day
            // of CREATION_TIME; each row holds year, month, day, count, summed total value, summed
            // unpaid value (total minus paid) and summed paid value.
            var query =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM d.CREATION_TIME) as \"miesiac\"," +
                    "EXTRACT (DAY FROM d.CREATION_TIME) as \"dzien\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\"," +
                    "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\",sum(d.TOTAL_PAID_VALUE) as \"zaplacono\"" +
                    "from document d  Where d.DOCUMENT_TYPE=4 AND d.DOCUMENT_SUBTYPE= 0 Group by EXTRACT (YEAR FROM d.CREATION_TIME), " +
                    "EXTRACT (MONTH FROM d.CREATION_TIME), EXTRACT (DAY FROM d.CREATION_TIME);");
            // For a native SQL query with several columns, List returns each row as an object[] in
            // select order.
            var results = query.List();
            var invoiceList = ConvertResultToList(results);

            // The two empty lists mean the summariser has nothing to add or subtract for
            // corrections.
            return SummariseListResults(invoiceList, new List<List<decimal>>(), new List<List<decimal>>());
        }

        /// <summary>
        /// Summarises one calendar year per contractor name; the year bounds are built as string
        /// literals compared with CREATION_TIME, and the rows are grouped by NAME.
        /// </summary>
        public IList<List<object>> AnnuallyDocumentsContractorsSummary(int year, int documentType, int documentSubtype, ISession session)
        {
            var query =
                session.CreateSQLQuery(
                    "Select c.name, count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\", sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(d.TOTAL_PAID_VALUE) as \"zaplacono\" " +
                    "from document d join contractor c on d.CONTRACTOR_ID=c.id " +
                    " Where d.DOCUMENT_TYPE=" + documentType + " AND d.DOCUMENT_SUBTYPE= " + documentSubtype +
                    " AND d.CREATION_TIME >= '" + year + "-01-01' AND d.CREATION_TIME<= '" + year + "-12-31' GROUP BY NAME");

            var results = query.List();
            // Each row becomes [name, count, total, unpaid, paid] with numbers as decimals, and
            // the rows are ordered by record[2], the summed total value, highest first; for
            // example totals 500 and 1200 come out as 1200, then 500.
            var invoiceList =
                ConvertResultToObjectList(results)
                    .OrderByDescending(
                        record =>
                            record[2]).ToList();
            return invoiceList;
        }


        /// <summary>
        /// All three queries are only built here; CreateSQLQuery sends nothing to the database
        /// until List is called, so the correction queries cost nothing unless documentType is 3.
        /// </summary>
        public IList<List<decimal>> MonthlyDocumentSummary(int documentType, int documentSubtype, ISession session)
        {
            // Groups the requested type and subtype by year and month of creation, giving rows of
            // [year, month, count, total, unpaid, paid].
            var query =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM d.CREATION_TIME) as \"miesiac\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\"," +
                    "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\",sum(d.TOTAL_PAID_VALUE) as \"zaplacono\"" +
                    "from document d  Where d.DOCUMENT_TYPE=" + documentType + " AND d.DOCUMENT_SUBTYPE=" + documentSubtype
                              +
                              " Group by EXTRACT (YEAR FROM d.CREATION_TIME), EXTRACT (MONTH FROM d.CREATION_TIME);");

            // Selects DOCUMENT_TYPE 50 documents whose source document has the requested type and
            // subtype, grouped by the creation month of the type 50 document itself, so their
            // values are later added to the month in which they were created.
            var correctionQuery = session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM d.CREATION_TIME) as \"miesiac\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\"," +
                    "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\",sum(d.TOTAL_PAID_VALUE) as \"zaplacono\"" +
                "from document d  left outer join document sd on d.SOURCE_DOCUMENT_ID=sd.ID where d.DOCUMENT_TYPE=50 AND sd.DOCUMENT_TYPE=" + documentType + " AND sd.DOCUMENT_SUBTYPE=" + documentSubtype + "  Group by EXTRACT (YEAR FROM d.CREATION_TIME), EXTRACT (MONTH FROM d.CREATION_TIME);");

            // Sums the source documents of those same type 50 documents, grouped by the source's
            // own creation month, so the summariser can subtract them from the month where the
            // source was originally counted.
            var correctionSourceQuery =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM sd.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM sd.CREATION_TIME) as \"miesiac\", count(sd.id), sum(sd.total_VALUE) as \"wartosc lacznie\", sum(sd.TOTAL_VALUE -sd.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(sd.TOTAL_PAID_VALUE) as \"zaplacono\" " +
                    "from document d  join document sd on d.SOURCE_DOCUMENT_ID=sd.ID where "+"d.DOCUMENT_TYPE=50 AND " +
                    "sd.DOCUMENT_TYPE=" + documentType + " AND sd.DOCUMENT_SUBTYPE=" + documentSubtype + "  Group by EXTRACT (YEAR FROM sd.CREATION_TIME)," +
                    " EXTRACT (MONTH FROM sd.CREATION_TIME);");

            var results = query.List();
            var invoiceList = ConvertResultToList(results);
            List<List<decimal>> correctionList = new List<List<decimal>>();
            List<List<decimal>> correctionSourceList = new List<List<decimal>>();

            // Only documentType 3 fetches correction data; for every other type both correction
            // lists stay empty and the summariser only fills missing months with zero rows.
            if (documentType == 3)
            {
                results = correctionQuery.List();
                correctionList = ConvertResultToList(results);

                results = correctionSourceQuery.List();
                correctionSourceList = ConvertResultToList(results);
            }

            // Example: March has total 1000 from one invoice, and in May a type 50 document worth
            // 900 points back to that March invoice. March becomes count 0 and total 0 (1000 minus
            // 1000), while May gains count 1 and total 900.
            List<List<decimal>> requestedInvoiceList = SummariseListResults(invoiceList, correctionList,
                                                                            correctionSourceList);

            return requestedInvoiceList;
        }


        /// <summary>
        /// Same three-query scheme as the monthly summary but grouped by year only, so every row is
        /// [year, count, total, unpaid, paid].
        /// </summary>
        public IList<List<decimal>> AnnuallyDocumentSummary(int documentType, int documentSubtype, ISession session)
        {
            var query =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\"," +
                    "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\",sum(d.TOTAL_PAID_VALUE) as \"zaplacono\"" +
                "from document d  Where d.DOCUMENT_TYPE=" + documentType + " AND d.DOCUMENT_SUBTYPE=" + documentSubtype +
                " Group by EXTRACT (YEAR FROM d.CREATION_TIME);");

            var correctionQuery =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\"," +
                    "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\",sum(d.TOTAL_PAID_VALUE) as \"zaplacono\"" +
                "from document d  left outer join document sd on d.SOURCE_DOCUMENT_ID=sd.ID where d.DOCUMENT_TYPE=50 AND sd.DOCUMENT_TYPE=" + documentType +
                " AND sd.DOCUMENT_SUBTYPE=" + documentSubtype + "  Group by EXTRACT (YEAR FROM d.CREATION_TIME);");

            var correctionSourceQuery =
                session.CreateSQLQuery(
                    "Select EXTRACT (YEAR FROM sd.CREATION_TIME) as \"rok\", count(sd.id), sum(sd.total_VALUE) as \"wartosc lacznie\", sum(sd.TOTAL_VALUE -sd.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(sd.TOTAL_PAID_VALUE) as \"zaplacono\" " +
                    "from document d  join document sd on d.SOURCE_DOCUMENT_ID=sd.ID where d.DOCUMENT_TYPE=50 AND sd.DOCUMENT_TYPE=" + documentType +
                    " AND sd.DOCUMENT_SUBTYPE=" + documentSubtype + "  Group by EXTRACT (YEAR FROM sd.CREATION_TIME);");

            var results = query.List();
            var invoiceList = ConvertResultToList(results);

            // Unlike the monthly summary, the summariser runs only for type 3; for other types the
            // raw query rows are returned, so years without documents are absent instead of
            // appearing as zero rows.
            if (documentType == 3)
            {
                var correctionResults = correctionQuery.List();
                var sourceResults = correctionSourceQuery.List();
                var correctionList = ConvertResultToList(correctionResults);
                var sourceList = ConvertResultToList(sourceResults);
                invoiceList = SummariseListResultsAnnually(invoiceList, correctionList, sourceList);
            }
            
            return invoiceList;
        }


        /// <summary>
        /// Matches the contractor by Nip when it is non-blank and by Name otherwise; contractor
        /// must not be null because Nip is read first. The values are passed as named parameters
        /// rather than built into the SQL text.
        /// </summary>
        public IList<List<decimal>> ContractorAnnualSummary(Contractor contractor, int documentType, int documentSubtype, ISession session)
        {
            if (string.IsNullOrWhiteSpace(contractor.Nip))
            {
                var query =
                    session.CreateSQLQuery(
                        "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\", " +
                        "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(d.TOTAL_PAID_VALUE) as \"zaplacono\" from document d join contractor c on d.CONTRACTOR_ID=c.id " +
                        " Where d.DOCUMENT_TYPE= :documentType "
                        +
                        "AND d.DOCUMENT_SUBTYPE= :docSubtype AND c.Name=:contractorName" +
                        " GROUP BY EXTRACT (YEAR FROM d.CREATION_TIME) ");
                query.SetParameter("documentType", documentType);
                query.SetParameter("docSubtype", documentSubtype);
                query.SetParameter("contractorName", contractor.Name);
                var results = query.List();
                var invoiceList = ConvertResultToList(results);
                // With empty correction lists the summariser only inserts zero rows; if rows exist
                // for two years with one year between them, that year is returned as [year, 0, 0,
                // 0, 0].
                var correctionList = SummariseListResultsAnnually(invoiceList, new List<List<decimal>>(), new List<List<decimal>>());

                return correctionList;
            }
            else
            {

                var query =
                    session.CreateSQLQuery(
                        "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\", " +
                        "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(d.TOTAL_PAID_VALUE) as \"zaplacono\" " +
                        "from document d join contractor c on d.CONTRACTOR_ID=c.id " +
                        " Where d.DOCUMENT_TYPE= :documentType " +
                        "AND d.DOCUMENT_SUBTYPE= :docSubtype AND c.Nip=:contractorNip" +
                        " GROUP BY EXTRACT (YEAR FROM d.CREATION_TIME) ");
                query.SetParameter("documentType", documentType);
                query.SetParameter("docSubtype", documentSubtype);
                query.SetParameter("contractorNip", contractor.Nip);
                var results = query.List();

                var invoiceList = ConvertResultToList(results);

                var list = SummariseListResultsAnnually(invoiceList,
                    new List<List<decimal>>(), new List<List<decimal>>());

                return list;
            }
        }


        /// <summary>
        /// Monthly variant of ContractorAnnualSummary with the same Nip-or-Name choice, grouping by
        /// year and month of creation.
        /// </summary>
        public IList<List<decimal>> ContractorMonthlySummary(Contractor contractor, int documentType, int documentSubtype, ISession session)
        {
            if (string.IsNullOrWhiteSpace(contractor.Nip))
            {
                var query =
                    session.CreateSQLQuery(
                        "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM d.CREATION_TIME) as \"miesiac\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\", " +
                        "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(d.TOTAL_PAID_VALUE) as \"zaplacono\" from document d join contractor c on d.CONTRACTOR_ID=c.id " +
                        " Where d.DOCUMENT_TYPE= :documentType AND d.DOCUMENT_SUBTYPE= :docSubtype AND c.Name=:contractorName" +
                        " GROUP BY EXTRACT (YEAR FROM d.CREATION_TIME), EXTRACT (MONTH FROM d.CREATION_TIME) ");
                query.SetParameter("documentType", documentType);
                query.SetParameter("docSubtype", documentSubtype);
                query.SetParameter("contractorName", contractor.Name);
                var results = query.List();
                var invoiceList = ConvertResultToList(results);
                // The summariser fills every month between the contractor's first and last month
                // that has documents, giving months without documents a row of zeros.
                var correctionList = SummariseListResults(invoiceList, new List<List<decimal>>(), new List<List<decimal>>());

                return correctionList;
            }
            else
            {

                var query =
                    session.CreateSQLQuery(
                        "Select EXTRACT (YEAR FROM d.CREATION_TIME) as \"rok\", EXTRACT (MONTH FROM d.CREATION_TIME) as \"miesiac\", count(d.id), sum(d.total_VALUE) as \"wartosc lacznie\", " +
                        "sum(d.TOTAL_VALUE -d.TOTAL_PAID_VALUE) as \"do zaplaty\", sum(d.TOTAL_PAID_VALUE) as \"zaplacono\" " +
                        "from document d join contractor c on d.CONTRACTOR_ID=c.id " +
                        " Where d.DOCUMENT_TYPE= :documentType " +
                        "AND d.DOCUMENT_SUBTYPE= :docSubtype AND c.Nip=:contractorNip" +
                        " GROUP BY EXTRACT (YEAR FROM d.CREATION_TIME), EXTRACT (MONTH FROM d.CREATION_TIME) ");
                query.SetParameter("documentType", documentType);
                query.SetParameter("docSubtype", documentSubtype);
                query.SetParameter("contractorNip", contractor.Nip);
                var results = query.List();

                var invoiceList = ConvertResultToList(results);

                var list = SummariseListResults(invoiceList,
                    new List<List<decimal>>(), new List<List<decimal>>());

                return list;
            }
        }

        /// <summary>
        /// Both date bounds are strict comparisons with these strings, so a CREATION_TIME equal to
        /// either string is not counted.
        /// </summary>
        public DataTable SummarizeSalesAnnually(int year, bool groupByPrice, ISession session)
        {
            string beginingDate = year + "-01-01 00:00:01";
            string endDate = year + "-12-31 23:59:59";
            // Only positions with stock_change_factor below zero and discount other than 100 are
            // summed, and documents of types 21, 13 and 24 are left out. Net is
            // quantity*price*(100-discount)/100; for example quantity 2, price 10 and discount 25
            // give 2*10*75/100 = 15. With groupByPrice each distinct price of a product gets its
            // own row, and rows are sorted by summed quantity, highest first.
            var query = groupByPrice
                ? session.CreateSQLQuery(
                    "Select dp.Position_Name, price, sum(quantity) as suma, " +
                    "SUM(quantity*price*(100-discount)/100) as netto, " +
                    "sum(quantity * gross_price*(100-discount)/100) as brutto " +
                    "from DOCUMENT_POSITION dp join Document d on dp.DOCUMENT_ID=d.id " +
                    "where stock_change_factor<0 AND d.CREATION_TIME > :beginingDate AND d.CREATION_TIME < :endDate " +
                    " AND discount<>100 AND Document_type<> 21 AND Document_type<> 13 AND Document_type<> 24 group by dp.Position_Name, dp.Price order by suma desc")
                : session.CreateSQLQuery(
                    "Select dp.Position_Name, sum(quantity) as suma, " +
                    "SUM(quantity*price*(100-discount)/100) as netto, " +
                    "sum(quantity * gross_price*(100-discount)/100) as brutto " +
                    "from DOCUMENT_POSITION dp join Document d on dp.DOCUMENT_ID=d.id " +
                    "where stock_change_factor<0 AND d.CREATION_TIME > :beginingDate AND d.CREATION_TIME < :endDate " +
                    "AND discount<>100 AND Document_type<> 21 AND Document_type<> 13 AND Document_type<> 24 group by dp.Position_Name order by suma desc");

            query.SetParameter("beginingDate", beginingDate);
            query.SetParameter("endDate", endDate);
            var results = query.List();

            // The flag is passed on because the price column exists only when grouping by price,
            // which shifts the numeric columns by one.
            return this.CreateDataTableFromReslts(results, groupByPrice);
        }

        /// <summary>
        /// Expects month rows of [year, month, count, total, unpaid, paid]. It walks every month
        /// from the earliest month of the earliest invoice year to the latest month found in either
        /// the invoice or the correction list. Each step takes the invoice row or a zero row, adds
        /// the matching correction row in columns 2 to 5 and subtracts the matching
        /// correction-source row.
        /// </summary>
        private static List<List<decimal>> SummariseListResults(List<List<decimal>> invoiceList,
            List<List<decimal>> correctionList, List<List<decimal>> correctionSourceList)
        {
            // An empty invoice list gives an empty result even when correction rows exist, because
            // the range starts from invoice data.
            if (invoiceList.Count == 0) return new List<List<decimal>>();

            // The start of the range comes only from invoice rows; correction rows earlier than
            // this month are never reached by the loop.
            decimal lowestYear = invoiceList.Min(list => list[0]);

            decimal lowestMonth = invoiceList.Where(list => list[0] == lowestYear).Min(list => list[1]);

            decimal highestYear = invoiceList.Max(list => list[0]);

            decimal highestMonth = invoiceList.Where(list => list[0] == highestYear).Max(
                list => list[1]);

            // new decimal() is 0, so when there are no corrections the comparison below never
            // moves highestYear.
            decimal correctionMaxYear = new decimal();
            if (correctionList.Count > 0) correctionMaxYear = correctionList.Max(list => list[0]);

            // If corrections reach a later year, the range ends at that year's last correction
            // month; if they share the last invoice year, the end month is the later of the two.
            if (correctionMaxYear > highestYear)
            {
                highestYear = correctionMaxYear;
                highestMonth =
                    correctionList.Where(list => list[0] == highestYear).Max(
                        list => list[1]);
            }
            else if (correctionList.Any(list => list[0] == highestYear))
            {
                decimal hightestMonthForHighestYearCorrections =
                    correctionList.Where(list => list[0] == highestYear).Max(
                        list => list[1]);
                if (hightestMonthForHighestYearCorrections > highestMonth)
                    highestMonth = hightestMonthForHighestYearCorrections;
            }


            var list2 = new List<List<decimal>>();
            // month starts at lowestMonth only for the first year; after each year it is reset to
            // 1.
            decimal month = lowestMonth;
            for (decimal year = lowestYear; year <= highestYear; year++)
            {
                // When the break below fires in the final year, the outer loop also ends because
                // year then exceeds highestYear.
                for (; month <= 12; month++)
                {
                    if ((year == highestYear) && (month > highestMonth))
                    {
                        break;
                    }

                    // A found row is the same List instance held in invoiceList, so the additions
                    // and subtractions below change the caller's rows in place. SingleOrDefault
                    // throws if two rows share the same year and month.
                    var listIter = invoiceList.SingleOrDefault(list => list[0] == year && list[1] == month);
                    if(listIter==null)
                        listIter = new List<decimal> {year, month, 0, 0, 0, 0};


                    var correctionListIter =
                        correctionList.SingleOrDefault(
                            list => list[0] == year && list[1] == month);
                    if (correctionListIter != null)
                    {
                        // Example: invoice row [Y, 3, 2, 1000, 400, 600] with a correction row [Y,
                        // 3, 1, 200, 200, 0] becomes [Y, 3, 3, 1200, 600, 600].
                        for (int i = 2; i < 6; i++)
                            listIter[i] += correctionListIter[i];
                    }

                    var correctionSourceListIter = correctionSourceList.SingleOrDefault(
                        list => list[0] == year && list[1] == month);
                    if (correctionSourceListIter != null)
                    {
                        // Example: invoice row [Y, 3, 2, 1000, 400, 600] with a source row [Y, 3,
                        // 1, 500, 0, 500] becomes [Y, 3, 1, 500, 400, 100].
                        for (int i = 2; i < 6; i++)
                            listIter[i] -= correctionSourceListIter[i];
                    }
                    list2.Add(listIter);
                }
                // Later years start from January; 1 is the first month value in the loop.
                month = 1;
            }
            return list2;
        }

        /// <summary>
        /// Yearly counterpart of SummariseListResults for rows [year, count, total, unpaid, paid],
        /// so the value columns are 1 to 4. The range runs from the lowest invoice year to the
        /// highest year in the invoice or correction list.
        /// </summary>
        private static List<List<decimal>> SummariseListResultsAnnually(List<List<decimal>> invoiceList,
            List<List<decimal>> correctionList, List<List<decimal>> correctionSourceList)
        {
            if (invoiceList.Count == 0) return new List<List<decimal>>();

            decimal lowestYear = invoiceList.Min(list => list[0]);

            decimal highestYear = invoiceList.Max(list => list[0]);

            decimal correctionMaxYear = new decimal();
            if (correctionList.Count > 0) correctionMaxYear = correctionList.Max(list => list[0]);

            if (correctionMaxYear > highestYear)
            {
                highestYear = correctionMaxYear;
            }

            var list2 = new List<List<decimal>>();
            for (decimal year = lowestYear; year <= highestYear; year++)
            {
                // As in the monthly version, a found row is modified in place, and SingleOrDefault
                // throws on two rows for the same year.
                var listIter = invoiceList.SingleOrDefault(list => list[0] == year);
                if (listIter == null)
                    listIter = new List<decimal> {year, 0, 0, 0, 0};

                var correctionListIter =  correctionList.SingleOrDefault(
                            list => list[0] == year );
                if (correctionListIter != null)
                {
                    for (int i = 1; i < 5; i++)
                        listIter[i] += correctionListIter[i];
                }

                var correctionSourceListIter = correctionSourceList.SingleOrDefault(
                    list => list[0] == year);
                if (correctionSourceListIter != null)
                {
                    // Example: year row [Y, 4, 2000, 500, 1500] minus source row [Y, 1, 300, 0,
                    // 300] gives [Y, 3, 1700, 500, 1200].
                    for (int i = 1; i < 5; i++)
                        listIter[i] -= correctionSourceListIter[i];
                }
                list2.Add(listIter);
            }
            return list2;
        }


        /// <summary>
        /// Metoda służąca do pobrania z bazy dokumentu o podanym numerze, typie i podtypie.
        /// </summary>
        /// <param name="documentNumber">Unikalny numer dokumentu.</param>
        /// <param name="documentType">Typ dokumentu.</param>
        /// <param name="documentSubtype">Podtyp dokumentu.</param>
        /// <param name="session">Sesja z bazą danych.</param>
        /// <returns>Uzyskany dokument typu Document.</returns>
        public Document GetDocumentByUnique(string documentNumber, int documentType, int documentSubtype, ISession session)
        {
            // Filters on number, type and subtype together; the same number may therefore exist
            // under another type or subtype.
            var list = session.QueryOver<Document>()
                .Where(
                    d =>
                        d.DocumentNumber == documentNumber && d.DocumentType == documentType && d.DocumentSubtype==documentSubtype);

            // Returns null when nothing matches; NHibernate throws if more than one row matches.
            return list.SingleOrDefault();
        }

        /// <summary>
        /// Metoda służaca do modyfikowania dokumentu w bazie.
        /// </summary>
        /// <param name="document">Dokument do modyfikacji.</param>
        /// <param name="session">Sesja z bazą danych.</param>
        public void UpdateDocument(Document document, ISession session)
        {
            // Update attaches a detached document so its state is written at flush; NHibernate
            // throws if the session already holds a different instance with the same identifier.
            session.Update(document);
        }

        /// <summary>
        /// The columns are added in the SQL select order (name, optional price, quantity sum, net,
        /// gross), so result index j maps directly to table column j.
        /// </summary>
        private DataTable CreateDataTableFromReslts(IList results, bool groupByPrices)
        {
            DataTable newSaleTable = new DataTable("SaleSummary");
            newSaleTable.Columns.Add(ProductStrings.ResourceManager.GetString("ProductName"), typeof(string));
            if (groupByPrices) newSaleTable.Columns.Add(OfferStrings.ResourceManager.GetString("RetailPrice"), typeof(decimal));
            newSaleTable.Columns.Add(OfferStrings.ResourceManager.GetString("QuantitySum"), typeof(decimal));
            newSaleTable.Columns.Add(OfferStrings.ResourceManager.GetString("NetValue"), typeof(decimal));
            newSaleTable.Columns.Add(ProductStrings.ResourceManager.GetString("GrossValue"), typeof(decimal));

            foreach (var singleResult in results)
            {
                var row = newSaleTable.NewRow();

                // Each native SQL result row is an object[]; the first element is the position
                // name.
                var singleValues = (object[]) singleResult;
                row[0] = (string) singleValues[0];

                // With prices there are four numeric columns after the name, otherwise three.
                // Math.Round with two digits uses banker's rounding by default, so 2.345 becomes
                // 2.34 and 2.355 becomes 2.36.
                int tempNumberOfElements = groupByPrices ? 4 : 3;
                for (int j = 1; j <= tempNumberOfElements; j++)
                {
                    row[j] = Math.Round(CastToDecimal(singleValues[j]), 2);
                }
                newSaleTable.Rows.Add(row);
            }
            return newSaleTable;
        }

        /// <summary>
        /// Metoda służca do konwertowania wyniku SQL-owego zapytania na listę list wartości decymalnych zaokrąglonych do dwóch miejsc po przecinku.
        /// </summary>
        /// <param name="result">Wyniki (IList) z SQL-owego zapytania.</param>
        /// <returns>Lista w liscie decymalnych wartości.</returns>
        private static List<List<decimal>> ConvertResultToList(IList result)
        {
            // Every column, including year, month and count, is converted to decimal and rounded
            // to two places; whole numbers are unchanged by the rounding.
            var list = new List<List<decimal>>();
            foreach (var singleResult in result)
            {
                var singleRecordList = new List<decimal>();

                foreach (var singleValue in (object[]) singleResult)
                {
                    singleRecordList.Add(Math.Round(CastToDecimal(singleValue), 2));
                }
                list.Add(singleRecordList);
            }
            return list;
        }

        /// <summary>
        /// Method to convert object instance with numeric value to decimal value.
        /// As Nhibernate return numeric value as short,int,long,double or float (Firebird's COUNT is a long).
        /// </summary>
        /// <param name="objectInstance">Object instance to cast</param>
        /// <returns>Decimal representation of object instance</returns>
        private static decimal CastToDecimal(object objectInstance)
        {
            // Boxed numbers can be unboxed only to their exact type, so each possible type is
            // tested first and then converted; casting a boxed long straight to decimal would
            // throw InvalidCastException.
            if (objectInstance is short)
            {
                return (short) objectInstance;
            }
            if (objectInstance is double)
            {
                // Converting a double or float to decimal throws OverflowException for NaN,
                // infinity or values outside the decimal range.
                return (decimal) (double) objectInstance;
            }
            if (objectInstance is int)
            {
                return (int) objectInstance;

            }
            if (objectInstance is long)
            {
                return (long) objectInstance;
            }
            if (objectInstance is float)
            {
                return (decimal) (float) objectInstance;
            }
            // Anything else must already be a boxed decimal; another type throws
            // InvalidCastException, and a null value (for example a SUM over no rows) throws
            // NullReferenceException on unboxing.
            return (decimal) objectInstance;
        } 

        /// <summary>
        /// Same numeric conversions as CastToDecimal but without rounding, and string columns are
        /// kept, so the contractor summary rows can mix a name with decimal values.
        /// </summary>
        private static List<List<object>> ConvertResultToObjectList(IList result)
        {
            var list = new List<List<object>>();
            foreach (var singleResult in result)
            {
                var singleRecordList = new List<object>();
                var singleValues = (object[])singleResult;

                foreach (var singleValue in singleValues)
                {
                    if (singleValue is short )
                    {
                        singleRecordList.Add((decimal)(short)singleValue);
                    }
                    else if (singleValue is double)
                    {
                        singleRecordList.Add((decimal)(double)singleValue);
                    }
                    else if (singleValue is int)
                    {
                        singleRecordList.Add((decimal)(int)singleValue);
                    }
                    else if (singleValue is long)
                    {
                        singleRecordList.Add((decimal)(long)singleValue);
                    }
                    else if (singleValue is float )
                    {
                        singleRecordList.Add((decimal)(float)singleValue);
                    }
                    else if(singleValue is string)
                    {
                        // Strings are stored unchanged, which keeps the contractor name in column
                        // 0 for the caller.
                        singleRecordList.Add(singleValue as string);
                    }else
                        singleRecordList.Add((decimal) singleValue);
                }
                list.Add(singleRecordList);
            }
            return list;

        }


    }
}
