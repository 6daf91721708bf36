/*
 * Bill-specific document service that fixes the document type to Bill and passes it to the shared
 * BaseDocumentService helpers for creating, numbering and listing. Listing also pulls goods
 * deliveries whose subtype marks them as bills.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using NHibernate;

namespace CalteNix.Addax.Documents.Database
{
    internal class BillService : BaseDocumentService, IBillService
    {
        public BillService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao billDao,
                               ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, billDao, counterDao, additionalDocumentAction)
        {}

        public override Document CreateNew()
        {
            // The base sets the common defaults; only the type is overridden here.
            Document bill = base.CreateNew();
            bill.DocumentType = (int)DocumentTypes.Bill;
            return bill;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.Bill);
        }

        public override IList<Document> GetDocuments()
        {
            List<Document> bills = GetDocuments(DocumentTypes.Bill).ToList();
            // Goods deliveries are fetched as a whole and filtered in memory, keeping only those
            // with the Bill subtype; they are appended after the plain bills.
            bills.AddRange(GetDocuments(DocumentTypes.GoodsDelivery).Where(doc => doc.DocumentSubtype == (int)DocumentTypes.Bill));

            return bills;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return GetDocumentsByContractor(contractor, DocumentTypes.Bill);
        }
    }
}
