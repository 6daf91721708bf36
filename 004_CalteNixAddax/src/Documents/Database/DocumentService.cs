/*
 * Thin service layer over IDocumentDao. Each method opens its own NHibernate session from the
 * factory and hands it to the matching DAO call. The session is disposed as soon as that call
 * returns. Only the insert runs inside a transaction; the summary and listing calls read without
 * one. The service adds no logic of its own, so filtering, grouping and the shape of each summary
 * result all come from the DAO.
 */
using System.Collections.Generic;
using System.Data;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;
using NHibernate;

namespace CalteNix.Addax.Documents.Database
{
    public class DocumentService : ServiceBase, IDocumentService
    {
        private readonly IDocumentDao documentDao;

        public DocumentService(ISessionFactory sessionFactory, IDocumentDao documentDao)
            : base(sessionFactory)
        {
            this.documentDao = documentDao;
        }

        public IList<Document> GetAllDocuments()
        {
            // The session lives only for this call, so the returned list is detached from it once
            // the method exits.
            using (ISession session = NewSession())
            {
                return documentDao.GetAllDocuments(session);
            }
        }

        public void InsertDocument(Document document)
        {
            using (ISession session = NewSession())
            {
                // If InsertDocument throws, Commit is never reached and the transaction is
                // disposed uncommitted along with the session.
                using (ITransaction transaction = session.BeginTransaction())
                {
                    documentDao.InsertDocument(document, session);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Each inner list is one untyped row produced by the DAO for the given year, type and
        /// subtype.
        /// </summary>
        public IList<List<object>> ContractorsAnnualSummary(int year, int documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return documentDao.AnnuallyDocumentsContractorsSummary(year, documentType, documentSubtype, session);
            }
        }

        /// <summary>
        /// Returns decimal rows for one contractor; the row layout is defined by the DAO.
        /// </summary>
        public IList<List<decimal>> ContractorAnnualSummary(Contractor contractor, int documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return documentDao.ContractorAnnualSummary(contractor, documentType, documentSubtype, session);
            }
        }

        public IList<List<decimal>> ContractorMonthlySummary(Contractor contractor, int documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return documentDao.ContractorMonthlySummary(contractor, documentType, documentSubtype, session);
            }
        }

        /// <summary>
        /// Same pattern as the contractor variants but not filtered by contractor.
        /// </summary>
        public IList<List<decimal>> AnnuallyDocumentSummary(int documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return documentDao.AnnuallyDocumentSummary(documentType, documentSubtype, session);
            }
        }

        public IList<List<decimal>> MonthlyDocumentSummary( int documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return documentDao.MonthlyDocumentSummary(documentType, documentSubtype, session);
            }
        }

        /// <summary>
        /// The groupByPrice flag is passed straight to the DAO, which decides how the rows are
        /// grouped.
        /// </summary>
        public DataTable SummarizeSalesAnnually(int year, bool groupByPrice)
        {
            using (ISession session = NewSession())
            {
                return documentDao.SummarizeSalesAnnually(year, groupByPrice, session);
            }
        }
    }
}
