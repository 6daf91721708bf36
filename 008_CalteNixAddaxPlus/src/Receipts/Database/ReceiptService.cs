/*
 * Specializes the shared document service for receipts: new documents are stamped with the receipt
 * type, and numbering and listing pass that type to the base class overloads.
 * GetLastPrintedReceipt opens its own session, hands it to the documents DAO and disposes it once
 * the call returns.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.Receipts.Database
{
    class ReceiptService : BaseDocumentService, IReceiptService
    {
        public ReceiptService(ISessionFactory sessionFactory, IPaymentDao paymentDao,
            IBaseDocumentsDao baseDocumentsDao, ICounterDao counterDao,
            AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, baseDocumentsDao, counterDao, additionalDocumentAction)
        {
        }


        public override Document CreateNew()
        {
            var receipt = base.CreateNew();
            // The base class builds the document, and the type is set afterwards, so every
            // document created by this service is tagged as a receipt before it is returned.
            receipt.DocumentType = (int)DocumentTypes.Receipt;
            return receipt;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.Receipt);
        }

        public override IList<Document> GetDocuments()
        {
            var list = GetDocuments(DocumentTypes.Receipt).ToList();
            return list;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return null;
        }

        public Document GetLastPrintedReceipt()
        {
            using (var session = NewSession())
                return baseDocumentsDao.GetLastPrintedReceipt(session);
        }
    }
}
