using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using NHibernate;
using System.Linq;

namespace CalteNix.Addax.Plus.Purchases.Database
{
    /// <summary>
    /// Limits the shared document service to purchase documents by passing the PurchaseDocument
    /// type to each base query.
    /// </summary>
    internal class PurchaseService : BaseDocumentService, IPurchaseService
    {
        public PurchaseService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao baseDocumentsDao, ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, baseDocumentsDao, counterDao,  additionalDocumentAction)
        {
        }

        /// <summary>
        /// Creates a new purchase document with defined object properties (Document Subtype).
        /// </summary>
        /// <param name="subtype">The purchase document subtype.</param>
        /// <returns>
        /// New purchase document.
        /// </returns>
        public Document CreateNew(PurchaseSybtypes subtype)
        {
            // The base creates the document first and its type and subtype are then overwritten,
            // so any defaults the base sets for them are replaced.
            var document = base.CreateNew();
            document.DocumentType = (int)Enumerations.DocumentTypes.PurchaseDocument;
            document.DocumentSubtype = (int)subtype;
            return document;
        }

        /// <summary>
        /// Creates a new purchase document with default object properties (Purchase Document with Document Subtype = 0).
        /// </summary>
        /// <returns>
        /// New purchase document.
        /// </returns>
        public override Document CreateNew()
        {
            // Same as the overload above with the Purchase subtype fixed.
            var document = base.CreateNew();
            document.DocumentType = (int)Enumerations.DocumentTypes.PurchaseDocument;
            document.DocumentSubtype = (int)PurchaseSybtypes.Document;
            return document;
        }

        /// <summary>
        /// Gets the next free number.
        /// </summary>
        /// <returns>
        /// Next free number.
        /// </returns>
        public override ulong GetNextNumber()
        {
            // Numbering is by document type only, so every purchase subtype draws from one
            // sequence here.
            return GetNextNumber(Enumerations.DocumentTypes.PurchaseDocument);
        }
        
        /// <summary>
        /// Gets proper documents from database.
        /// </summary>
        /// <returns>
        /// List of purchase documents.
        /// </returns>
        public override IList<Document> GetDocuments()
        {
            // ToList materializes the result so it can be returned as an IList.
            var documents = GetDocuments(Enumerations.DocumentTypes.PurchaseDocument).ToList();
            return documents;
        }

        /// <summary>
        /// Gets documents of defined contractor
        /// </summary>
        /// <param name="contractor">Contractor entity</param>
        /// <returns>
        /// List of documets
        /// </returns>
        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            // Restricted to purchase documents, so the contractor's other document types are left
            // out.
            var documents = base.GetDocumentsByContractor(contractor, DocumentTypes.PurchaseDocument).ToList();
            return documents;
        }


        /// <summary>
        /// Gets the open order for contractor.
        /// </summary>
        /// <param name="documentReceiverContractor">The document reciver contractor.</param>
        /// <returns>Order</returns>
        public Document GetOpenOrderForContractor(Contractor documentReceiverContractor)
        {
            // The session is disposed when the block ends, so lazy parts of the returned document
            // must not be loaded after return.
            using (var session = NewSession())
            {
                // May return null when the contractor has no open order, depending on the data
                // access object.
                return baseDocumentsDao.GetOpenOrderForContractor(documentReceiverContractor, session);
            }
        }
    }
}
