using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Payments are documents of their own; every call runs in the session the caller supplies.
    /// </summary>
    public interface IPaymentDao
    {
        Document GetPaymentById(ulong id, ISession session);

        void SavePayment(Document payment, ISession session);

        IList<Document> GetPaymentsByDocumentId(ulong documentId, ISession session);

        decimal SumPaymentForDocument(ulong documentId, ISession session);

        void DeletePayment(ulong paymentId, ISession session);

        bool DocumentHasOuterPayments(ulong? documentId, ISession session);
    }
}
