/*
 * Serves stock documents from the database on top of BaseDocumentService, using the session
 * factory and DAOs passed to the base constructor. New documents and numbering default to the
 * goods-received type. The two list methods merge the six stock document types, plus orders whose
 * subtype lies between 20 and 25, into one list. The source-document and incoming lookups open a
 * fresh session per call, hand it to the shared documents DAO and close it when the call returns.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using NHibernate;

namespace CalteNix.Addax.Plus.StockDocuments.Database
{
	internal class StockDocumentsService : BaseDocumentService, IStockDocumentsService
	{
		public StockDocumentsService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao baseDocumentsDao, 
			ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
			: base(sessionFactory, paymentDao, baseDocumentsDao, counterDao, additionalDocumentAction)
		{}

		#region IStockDocumentsService Members

		/// <summary>
		/// Starts from the base document and then fixes type and subtype, so every new stock
		/// document begins as goods received with subtype 0.
		/// </summary>
		public override Document CreateNew()
		{
			Document newDocument = base.CreateNew();
			newDocument.DocumentType = (int) DocumentTypes.GoodsReceived;
			newDocument.DocumentSubtype = 0;
			return newDocument;
		}

		/// <summary>
		/// This parameterless overload always asks for the goods-received counter.
		/// </summary>
		public override ulong GetNextNumber()
		{
			return GetNextNumber(DocumentTypes.GoodsReceived);
		}

		public override IList<Document> GetDocuments()
		{
			// ToList gives a mutable list that AddRange can extend. Results come grouped by type
			// in the order of these calls, not by date, so StockDocumentsList sorts them itself.
			var documents = GetDocuments(DocumentTypes.GoodsReceived).ToList();
			documents.AddRange(GetDocuments(DocumentTypes.GoodsIssued));
			documents.AddRange(GetDocuments(DocumentTypes.GoodsCreated));
			documents.AddRange(GetDocuments(DocumentTypes.Stocktaking));
			documents.AddRange(GetDocuments(DocumentTypes.InternalConsumption));
			documents.AddRange(GetDocuments(DocumentTypes.SurplusReceived));
			// Orders are included only with subtype 20 to 25 inclusive, so an order with subtype
			// 19 or 26 is left out.
			documents.AddRange(GetDocuments(DocumentTypes.Order).Where(doc => doc.DocumentSubtype >= 20 && doc.DocumentSubtype <= 25));
			return documents;
		}

		/// <summary>
		/// Same merge as GetDocuments, limited to one contractor and using the same order-subtype
		/// filter.
		/// </summary>
		public override IList<Document> GetDocumentsByContractor(Contractor contractor)
		{
			var documents = GetDocumentsByContractor(contractor, DocumentTypes.GoodsReceived).ToList();
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.GoodsIssued));
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.GoodsCreated));
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.Stocktaking));
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.InternalConsumption));
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.SurplusReceived));
			documents.AddRange(GetDocumentsByContractor(contractor, DocumentTypes.Order).Where(doc => doc.DocumentSubtype >= 20 && doc.DocumentSubtype <= 25));
			return documents;
		}

		/// <summary>
		/// The session lives only for this call and is disposed once the DAO result is returned.
		/// </summary>
		public IList<Document> GetBySourceDocument(Document document)
		{
			using (ISession session = NewSession())
			{
				return baseDocumentsDao.GetBySourceDocument(document, session);
			}
		}

		public IList<Document> GetIncomingDocuments()
		{
			using (ISession session = NewSession())
			{
				return baseDocumentsDao.GetIncomingDocuments(session);
			}
		}

		#endregion
	}
}
