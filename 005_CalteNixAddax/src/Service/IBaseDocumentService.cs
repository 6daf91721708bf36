/*
 * Common document operations for creating, loading, numbering, listing and saving documents.
 * IClientOrderService, IClientOrderMissingService, IPaymentService, IPurchaseService and
 * ISpecificationService inherit them, and each adds its own members.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IBaseDocumentService
    {
        Document CreateNew();

        Document GetById(ulong id);

        ulong GetNextNumber();

        IList<Document> GetDocuments();

        Document Save(Document document);

        IList<Document> GetDocumentsByContractor(Contractor contractor);

        void InitPositions(IList<Document> documents);

        IList<Document> GetDerivedDocuments(Document currentEntity);
    }
}
