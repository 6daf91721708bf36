/*
 * Supplies the document service for client orders of the missing-order subtype without keeping a
 * stored list of its own. CreateNew stamps the base document with the client-order type and the
 * MissingOrder subtype, numbering always returns 1, both list queries return new empty lists, and
 * DeleteOrder reports success without removing anything. The constructor only passes its
 * dependencies on to BaseDocumentService.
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
    class ClientOrderMissingService : BaseDocumentService, IClientOrderMissingService
    {
        public ClientOrderMissingService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao billDao,
            ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, billDao, counterDao,additionalDocumentAction)
        {

        }

        public override Document CreateNew()
        {
            var res = base.CreateNew();
            res.DocumentType = (int)DocumentTypes.ClientOrder;
            res.DocumentSubtype = (int)ClientOrderDocumentSubtypes.MissingOrder;
            return res;
        }

        /// <summary>
        /// The counter is never consulted, so every call yields 1 no matter how many documents
        /// exist.
        /// </summary>
        public override ulong GetNextNumber()
        {
            return 1;
        }

        public override IList<Document> GetDocuments()
        {
            return new List<Document>();
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return new List<Document>();
        }


        public bool DeleteOrder(Document selectedEntity)
        {
           return true;
        }
    }
}
