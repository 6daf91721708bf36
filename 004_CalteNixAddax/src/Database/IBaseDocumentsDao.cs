/*
 * Declares the document storage calls: lookup by id, listings by type, month, contractor, source
 * document or incoming, numbering checks, save and delete. Each call takes the ISession it runs
 * in, so the caller controls transactions and can group several calls in one.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Data access shared by all document kinds; every call runs in the session the caller supplies.
    /// </summary>
    public interface IBaseDocumentsDao
    {
        Document GetById(ulong id, ISession session, bool keepTracking = false);

        void Save(Document bill, ISession session);

        IList<Document> GetDocuments(ISession session, DocumentTypes documentType, bool thisYearOnly);

        /// <summary>
        /// Unlike GetDocuments, this call takes type and subtype as plain ints rather than
        /// DocumentTypes.
        /// </summary>
        IList<Document> GetDocumentsFromMonth(int documentType, int documentSubtype, DateTime selectedDate, ISession session);

        IList<Document> GetDocumentsByContractor(ISession session, DocumentTypes documentType, Contractor contractor);

        IList<Document> GetBySourceDocument(Document document, ISession session);

        IList<Document> GetIncomingDocuments(ISession session);

        /// <summary>
        /// A number is checked together with its type and subtype, so the same text may exist under
        /// another type.
        /// </summary>
        bool DocumentNumberExist(string documentNumber, int documentType, int documentSubtype, ISession session);

        Document GetOpenOrderForContractor(Contractor documentReceiverContractor, ISession session);

        void Delete(Document documentToRemove, ISession session);

        Document GetLastPrintedReceipt(ISession session);
    }
}
