/*
 * Payments are documents here. The service extends IBaseDocumentService and adds
 * CreateNew(Document), which overloads the parameterless base CreateNew.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IPaymentService: IBaseDocumentService
    {
        Document CreateNew(Document document);
        IList<Document> GetPaymentsByDocumentId(ulong documentId);
        Decimal SumPaymentForDocument(ulong documentId);
        /// <summary>
        /// DocumentHasOuterPayments below takes a ulong?, so null can be passed.
        /// </summary>
        void DeletePayment(ulong paymentId, Boolean backCounterByOne);
        Boolean DocumentHasOuterPayments(ulong? documentId);
    }
}
