/*
 * Handles document listing, insertion and reporting. Summaries come back as lists of rows: each
 * row is a List of decimals, or of objects for ContractorsAnnualSummary. Yearly sales are
 * summarized into a DataTable, optionally grouped by price.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CalteNix.Addax.Entities;
using NHibernate;


namespace CalteNix.Addax.Service
{
    public interface IDocumentService
    {
         IList<Document> GetAllDocuments();

         void InsertDocument(Document document);

         /// <summary>
         /// Document type and subtype are plain ints here, while ICounterService takes a
         /// DocumentTypes value.
         /// </summary>
         IList<List<decimal>> AnnuallyDocumentSummary(int documentType, int documentSubtype);

         IList<List<decimal>> MonthlyDocumentSummary(int documentType, int documentSubtype);

         IList<List<object>> ContractorsAnnualSummary(int year, int documentType, int documentSubtype);

         IList<List<decimal>> ContractorAnnualSummary(Contractor contractor, int documentType, int documentSubtype);

         IList<List<decimal>> ContractorMonthlySummary(Contractor contractor, int documentType, int documentSubtype);

         DataTable SummarizeSalesAnnually(int year, Boolean groupByPrice);
    }
}
