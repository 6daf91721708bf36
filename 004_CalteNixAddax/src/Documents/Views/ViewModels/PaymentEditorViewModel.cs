/*
 * Edits one payment document that is tied to a source document, keeps its paid amount within what
 * is still owed, and saves it through the payment service. AfterSetEntityAction rebuilds the
 * selectable payment types and wires their changes so that the checked type flows into the entity.
 * UpdateLeftToPay clamps the amount whenever the entity changes. PaidValue flips the sign for
 * overpaid advance invoices. Saving validates the payment, maps cash to the KP subtype, persists
 * it and publishes the source document as edited. The print buttons depend on the payment type and
 * the edit mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class PaymentEditorViewModel : EntityViewModel<Document>
    {
        public const string PrintDocumentProperty = "PrintDocument";
        public const string LeftToPayProperty = "LeftToPay";
        public const string PaymentCashProperty = "PaymentCash";
        public const string PrintSaveVisibleProperty = "PrintSaveVisible";
        public const string PrintVisibleProperty = "PrintVisible";
        public const string PaymentTransferProperty = "PaymentTransfer";

        private readonly IPaymentService paymentService;
        private FlowDocument printDocument;

        private Style BaseStyle;
        private Func<PrintOptionsView> createPrintOptionsView;
        private const double BaseFontSize = 15d;
        public PaymentEditorViewModel(IPaymentService paymentService, Func<PrintOptionsView> createPrintOptionsView)
        {
            this.paymentService = paymentService;
            this.createPrintOptionsView = createPrintOptionsView;
        }

        public override void AfterSetEntityAction()
        {
            // An existing payment is shown with editing switched off, and SaveCommandAction
            // refuses to save until editing is switched on again.
            if (!InCreateMode) InEditMode = false;
            AddPaymentTypes();
            RaisePropertyChanged(PrintSaveVisibleProperty);
            RaisePropertyChanged(PrintVisibleProperty);
        }

        public override bool SaveCommandAction()
        {
            if (!InEditMode) return false;
            // The amount is clamped again before validation, so the stored value respects what is
            // still owed.
            UpdateLeftToPay(null, null);
            if (!ValidatePayment()) return false;
            // Cash payments are stored with the KP subtype, which the payments list checks against
            // the KP counter when a payment is deleted.
            if (CurrentEntity.PaymentType == PaymentTypes.Cash) CurrentEntity.DocumentSubtype = (int)PaymentSubtypes.KP;
            try
            {
                paymentService.Save(CurrentEntity);
            }
            catch (NHibernate.Exceptions.GenericADOException ex)
            {
                // A duplicate document number is recognized from the database's message for the
                // UQ_DOCUMENT constraint. The user is warned to move the document counter on in
                // the configuration, and any other database error is rethrown.
                if (ex.InnerException != null && ex.InnerException.Message.Contains("violation of PRIMARY or UNIQUE KEY constraint \"UQ_DOCUMENT\" on table \"DOCUMENT\""))
                {
                    InteractionHelper.ShowWarningMessage("Nastąpiła próba zapisu dokumentu z istniejącym już numerem dokumentu." +
                                     "Należy poprawić licznik dokumentów w konfiguracji na kolejny numer dokumentu.");
                    return false;
                }
                throw;
            }
            // The source document, not the payment, is published, so views of the paid document
            // refresh its paid totals.
            UpdatesNotifier.PublishEdit(CurrentEntity.SourceDocument);
            return true;
        }

        public override void CloseCommandAction()
        {
            CloseAction();
        }

        public FlowDocument PrintDocument
        {
            get => printDocument;
            set
            {
                printDocument = value;
                RaisePropertyChanged(PrintDocumentProperty);
            }
        }

        public Visibility PrintSaveVisible
        {
            get
            {
                // The button shows only for a non-cash type while editing. An unset type counts as
                // non-cash. PrintVisible is the same test outside edit mode, so at most one of the
                // two is visible.
                return CurrentEntity.PaymentType != PaymentTypes.Cash && InEditMode
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }
        public Visibility PrintVisible
        {
            get
            {
                return CurrentEntity.PaymentType != PaymentTypes.Cash && !InEditMode
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        private void AddPaymentTypes()
        {
            // The list starts with a LeftToPay placeholder, the configured types are added by
            // DocumentHelpers, and then the placeholder is removed.
            CurrentEntity.PaymentsValues = new List<PossiblePaymentValue>
                                               {
                                                   new PossiblePaymentValue
                                                       {
                                                           PaymentType = PaymentTypes.LeftToPay,
                                                           DisplayName = EnumHelper.GetEnumDisplayString(PaymentTypes.LeftToPay, ApplicationContext.CurrentCulture),
                                                           PaymentValue = 0,
                                                           OwningDocument = CurrentEntity
                                                       }
                                               };
            DocumentHelpers.AddPaymentTypesFromConfiguration(CurrentEntity);
            // Single throws if the list does not hold exactly one LeftToPay entry at this point.
            CurrentEntity.PaymentsValues.Remove(CurrentEntity.PaymentsValues.Single(pay => pay.PaymentType == PaymentTypes.LeftToPay));
            foreach (var payment in CurrentEntity.PaymentsValues)
            {
                payment.OwningDocument = null;
                // Any property change on any entry refreshes both print buttons and copies the
                // checked type into the entity.
                payment.PropertyChanged += (sender, args) =>
                {
                    RaisePropertyChanged(PrintSaveVisibleProperty);
                    RaisePropertyChanged(PrintVisibleProperty);
                    foreach (var valuePayment in CurrentEntity.PaymentsValues)
                    {
                        // If several entries are checked, the last one in list order wins. If none
                        // is checked, the entity keeps its previous type.
                        if (valuePayment.IsChecked) CurrentEntity.PaymentType = valuePayment.PaymentType;
                    }
                };
            }
        }

        public virtual decimal PaidValue
        {
            get
            {
                // A correction paid beyond its total becomes a refund: the entity stores a
                // negative amount while the editor shows and accepts a positive one, so entering
                // 30 stores -30.
                if (CurrentEntity != null
                && CurrentEntity.SourceDocument.DocumentType == (int)DocumentTypes.AdvancedInvoice
                && CurrentEntity.SourceDocument.TotalPaidValue > CurrentEntity.SourceDocument.TotalValue) return -CurrentEntity.PaidValue;
                return CurrentEntity.PaidValue;
            }
            set
            {
                if (CurrentEntity != null
                && CurrentEntity.SourceDocument.DocumentType == (int)DocumentTypes.AdvancedInvoice
                && CurrentEntity.SourceDocument.TotalPaidValue > CurrentEntity.SourceDocument.TotalValue) CurrentEntity.PaidValue = -value;
                else CurrentEntity.PaidValue = value;
                // Clamping runs after the value is stored, so the raised value is the clamped one.
                // For example, entering 500 with 200 still owed shows 200.
                UpdateLeftToPay(null, null);
                RaisePropertyChanged("PaidValue");
            }
        }

        public void SetDocumentForNewPayment(Document paidDocument)
        {
            InCreateMode = true;
            // An overpaid correction gets a credit-note payment, matching the negated amounts
            // used by PaidValue and UpdateLeftToPay.
            CurrentEntity = paymentService.CreateNew(paidDocument);

            if (paidDocument.DocumentType == (int)DocumentTypes.AdvancedInvoice
                && paidDocument.TotalPaidValue > paidDocument.TotalValue)
                CurrentEntity.DocumentType = (int)DocumentTypes.CreditNote;
            // UpdateLeftToPay and PaidValue read SourceDocument, so it must be set before the
            // handlers below can run.
            CurrentEntity.SourceDocument = paidDocument;
            // Any property change on the entity applies the limits in UpdateLeftToPay again.
            CurrentEntity.PropertyChanged += UpdateLeftToPay;
            CurrentEntity.PropertyChanged += (sed, args) =>
            {
                // Only a payment type change affects which print button is visible.
                if (args.PropertyName != "PaymentType") return;
                RaisePropertyChanged(PrintSaveVisibleProperty);
                RaisePropertyChanged(PrintVisibleProperty);
            };
        }

        private bool ValidatePayment()
        {
            // The amount is checked first, so a zero amount with no type shows only the amount
            // warning. Negative amounts, as used for credit notes, pass this check.
            if (CurrentEntity.PaidValue == decimal.Zero)
            {
                InteractionHelper.ShowWarningMessage(DocumentStrings.PaymentValueDifferentThanZero);
                return false;
            }
            if (!CurrentEntity.PaymentType.HasValue)
            {
                InteractionHelper.ShowWarningMessage(DocumentStrings.PaymentTypeMustBeChoosen);
                return false;
            }
            return true;
        }

        public override bool PrintCommandAction()
        {
            // A payment without an Id has not been saved and cannot be printed.
            if (!CurrentEntity.Id.HasValue)
            {
                InteractionHelper.ShowErrorMessage(DocumentStrings.MustBeSaved);
                return false;
            }
            // A new print options view is created for each call, given the entity, and shown
            // modally.
            var printPreview = createPrintOptionsView();
            printPreview.Print(CurrentEntity);
            printPreview.ShowDialog();
            return true;
        }

        /// <summary>
        /// Caps the paid amount by what the source document still owes and sets the running total
        /// to the source's total paid plus this payment. Receive documents use LeftToPayPurchase,
        /// overpaid advance invoices use a lower bound on a negative amount, and all other
        /// documents use LeftToPay.
        /// </summary>
        private void UpdateLeftToPay(object sender, PropertyChangedEventArgs e)
        {
            if (CurrentEntity.SourceDocument.DocumentType == (int)DocumentTypes.RecieveDocument)
            {
                // For example, with 80 still owed on the purchase and 20 already paid, entering
                // 100 stores 80 and a total paid of 100. When nothing is owed, the amount becomes
                // zero, which ValidatePayment then rejects.
                if (CurrentEntity.SourceDocument.LeftToPayPurchase > decimal.Zero)
                {
                    if (CurrentEntity.PaidValue > CurrentEntity.SourceDocument.LeftToPayPurchase)
                        CurrentEntity.PaidValue = CurrentEntity.SourceDocument.LeftToPayPurchase;
                    CurrentEntity.TotalPaidValue = CurrentEntity.SourceDocument.TotalPaidValue + CurrentEntity.PaidValue;
                }
                else
                {
                    CurrentEntity.PaidValue = decimal.Zero;
                }
                RaisePropertyChanged(LeftToPayProperty);
                return;
            }
            if (CurrentEntity.SourceDocument.DocumentType == (int)DocumentTypes.AdvancedInvoice
                && CurrentEntity.SourceDocument.TotalPaidValue > CurrentEntity.SourceDocument.TotalValue)
            {
                // The stored amount is negative here, so the bound works from below. For example,
                // if LeftToPay is -30, a stored -50 becomes -30. This branch returns without
                // raising the LeftToPay notification.
                if (CurrentEntity.PaidValue < CurrentEntity.SourceDocument.LeftToPay)
                    CurrentEntity.PaidValue = CurrentEntity.SourceDocument.LeftToPay;
                CurrentEntity.TotalPaidValue = CurrentEntity.SourceDocument.TotalPaidValue + CurrentEntity.PaidValue;
                return;
            }

            // For example, with 200 still owed, entering 250 stores 200 and the total paid becomes
            // the previous total plus 200.
            if (CurrentEntity.SourceDocument.LeftToPay > decimal.Zero)
            {
                if (CurrentEntity.PaidValue > CurrentEntity.SourceDocument.LeftToPay)
                    CurrentEntity.PaidValue = CurrentEntity.SourceDocument.LeftToPay;
                CurrentEntity.TotalPaidValue = CurrentEntity.SourceDocument.TotalPaidValue + CurrentEntity.PaidValue;
            }
            else
            {
                // When nothing is owed (zero or less), the amount is forced to zero and saving is
                // then blocked by ValidatePayment.
                CurrentEntity.PaidValue = decimal.Zero;
            }
            RaisePropertyChanged(LeftToPayProperty);
        }
    }
}
