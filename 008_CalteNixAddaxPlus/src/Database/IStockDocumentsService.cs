using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.Database
{
    /// <summary>
    /// Stock documents service; adds documents made from a source document and the incoming
    /// stock documents.
    /// </summary>
    public interface IStockDocumentsService : IBaseDocumentService
    {
        IList<Document> GetBySourceDocument(Document document);

        IList<Document> GetIncomingDocuments();
    }
}
