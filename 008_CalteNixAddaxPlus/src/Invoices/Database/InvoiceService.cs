/*
 * Adds invoice-specific rules on top of BaseDocumentService. New documents are stamped with the
 * Invoice type. Listings merge invoices with universal documents of subtype 3. The month query
 * hands its own short-lived NHibernate session to the base documents DAO.
 */
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Plus.Invoices.Database
{
    class InvoiceService : BaseDocumentService, CalteNix.Addax.Plus.Database.IInvoiceService
    {
        public InvoiceService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao baseDocumentsDao, ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, baseDocumentsDao, counterDao, additionalDocumentAction)
        {
            
        }

        public override Document CreateNew()
        {
            // The base class builds the document, and only its DocumentType is overwritten here.
            Document doc = base.CreateNew();
            doc.DocumentType = (int)DocumentTypes.Invoice;
            return doc;
        }

        public override ulong GetNextNumber()
        {
            // Passes the Bill type, so invoice numbers come from the counter that type selects.
            return GetNextNumber(DocumentTypes.Bill);
        }

        /// <summary>
        /// Merges invoices with universal documents of subtype 3; the result is unordered, so callers
        /// sort it.
        /// </summary>
        public override IList<Document> GetDocuments()
        {
            // ToList gives a mutable copy, so AddRange can append to it.
            var docs = GetDocuments(DocumentTypes.Invoice).ToList();
            docs.AddRange(GetDocuments(DocumentTypes.UniversalDocument).Where(doc => doc.DocumentSubtype == 3));
            return docs;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            // Does the same merge as GetDocuments, limited to one contractor, and the result is
            // likewise unordered.
            var docs = GetDocumentsByContractor(contractor, DocumentTypes.Invoice).ToList();
            docs.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.UniversalDocument).Where(doc => doc.DocumentSubtype == 3));
            return docs;
        }

        public IList<Document> GetDocumentsFromMonth(DateTime selectedDate)
        {
            // The session lives only for this call and is disposed once the DAO returns, so it
            // never outlives the query.
            using (ISession session = NewSession())
            {
                // Only invoices are queried here; universal documents of subtype 3 are not included.
                return baseDocumentsDao.GetDocumentsFromMonth((int)DocumentTypes.Invoice, 0, selectedDate, session);
            }
        }
    }
}
