/*
 * Payment-side document service that creates, numbers, saves and deletes payments and keeps the
 * source document's paid total in step. Saving first sums the existing payments in one session. It
 * then, in a second session and transaction, numbers the payment, adds its value to that sum and
 * writes both the payment and its source document. Deleting reverses this in a single transaction
 * and can step the payment counter back by one. Reads delegate to PaymentDao with a session opened
 * per call.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Properties;
using CalteNix.Addax.Service;
using NHibernate;

namespace CalteNix.Addax.Documents.Database
{
    internal class PaymentService : BaseDocumentService, IPaymentService
    {
        public PaymentService(ISessionFactory sessionFactory,
            IPaymentDao paymentDao,IBaseDocumentsDao billDao,
            ICounterDao counterDao,
            AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, billDao, counterDao, additionalDocumentAction)
        {}

        public override Document CreateNew()
        {
            Document payment = base.CreateNew();
            // PaymentType stays null on purpose; SavePayment rejects it until the caller chooses a
            // type.
            payment.PaymentType = null;
            payment.PaidValue = decimal.Zero;
            payment.DocumentType = (int) DocumentTypes.Payment;
            payment.DocumentSubtype = 0;            

            return payment;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.Payment);
        }

        public override IList<Document> GetDocuments()
        {
            // Returns are listed together with payments, after them.
            List<Document> payments = GetDocuments(DocumentTypes.Payment).ToList();
            payments.AddRange(GetDocuments(DocumentTypes.Return));
            return payments;
        }

        /// <summary>
        /// Builds an unsaved payment tied to the given document and copies its totals and receiver
        /// contractor.
        /// </summary>
        public Document CreateNew(Document document)
        {
            Document payment = base.CreateNew();
            payment.PaymentType = null;
            payment.SourceDocument = document;
            // For a purchase invoice the purchase total is used and the result becomes a Return;
            // any other document gives a Payment against TotalValue.
            payment.TotalValue = document.DocumentType == (int)DocumentTypes.PurchaseInvoice ? document.TotalPurchaseValue : document.TotalValue;
            payment.TotalPaidValue = document.TotalPaidValue;
            payment.PaidValue = decimal.Zero;
            payment.ReceiverContractor = document.ReceiverContractor;
            payment.DocumentType = document.DocumentType == (int) DocumentTypes.PurchaseInvoice ? (int) DocumentTypes.Return : (int) DocumentTypes.Payment;
            payment.DocumentSubtype = 0;
            return payment;
        }

       

        public override Document Save(Document payment)
        {
            decimal sourcePaidValues;
            using (ISession session = NewSession())
            {
               // The sum is read in its own session before the save transaction starts, so it
               // reflects only payments already stored.
               sourcePaidValues = paymentDao.SumPaymentForDocument(payment.SourceDocument.Id.GetValueOrDefault(), session);
            }

            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // Any other document type shows an error and returns null without writing
                    // anything.
                    if (payment.DocumentType != (int) DocumentTypes.Payment && payment.DocumentType != (int) DocumentTypes.Return)
                    {
                        InteractionHelper.ShowErrorMessage("Niepoprawny typ płatności. Proszę powtórzyć próbe wprowadzenia płatności. Jeżeli problem będzie się powtarzał prosimy o kontakt z producentem.");
                        return null;
                    }
                    if (!payment.Id.HasValue)
                    {                        
                        // Only new payments draw a number; the counter is advanced in the same
                        // transaction, so it moves only if the save commits.
                        payment.DocumentNumber = counterDao.GetNextDocumentNumberAndMove( (DocumentTypes) payment.DocumentType, payment.DocumentSubtype, session);
                    }
                    
                    // New running total = stored payments + this one, e.g. 300 already paid plus
                    // 200 now gives 500. The same value is copied to the source document below.
                    if(payment.SourceDocument != null) payment.TotalPaidValue = sourcePaidValues + payment.PaidValue;
                    paymentDao.SavePayment(payment, session);
                    payment.SourceDocument.Documents.Add(payment);
                    payment.SourceDocument.TotalPaidValue = payment.TotalPaidValue;
                    // The source document is written in the same transaction, so its paid total
                    // and the payment are committed together.
                    baseDocumentsDao.Save(payment.SourceDocument, session);

                    transaction.Commit();                    
                }
            }
            return payment;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return GetDocumentsByContractor(contractor, DocumentTypes.Payment);
        }

        #region Implementation of IPaymentService

        public IList<Document> GetPaymentsByDocumentId(ulong documentId)
        {
            using (ISession session = NewSession())
            {
                return paymentDao.GetPaymentsByDocumentId(documentId, session);
            }
        }

        public ulong GetNextPaymentNumber()
        {
            using (ISession session = NewSession())
            {
                // Reads the counter's current value and does not advance it.
                return counterDao.GetCurrentValue((int) DocumentTypes.Payment, session);
            }
        }

        public decimal SumPaymentForDocument(ulong documentId)
        {
            using (ISession session = NewSession())
            {
                return paymentDao.SumPaymentForDocument(documentId, session);
            }
        }

        public void DeletePayment(ulong paymentId, bool backCounterByOne)
        {
            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    Document paymentToDelete = paymentDao.GetPaymentById(paymentId, session);
                    // The sum still includes the payment being deleted, so its value is
                    // subtracted. For example, payments of 300 and 200, deleting the 200, leave
                    // 300.
                    paymentToDelete.SourceDocument.TotalPaidValue = paymentDao.SumPaymentForDocument(
                        paymentToDelete.SourceDocument.Id.GetValueOrDefault(), session) - paymentToDelete.PaidValue;

                    // For cash-register payments the source document's own PaidValue is reduced
                    // too, and its payment time is set to 7 days after its creation time.
                    if(paymentToDelete.DocumentSubtype == (int) DocumentTypes.CashRegister)
                    {
                        paymentToDelete.SourceDocument.PaidValue = paymentToDelete.SourceDocument.PaidValue - paymentToDelete.PaidValue;
                        paymentToDelete.SourceDocument.PaymentTime = paymentToDelete.SourceDocument.CreationTime.AddDays(7.0);
                    }

                    // Lowers the payment counter by one when asked, within the same transaction as
                    // the delete.
                    if(backCounterByOne) counterDao.SetCurrentValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment), counterDao.GetCurrentValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment),session) - 1 ,session);

                    // The source document is saved before the payment is removed; both take effect
                    // together only at Commit.
                    baseDocumentsDao.Save(paymentToDelete.SourceDocument, session);
                    paymentDao.DeletePayment(paymentId, session);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// A null id gives false without querying.
        /// </summary>
        public bool DocumentHasOuterPayments(ulong? documentId)
        {
            using (ISession session = NewSession())
            {
                return paymentDao.DocumentHasOuterPayments(documentId, session);
            }
        }

        #endregion
    }
}
