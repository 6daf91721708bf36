/*
 * Loads, lists, saves and deletes Document entities through a caller-supplied NHibernate ISession.
 * GetById is the central loader: it eagerly fetches the document's contractors, user, positions
 * and source document, then forces further lazy references to load while the session is open.
 * GetBySourceDocument, GetIncomingDocuments and GetOpenOrderForContractor first run a lighter
 * query, then reload each hit through GetById, so every result costs its own round of queries. The
 * list methods filter by document type plus a date range, contractor or number. Save and Delete
 * also remove dependent rows so that no positions are left without a document.
 */
namespace CalteNix.Addax.Documents.Database
{
    #region namespaces

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using CalteNix.Addax.Database;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Enumerations;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.Tools;
    using CalteNix.Addax.Users;

    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Linq;

    #endregion
    public class BaseDocumentsDao : IBaseDocumentsDao
    {
        #region Fields

        /// <summary>
        /// Used only by GetById, to fetch the payments already stored for the loaded document.
        /// </summary>
        private PaymentDao paymentDao = new PaymentDao();

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when no document has the id; otherwise it returns a fully loaded graph.
        /// Setting keepTracking to true leaves the session-owned Positions collection in place.
        /// </summary>
        public Document GetById(ulong id, ISession session, bool keepTracking = false)
        {
            var doc = session.QueryOver<Document>()
                .Where(pl => pl.Id == id)
                .Fetch(rec => rec.Positions)
                .Eager.Fetch(rec => rec.ReceiverContractor)
                .Eager.Fetch(rec => rec.SourceContractor)
                .Eager.Fetch(rec => rec.SourceDocument)
                .Eager.Fetch(rec => rec.User)
                .Eager.SingleOrDefault();

            if (doc == null)
                return null;

            // Forces the lazy child-document collection to load now, while the session is still
            // open, so callers can walk it later.
            NHibernateUtil.Initialize(doc.Documents);
            
            // The source document's own children and positions are loaded, and each position's
            // product and stock chain down to the offer item's product.
            if (doc.SourceDocument != null)
            {
                NHibernateUtil.Initialize(doc.SourceDocument.Documents);
                NHibernateUtil.Initialize(doc.SourceDocument.Positions);
                foreach (DocumentPosition pos in doc.SourceDocument.Positions)
                {
                    if (pos != null)
                        NHibernateUtil.Initialize(pos.Product);
                    if (pos.Stock != null)
                    {
                        NHibernateUtil.Initialize(pos.Stock);
                        if (pos.Stock.OfferItem != null)
                        {
                            NHibernateUtil.Initialize(pos.Stock.OfferItem);
                            if (pos.Stock.OfferItem.Product != null)
                            {
                                NHibernateUtil.Initialize(pos.Stock.OfferItem.Product);
                            }
                        }
                    }
                }
            }

            // Each child document's SourceDocument reference is initialized as well.
            foreach (Document d in doc.Documents)
            {
                NHibernateUtil.Initialize(d.SourceDocument);
            }

            // Replaces the collection NHibernate loaded with a plain ObservableCollection copy of
            // the same positions.
            if (!keepTracking)
                doc.Positions = new ObservableCollection<DocumentPosition>(doc.Positions);

            // PaymentsValues is reset to a single cash entry whose display name follows the
            // current culture. This must happen before AddSavedPayments below receives the list,
            // because that call is given the stored payments for this document.
            doc.PaymentsValues = new List<PossiblePaymentValue> { new PossiblePaymentValue { PaymentType = PaymentTypes.Cash, DisplayName = EnumHelper.GetEnumDisplayString(PaymentTypes.Cash, ApplicationContext.CurrentCulture), OwningDocument = doc } };

            // The stock and offer-item chain is only loaded when the Plus module is present. Then
            // OfferItemId is copied from the stock's offer item; positions without one get only
            // their product loaded.
            if (ApplicationContext.PlusModuleLoaded)
                foreach (var pos in doc.Positions)
                {
                    NHibernateUtil.Initialize(pos.Stock);
                    if (pos.Stock != null && pos.Stock.OfferItem != null)
                    {
                        pos.OfferItemId = pos.Stock.OfferItem.Id;

                        NHibernateUtil.Initialize(pos.Stock);
                        NHibernateUtil.Initialize(pos.Product);
                        NHibernateUtil.Initialize(pos.Stock.OfferItem);
                    }
                    else
                    {
                        if (pos.Product != null)
                            NHibernateUtil.Initialize(pos.Product);
                    }
                }

            DocumentHelpers.AddSavedPayments(doc, paymentDao.GetPaymentsByDocumentId(id, session));

            return doc;
        }

        /// <summary>
        /// A lighter loader matched on DocumentNumber. It loads only the positions and the child
        /// documents, with no contractors, source-document chain or payments. It returns null when
        /// nothing matches.
        /// </summary>
        public Document GetByNumberForImport(string number, ISession session, bool keepTracking = false)
        {
            var doc = session.QueryOver<Document>().Where(pl => pl.DocumentNumber == number).Fetch(rec => rec.Positions).Eager.SingleOrDefault();

            if (doc == null)
                return null;
            NHibernateUtil.Initialize(doc.Documents);

            

            return doc;
        }

        /// <summary>
        /// After saving the document, every DocumentPosition in the database whose Document is null
        /// is deleted, not only those touched by this bill. Each position's RegistryItem rows are
        /// deleted before the position itself, because they reference it.
        /// </summary>
        public void Save(Document bill, ISession session)
        {
            session.SaveOrUpdate(bill);
            IList<DocumentPosition> customerOrderPositions = session.QueryOver<DocumentPosition>().Where(pos => pos.Document == null).List();
            foreach (DocumentPosition dp in customerOrderPositions)
            {
                var regItems = session.QueryOver<RegistryItem>().Where(pos => pos.DocumentPosition.Id == dp.Id).List();

                foreach(RegistryItem reg in regItems)
                    session.Delete(reg);

                session.Delete(dp);
            }
        }


        /// <summary>
        /// With thisYearOnly, the window runs from 1 January 00:00:00 to 31 December 23:59:59 of
        /// the current local year. Both branches return the newest first and leave the positions
        /// unloaded.
        /// </summary>
        public IList<Document> GetDocuments(ISession session, DocumentTypes documentType, bool thisYearOnly)
        {
            if (thisYearOnly)
            {

                var result = session.QueryOver<Document>().Where(re => re.DocumentType == (int)documentType).Where(re => re.CreationTime >= new System.DateTime(System.DateTime.Now.Date.Year, 1, 1)).Where(re => re.CreationTime <= new System.DateTime(System.DateTime.Now.Date.Year, 12, 31, 23, 59, 59))
                    .Fetch(rec => rec.ReceiverContractor).Eager
                    .Fetch(rec => rec.SourceContractor).Eager
                    .Fetch(pay => pay.SourceDocument).Eager
                    .Fetch(rec => rec.User).Eager
                    .OrderBy(re => re.CreationTime).Desc.List();


                return result;
            }
            else
            {
                var result = session.QueryOver<Document>().Where(re => re.DocumentType == (int)documentType)
                    .Fetch(rec => rec.ReceiverContractor).Eager
                    .Fetch(rec => rec.SourceContractor).Eager
                    .Fetch(pay => pay.SourceDocument).Eager
                    .Fetch(rec => rec.User).Eager
                    .OrderBy(re => re.CreationTime).Desc.List();

                return result;
            }
        }


        /// <summary>
        /// The window covers the whole month of selectedDate. For example, a date in February 2024
        /// gives 1 Feb 00:00:00 to 29 Feb 23:59:59, since DaysInMonth returns 29.
        /// </summary>
        public IList<Document> GetDocumentsFromMonth(int documentType, int documentSubtype, System.DateTime selectedDate, ISession session)
        {
                var result = session.QueryOver<Document>().Where(re => re.DocumentType == (int) documentType).Where(re => re.DocumentSubtype == (int) documentSubtype).Where(re => re.CreationTime >= new System.DateTime(selectedDate.Year, selectedDate.Month, 1)).Where(re => re.CreationTime <= new System.DateTime(selectedDate.Year, selectedDate.Month, System.DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month), 23, 59, 59))
                    .Fetch(rec => rec.ReceiverContractor).Eager
                    .Fetch(rec => rec.SourceContractor).Eager
                    .Fetch(pay => pay.SourceDocument).Eager
                    .Fetch(rec => rec.User).Eager
                 
                    .OrderBy(re => re.CreationTime).Desc.List();

                // Positions are loaded per document, one lazy initialization each.
                foreach (Document doc in result)
                {
                    NHibernateUtil.Initialize(doc.Positions);
                }

                // The database sorts newest first, but this in-memory re-sort returns the list
                // oldest first.
                return result.OrderBy(doc => doc.CreationTime).ToList();
        }

        /// <summary>
        /// A contractor with a blank or whitespace Nip is matched by entity reference. Otherwise
        /// the query joins the receiver contractor and compares Nip, so documents of any contractor
        /// record sharing that Nip are returned.
        /// </summary>
        public IList<Document> GetDocumentsByContractor(ISession session, DocumentTypes documentType, Contractor contractor)
        {
            if (string.IsNullOrWhiteSpace(contractor.Nip))
            {
                var result = session.QueryOver<Document>().Where(re => re.DocumentType == (int)documentType)
                    .Fetch(rec => rec.ReceiverContractor).Eager
                    .Fetch(rec => rec.SourceContractor).Eager
                    .Fetch(pay => pay.SourceDocument).Eager
                    .Fetch(rec => rec.User).Eager
                    .OrderBy(re => re.CreationTime).Desc
                    .Where(re => re.ReceiverContractor == contractor).List();

                return result;
            }
            else
            {
                var result = session.QueryOver<Document>().Where(re => re.DocumentType == (int)documentType)
                    .Fetch(rec => rec.ReceiverContractor).Eager
                    .Fetch(rec => rec.SourceContractor).Eager
                    .Fetch(pay => pay.SourceDocument).Eager
                    .Fetch(rec => rec.User).Eager
                    .OrderBy(re => re.CreationTime).Desc
                    .JoinQueryOver<Contractor>(doc => doc.ReceiverContractor)
                    .Where(con => con.Nip == contractor.Nip).List();

                return result;
            }
        }


        /// <summary>
        /// Finds documents whose SourceDocument is the given one, then reloads each through GetById
        /// to get the full graph.
        /// </summary>
        public IList<Document> GetBySourceDocument(Document document, ISession session)
        {
            IList<Document> docs = session.QueryOver<Document>().Where(pl => pl.SourceDocument == document).List();

            List<Document> docsFilled = new List<Document>();
            foreach (Document doc in docs)
            {
                docsFilled.Add(GetById(doc.Id.GetValueOrDefault(), session));
            }

            return docsFilled;
        }

        public IList<Document> GetIncomingDocuments(ISession session)
        {
            // The cutoff is 1 December two years back, compared strictly. For example, in 2025
            // only documents created after 2023-12-01 00:00 are returned. Sorting is done in
            // memory, newest first, and the reload loop keeps that order.
            var result = session.QueryOver<Document>().Where(pl => pl.DocumentType == (int)DocumentTypes.IncomingOrder || pl.DocumentType == (int)DocumentTypes.IncomingReceipt || pl.DocumentType == (int)DocumentTypes.IncomingInvoice).Where(pl => pl.CreationTime > new System.DateTime(System.DateTime.Now.Year - 2, 12, 1)).List().OrderByDescending(doc => doc.CreationTime);

            List<Document> docsFilled = new List<Document>();
            foreach (Document doc in result)
            {
                docsFilled.Add(GetById(doc.Id.GetValueOrDefault(), session));
            }

            return docsFilled;
        }

        /// <summary>
        /// Returns true when a document with the same number, type and subtype is stored.
        /// </summary>
        public bool DocumentNumberExist(string documentNumber, int documentType, int documentSubtype, ISession session)
        {
            var firstOrDefault = session.QueryOver<Document>().Where(doc => doc.DocumentNumber == documentNumber).And(doc => doc.DocumentType == documentType).And(doc => doc.DocumentSubtype == documentSubtype).SingleOrDefault();
            return firstOrDefault != null;
        }

        public Document GetOpenOrderForContractor(Contractor documentReceiverContractor, ISession session)
        {
            // An open order is a current-year customer order with the fiscal subtype, for this
            // receiver entity, that has no DeliveryTime yet. The query has no ordering, so when
            // several match, the database's row order decides which one First picks.
            IList<Document> documentQueryResult = session.QueryOver<Document>().Where(doc=>doc.CreationTime >= new System.DateTime(System.DateTime.Now.Year, 1, 1)).And(doc=>doc.DocumentType == (int)DocumentTypes.CustomerOrder).And(doc=>doc.DocumentSubtype == (int)DocumentSubtypes.FiscalDocument).And(doc=>doc.ReceiverContractor == documentReceiverContractor ).And(doc=>doc.DeliveryTime == null).List();
            if (documentQueryResult.Count == 0)
                return null;

            return GetById(documentQueryResult.First().Id.GetValueOrDefault(), session);
        }

        /// <summary>
        /// Documents that name this one as their source are unlinked and saved first, then its
        /// positions are deleted, then the document. As a result, no stored document still
        /// references the removed one.
        /// </summary>
        public void Delete(Document documentToRemove, ISession session)
        {
            IList<Document> documentQueryResult = session.QueryOver<Document>().Where(doc => doc.SourceDocument.Id == documentToRemove.Id).List();

            foreach (Document doc in documentQueryResult)
            {
                doc.SourceDocument = null;
                session.SaveOrUpdate(doc);
            }

            foreach (DocumentPosition pos in documentToRemove.Positions)
            {
                session.Delete(pos);
            }

            session.Delete(documentToRemove);
        }


        public Document GetLastPrintedReceipt(ISession session)
        {
            // The subquery yields the greatest PrintTime among receipts.
            QueryOver<Document, Document> subQuery = QueryOver.Of<Document>()
                .Where(x => x.DocumentType == (int)DocumentTypes.Receipt)
                .Select(Projections.Max<Document>(x => x.PrintTime));

            // The outer query returns every receipt printed at that exact time. If several tie,
            // the first in the returned list wins, and null is returned when the list is empty.
            IList<Document> documentQueryResult = session.QueryOver<Document>().Where(x => x.DocumentType == (int)DocumentTypes.Receipt)
            .WithSubquery.WhereProperty(x => x.PrintTime).Eq(subQuery).List();
            if (documentQueryResult.Count == 0)
                return null;
            return documentQueryResult.First();
        }
        #endregion
    }
}
