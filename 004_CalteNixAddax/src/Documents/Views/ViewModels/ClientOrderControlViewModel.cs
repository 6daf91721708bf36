/*
 * Drives the client order list: the view model keeps the services and window factories it is given
 * and exposes commands that act on the selected document. Rows pass through ViewFilter, which
 * applies the prepared and not-prepared switches, the search term, the date range and an optional
 * contractor constraint, in that order. Changing either switch or the constraint refreshes the
 * view. Editing, adding a payment and printing a duplicate all reload the selected document from
 * the service by its Id, while deletion first checks the stock effect, payments and the numbering
 * counter. Command properties build a new ActionCommand on every read.
 */
using System;
using System.Linq;
using System.Windows.Data;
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
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using NHibernate.Criterion;
using CalteNix.Addax.InnerClasses;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class ClientOrderControlViewModel : AdvancedUserControlViewModel<Document>, IDocumentControlViewModel
    {
        private IClientOrderService clientOrderService;
        private bool showPrepared;
        private bool showNotPrepared;
        private Func<PaymentBrowserView> createPaymentBrowserView;
        private Func<PaymentEditorView> createPaymentEditor;
        private Contractor constraintContractor;
        private DocumentEditorFactory documentEditorFactory;
        private Func<PrintOptionsView> createPrintOptionsView;
        private Func<ChooserView> createChooserView;
        private ClientOrderList clientOrderList;
        private Func<DocumentTypeChooserView> createDocumentTypeChooser;
        private IPaymentService paymentService;
        private ICounterService counterService;

        public ClientOrderControlViewModel(ExportHelper exportHelper, Func<PrintOptionsView> createPrintOptionsView,
            IClientOrderService clientOrderService, IPaymentService paymentService, ICounterService counterService,
            ClientOrderList clientOrderList, Func<PaymentBrowserView> createPaymentBrowserView, Func<PaymentEditorView> createPaymentEditor,
            DocumentEditorFactory documentEditorFactory, Func<ChooserView> createChooserView,
            Func<DocumentTypeChooserView> createDocumentTypeChooser)
            : base(exportHelper)
        {
            this.clientOrderService = clientOrderService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.createPaymentEditor = createPaymentEditor;
            this.documentEditorFactory = documentEditorFactory;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.clientOrderList = clientOrderList;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            this.paymentService = paymentService;
            this.counterService = counterService;
            // Both switches start on, so every order passes the prepared check; the setters skip
            // the view refresh while CurrentView is null.
            ShowPrepared = true;
            CurrentList = clientOrderList;
            ShowNotPrepared = true;
        }

        public override string ControlName
        {
            get { return "ClientOrderTable"; }
        }

        /// <summary>
        /// Raising CurrentUser makes bindings re-read ApplicationContext.CurrentUser, which this
        /// class does not otherwise watch.
        /// </summary>
        public void UpdateUser()
        {
            RaisePropertyChanged("CurrentUser");
        }

        public User CurrentUser
        {
            get { return ApplicationContext.CurrentUser; }
        }

        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null)
                return;
            var printOptionsView = createPrintOptionsView();
            // The document is fetched again by Id instead of printing the list row, and Id.Value
            // needs the selected document to have an Id.
            printOptionsView.PrintDuplicate(clientOrderService.GetById(SelectedEntity.Id.Value));
            printOptionsView.ShowDialog();
        }

        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            // A check that returns false ends the method early and leaves Accepted as that check
            // left it; an item that reaches the end is accepted.
            Document clientOrder = e.Item as Document;
            if (!CheckPreparedView(e, clientOrder.ReceiptInvoice))
                return;
            if (!ContainsSearchTerm(e, clientOrder.ToString()))
                return;
            if (!DatesCorrect(e, clientOrder.CreationTime))
                return;
            // With a constraint whose Nip is empty, orders match by contractor Id; otherwise they
            // match by Nip. So an order for a different contractor record with the same Nip still
            // passes, for example when two records both have Nip 123.
            if (ConstraintContractor != null)
            {
                if (string.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (clientOrder.ReceiverContractor.Id != ConstraintContractor.Id)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
                else
                {
                    if (clientOrder.ReceiverContractor.Nip != ConstraintContractor.Nip)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
            }
            e.Accepted = true;
        }
        /// <summary>
        /// Rejects the item and returns false when its state is hidden: ShowPrepared off hides
        /// prepared orders, ShowNotPrepared off hides the rest, and with both off nothing passes.
        /// The prepared state is read from ReceiptInvoice.
        /// </summary>
        private bool CheckPreparedView(FilterEventArgs filterEventArgs, bool prepared)
        {
            if (!ShowPrepared & prepared)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            else
                if (!ShowNotPrepared && !prepared)
                {
                    filterEventArgs.Accepted = false;
                    return false;
                }
                else
                   return true;
        }

        public ICommand ExportSpecificationCommand { get; set; }

        public ICommand PrintManyDocumentsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(PrintManyDocumentsAction); }
        }

        public ICommand NewDocumentCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(NewDocumentCommandAction); }
        }

        private void NewDocumentCommandAction()
        {
            // Passes the chooser factories, the editor factory and the order service to
            // NewDocumentFromDocuments.
            NewDocumentFromDocuments(createChooserView, createDocumentTypeChooser, documentEditorFactory, clientOrderService);
        }

        public ICommand DeleteDocumentCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(DeleteDocumentCommandAction); }
        }

        private void DeleteDocumentCommandAction()
        {
            if (SelectedEntity == null)
                return;

            // An order with a stock modification time, or with any payment, is refused with the
            // same message before any confirmation is asked.
            if (SelectedEntity.StockModificationTime != null)
            {
                InteractionHelper.ShowInformationMessage("Aby usunąć zamówienie należy najpierw usunąć wszystkie jego płatności, oraz wycofać jego skutek magazynowy.");
                return;
            }

            var payments = paymentService.GetPaymentsByDocumentId(SelectedEntity.Id.Value);
            if (payments.Count > 0)
            {
                InteractionHelper.ShowInformationMessage("Aby usunąć zamówienie należy najpierw usunąć wszystkie jego płatności, oraz wycofać jego skutek magazynowy.");
                return;
            }

            // The counter's last number is compared with this order's number. Only when they are
            // equal is the counter-rollback confirmation shown; otherwise the numbering-gap
            // warning is shown, and declining either one stops the deletion.
            if (counterService.LastDocumentNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype) == SelectedEntity.DocumentNumber)
            {// this is the last made order, ask additional confirmation that the counter will be decresed.
                if (!InteractionHelper.ShowConfirmationQuestion("Usuwana jest ostanio wystawionym zamówieniem. Licznik numeracji zamówieńzostanie cofnięty o 1. Czy na pewno chcesz usunąć wybrane zamówienie?"))
                    return;
            }
            else if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć wybrane zamówienie? Usuwanie zamówień może prowadzić do nieciągłości w numeracji dokumentów."))
                      return;
            // Other views are told about the deletion only when the service reports success.
            if (clientOrderService.DeleteOrder(SelectedEntity))
                UpdatesNotifier.PublishDeleted(SelectedEntity);
        }

        private void PrintManyDocumentsAction()
        {
            // Uses the items of the filtered view, so hidden orders are not offered in the
            // chooser.
            var allDocuments = CurrentView.View.Cast<Document>().ToList();
            var chooserView = createChooserView();
            chooserView.SetSelectionList(allDocuments, true);
            chooserView.ShowDialog();
            // Printing opens only when at least one document was chosen; closing the chooser with
            // nothing selected ends here.
            if (((ChooserViewModel)chooserView.DataContext).SelectedDocuments.Count > 0)
            {
                var printOptions = createPrintOptionsView();
                printOptions.PrintMany(((ChooserViewModel)chooserView.DataContext).SelectedDocuments);
                printOptions.ShowDialog();
            }
        }

        public ICommand EditBillCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(EditClientOrder); }
        }

        public ICommand NewClientOrderButtonCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddClientOrder); }
        }

        public ICommand AddPaymentCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddPayment); }
        }

        public ICommand ShowPaymentsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowPayments); }
        } 

        public void EditClientOrder()
        {
            if (SelectedEntity == null)
                return;
            // The editor window is chosen from the counter number of the document's type and
            // subtype, then given a freshly loaded copy of the order.
            var documentEditor = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype));
            ((DocumentEditorViewModel)documentEditor.DataContext).SetEntityForEdit(clientOrderService.GetById(SelectedEntity.Id.Value));
            documentEditor.Show();
        }

        public void AddClientOrder()
        {
            // Demo builds cap the list: with 51 or more orders in CurrentList the add is refused,
            // while at 50 the editor still opens.
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 zamówień.");
                    return;
                }
            // New orders always use the client order type with subtype 0.
            var documentEditor = documentEditorFactory.GetViewForDocument(
                  DocumentHelpers.GetCounterNumber(DocumentTypes.ClientOrder, 0));
            documentEditor.Show();
        }

        public Contractor ConstraintContractor
        {
            get { return constraintContractor; }
            set
            {
                constraintContractor = value;
                // A non-null contractor replaces CurrentList with a new list of that contractor's
                // documents from the service. Null keeps the current list, and the filter then
                // skips the contractor check.
                if (constraintContractor != null)
                {
                    var clientOrderList = new EntityList<Document>
                                              {
                                                  Items =
                                                      new System.Collections.ObjectModel.ObservableCollection
                                                      <Document>(
                                                      clientOrderService.GetDocumentsByContractor(constraintContractor))
                                              };
                    CurrentList = clientOrderList;
                }
                // The refresh runs in both cases so that ViewFilter applies the new constraint.
                CurrentView.View.SafeRefresh();
            }
        }

        public void AddPayment()
        {
            if (SelectedEntity == null)
                return;
            var newPayment = createPaymentEditor();
            ((PaymentEditorViewModel)newPayment.DataContext).SetDocumentForNewPayment(clientOrderService.GetById(SelectedEntity.Id.Value));
            newPayment.Show();
        }

        private void ShowPayments()
        {
            if (SelectedEntity == null)
                return;
            var paymentBrowser = createPaymentBrowserView();
            // Unlike AddPayment, this passes the list row itself as the constraint rather than a
            // reloaded copy.
            paymentBrowser.SetDocumentForConstraint(SelectedEntity);
            paymentBrowser.Show();
        }

        public bool ShowPrepared
        {
            get { return showPrepared; }
            set
            {
                // The field is set before the refresh so that ViewFilter reads the new value.
                showPrepared = value;
                if (CurrentView != null) CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowPrepared");
            }
        }

        public bool ShowNotPrepared
        {
            get { return showNotPrepared; }
            set
            {
                showNotPrepared = value;
                if (CurrentView != null) CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowNotPrepared");
            }
        }

        /// <summary>
        /// This is fixed to false here; because it is virtual, a derived view model can turn the
        /// column on.
        /// </summary>
        public virtual bool ShowStockModificationColumn
        {
            get { return false; }
        }

    }
}
