/*
 * Backs the payments table. It filters the payment list by search text, by dates and by an
 * optional bill or contractor constraint, and it offers edit, delete and duplicate-print actions.
 * Setting either constraint refreshes the view so that the filter runs again. Deleting a KP cash
 * receipt needs extra confirmation and may roll back the KP counter, and afterwards the deletion
 * and the edited source bill are published. Edit and duplicate print load the payment by id from
 * the service before opening their windows.
 */
using System;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class PaymentsControlViewModel : AdvancedUserControlViewModel<Document>
    {
        private readonly IPaymentService paymentService;
        private readonly IBillService billService;
        private Document constraintBill;
        private Func<global::CalteNix.Addax.Documents.Views.PaymentEditorView> createPaymentEditor;
        private ICounterService counterService;
        private Contractor constraintContractor;
        private Func<PrintOptionsView> createPrintOptionsView;
        public PaymentsControlViewModel(ExportHelper exportHelper, IPaymentService paymentService, IBillService billService, PaymentList paymentList, Func<global::CalteNix.Addax.Documents.Views.PaymentEditorView> createPaymentEditor, ICounterService counterService, Func<PrintOptionsView> createPrintOptionsView)
            : base(exportHelper)
        {
            this.paymentService = paymentService;
            this.counterService = counterService;
            this.createPrintOptionsView = createPrintOptionsView;
            CurrentList = paymentList;
            this.billService = billService;
            this.createPaymentEditor = createPaymentEditor;
        }

        public override string ControlName => "PaymentTable";

        protected override void ViewFilter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            // Checks run in order, and the first one that fails stops the filter. An item is
            // accepted only after passing all of them.
            var entity = e.Item as Document;
            if (!ContainsSearchTerm(e, entity.ToString())) return;
            if (!DatesCorrect(e, entity.CreationTime)) return;
            // The bill constraint matches on the payment's source document id.
            if (ConstraintBill != null && entity.SourceDocument.Id != ConstraintBill.Id)
            {
                e.Accepted = false;
                return;
            }
            if (ConstraintContractor != null)
            {
                // While a contractor constraint is set, payments without a receiver are always
                // excluded.
                if (entity.ReceiverContractor == null)
                {
                    e.Accepted = false;
                    return;
                }
                // A contractor with a tax number matches by that number, so separate contractor
                // records sharing a Nip all match. A contractor without one matches by id.
                if (string.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (entity.ReceiverContractor.Id != ConstraintContractor.Id)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
                else if (entity.ReceiverContractor.Nip != ConstraintContractor.Nip)
                {
                    e.Accepted = false;
                    return;
                }
            }
            e.Accepted = true;
        }

        public ICommand DeletePaymentCommand
        {
            // Each read returns a new command instance.
            get { return new ActionCommand(DeletePayment); }
        }

        public const string SelectedPaymentProperty = "SelectedPayment";
        private Document selectedPayment;

        public Document SelectedPayment
        {
            get => selectedPayment;
            set
            {
                selectedPayment = value;
                RaisePropertyChanged(SelectedPaymentProperty);
            }
        }

        public ICommand EditPaymentCommand
        {
            get { return new ActionCommand(EditPayment); }
        }

        public Document ConstraintBill
        {
            get => constraintBill;
            set
            {
                constraintBill = value;
                // The refresh makes ViewFilter evaluate every item again against the new
                // constraint.
                CurrentView.View.SafeRefresh();
            }
        }

        public Contractor ConstraintContractor
        {
            get => constraintContractor;
           set
            {
                constraintContractor = value;
                // Unlike ConstraintBill, this setter tolerates a view that does not exist yet.
                if (CurrentView != null && CurrentView.View != null) CurrentView.View.SafeRefresh();
            }
        }

        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null) return;
            var printPreview = createPrintOptionsView();
            // The payment is reloaded by id, and a missing Id becomes 0.
            printPreview.PrintDuplicate(paymentService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            printPreview.ShowDialog();
        }

        private void DeletePayment()
        {
            var willBackCounter = false;
            if (SelectedPayment != null)
                if (InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Delete))
                {
                    // For a KP payment that carries the last issued KP number, the user is told
                    // the KP counter will go back by one, and the service is asked to roll it
                    // back. For any other KP payment, the user must confirm the numbering gap or
                    // the deletion is cancelled. Non-KP payments need only the first confirmation.
                    if (SelectedPayment.DocumentSubtype == (int)PaymentSubtypes.KP)
                        if (counterService.LastDocumentNumber(DocumentTypes.BillOfSale, (int)PaymentSubtypes.KP) == SelectedPayment.DocumentNumber)
                        {
                            InteractionHelper.ShowInformationMessage("Usuwana płatność jest ostatnim wystawionym dokumentem KP. Licznik numeracji dokumentów KP zostanie cofnięty o 1.");
                            willBackCounter = true;
                        }
                        else if(!InteractionHelper.ShowConfirmationQuestion("Usuwana płatność jest dokumentem KP. Usuwanie KP może doprowadzić do luk w numeracji dokumentów księgowych. Czy na pewno kontynuować?", InteractionHelper.ConfirmationType.Custom))
                        {
                            return;
                        }
                    // The payment is kept locally because the selection is cleared before
                    // deletion, and the notifications below still need it.
                    var payment = SelectedPayment;
                    SelectedPayment = null;
                    paymentService.DeletePayment(payment.Id.GetValueOrDefault(), willBackCounter);
                    UpdatesNotifier.PublishDeleted(payment);
                    // The source bill is reloaded and published as edited, so its paid state
                    // refreshes.
                    UpdatesNotifier.PublishEdit(billService.GetById(payment.SourceDocument.Id.GetValueOrDefault()));
                }
        }

        private void EditPayment()
        {
            if (SelectedPayment == null) return;
            var paymentEditor = createPaymentEditor();
            ((PaymentEditorViewModel)paymentEditor.DataContext).SetEntityForEdit(paymentService.GetById(SelectedPayment.Id.GetValueOrDefault()));
            paymentEditor.Show();
        }
    }
}
