/*
 * Creates, loads, numbers and saves sales documents. When a document is saved, it also writes a
 * cash receipt for each payment entered on it. Every public call opens its own NHibernate session
 * and closes it before returning. Save does all of its work in one transaction: it numbers the
 * document, stores it, runs the extra save action, and adds payment documents. Those payment
 * documents use the same counters and session, so a failure rolls all of them back together. The
 * protected overloads take a DocumentTypes value, which lets subclasses implement the abstract
 * per-type queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Additional;
using NHibernate;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Documents.Database
{
    public abstract class BaseDocumentService : ServiceBase, IBaseDocumentService
    {
        #region Fields
        /// <summary>
        /// Shared with subclasses. Every call in this class passes in the session that the calling
        /// method opened.
        /// </summary>
        protected IBaseDocumentsDao baseDocumentsDao;
        protected IPaymentDao paymentDao;
        protected ICounterDao counterDao;
        #endregion /Fields

        /// <summary>
        /// Save calls this inside the document's session and transaction, right after the document
        /// is stored, so its work commits or rolls back with the document.
        /// </summary>
        private AdditionalDocumentAction additionalDocumentAction;

        #region Abstract methods
        public abstract ulong GetNextNumber();
        public abstract IList<Document> GetDocuments();
        public abstract IList<Document> GetDocumentsByContractor(Contractor contractor);
        #endregion /Abstract methods

        #region Ctor
        public BaseDocumentService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao baseDocumentsDao, ICounterDao counterDao,
            AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory)
        {
            this.baseDocumentsDao = baseDocumentsDao;
            this.paymentDao = paymentDao;
            this.counterDao = counterDao;
            this.additionalDocumentAction = additionalDocumentAction;
        }
        #endregion /Ctor
        
        #region IBaseDocumentService Members

        /// <summary>
        /// Returns an unsaved document stamped with the current time, the current user and the
        /// owner as source contractor. It has empty positions and sub-documents and no number or
        /// Id, so Save later treats it as new.
        /// </summary>
        public virtual Document CreateNew()
        {
            var document = new Document() { 
                SaleTime = DateTime.Now, 
                CreationTime = DateTime.Now, 
                PrintTime = null, 
                User = Users.ApplicationContext.CurrentUser, 
                Positions = new ObservableCollection<DocumentPosition>(), 
                Documents = new List<Document>(),
                ReceiverContractor = null,
                SourceContractor = PersonalData.OwnerContractor
            };

            // This single LeftToPay entry is excluded by both payment helpers, so it never
            // produces a cash receipt. Only payment types added later with a positive value do.
            document.PaymentsValues = new List<PossiblePaymentValue>()
            {
                new PossiblePaymentValue()
                {
                    PaymentType = PaymentTypes.LeftToPay,
                    DisplayName = EnumHelper.GetEnumDisplayString(PaymentTypes.LeftToPay,
                               Users.ApplicationContext.CurrentCulture),
                    OwningDocument = document
                }
            };

            return document;
        }

        /// <summary>
        /// The session is disposed on return, so the document comes back detached. Use
        /// InitPositions to load its Positions afterwards.
        /// </summary>
        public virtual Document GetById(ulong id)
        {
            using (ISession session = NewSession())
            {
                return baseDocumentsDao.GetById(id, session, false);
            }
        }

        /// <summary>
        /// The counter number is the integer value of the document type. The value is read without
        /// being advanced.
        /// </summary>
        protected virtual ulong GetNextNumber(DocumentTypes documentType)
        {
            using (ISession session = NewSession())
            {
                return counterDao.GetCurrentValue(((int)documentType), session);
            }
        }

        protected virtual IList<Document> GetDocuments(DocumentTypes documentType)
        {
            using (ISession session = NewSession())
            {
                // The configuration value must be a boolean. It tells the DAO whether to limit the
                // list to the current year.
                return baseDocumentsDao.GetDocuments(session, documentType,
                    (bool)Configuration.Root["DocumentsSettings"]["ShowOnlyDocumentsThisYear"].GetValue());
            }
        }


        /// <summary>
        /// Save document with all dependence and attach payments to document.
        /// </summary>
        public virtual Document Save(Document document)
        {
            // Numbering, saving, the extra action and payment creation all share one transaction,
            // so a failure at any step leaves none of them committed.
            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        // Records whether the document arrived without an Id, because after
                        // baseDocumentsDao.Save the Id can no longer show that.
                        var idIsNull = false;
                        var docType = (DocumentTypes)document.DocumentType;

                        if (document.Id == null)
                        {
                            //Weryfikujemy, czy jest to paragon, czy dokument korekty
                            if ((document.DocumentType == (int)DocumentTypes.ReceiptInvoice &&
                                    document.DocumentSubtype == (int)DocumentSubtypes.Receipt &&
                                    !string.IsNullOrWhiteSpace(document.DocumentNumber)) ||
                                (document.DocumentType == (int)DocumentTypes.PaymentRequest
                                 && document.DocumentSubtype == (int)DocumentSubtypes.Undefined
                                 && !string.IsNullOrWhiteSpace(document.DocumentNumber))
                                )
                            {
                                //Odnosimy się do ustawionej w dokumencie wartości.
                                for (int i = 0; i < 30; i++)
                                {
                                    // A number typed in by the user is kept, but each clash with
                                    // an existing number of the same type and subtype prepends one
                                    // space. The loop makes at most 30 checks. For example, if
                                    // "12" exists, the number becomes " 12"; if that also exists,
                                    // "  12", and so on.
                                    if (baseDocumentsDao.DocumentNumberExist(document.DocumentNumber,
                                        document.DocumentType, document.DocumentSubtype, session))
                                    {
                                        document.DocumentNumber = " " + document.DocumentNumber;
                                    }
                                        
                                    else
                                    {
                                        break;
                                    }
                                }

                                // Keeps at most the last 39 characters once the number exceeds 40.
                                // For example, a 45-character number is cut with Substring(6),
                                // which drops the leading characters first.
                                if (document.DocumentNumber.Length > 40)
                                    document.DocumentNumber = document.DocumentNumber.Substring(document.DocumentNumber.Length - 39);
                            }
                                
                            //W innych przypadkach szukamy rekordu w liczniku.
                            else
                            {
                                // The counter is advanced inside this transaction, so a rollback
                                // also returns the number.
                                document.DocumentNumber = counterDao.GetNextDocumentNumberAndMove(docType,
                                    document.DocumentSubtype, session);
                            }
                            
                            idIsNull = true;
                        }

                        baseDocumentsDao.Save(document, session);

                        // Runs after the document is stored, so the action sees the saved document
                        // in the same session.
                        additionalDocumentAction.SaveAction(document, session);

                        IList<Document> subDocuments = null;
                        // Only an existing document is checked for cash receipts already attached
                        // to it.
                        if (!idIsNull) subDocuments = paymentDao.GetPaymentsByDocumentId(document.Id.GetValueOrDefault(), session);
                        
                        // Payments are created only for a new document or one without any yet, so
                        // saving a paid document again adds no duplicate receipts.
                        if (idIsNull || !subDocuments.Any())
                        {
                            if (document.DocumentType == ((int)DocumentTypes.CorrectionInvoice))
                            {
                                // The source invoice is flagged as corrected and saved in the same
                                // transaction as the correction.
                                document.SourceDocument.HasCorrection = true;
                                baseDocumentsDao.Save(document.SourceDocument, session);
                                // Payments for a correction are measured against what the source
                                // invoice already received, not written in full.
                                AddPaymentsToNewCorrection(document, session);
                            }
                            else AddPaymentsToNewDocument(document, session);
                        }

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        // Clears the document and position Ids after the rollback, so a later Save
                        // of the same object takes the new-document branch again.
                        document.Id = null;
                        foreach(DocumentPosition position in document.Positions)
                        {
                            position.Id = null;
                        }
                        throw;
                    }
                }
          }

            return document;
        }


        /// <summary>
        /// Writes cash receipts for a correction invoice, only where a payment type's amount
        /// differs from the total the source invoice received in that type. Payment types with no
        /// difference add to the correction's totals but create no receipt.
        /// </summary>
        private void AddPaymentsToNewCorrection(Document document, ISession session)
        {
            document.PaidValue = decimal.Zero;
            document.TotalPaidValue = decimal.Zero;
            var documentPayments = paymentDao.GetPaymentsByDocumentId(document.SourceDocument.Id.GetValueOrDefault(), session);
            foreach (var paymentValue in document.PaymentsValues.Where(
                    pay => pay.PaymentType != PaymentTypes.LeftToPay && pay.PaymentValue > decimal.Zero))
            {
                // Sums PaidValue over the source invoice's payment documents of this payment type.
                // The result is zero if there are none.
                var sumPayment = documentPayments.Where(doc => doc.PaymentType == paymentValue.PaymentType).Sum(doc => doc.PaidValue);
                
                //If we have different value in unpaid, create new document with new paid value
                if (sumPayment != paymentValue.PaymentValue)
                {
                    // The difference can be negative. If the source received 100 in cash and the
                    // correction states 80, the receipt's PaidValue is -20.
                    decimal unPaidValue = paymentValue.PaymentValue -
                        documentPayments.Where(doc => doc.PaymentType == paymentValue.PaymentType).Sum(doc => doc.PaidValue);

                    var hPayment = CreateNew();
                    hPayment.SourceDocument = document;
                    hPayment.TotalValue = document.TotalValue;
                    hPayment.PaidValue = unPaidValue;
                    hPayment.ReceiverContractor = document.ReceiverContractor;
                    hPayment.PaymentType = paymentValue.PaymentType;
                    hPayment.DocumentType = (int)DocumentTypes.CashDocument;
                    hPayment.DocumentSubtype = (int)DocumentSubtypes.CashReceipt;
                    hPayment.DocumentNumber = counterDao.GetNextDocumentNumberAndMove((DocumentTypes)hPayment.DocumentType, hPayment.DocumentSubtype, session);
                    // The running totals are increased only after the record is built, so this
                    // payment type's amount is added here to include it.
                    hPayment.TotalPaidValue = document.TotalPaidValue + paymentValue.PaymentValue;
                    
                    paymentDao.SavePayment(hPayment, session);
                    // Added to Documents so the caller sees the new receipt on the saved document.
                    document.Documents.Add(hPayment);
                }

                // Both totals grow by the full corrected amount, whether or not a receipt was
                // written.
                document.PaidValue += paymentValue.PaymentValue;
                document.TotalPaidValue += paymentValue.PaymentValue;
            }
        }


        /// <summary>
        /// Opens a new session, reattaches each document and loads its Positions collection, so
        /// callers can read positions after the session closes.
        /// </summary>
        public void InitPositions(IList<Document> documents)
        {
           using (ISession session = NewSession())
            {
                foreach (Document document in documents)
                {
                    // A read lock reattaches the detached document to this session without writing
                    // it, which the collection needs before it can be initialized.
                    session.Lock(document, LockMode.Read);
                    NHibernate.NHibernateUtil.Initialize(document.Positions);
                }
            }
        }

        /// <summary>
        /// Returns documents whose SourceDocument is the given one, for example cash receipts or
        /// corrections.
        /// </summary>
        public IList<Document> GetDerivedDocuments(Document currentEntity)
        {
            using (ISession session = NewSession())
            {
                return baseDocumentsDao.GetBySourceDocument(currentEntity, session);
            }
        }

        /// <summary>
        /// Helper for subclasses that implement GetDocumentsByContractor for a single document
        /// type.
        /// </summary>
        protected IList<Document> GetDocumentsByContractor(Contractor contractor, DocumentTypes documentType)
        {
            using (ISession session = NewSession())
            {
                return baseDocumentsDao.GetDocumentsByContractor(session, documentType, contractor);
            }
        }

        /// <summary>
        /// Writes one numbered cash receipt for each payment type with a positive value. It starts
        /// the totals from zero, so they are not counted twice.
        /// </summary>
        private void AddPaymentsToNewDocument(Document document, ISession session)
        {
            document.PaidValue = decimal.Zero;
            document.TotalPaidValue = decimal.Zero;
            
            foreach (var paymentValue in document.PaymentsValues.Where(
                    pay => pay.PaymentType != PaymentTypes.LeftToPay && pay.PaymentValue > decimal.Zero))
            {
                var hPayment = CreateNew();
                hPayment.SourceDocument = document;
                hPayment.TotalValue = document.TotalValue;
                hPayment.PaidValue = decimal.Zero;
                hPayment.ReceiverContractor = document.ReceiverContractor;
                hPayment.PaymentType = paymentValue.PaymentType;
                hPayment.DocumentType = (int) DocumentTypes.CashDocument;
                hPayment.DocumentSubtype = (int) DocumentSubtypes.CashReceipt;
                hPayment.DocumentNumber = counterDao.GetNextDocumentNumberAndMove((DocumentTypes)hPayment.DocumentType, hPayment.DocumentSubtype, session);

                // The running totals come before the receipt is stored. With cash 50 then card 30,
                // the receipts carry PaidValue 50, TotalPaidValue 50 and then 30, 80, and the
                // document ends with PaidValue 80.
                document.PaidValue += paymentValue.PaymentValue;
                hPayment.PaidValue = paymentValue.PaymentValue;
                document.TotalPaidValue += paymentValue.PaymentValue;
                hPayment.TotalPaidValue = document.TotalPaidValue;

                paymentDao.SavePayment(hPayment, session);
                document.Documents.Add(hPayment);
            }
        }

        #endregion /IBaseDocumentService Members
    }
}
