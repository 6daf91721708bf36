/*
 * Holds one document's header data, its positions, the documents made from it and its possible
 * payments as a change-notifying entity. Scalar setters raise PropertyChanged only when the value
 * actually changes, while the three list setters replace the list and always raise it.
 * LocalizedDescription attributes give each described property its resource key and place. This
 * includes read-only values such as LeftToPay, which are computed from other properties on every
 * read. RecalculatePayments reads TotalValue and the PaymentsValues entries and writes only
 * payment values, so it works with the total as it stands when called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// A document (bill, invoice, order, payment, warehouse document, ...); DocumentType and DocumentSubtype hold the DocumentTypes value and its subtype.
    /// </summary>
    [Serializable]
    public class Document : Entity
    {
        /// <summary>
        /// These names are passed to RaisePropertyChanged, and IsBusinessCompared tests against
        /// DocumentsProperty. Renaming a property therefore means changing its constant too.
        /// </summary>
        public const string DocumentNumberProperty = "DocumentNumber";
        public const string SourceContractorProperty = "SourceContractor";
        public const string ReceiverContractorProperty = "ReceiverContractor";
        public const string SourceDocumentProperty = "SourceDocument";
        public const string UserProperty = "User";
        public const string DocumentTypeProperty = "DocumentType";
        public const string DocumentSubtypeProperty = "DocumentSubtype";
        public const string CreationTimeProperty = "CreationTime";
        public const string SaleTimeProperty = "SaleTime";
        public const string TotalValueProperty = "TotalValue";
        public const string PaidValueProperty = "PaidValue";
        public const string TotalPaidValueProperty = "TotalPaidValue";
        public const string NetTotalValueProperty = "NetTotalValue";
        public const string ModificationTimeProperty = "ModificationTime";
        public const string PaymentTimeProperty = "PaymentTime";
        public const string ExpireTimeProperty = "ExpireTime";
        public const string DeliveryTimeProperty = "DeliveryTime";
        public const string PrintTimeProperty = "PrintTime";
        public const string StockModificationTimeProperty = "StockModificationTime";
        public const string PaymentTypeProperty = "PaymentType";
        public const string PaymentTypeAsStringProperty = "PaymentTypeAsString";
        public const string TotalPurchaseValueProperty = "TotalPurchaseValue";
        public const string RemarksProperty = "Remarks";
        public const string ReceiptInvoiceProperty = "ReceiptInvoice";
        public const string HasCorrectionProperty = "HasCorrection";
        public const string ContractorRegistryNumberProperty = "ContractorRegistryNumber";
        public const string PositionsProperty = "Positions";
        public const string DocumentsProperty = "Documents";
        public const string PaymentsValuesProperty = "PaymentsValues";

        private string documentNumber;
        private Contractor sourceContractor;
        private Contractor receiverContractor;
        private Document sourceDocument;
        private User user;
        /// <summary>
        /// The type is held as a plain int, so any number can be stored without a check against the
        /// declared values.
        /// </summary>
        private int documentType;
        private int documentSubtype;
        private DateTime creationTime;
        private DateTime saleTime;
        private decimal totalValue;
        private decimal paidValue;
        private decimal totalPaidValue;
        private decimal netTotalValue;
        /// <summary>
        /// The nullable times stay null until set.
        /// </summary>
        private DateTime? modificationTime;
        private DateTime? paymentTime;
        private DateTime? expireTime;
        private DateTime? deliveryTime;
        private DateTime? printTime;
        private DateTime? stockModificationTime;
        private PaymentTypes? paymentType;
        private decimal totalPurchaseValue;
        private string remarks;
        private bool receiptInvoice;
        private bool hasCorrection;
        private string contractorRegistryNumber;
        /// <summary>
        /// The three lists start empty rather than null, so a new document can take positions,
        /// linked documents and payments at once. Their setters may still replace them with null.
        /// </summary>
        private IList<DocumentPosition> positions = new List<DocumentPosition>();
        private IList<Document> documents = new List<Document>();
        private List<PossiblePaymentValue> paymentsValues = new List<PossiblePaymentValue>();

        /// <summary>
        /// Order places the property among the described ones: number 1, creation time 2, sale time
        /// 3, receiver name 4, and so on up to remarks at 18.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_DocumentNumber", Order = 1)]
        public virtual string DocumentNumber
        {
            get { return documentNumber; }
            set
            {
                // String == compares text, so the same number assigned again raises no event.
                if (value == documentNumber) return;
                documentNumber = value;
                RaisePropertyChanged(DocumentNumberProperty);
            }
        }

        /// <summary>
        /// Contractors are compared with == before being stored, so assigning the same object again
        /// raises no event.
        /// </summary>
        public virtual Contractor SourceContractor
        {
            get { return sourceContractor; }
            set
            {
                if (value == sourceContractor) return;
                sourceContractor = value;
                RaisePropertyChanged(SourceContractorProperty);
            }
        }

        public virtual Contractor ReceiverContractor
        {
            get { return receiverContractor; }
            set
            {
                if (value == receiverContractor) return;
                receiverContractor = value;
                RaisePropertyChanged(ReceiverContractorProperty);
            }
        }

        public virtual Document SourceDocument
        {
            get { return sourceDocument; }
            set
            {
                if (value == sourceDocument) return;
                sourceDocument = value;
                RaisePropertyChanged(SourceDocumentProperty);
            }
        }

        public virtual User User
        {
            get { return user; }
            set
            {
                if (value == user) return;
                user = value;
                RaisePropertyChanged(UserProperty);
            }
        }

        /// <summary>
        /// Type and subtype are set separately and each raises its own event; nothing here checks
        /// that the pair is valid.
        /// </summary>
        public virtual int DocumentType
        {
            get { return documentType; }
            set
            {
                if (value == documentType) return;
                documentType = value;
                RaisePropertyChanged(DocumentTypeProperty);
            }
        }

        public virtual int DocumentSubtype
        {
            get { return documentSubtype; }
            set
            {
                if (value == documentSubtype) return;
                documentSubtype = value;
                RaisePropertyChanged(DocumentSubtypeProperty);
            }
        }

        /// <summary>
        /// CreationTime and SaleTime are not nullable, so an unset one holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_CreationTime", Order = 2)]
        public virtual DateTime CreationTime
        {
            get { return creationTime; }
            set
            {
                if (value == creationTime) return;
                creationTime = value;
                RaisePropertyChanged(CreationTimeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "SaleTime", Order = 3)]
        public virtual DateTime SaleTime
        {
            get { return saleTime; }
            set
            {
                if (value == saleTime) return;
                saleTime = value;
                RaisePropertyChanged(SaleTimeProperty);
            }
        }

        /// <summary>
        /// TotalValue is what LeftToPay and RecalculatePayments measure payments against. Changing
        /// it recomputes nothing by itself, so RecalculatePayments has to be called afterwards.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_TotalValue", Order = 8)]
        public virtual decimal TotalValue
        {
            get { return totalValue; }
            set
            {
                if (value == totalValue) return;
                totalValue = value;
                RaisePropertyChanged(TotalValueProperty);
            }
        }

        /// <summary>
        /// PaidValue is kept apart from TotalPaidValue; only TotalPaidValue enters LeftToPay and
        /// LeftToPayPurchase.
        /// </summary>
        public virtual decimal PaidValue
        {
            get { return paidValue; }
            set
            {
                if (value == paidValue) return;
                paidValue = value;
                RaisePropertyChanged(PaidValueProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_TotalPaidValue", Order = 10)]
        public virtual decimal TotalPaidValue
        {
            get { return totalPaidValue; }
            set
            {
                if (value == totalPaidValue) return;
                totalPaidValue = value;
                RaisePropertyChanged(TotalPaidValueProperty);
            }
        }

        /// <summary>
        /// The net total is stored as given; nothing here derives it from TotalValue or the
        /// positions.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_NetTotalValue", Order = 7)]
        public virtual decimal NetTotalValue
        {
            get { return netTotalValue; }
            set
            {
                if (value == netTotalValue) return;
                netTotalValue = value;
                RaisePropertyChanged(NetTotalValueProperty);
            }
        }

        public virtual DateTime? ModificationTime
        {
            get { return modificationTime; }
            set
            {
                // The comparison is lifted: null equals null and a value never equals null, so
                // clearing an already cleared time raises nothing.
                if (value == modificationTime) return;
                modificationTime = value;
                RaisePropertyChanged(ModificationTimeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_PaymentTime", Order = 13)]
        public virtual DateTime? PaymentTime
        {
            get { return paymentTime; }
            set
            {
                if (value == paymentTime) return;
                paymentTime = value;
                RaisePropertyChanged(PaymentTimeProperty);
            }
        }

        public virtual DateTime? ExpireTime
        {
            get { return expireTime; }
            set
            {
                if (value == expireTime) return;
                expireTime = value;
                RaisePropertyChanged(ExpireTimeProperty);
            }
        }

        public virtual DateTime? DeliveryTime
        {
            get { return deliveryTime; }
            set
            {
                if (value == deliveryTime) return;
                deliveryTime = value;
                RaisePropertyChanged(DeliveryTimeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_PrintTime", Order = 16)]
        public virtual DateTime? PrintTime
        {
            get { return printTime; }
            set
            {
                if (value == printTime) return;
                printTime = value;
                RaisePropertyChanged(PrintTimeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_StockModificationTime", Order = 17)]
        public virtual DateTime? StockModificationTime
        {
            get { return stockModificationTime; }
            set
            {
                if (value == stockModificationTime) return;
                stockModificationTime = value;
                RaisePropertyChanged(StockModificationTimeProperty);
            }
        }

        public virtual PaymentTypes? PaymentType
        {
            get { return paymentType; }
            set
            {
                if (value == paymentType) return;
                paymentType = value;
                // PaymentTypeAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(PaymentTypeProperty);
                RaisePropertyChanged(PaymentTypeAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of PaymentType; unparseable text is ignored.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_PaymentType", Order = 14)]
        public virtual string PaymentTypeAsString
        {
            // Nullable ToString gives the member name, or an empty string while PaymentType is
            // null.
            get { return PaymentType.ToString(); }
            set
            {
                PaymentTypes parsed;
                // Null, empty or unknown text fails to parse and leaves PaymentType as it was, so
                // this setter cannot clear it. Numeric text such as "3" parses even without a
                // matching member.
                if (Enum.TryParse(value, out parsed))
                    PaymentType = parsed;
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_TotalPurchaseValue", Order = 9)]
        public virtual decimal TotalPurchaseValue
        {
            get { return totalPurchaseValue; }
            set
            {
                if (value == totalPurchaseValue) return;
                totalPurchaseValue = value;
                RaisePropertyChanged(TotalPurchaseValueProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_Remarks", Order = 18)]
        public virtual string Remarks
        {
            get { return remarks; }
            set
            {
                if (value == remarks) return;
                remarks = value;
                RaisePropertyChanged(RemarksProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_ReceiptInvoice", Order = 15)]
        public virtual bool ReceiptInvoice
        {
            get { return receiptInvoice; }
            set
            {
                if (value == receiptInvoice) return;
                receiptInvoice = value;
                RaisePropertyChanged(ReceiptInvoiceProperty);
            }
        }

        /// <summary>
        /// HasCorrection is only stored here; nothing in this class sets it from Documents.
        /// </summary>
        public virtual bool HasCorrection
        {
            get { return hasCorrection; }
            set
            {
                if (value == hasCorrection) return;
                hasCorrection = value;
                RaisePropertyChanged(HasCorrectionProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_ContractorRegistryNumber", Order = 6)]
        public virtual string ContractorRegistryNumber
        {
            get { return contractorRegistryNumber; }
            set
            {
                if (value == contractorRegistryNumber) return;
                contractorRegistryNumber = value;
                RaisePropertyChanged(ContractorRegistryNumberProperty);
            }
        }

        public virtual IList<DocumentPosition> Positions
        {
            get { return positions; }
            set
            {
                // There is no equality guard, so assigning any list, even the current one, raises
                // the event.
                positions = value;
                RaisePropertyChanged(PositionsProperty);
            }
        }

        public virtual IList<Document> Documents
        {
            get { return documents; }
            set
            {
                documents = value;
                RaisePropertyChanged(DocumentsProperty);
            }
        }

        /// <summary>
        /// This is a concrete List rather than an IList. RecalculatePayments reads it through LINQ
        /// and returns at once when it is null.
        /// </summary>
        public virtual List<PossiblePaymentValue> PaymentsValues
        {
            get { return paymentsValues; }
            set
            {
                paymentsValues = value;
                RaisePropertyChanged(PaymentsValuesProperty);
            }
        }

        /// <summary>
        /// What remains to be paid: the total value less all payments made
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_LeftToPay", Order = 11)]
        public virtual decimal LeftToPay
        {
            // The value is computed on each read. For example, TotalValue 100 with TotalPaidValue
            // 30 gives 70, and an overpayment of 120 gives -20.
            get { return TotalValue - TotalPaidValue; }
        }

        /// <summary>
        /// What remains to be paid on a purchase: the purchase value less all payments made
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "Document_LeftToPayPurchase", Order = 12)]
        public virtual decimal LeftToPayPurchase
        {
            // This works like LeftToPay but against the purchase value; for example, purchase 80
            // with 30 paid gives 50.
            get { return TotalPurchaseValue - TotalPaidValue; }
        }

        [LocalizedDescription(typeof(EntityStrings), "Document_ReceiverContractorName", Order = 4)]
        public virtual string ReceiverContractorName
        {
            // Null when there is no receiver.
            get { return ReceiverContractor == null ? null : ReceiverContractor.Name; }
        }

        [LocalizedDescription(typeof(EntityStrings), "Contractor_Nip", Order = 5)]
        public virtual string ReceiverContractorNip
        {
            // The Nip is read from the receiver on each call, so it follows a newly assigned
            // ReceiverContractor.
            get { return ReceiverContractor == null ? null : ReceiverContractor.Nip; }
        }

        public virtual void RecalculatePayments()
        {
            // With no changed payment nothing is filled in automatically, so only the LeftToPay
            // entry is recomputed.
            RecalculatePayments(null);
        }

        /// <summary>
        /// Spreads the total over the possible payments after one of them changed: a newly checked
        /// payment without a value takes what is still unpaid, and the LeftToPay entry shows the
        /// rest. Values are set through SetNewValue, so no further recalculation starts.
        /// </summary>
        public virtual void RecalculatePayments(PossiblePaymentValue changedPayment)
        {
            // A null list leaves everything as it is.
            if (PaymentsValues == null) return;
            // Only the first LeftToPay entry is used. When there is none, the filter below
            // excludes no entry.
            var leftToPayEntry = PaymentsValues.FirstOrDefault(pay => pay.PaymentType == PaymentTypes.LeftToPay);
            // Every other entry counts by its PaymentValue, checked or not.
            decimal paid = PaymentsValues.Where(pay => pay != leftToPayEntry).Sum(pay => pay.PaymentValue);
            // The changed payment is filled only when it is not the LeftToPay entry, is checked,
            // still holds zero and something remains unpaid. For example, with TotalValue 100 and
            // 30 in cash, newly checking card sets card to 70.
            if (changedPayment != null && changedPayment != leftToPayEntry && changedPayment.IsChecked
                && changedPayment.PaymentValue == decimal.Zero && TotalValue - paid > decimal.Zero)
            {
                // Math.Round on a decimal rounds half to even, so a remainder of 10.125 becomes
                // 10.12.
                changedPayment.SetNewValue(Math.Round(TotalValue - paid, 2));
                // The sum is taken again because the changed payment's new value now counts
                // towards paid.
                paid = PaymentsValues.Where(pay => pay != leftToPayEntry).Sum(pay => pay.PaymentValue);
            }
            // The LeftToPay entry gets the unrounded remainder. In the example above it gets 0,
            // and after an overpayment it turns negative: TotalValue 100 with 120 paid gives -20.
            if (leftToPayEntry != null)
                leftToPayEntry.SetNewValue(TotalValue - paid);
        }

        /// <summary>
        /// Documents are left out: the documents made from this one point back to it through
        /// SourceDocument, and the backup import neither loads nor imports them.
        /// </summary>
        protected override bool IsBusinessCompared(System.Reflection.PropertyInfo property)
        {
            // This returns false for the Documents list only; every other property goes on to the
            // comparison.
            return property.Name != DocumentsProperty;
        }

        /// <summary>
        /// The text a chooser shows and searches: the document's number.
        /// </summary>
        public override string ToString()
        {
            // Null while no number is set.
            return DocumentNumber;
        }
    }
}

