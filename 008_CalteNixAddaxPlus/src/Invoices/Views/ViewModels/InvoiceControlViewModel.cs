/*
 * Drives the invoice list screen: it holds a list of Document entities, filters the collection
 * view the user sees and exposes commands that open editor, payment, print, month-picker and
 * chooser windows through injected factories. ViewFilter runs for each item and combines the three
 * payment-state flags, the search term, the date range and an optional contractor constraint.
 * CurrentList and CurrentView are shared state: ConstraintContractor swaps CurrentList for that
 * contractor's documents, and CurrentList_PropertyChanged rebuilds CurrentView whenever the list's
 * Items are replaced. Most item actions reload the selected document through invoiceService by Id
 * before handing it to a window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Win32;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Invoices.Entities;
using CalteNix.Addax.Plus.Jpk;
using CalteNix.Addax.Plus.Printing;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using System.IO;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Plus.Invoices.Views.ViewModels
{
    public class InvoiceControlViewModel : AdvancedUserControlViewModel<Document>,IDocumentControlViewModel
    {
        /// <summary>
        /// Source for single documents by Id, documents by contractor or month, and derived
        /// documents; edit, correction, payment and duplicate-print windows receive copies loaded
        /// here rather than SelectedEntity.
        /// </summary>
        private IInvoiceService invoiceService;
        /// <summary>
        /// Backing fields for CheckPaymentView; an unpaid document with a payment time is either
        /// not yet due or overdue, never both.
        /// </summary>
        private bool showPaidInvoices;
        private bool showNotPaidInvoices;
        private bool showDueNotPaidInvoices;
        /// <summary>
        /// Window factories are invoked on each command, and their results are kept only in locals.
        /// </summary>
        private readonly Func<PaymentBrowserView> createPaymentBrowserView;
        private readonly Func<PaymentEditorView> createPaymentEditor;
        private readonly Func<PrintOptionsView> createPrintOptionsView;
        private readonly Func<MonthPickerView> createMonthPickerView;
        /// <summary>
        /// Null means no contractor filter; assign through ConstraintContractor so the list is
        /// reloaded.
        /// </summary>
        private Contractor constraintContractor;
        private readonly DocumentEditorFactory documentEditorFactory;
        private readonly Func<ChooserView> createChooserView;
        private readonly Func<DocumentTypeChooserView> createDocumentTypeChooser;
        private readonly GenerateSaleSummaryPdf summaryGenerator;

        public InvoiceControlViewModel(ExportHelper exportHelper, IInvoiceService invoiceService,
                                       InvoiceList invoiceList, DocumentEditorFactory documentEditorFactory,
                                        GenerateSaleSummaryPdf summaryGenerator,
                                       Func<PaymentBrowserView> createPaymentBrowserView,
                                       Func<PaymentEditorView> createPaymentEditor,
                                       Func<PrintOptionsView> createPrintOptionsView,
                                       Func<MonthPickerView> createMonthPickerView,
                                       Func<ChooserView> createChooserView,
                                       Func<DocumentTypeChooserView> createDocumentTypeChooser
            )
            : base(exportHelper)
        {
            this.invoiceService = invoiceService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.summaryGenerator = summaryGenerator;
            this.createPaymentEditor = createPaymentEditor;
            CurrentList = invoiceList;
            // The handler is attached only to the list passed in here; EntityLists later assigned
            // by ConstraintContractor are not subscribed by this class.
            CurrentList.PropertyChanged += CurrentList_PropertyChanged;

            this.documentEditorFactory = documentEditorFactory;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            this.createMonthPickerView = createMonthPickerView;

            // All three flags start true, so paid, not yet due and overdue documents are all
            // visible initially.
            ShowPaidInvoices = true;
            ShowNotPaidInvoices = true;
            ShowDueNotPaidInvoices = true;
        }

        public override string ControlName
        {
            get
            {
                return "InvoiceTable";
            }
        }

        /// <summary>
        /// Raises a change for CurrentUser so bindings re-read ApplicationContext.CurrentUser,
        /// which the property does not cache.
        /// </summary>
        public void UpdateUser()
        {
            RaisePropertyChanged("CurrentUser");
        }

        public User CurrentUser
        {
            get
            {
                return ApplicationContext.CurrentUser;
            }
        }

        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            Document currentDocument = e.Item as Document;
            // CheckPaymentView sets e.Accepted to false before returning false, so an early return
            // leaves the item hidden; the item is accepted only after every check passes.
            if (!CheckPaymentView(e, currentDocument.PaymentTime, currentDocument.LeftToPay))
                return;

            if (!ContainsSearchTerm(e, currentDocument.ToString()))
                return;

            if (!DatesCorrect(e, currentDocument.CreationTime))
                return;

            // Receivers are matched by Nip when the constraint contractor has one, otherwise by
            // Id; for example, a constraint with an empty Nip keeps only documents whose receiver
            // has the same Id.
            if (ConstraintContractor != null)
            {
                if (string.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (currentDocument.ReceiverContractor.Id != ConstraintContractor.Id)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
                else
                {
                    if(currentDocument.ReceiverContractor.Nip!=ConstraintContractor.Nip)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
            }
            e.Accepted = true;
        }

        private bool CheckPaymentView(FilterEventArgs filterEventArgs, DateTime? paymentTime, decimal leftToPay)
        {
            // A document with nothing left to pay counts as paid, whatever its payment time.
            if (!ShowPaidInvoices && leftToPay == 0)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            // DateTime.Now.Date is midnight today, so a payment time at any hour today counts as
            // not yet due; when paymentTime is null both lifted comparisons are false, so an
            // unpaid document without one is never hidden by this flag or the next.
            if (!ShowNotPaidInvoices && leftToPay != 0 && paymentTime >= DateTime.Now.Date)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            if (!ShowDueNotPaidInvoices && leftToPay != 0 && paymentTime < DateTime.Now.Date)
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            return true;
        }

        public ICommand EditInvoiceCommand
        {
            get
            {
                // Each read of a command property creates a new ActionCommand around the method.
                return new ActionCommand(EditInvoice);
            }
        }

        public ICommand NewInvoiceCommand
        {
            get
            {
                return new ActionCommand(AddInvoice);
            }
        }

        public ICommand AddPaymentCommand
        {
            get
            {
                return new ActionCommand(AddPayment);
            }
        }

        public ICommand ShowPaymentsCommand
        {
            get
            {
                return new ActionCommand(ShowPayments);
            }
        }

        public ICommand PrintManyDocumentsCommand
        {
            get
            {
                return new ActionCommand(PrintManyDocumentsAction);
            }
        }

        public ICommand CreateSaleSummaryCommand
        {
            get
            {
                return new ActionCommand(CreateSaleSummaryAction);
            }
        }

        public ICommand CreateJPKCommand
        {
            get
            {
                return new ActionCommand(CreateJPKAction);
            }
        }

        private void PrintManyDocumentsAction()
        {
            // Enumerating CurrentView.View yields only items that pass ViewFilter, so the chooser
            // offers what the user currently sees.
            List<Document> documents = CurrentView.View.Cast<Document>().ToList();
            ChooserView window = createChooserView();
            window.SetSelectionList(documents, true);
            window.ShowDialog();
            // ShowDialog blocks until the chooser closes; printing starts only if at least one
            // document was selected there.
            if (((ChooserViewModel)window.DataContext).SelectedDocuments.Count > 0)
            {
                PrintOptionsView printWindow = createPrintOptionsView();
                printWindow.PrintMany(((ChooserViewModel)window.DataContext).SelectedDocuments);
                printWindow.ShowDialog();
            }
        }

        public ICommand RefreshListCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    // The constructor's InvoiceList is refetched from the database; a contractor
                    // EntityList is refreshed by reassigning ConstraintContractor, whose setter
                    // re-queries the service; with neither, nothing happens.
                    InvoiceList invoiceList = CurrentList as InvoiceList;
                    if (invoiceList != null)
                        invoiceList.FetchBillsFromDb();
                    else if (ConstraintContractor != null)
                        ConstraintContractor = ConstraintContractor;
                });
            }
        }

        public ICommand NewDocumentCommand
        {
            get
            {
                return new ActionCommand(NewDocumentCommandAction);
            }
        }

        private void NewDocumentCommandAction()
        {
            NewDocumentFromDocuments(createChooserView,createDocumentTypeChooser,documentEditorFactory,invoiceService);
        }

        public ICommand CreateCorrectionCommand
        {
            get
            {
                return new ActionCommand(CreateCorrection);
            }
        }

        private void CreateCorrection()
        {
            if (SelectedEntity == null)
                return;

            // Id is read with GetValueOrDefault, so a null Id looks up 0; the correction check
            // below uses the Documents of this service copy.
            Document selectedDoc = invoiceService.GetById(SelectedEntity.Id.GetValueOrDefault());

            // A document may be corrected only once here: if a correction already exists, the user
            // is shown its number and no editor opens.
            if (selectedDoc.Documents.Any(doc => doc.DocumentType == (int)DocumentTypes.Correction))
            {
                InteractionHelper.ShowInformationMessage("Ten dokument został już skorygowany. Jego korekta ma numer" + selectedDoc.Documents.Single(doc => doc.DocumentType == (int)DocumentTypes.Correction).DocumentNumber);
                return;
            }

            DocumentEditorView newWindow;
            // The editor is chosen by the Correction type with subtype 0, and CreateCorrection
            // receives another freshly loaded copy of the selected document.
            newWindow = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 0));

            ((DocumentEditorViewModel)newWindow.DataContext).CreateCorrection(invoiceService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            newWindow.Show();
        }

        public void EditInvoice()
        {
            if (SelectedEntity == null)
                return;

            DocumentEditorView newWindow;
            // Uses the selected document's own type and subtype with the same GetCounterNumber
            // call the print generators use for HandledCounterNumber.
            newWindow = documentEditorFactory.GetViewForDocument(
                DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype));

            ((DocumentEditorViewModel)newWindow.DataContext).SetEntityForEdit(
                invoiceService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            newWindow.Show();
        }

        public void AddInvoice()
        {
            // The demo limit counts CurrentList.Items, which holds only the contractor's documents
            // while ConstraintContractor is set, and rejects only when that count exceeds 50.
            if (ApplicationContext.IsDemoVersion)
                if(CurrentList.Items.Count>50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 faktur.");
                    return;
                }
            DocumentEditorView newWindow;

            // No subtype is passed here, unlike EditInvoice, so the editor comes from the Sale
            // counter number alone.
            newWindow = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Sale));
            newWindow.Show();
        }

        public void PrintInvoiceOnFiscalPrinter()
        {
        }

        public Contractor ConstraintContractor
        {
            get
            {
                return constraintContractor;
            }
            set
            {
                // Setting null keeps the current list instead of reloading all invoices; only the
                // refresh below runs, and ViewFilter then skips the contractor test.
                constraintContractor = value;
                if(constraintContractor!=null)
                {
                    EntityList<Document> changedCurrentList = new EntityList<Document> { Items = new System.Collections.ObjectModel.ObservableCollection<Document>(invoiceService.GetDocumentsByContractor(constraintContractor))};
                    CurrentList = changedCurrentList;
                }
                
                // Refreshing re-runs ViewFilter with the new constraint.
                CurrentView.View.SafeRefresh();
            }
        }

        public void AddPayment()
        {
            if (SelectedEntity == null)
                return;

            PaymentEditorView newView;
            // Payments are refused for a corrected document; the message names the correction's
            // number when one is found among the derived documents, pointing the user to pay
            // against it.
            if (SelectedEntity.HasCorrection)
            {
                Document correctionDocument =
                    invoiceService.GetDerivedDocuments(SelectedEntity).FirstOrDefault(
                        doc => doc.DocumentType == (int)DocumentTypes.Correction);

                if(correctionDocument!=null)
                    InteractionHelper.ShowInformationMessage("Nie można utworzyć płatności dla dokumentu który posiada korektę. Wprowadź płatność dla dokumentu:"+correctionDocument.DocumentNumber);
                else
                    InteractionHelper.ShowInformationMessage("Nie można utworzyć płatności dla dokumentu który posiada korektę.");
                return;
            }
            // The payment editor receives a freshly loaded copy of the document, not the list's
            // SelectedEntity.
            newView = createPaymentEditor();
            ((PaymentEditorViewModel)newView.DataContext).SetDocumentForNewPayment(invoiceService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            newView.Show();
        }

        private void ShowPayments()
        {
            if (SelectedEntity == null)
                return;
            PaymentBrowserView newView = createPaymentBrowserView();
            // Unlike the other item actions, this passes SelectedEntity directly without reloading
            // it.
            newView.SetDocumentForConstraint(SelectedEntity);
            newView.Show();
        }

        public bool ShowPaidInvoices
        {
            get
            {
                return showPaidInvoices;
            }
            set
            {
                showPaidInvoices = value;
                // Refreshing re-runs ViewFilter so the new flag takes effect at once; the null
                // check skips this when no view exists.
                if(CurrentView!=null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowPaidInvoices");
            }
        }

        public virtual bool ShowStockModificationColumn
        {
            get
            {
                // Read from configuration on every access and unboxed to bool, so a null or
                // non-boolean value throws here.
                return (bool) Configuration.Root["Stock"]["ShowStockModificationColumn"].GetValue();
            }
        }

        public bool ShowNotPaidInvoices
        {
            get
            {
                return showNotPaidInvoices;
            }
            set
            {
                showNotPaidInvoices = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowNotPaidInvoices");
            }
        }

        public bool ShowDueNotPaidInvoices
        {
            get
            {
                return showDueNotPaidInvoices;
            }
            set
            {
                showDueNotPaidInvoices = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowDueNotPaidInvoices");
            }
        }

        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null)
                return;

            PrintOptionsView newView = createPrintOptionsView();
            // Opens the print options in duplicate mode for a freshly loaded copy, modally.
            newView.PrintDuplicate(invoiceService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            newView.ShowDialog();
        }

        private void CreateSaleSummaryAction()
        {
            MonthPickerView newView = createMonthPickerView();
            newView.ShowDialog();
            if (!newView.SelectionConfirmed)
                return;

            // MonthSelected.Item2 serves as the month number; the summary receives the first day
            // of that month.
            DateTime dateSelected = new DateTime(newView.YearSelected, newView.MonthSelected.Item2, 1);
            summaryGenerator.GenerateSummary(dateSelected);
        }

        private void CreateJPKAction()
        {
            MonthPickerView monthPicker = createMonthPickerView();
            monthPicker.ShowDialog();
            if (!monthPicker.SelectionConfirmed)
                return;

            DateTime selectedMonth = new DateTime(monthPicker.YearSelected, monthPicker.MonthSelected.Item2, 1);

            // Fetched before the save dialog, so the month's documents are loaded even if the user
            // then cancels.
            List<Document> jpkDocuments = invoiceService.GetDocumentsFromMonth(selectedMonth).ToList();

            // The default name is "JPK_VAT", the year and the month name; MonthNames is
            // zero-based, hence Month - 1.
            SaveFileDialog fileDialog = new SaveFileDialog
                                            {
                                                FileName =
                                                    "JPK_VAT " + selectedMonth.Year + " " + MonthPickerView.MonthNames[selectedMonth.Month - 1],
                                                DefaultExt = ".xml",
                                                Filter = "XML Files (.xml)|*.xml"
                                            };

            bool? result = fileDialog.ShowDialog();
            // A null dialog result is handled like a cancel.
            if (result != true)
                return;

            string filename = fileDialog.FileName;
            // An existing file is deleted first; if that fails with an IOException, the user gets
            // an error and nothing is written.
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (IOException)
                {
                    InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                    return;
                }
            }

            // An empty list goes in as the second document set, and the period runs from the
            // month's first day to its last; DateTime.DaysInMonth gives, for example, 29 for
            // February in a leap year.
            new JpkGenerateXml().CreateXml(jpkDocuments,new List<Document>(),filename,new DateTime(selectedMonth.Year,selectedMonth.Month,1),new DateTime(selectedMonth.Year,selectedMonth.Month,DateTime.DaysInMonth(selectedMonth.Year,selectedMonth.Month)));
        }

        private void CurrentList_PropertyChanged(object s, PropertyChangedEventArgs arg)
        {
            // Only a replacement of Items matters: bindings to CurrentList are notified and a new
            // CollectionViewSource is built over the new collection.
            if(arg.PropertyName=="Items")
            {
                RaisePropertyChanged("CurrentList");
                CurrentView = new CollectionViewSource { Source = CurrentList.Items };
            }
        }
    }
}
