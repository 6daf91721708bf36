/*
 * Data access for payment documents, run against an NHibernate session supplied by the caller.
 * Payments are Document rows of type Payment or Return that point at a source document. Lookup by
 * document follows a chain of SalesUsed source documents and collects their payments as well. The
 * payment sum and the check for outer payments are built on those same queries. The caller owns
 * the session and any transaction.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using Remotion.Linq.Utilities;
using NHibernate;


namespace CalteNix.Addax.Documents.Database
{
    public class PaymentDao : IPaymentDao
    {
        public Document GetPaymentById(ulong id, ISession session)
        {
            Document payment = session.QueryOver<Document>().Where(pl => pl.Id == id).SingleOrDefault();
            return payment;
        }

        public void SavePayment(Document payment, ISession session)
        {
            // A payment with no payment type, or type None, is rejected before anything is
            // written.
            if (payment.PaymentType == null || payment.PaymentType == PaymentTypes.None) throw new ArgumentEmptyException("PaymentType");
            session.SaveOrUpdate(payment);
        }

        public IList<Document> GetPaymentsByDocumentId(ulong documentId, ISession session)
        {
            // Loads Payment and Return documents for the given source, newest first. It also
            // eagerly fetches the source document and both of its contractors, so callers can read
            // them after the session is closed.
            List<Document> payments = 
                session.QueryOver<Document>()
                .Where(pl => pl.SourceDocument.Id == documentId && (pl.DocumentType == (int)DocumentTypes.Payment || pl.DocumentType == (int) DocumentTypes.Return))
                .Fetch(pay => pay.SourceDocument).Eager
                .Fetch(pay => pay.SourceDocument.ReceiverContractor).Eager
                .Fetch(pay => pay.SourceDocument.SourceContractor).Eager
                .OrderBy(pl => pl.CreationTime).Desc.List().ToList();

            //pobieranie płatności dla faktur, które zostały wystawione w import do handlu
            bool somePaymentForUsedDocument = payments.Any(pay => pay.SourceDocument.DocumentType == (int)DocumentTypes.SalesUsed);
            // Zero is only a placeholder; it is overwritten before use whenever the loop runs.
            ulong documentIdUsed = 0;

            // All payments in the batch share the same source document, so the first one's
            // source-of-source id gives the next document in the chain.
            if (somePaymentForUsedDocument)
                documentIdUsed = payments.First().SourceDocument.SourceDocument.Id.GetValueOrDefault();

            // Repeats one level at a time. For example, payments on a SalesUsed invoice pull in
            // payments on the document it came from, and so on. The loop stops when a batch has no
            // SalesUsed source, including when it is empty.
            while (somePaymentForUsedDocument)
            {
                IList<Document> uglyPayments =
                session.QueryOver<Document>()
                .Where(pl => pl.SourceDocument.Id == documentIdUsed && (pl.DocumentType == (int)DocumentTypes.Payment || pl.DocumentType == (int)DocumentTypes.Return))
                .Fetch(pay => pay.SourceDocument).Eager
                .Fetch(pay => pay.SourceDocument.ReceiverContractor).Eager
                .Fetch(pay => pay.SourceDocument.SourceContractor).Eager
                .OrderBy(pl => pl.CreationTime).Desc.List();

                payments.AddRange(uglyPayments);

                somePaymentForUsedDocument = uglyPayments.Any(pay => pay.SourceDocument.DocumentType == (int)DocumentTypes.SalesUsed);
                if (somePaymentForUsedDocument)
                    documentIdUsed = uglyPayments.First().SourceDocument.SourceDocument.Id.GetValueOrDefault();
            }

            return payments;
        }

        public int GetMaxPaymentNumberForYear(int year, ISession session)
        {
            return 0;
        }

        public decimal SumPaymentForDocument(ulong documentId, ISession session)
        {
            // Uses the full chained lookup, so payments on linked SalesUsed sources are summed
            // too.
            IList<Document> payments = GetPaymentsByDocumentId(documentId, session);
            // An empty list gives zero directly; otherwise PaidValue is added up over all returned
            // documents.
            if (payments.Count == 0) return decimal.Zero;
            return payments.Sum(pay => pay.PaidValue);
        }

        public void DeletePayment(ulong paymentId, ISession session)
        {
            // Loads the entity first, because Delete needs an instance and not just an id.
            session.Delete(session.Get<Document>(paymentId));
        }

        public IList<Document> GetAllPayments(ISession session)
        {
            // Unlike the lookup by document, this lists only the Payment type, not Return. It also
            // eager-loads the user.
            IList<Document> payments =
                session.QueryOver<Document>().Where(pay => pay.DocumentType == (int)DocumentTypes.Payment)
                .Fetch(pay => pay.SourceDocument).Eager
                .Fetch(pay => pay.SourceDocument.ReceiverContractor).Eager
                .Fetch(pay => pay.SourceDocument.SourceContractor).Eager
                .Fetch(pay => pay.User).Eager
                .OrderBy(pl => pl.CreationTime).Desc.List();

            return payments;
        }

        public bool DocumentHasOuterPayments(ulong? documentId, ISession session)
        {
            // A document with no id cannot have payments yet.
            if (!documentId.HasValue) return false;

            // Only Payment-type rows count here; Return rows and chained SalesUsed documents are
            // not considered.
            IList<Document> sourceDocument =
                session.QueryOver<Document>().Where(pay => pay.SourceDocument.Id == documentId && pay.DocumentType == (int)DocumentTypes.Payment).List();
            return sourceDocument.Count > 0;
        }
    }
}
