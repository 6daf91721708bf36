/*
 * Drives the bill table, which shows the bills of a BillList, or of one contractor, through a
 * filtered collection view. It also opens editor, payment and print windows for the selected bill.
 * Three flags choose which payment states pass ViewFilter, and each flag's setter refreshes the
 * view; setting a contractor constraint replaces the current list with that contractor's bills.
 * Command properties build a new command on each read. The actions behind them mostly return early
 * when no bill is selected, and several reload the bill by id from the bill service before handing
 * it to a window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Service;
using System.Windows.Data;
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using System.Windows.Input;
using CalteNix.Addax.Users;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class BillControlViewModel: AdvancedUserControlViewModel<Document>, IDocumentControlViewModel
    {
        private IBillService billService;
        private BillList billList;

        public BillControlViewModel(ExportHelper exportHelper, Func<PrintOptionsView> createPrintOptionsView, IBillService billService, BillList billList,
            Func<PaymentBrowserView> createPaymentBrowserView, Func<PaymentEditorView> createPaymentEditor, DocumentEditorFactory documentEditorFactory,
            Func<ChooserView> createChooserView, Func<DocumentTypeChooserView> createDocumentTypeChooser) : base(exportHelper)
        {
            this.billService = billService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.createPaymentEditor = createPaymentEditor;
            this.documentEditorFactory = documentEditorFactory;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.billList = billList;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            // ShowPaidBills is set before CurrentList is assigned, and its setter skips the view
            // refresh while CurrentView is null.
            ShowPaidBills = true;
            CurrentList = billList;
            // When the list's Items collection is replaced, the view is rebuilt on the new
            // collection so the grid follows it. The handler is attached to the bill list passed
            // in, not to any contractor list set later.
            CurrentList.PropertyChanged += (s, arg) =>
            {
                if (arg.PropertyName == "Items")
                {
                    RaisePropertyChanged(CurrentListProperty);
                    CurrentView = new CollectionViewSource {Source = CurrentList.Items};
                }
            };
            ShowNotPaidBills = true;
            ShowDueNotPaidBills = true;
        }

        public override string ControlName => "BillTable";

        public void UpdateUser()
        {
            RaisePropertyChanged("CurrentUser");
        }

        /// <summary>
        /// Read-only pass-through to ApplicationContext.CurrentUser; UpdateUser raises its change
        /// notice so bindings read it again.
        /// </summary>
        public User CurrentUser
        {
            get { return ApplicationContext.CurrentUser; }
        }

        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null) return;
            var printOptionsView = createPrintOptionsView();
            // A null Id is passed to the service as 0.
            printOptionsView.PrintDuplicate(billService.GetById(SelectedEntity.Id != null ? (ulong) SelectedEntity.Id : 0));
            printOptionsView.ShowDialog();
        }
        
        /// <summary>
        /// The tests run in order, and each failing test sets Accepted to false itself before
        /// returning, so only a document that passes all of them reaches the final true. With a
        /// contractor constraint, an empty constraint Nip makes the filter compare contractor ids;
        /// otherwise documents are matched by Nip.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var doc = e.Item as Document;

            if (!CheckPaymentView(e, doc.PaymentTime, doc.LeftToPay)) return;
            if (!ContainsSearchTerm(e, doc.ToString())) return;
            if (!DatesCorrect(e, doc.CreationTime)) return;
            if (ConstraintContractor != null)
            {
                if (String.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (doc.ReceiverContractor.Id != ConstraintContractor.Id) 
                    { 
                        e.Accepted = false; 
                        return; 
                    }
                }
                else 
                    if (doc.ReceiverContractor.Nip != ConstraintContractor.Nip) 
                    { 
                        e.Accepted = false; 
                        return; 
                    }
            }
            e.Accepted = true;
        }

        /// <summary>
        /// Places each bill in one of three states, using the amount left to pay and its payment
        /// time against today's date: paid (0 left), not yet due (payment time today or later) and
        /// overdue (payment time before today). Example: a bill with 100 left and a payment time of
        /// yesterday is hidden only when ShowDueNotPaidBills is false. A null payment time makes
        /// both date comparisons false, so the last two flags never hide such an unpaid bill.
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

        #region Commands

        public ICommand ExportBillCommand { get; set; }

        public ICommand PrintManyDocumentsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(PrintManyDocumentsAction); }
        }

        public ICommand NewDocumentCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(NewDocumentCommandAction); }
        }

        public ICommand RefreshListCommand
        {
            // The per-contractor list is refreshed by asking for the contractor's documents again.
            get
            {
                // A BillList reloads itself from the database. Otherwise, reassigning the
                // constraint reruns its setter, which builds a new list.
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(() =>
                {
                    BillList bills = CurrentList as BillList;
                    if (bills != null)
                        bills.FetchBillsFromDb();
                    else if (ConstraintContractor != null)
                        ConstraintContractor = ConstraintContractor;
                });
            }
        }

        public ICommand CreateCorrectionCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(CreateCorrection); }
        }

        public virtual bool ShowStockModificationColumn
        {
            get
            {
                // Reads the Stock/ShowStockModificationColumn configuration value and falls back
                // to false when either node is missing. The stored value must be a bool for the
                // cast to succeed.
                if (Config.Configuration.Root.HasChild("Stock")
                    && Config.Configuration.Root["Stock"].HasChild("ShowStockModificationColumn"))
                {
                    return (bool) Config.Configuration.Root["Stock"][
                        "ShowStockModificationColumn"].GetValue();
                }
                return false;
            }
        }

        private void CreateCorrection()
        {
            if (SelectedEntity == null) return;
            var bill = billService.GetById(SelectedEntity.Id != null ? (ulong) SelectedEntity.Id : 0);
            // If the bill's documents already include a bill correction, the user gets a message
            // with that correction's number instead of a new editor.
            if (bill.Documents.Any(doc => doc.DocumentType == (int) DocumentTypes.BillCorrection))
            {
                InteractionHelper.ShowInformationMessage("Ten dokument został już skorygowany. Jego korekta ma numer"
                    + bill.Documents.Single(doc => doc.DocumentType == (int) DocumentTypes.BillCorrection).DocumentNumber);
            }
            else
            {
                // The correction editor is picked by the bill correction counter with subtype 0,
                // and it is filled from a copy of the bill reloaded by id.
                var view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.BillCorrection, 0));
                ((DocumentEditorViewModel)view.DataContext).CreateCorrection(
                    billService.GetById(SelectedEntity.Id != null ? (ulong) SelectedEntity.Id : 0));
                view.Show();
            }
        }

        void NewDocumentCommandAction()
        {
            NewDocumentFromDocuments(createChooserView, createDocumentTypeChooser, documentEditorFactory, billService);
        }

        void PrintManyDocumentsAction()
        {
            // Only bills that pass the current filter are offered, in view order.
            List<Document> list = CurrentView.View.Cast<Document>().ToList();
            var chooserView = createChooserView();
            chooserView.SetSelectionList(list, true);
            chooserView.ShowDialog();
            var chooserViewModel = (ChooserViewModel)chooserView.DataContext;
            // Printing starts only when the chooser returns at least one selected document.
            if (chooserViewModel.SelectedDocuments.Count > 0)
            {
                var view = createPrintOptionsView();
                view.PrintMany(chooserViewModel.SelectedDocuments);
                view.ShowDialog();
            }
        }

        public ICommand EditBillCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(EditBill); }
        }

        public ICommand NewBillButtonCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddBill); }
        }

        public ICommand AddPaymentCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddPayment); }
        }

        public ICommand ShowPaymentsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowPayments); }
        }

        #endregion

        public void EditBill()
        {
            if (SelectedEntity == null) return;
            // The editor view is picked by the counter number of the selected document's own type
            // and subtype, then loaded with the bill fetched again by id.
            DocumentEditorView view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype));
            ((DocumentEditorViewModel)view.DataContext).SetEntityForEdit(billService.GetById(SelectedEntity.Id != null ? (ulong) SelectedEntity.Id : 0));
            view.Show();
        }

        public void AddBill()
        {
            // Demo builds refuse a new bill once the current list holds more than 50 items, for
            // example at 51. The count is taken from the list on screen, which may hold just one
            // contractor's bills.
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 rachunków.");
                    return;
                }
            var view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Bill, 0));
            view.Show();
        }

        private Contractor constraintContractor;
        public Contractor ConstraintContractor 
        { 
            get { return constraintContractor; }
            // A non-null contractor replaces CurrentList with a new list of that contractor's
            // bills taken from the service, and reassigning the same contractor reloads them.
            // Setting null keeps the current list and only refreshes the view.
            set
            {
                constraintContractor = value;
                if (constraintContractor != null)
                {
                    var list = new EntityList<Document>
                               {
                                   Items = new ObservableCollection<Document>(billService.GetDocumentsByContractor(constraintContractor))
                               };
                    CurrentList = list;
                }
                CurrentView.View.SafeRefresh();
            }
        }

        public void AddPayment()
        {
            if (SelectedEntity == null) return;
            // Payments are refused for any bill marked as having a correction. The message names
            // the correction's number when a derived bill correction is found, and gives a shorter
            // message otherwise.
            if (SelectedEntity.HasCorrection)
            {
                Document correction = billService.GetDerivedDocuments(SelectedEntity).FirstOrDefault(doc => doc.DocumentType == (int) DocumentTypes.BillCorrection);
                if (correction != null)
                    InteractionHelper.ShowInformationMessage("Nie można utworzyć płatności dla dokumentu który posiada korektę. Wprowadź płatność dla dokumentu:" +
                                                             correction.DocumentNumber);
                else
                    InteractionHelper.ShowInformationMessage("Nie można utworzyć płatności dla dokumentu który posiada korektę.");
                return;
            }

            var view = createPaymentEditor();
            ((PaymentEditorViewModel)view.DataContext).SetDocumentForNewPayment(billService.GetById(SelectedEntity.Id != null ? (ulong)SelectedEntity.Id : 0));
            view.Show();
        }

        private void ShowPayments()
        {
            if (SelectedEntity == null) return;
            var view = createPaymentBrowserView();
            // Unlike the other actions, this passes the selected entity itself rather than a bill
            // reloaded from the service.
            view.SetDocumentForConstraint(SelectedEntity);
            view.Show();
        }

        private Func<PaymentBrowserView> createPaymentBrowserView;
        private Func<PaymentEditorView> createPaymentEditor;
        private DocumentEditorFactory documentEditorFactory;
        private Func<PrintOptionsView> createPrintOptionsView;
        private Func<ChooserView> createChooserView;

        /// <summary>
        /// One of the three display flags read by CheckPaymentView. Each flag's setter refreshes
        /// the filtered view when it exists, then raises its change notice.
        /// </summary>
        private bool showPaidBills;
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

        private bool showNotPaidBills;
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

        private bool showDueNotPaidBills;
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

        private Func<DocumentTypeChooserView> createDocumentTypeChooser;

    }
}
