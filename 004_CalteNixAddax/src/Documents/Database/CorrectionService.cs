/*
 * Handles correction documents by specialising BaseDocumentService. CreateNew stamps the
 * Correction type onto a base document, and numbering and both list queries delegate to the base
 * overloads with DocumentTypes.Correction. The injected document DAO is passed to the base class
 * unchanged.
 */
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using NHibernate;
using System.Collections.Generic;

namespace CalteNix.Addax.Documents.Database
{
    class CorrectionService : BaseDocumentService, ICorrectionService
    {
        public CorrectionService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao correctionDao,
            ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, correctionDao, counterDao,additionalDocumentAction)
        {

        }

        public override Document CreateNew()
        {
            var res = base.CreateNew();
            res.DocumentType = (int)DocumentTypes.Correction;
            return res;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.Correction);
        }

        public override IList<Document> GetDocuments()
        {
            // The base result is returned as it is, while the order and specification services
            // copy theirs with ToList.
            return GetDocuments(DocumentTypes.Correction);
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return GetDocumentsByContractor(contractor, DocumentTypes.Correction);
        }
    }
}
