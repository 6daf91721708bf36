/*
 * Declares document listing, insert and update, plus summaries for a document type and subtype
 * given as plain ints. Most summaries come back as rows of decimals, the contractors summary as
 * rows of objects, and the annual sales summary as a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Document listings and summaries; document type and subtype are passed as plain ints.
    /// </summary>
    public interface IDocumentDao
    {
        IList<Document> GetAllDocuments(ISession session);

        void InsertDocument(Document document, ISession session);

        /// <summary>
        /// Rows are List&lt;object&gt; rather than decimals, so a row can carry values of different
        /// types.
        /// </summary>
        IList<List<object>> AnnuallyDocumentsContractorsSummary(int year, int documentType, int documentSubtype, ISession session);

        IList<List<decimal>> MonthlyDocumentSummary(int documentType, int documentSubtype, ISession session);

        IList<List<decimal>> AnnuallyDocumentSummary(int documentType, int documentSubtype, ISession session);

        IList<List<decimal>> ContractorAnnualSummary(Contractor contractor, int documentType, int documentSubtype, ISession session);

        IList<List<decimal>> ContractorMonthlySummary(Contractor contractor, int documentType, int documentSubtype, ISession session);

        /// <summary>
        /// Unlike the other summaries, this one has no type or subtype and returns a DataTable;
        /// groupByPrice changes the grouping.
        /// </summary>
        DataTable SummarizeSalesAnnually(int year, bool groupByPrice, ISession session);

        /// <summary>
        /// A document is identified by its number together with type and subtype.
        /// </summary>
        Document GetDocumentByUnique(string documentNumber, int documentType, int documentSubtype, ISession session);

        void UpdateDocument(Document document, ISession session);
    }
}
