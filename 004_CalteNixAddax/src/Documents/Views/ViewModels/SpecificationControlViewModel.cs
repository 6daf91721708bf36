/*
 * Lists specification documents and lets the user filter, print, delete, edit and pay them.
 * ViewFilter decides which documents the current view shows, based on three payment-state flags,
 * the search term, the date range and an optional contractor constraint. Changing any flag or the
 * constraint refreshes the view. The commands open editors, payment views, chooser and print
 * dialogs through the injected factory delegates. Documents are reloaded from specificationService
 * by Id before they are edited, printed as a duplicate or paid.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class SpecificationControlViewModel : AdvancedUserControlViewModel<Document>, IDocumentControlViewModel
    {
        private readonly ISpecificationService specificationService;
        private bool showPaidBills;
        private bool showNotPaidBills;
        private bool showDueNotPaidBills;
        private Func<PaymentBrowserView> createPaymentBrowserView;
        private Func<PaymentEditorView> createPaymentEditor;
        private Contractor constraintContractor;
        private DocumentEditorFactory documentEditorFactory;
        private Func<PrintOptionsView> createPrintOptionsView;
        private Func<ChooserView> createChooserView;
        private SpecificationList specificationList;
        private Func<DocumentTypeChooserView> createDocumentTypeChooser;
        private IPaymentService paymentService;
        private ICounterService counterService;

        public SpecificationControlViewModel(ExportHelper exportHelper, Func<PrintOptionsView> createPrintOptionsView, ISpecificationService specificationService, IPaymentService paymentService, ICounterService counterService, SpecificationList specificationList, Func<PaymentBrowserView> createPaymentBrowserView, Func<PaymentEditorView> createPaymentEditor, DocumentEditorFactory documentEditorFactory, Func<ChooserView> createChooserView, Func<DocumentTypeChooserView> createDocumentTypeChooser)
            : base(exportHelper)
        {
            this.specificationService = specificationService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.createPaymentEditor = createPaymentEditor;
            this.documentEditorFactory = documentEditorFactory;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.specificationList = specificationList;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            this.paymentService = paymentService;
            this.counterService = counterService;
            // All three payment flags start true, so no document is hidden by payment state at
            // first.
            ShowPaidBills = true;
            CurrentList = specificationList;
            ShowNotPaidBills = true;
            ShowDueNotPaidBills = true;
        }
        public override string ControlName
        {
            get
            {
                return "SpecificationTable";
            }
        }

        /// <summary>
        /// CurrentUser has no backing field and reads ApplicationContext on each get, so bindings
        /// only see a changed user after this raises the notification.
        /// </summary>
        public void UpdateUser()
        {
            RaisePropertyChanged("CurrentUser");
        }

        public User CurrentUser
        {
            get
            {
                return ApplicationContext
                    .CurrentUser;
            }
        }

        /// <summary>
        /// Prints a freshly loaded copy of the selected document rather than the list row. A null
        /// Id becomes 0 through GetValueOrDefault.
        /// </summary>
        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null) return;
            PrintOptionsView printOptionsView = createPrintOptionsView();
            printOptionsView.PrintDuplicate(specificationService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            printOptionsView.ShowDialog();
        }

       

      

        /// <summary>
        /// Each check that fails sets e.Accepted to false and stops. Acceptance is set to true only
        /// when every check has passed.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var tmpSpecification = (Document)e.Item;
            if(!CheckPaymentView(e,tmpSpecification.PaymentTime,tmpSpecification.LeftToPay))return;
            if (!ContainsSearchTerm(e, tmpSpecification.ToString()))return;
            if (!DatesCorrect(e, tmpSpecification.CreationTime)) return;
            // A constraint contractor without a Nip is matched by Id. One with a Nip is matched by
            // Nip, so receivers with the same Nip but another Id still pass.
            if (ConstraintContractor != null)
            {
                if (string.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (tmpSpecification.ReceiverContractor.Id != ConstraintContractor.Id)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
                else
                {
                    if (tmpSpecification.ReceiverContractor.Nip != ConstraintContractor.Nip)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
            }
            e.Accepted = true;
        }

        /// <summary>
        /// A leftToPay of 0 counts as paid. A non-zero amount due today or later counts as not yet
        /// due. A non-zero amount whose payment time is before today counts as overdue. For
        /// example, an unpaid document with a payment time two days ago is hidden only when
        /// ShowDueNotPaidBills is false. A null paymentTime makes both date comparisons false, so
        /// unpaid documents without a payment time are never hidden by the last two flags.
        /// </summary>
        private bool CheckPaymentView(FilterEventArgs filterEventArgs, DateTime? paymentTime, decimal leftToPay)
        {
            if (!ShowPaidBills && leftToPay == 0)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            if (!ShowNotPaidBills && leftToPay != 0 && paymentTime >= DateTime.Now.Date)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            if (!ShowDueNotPaidBills && leftToPay != 0 && paymentTime < DateTime.Now.Date)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the configuration has no "Stock" node. Otherwise it casts the stored
        /// setting to bool.
        /// </summary>
        public virtual bool ShowStockModificationColumn
        {
            get
            {
                if (Configuration.Root.HasChild("Stock"))
                    return (bool)Configuration.Root["Stock"]["ShowStockModificationColumn"].GetValue();
                
                return false;
            }
        }



        public ICommand ExportSpecificationCommand { get; set; }

        public ICommand PrintManyDocumentsCommand
        {
            get { return new ActionCommand(PrintManyDocumentsAction); }
        }

        public ICommand NewDocumentCommand
        {
            get { return new ActionCommand(NewDocumentCommandAction); }
        }

        private void NewDocumentCommandAction()
        {
            NewDocumentFromDocuments(createChooserView, createDocumentTypeChooser, documentEditorFactory, specificationService);
        }

        public ICommand DeleteDocumentCommand
        {
            get { return new ActionCommand(DeleteDocumentCommandAction); }
        }

        /// <summary>
        /// The checks run in order: a recorded stock modification time blocks deletion, then any
        /// existing payment blocks it, then the user must confirm. The confirmation text differs
        /// when the selected document holds the last number issued by the counter for its type and
        /// subtype.
        /// </summary>
        private void DeleteDocumentCommandAction()
        {
            if (SelectedEntity == null)
                return;
            if (SelectedEntity.StockModificationTime != null)
            {
                InteractionHelper.ShowInformationMessage("Aby usunąć specyfikację należy najpierw usunąć wszystkie jego płatności, oraz wycofać jego skutek magazynowy.");
                return;
            }
            var paymentList = paymentService.GetPaymentsByDocumentId(SelectedEntity.Id.GetValueOrDefault());
            if (paymentList.Count > 0)
            {
                InteractionHelper.ShowInformationMessage("Aby usunąć rachunek należy najpierw usunąć wszystkie jego płatności, oraz wycofać jego skutek magazynowy.");
                return;
            }
            if (counterService.LastDocumentNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype) == SelectedEntity.DocumentNumber)
            {
                if (!InteractionHelper.ShowConfirmationQuestion("Usuwana jest ostanio wystawiona specyfikacja. Licznik numeracji specyfikacjizostanie cofnięty o 1. Czy na pewno chcesz usunąć wybraną specyfikację?", InteractionHelper.ConfirmationType.Custom))
                    return;
            }
            else
            {
                if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć wybraną specyfikację? Usuwanie specyfikacji może prowadzić do nieciągłości w numeracji dokumentów.", InteractionHelper.ConfirmationType.Custom))
                    return;
            }
            // The deletion is published only when the service reports success.
            if (specificationService.DeleteSpecification(SelectedEntity))
                UpdatesNotifier.PublishDeleted(SelectedEntity, true);
        }
       
        /// <summary>
        /// Offers only the documents that pass the current filter, in view order. The print dialog
        /// opens only if the user selected at least one document in the modal chooser.
        /// </summary>
        private void PrintManyDocumentsAction()
        {
            var documents = CurrentView.View.Cast<Document>().ToList();
            ChooserView chooserView = createChooserView();
            chooserView.SetSelectionList(documents,true);
            chooserView.ShowDialog();
            if (((ChooserViewModel)chooserView.DataContext).SelectedDocuments.Count > 0)
            {
                PrintOptionsView printOptionsView = createPrintOptionsView();
                printOptionsView.PrintMany(((ChooserViewModel)chooserView.DataContext).SelectedDocuments);
                printOptionsView.ShowDialog();
            }
        }

        public ICommand EditBillCommand
        {
            get { return new ActionCommand(EditSpecification); }
        }

        public ICommand NewSpecificationButtonCommand
        {
            get { return new ActionCommand(AddSpecification); }
        }

       

        public ICommand AddPaymentCommand
        {
            get { return new ActionCommand(AddPayment);}
        }

        public ICommand ShowPaymentsCommand
        {
            get { return new ActionCommand(ShowPayments);}
        }

        /// <summary>
        /// Picks the editor view from the counter number of the document's type and subtype, then
        /// gives it a freshly loaded copy of the document.
        /// </summary>
        public void EditSpecification()
        {
            if (SelectedEntity == null) return;
            DocumentEditorView view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype));
            ((DocumentEditorViewModel)view.DataContext).SetEntityForEdit(specificationService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            view.Show();
        }

        /// <summary>
        /// In the demo version, adding is refused once the current list holds more than 50 items.
        /// With 50 items one more may still be added, and with 51 it is refused.
        /// </summary>
        public void AddSpecification()
        {
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 specyfikacji.");
                    return;
                }
            DocumentEditorView view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Specification, 0));
            view.Show();
        }

        /// <summary>
        /// A non-null contractor replaces CurrentList with that contractor's documents from the
        /// service. ViewFilter also applies the contractor match. Setting null leaves CurrentList
        /// as it is and only refreshes the view.
        /// </summary>
        public Contractor ConstraintContractor
        {
            get { return constraintContractor; }
            set
            {
                constraintContractor = value;
                if(constraintContractor!=null)
                {
                    var list = new EntityList<Document>
                        { Items = new System.Collections.ObjectModel.ObservableCollection<Document>(specificationService.GetDocumentsByContractor(constraintContractor)) };
                    CurrentList = list;
                }
                CurrentView.View.SafeRefresh();
            }
        }
        

        /// <summary>
        /// The payment editor receives a freshly loaded document, not the selected list item.
        /// </summary>
        public void AddPayment()
        {
            if (SelectedEntity == null) return;
            PaymentEditorView view = createPaymentEditor();
            ((PaymentEditorViewModel)view.DataContext).SetDocumentForNewPayment(specificationService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            view.Show();
        }

        /// <summary>
        /// Unlike AddPayment, this passes the selected list item itself as the constraint.
        /// </summary>
        private void ShowPayments()
        {
            if (SelectedEntity == null) return;
            PaymentBrowserView view = createPaymentBrowserView();
            view.SetDocumentForConstraint(SelectedEntity);
            view.Show();
        }

        /// <summary>
        /// The null check on CurrentView lets the three flags be assigned even when no view is
        /// present. Each change re-runs ViewFilter through the refresh before raising its
        /// notification.
        /// </summary>
        public bool ShowPaidBills
        {
            get { return showPaidBills; }
            set
            {
                showPaidBills = value;
                if (CurrentView != null) 
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowPaidBills");
            }
        }

      

       

      
        public bool ShowNotPaidBills
        {
            get { return showNotPaidBills; }
            set
            {
                showNotPaidBills = value;
                if (CurrentView != null) 
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowNotPaidBills");
            }
        }
        public bool ShowDueNotPaidBills
        {
            get { return showDueNotPaidBills; }
            set
            {
                showDueNotPaidBills = value;
                if (CurrentView != null) 
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowDueNotPaidBills");
            }
        }
        
        
        
    }
}
