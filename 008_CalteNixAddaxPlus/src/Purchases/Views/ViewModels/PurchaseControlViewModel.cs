/*
 * Backs the purchase list screen. It holds a PurchaseList as CurrentList and filters its view by
 * payment state, search term, creation date and an optional contractor. Commands open editors
 * through documentEditorFactory and open dialogs through the injected factory delegates. Most
 * actions first reload the selected document by Id from purchaseService. The three payment flags
 * start true, and their setters refresh the view so the filter runs again. Setting
 * ConstraintContractor to a contractor replaces CurrentList with that contractor's documents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Purchases.Entities;
using CalteNix.Addax.Plus.Purchases.Views;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using Microsoft.Expression.Interactivity.Core;
using System.Windows.Data;

namespace CalteNix.Addax.Plus.Purchases.Views.ViewModels
{
    public class PurchaseControlViewModel : AdvancedUserControlViewModel<Document>, IDocumentControlViewModel
    {
        private IPurchaseService purchaseService;
        /// <summary>
        /// These three flags are read by CheckPaymentView. Each one hides one payment state when it
        /// is false.
        /// </summary>
        private bool showPaidPurchases;
        private bool showNotPaidPurchases;
        private bool showDueNotPaidPurchases;

        /// <summary>
        /// Each call to one of these delegates creates a new window, so every action opens its own
        /// instance.
        /// </summary>
        Func<PaymentBrowserView> createPaymentBrowserView;
        Func<PaymentEditorView> createPaymentEditor;
        Func<PrintOptionsView> createPrintOptionsView;
        /// <summary>
        /// Backing field for ConstraintContractor. ViewFilter reads it through both the field and
        /// the property.
        /// </summary>
        Contractor constraintContractor;

        private DocumentEditorFactory documentEditorFactory;
        private Func<ChooserView> createChooserView;
        private Func<DocumentTypeChooserView> createDocumentTypeChooser;

        public PurchaseControlViewModel(ExportHelper exportHelper, IPurchaseService purchaseService, PurchaseList purchaseList, DocumentEditorFactory documentEditorFactory, Func<PaymentBrowserView> createPaymentBrowserView, Func<PaymentEditorView> createPaymentEditor, Func<PrintOptionsView> createPrintOptionsView, Func<ChooserView> createChooserView, Func<DocumentTypeChooserView> createDocumentTypeChooser)
            : base(exportHelper)
        {
            this.purchaseService = purchaseService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.createPaymentEditor = createPaymentEditor;
            this.CurrentList = purchaseList;

            this.documentEditorFactory = documentEditorFactory;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            // These setters run during construction, which is why each setter checks CurrentView
            // for null before refreshing.
            ShowPaidPurchases = true;
            ShowNotPaidPurchases = true;
            ShowDueNotPaidPurchases = true;
        }
        
        public override string ControlName
        {
            get
            {
                return "PurchaseTable";
            }
        }

        /// <summary>
        /// CurrentUser is read from ApplicationContext and has no setter here, so bindings learn
        /// about a user change only through this call.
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

        /// <summary>
        /// Checks run in sequence, and the method returns as soon as one of them fails.
        /// CheckPaymentView sets Accepted to false itself before returning false. Accepted is set
        /// to true only when every check passes.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            Document document = e.Item as Document;
            if (!CheckPaymentView(e,document.PaymentTime,document.LeftToPayPurchase,document.DocumentSubtype)) return;
            if (!ContainsSearchTerm(e, document.ToString())) return;
            if (!DatesCorrect(e, document.CreationTime)) return;
            if (ConstraintContractor != null)
            {
                // A contractor without a NIP is matched by Id. One with a NIP is matched by NIP,
                // so documents of any contractor record that shares that NIP also pass.
                if (string.IsNullOrEmpty(constraintContractor.Nip))
                {
                    if (document.ReceiverContractor.Id != ConstraintContractor.Id)
                    {
                        e.Accepted = false;
                        return;
                    }
                    
                }
                else
                {
                    if (document.ReceiverContractor.Nip != ConstraintContractor.Nip)
                    {
                        e.Accepted = false;
                        return;
                    }
                }
            }
            e.Accepted = true;
        }

        /// <summary>
        /// The &amp;&amp; operator binds tighter than ||, so each rule reads as (payment condition)
        /// || subtype != 0. Any non-zero subtype (order or pricing request) is therefore hidden as
        /// soon as any flag is off. For subtype 0 with 120 left and a due date of yesterday, only
        /// ShowDueNotPaidPurchases matters. If paymentTime is null and money is left, both date
        /// comparisons are false, so only a non-zero subtype hides the document.
        /// </summary>
        private bool CheckPaymentView(FilterEventArgs filterEventArgs, DateTime? paymentTime, decimal leftToPay, int documentSubtype)
        {
            if (!ShowPaidPurchases && (leftToPay == 0 || documentSubtype != 0))
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            if ((!ShowNotPaidPurchases && (leftToPay != 0 && paymentTime >= DateTime.Now.Date || documentSubtype != 0)))
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            if ((!ShowDueNotPaidPurchases && (leftToPay != 0 && paymentTime < DateTime.Now.Date || documentSubtype != 0)))
            {
                filterEventArgs.Accepted = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each read builds a new ActionCommand around the action method. The other command
        /// properties below work the same way.
        /// </summary>
        public System.Windows.Input.ICommand EditPurchaseCommand
        {
            get
            {
                return new ActionCommand(new Action(EditPurchase));
            }
        }

        public System.Windows.Input.ICommand NewPurchaseCommand
        {
            get
            {
                return new ActionCommand(new Action(AddPurchase));
            }
        }

        public System.Windows.Input.ICommand AddPaymentCommand
        {
            get
            {
                return new ActionCommand(new Action(AddPayment));
            }
        }
        public System.Windows.Input.ICommand ShowPaymentsCommand
        {
            get
            {
                return new ActionCommand(new Action(ShowPayments));
            }
        }
        public System.Windows.Input.ICommand PrintManyDocumentsCommand
        {
            get
            {
                return new ActionCommand(new Action(PrintManyDocumentsAction));
            }
        }

        /// <summary>
        /// Only documents that passed ViewFilter are offered, because the list comes from the
        /// filtered view. Both dialogs are modal, and print options open only if at least one
        /// document was chosen.
        /// </summary>
        void PrintManyDocumentsAction()
        {
            List<Document> documents = CurrentView.View.Cast<Document>().ToList();
            var chooserView = createChooserView();
            chooserView.SetSelectionList(documents, true);
            chooserView.ShowDialog();

            if ((chooserView.DataContext as ChooserViewModel).SelectedDocuments.Count > 0)
            {
                var printOptionDialog = createPrintOptionsView();
                printOptionDialog.PrintMany((chooserView.DataContext as ChooserViewModel).SelectedDocuments);
                printOptionDialog.ShowDialog();
            }
        }
        
        public System.Windows.Input.ICommand NewDocumentCommand
        {
            get
            {
                return new ActionCommand(new Action(NewDocumentCommandAction));
            }
        }

        /// <summary>
        /// A selection is required. In the demo version the check is Count &gt; 50, so creating is
        /// still allowed at 50 items and refused from 51. The count is taken from CurrentList,
        /// which may be a contractor-filtered list.
        /// </summary>
        void NewDocumentCommandAction()
        {
            if (SelectedEntity == null)
            {
                InteractionHelper.ShowInformationMessage("Aby utworzyć dokument na podstawie innego dokumentu proszę zaznaczyć jeden z dokumentów.");
                return;
            }
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 faktur.");
                    return;
                }
            var typeChooser = this.createDocumentTypeChooser();
            typeChooser.ShowDialog();
            // A null choice ends the action. Otherwise the chosen value selects the editor, and
            // the new document is built from a fresh copy of the selected one. If Id is null,
            // GetValueOrDefault makes the lookup use 0.
            if(typeChooser.SelectedDocumentType == null)
                return;
            var editor = documentEditorFactory.GetViewForDocument(typeChooser.SelectedDocumentType.Value);
            (editor.DataContext as DocumentEditorViewModel).CreateDocumentFromDocuments(new[] { purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault()) }, false);
            editor.Show();
        }

        public System.Windows.Input.ICommand CreateCorrectionCommand
        {
            get
            {
                return new ActionCommand(new Action(CreateCorrection));
            }
        }
        /// <summary>
        /// A document may have only one correction. If a linked CorrectiveDocument already exists,
        /// its number is shown and no editor opens. Single would throw InvalidOperationException if
        /// more than one were linked.
        /// </summary>
        void CreateCorrection()
        {
            if (SelectedEntity == null)
                return;
            Document corrected = purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault());
            if(corrected.Documents.Any(doc => doc.DocumentType == (short)DocumentTypes.CorrectiveDocument))
            {
                InteractionHelper.ShowInformationMessage("Ten dokument został już skorygowany. Jego korekta ma numer" + corrected.Documents.Single(doc => doc.DocumentType == (short)DocumentTypes.CorrectiveDocument).DocumentNumber);
                return;
            }
            // The editor key is the counter for CorrectiveDocument subtype 0, and the source
            // document is loaded again by Id for the correction.
            var editor = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.CorrectiveDocument, 0));
            (editor.DataContext as DocumentEditorViewModel).CreateCorrection(purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            editor.Show();
        }

        /// <summary>
        /// The editor is picked from the selected document's own type and subtype. For example, a
        /// pricing request (Purchase, 2) opens the editor whose counter is Purchase/2.
        /// </summary>
        public void EditPurchase()
        {
            if (SelectedEntity == null)
                return;
            var editor = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType, SelectedEntity.DocumentSubtype));
            (editor.DataContext as DocumentEditorViewModel).SetEntityForEdit(purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            editor.Show();
        }

        /// <summary>
        /// This uses the same demo limit as NewDocumentCommandAction: it is refused from 51 items
        /// in CurrentList upward.
        /// </summary>
        public void AddPurchase()
        {
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 faktur.");
                    return;
                }
            var editor = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Purchase));
            editor.Show();
        }

        

        public void PrintInvoiceOnFiscalPrinter()
        {
            
        }

        /// <summary>
        /// A non-null contractor replaces CurrentList with a list built directly from
        /// GetDocumentsByContractor rather than through PurchaseList. Setting null keeps whatever
        /// list is current, but ViewFilter then stops filtering by contractor. The view is
        /// refreshed in both cases, and unlike the flag setters this one does not check CurrentView
        /// for null.
        /// </summary>
        public Contractor ConstraintContractor
        {
            get
            {
                return constraintContractor;
            }
            set
            {
                constraintContractor = value;
                if (constraintContractor != null)
                {
                    EntityList<Document> tempList = new EntityList<Document>
                    {
                        Items = new ObservableCollection<Document>(purchaseService.GetDocumentsByContractor(constraintContractor))
                    };
                    CurrentList = tempList;
                }
                CurrentView.View.SafeRefresh();
            }
        }
        /// <summary>
        /// The payment editor receives a freshly loaded copy of the selected document, not the list
        /// item.
        /// </summary>
        public void AddPayment()
        {
            if (SelectedEntity == null)
                return;
            var editor = createPaymentEditor();
            (editor.DataContext as PaymentEditorViewModel).SetDocumentForNewPayment(purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            editor.Show();
        }

        /// <summary>
        /// Unlike most actions here, this one passes the list item itself to the browser without
        /// reloading it.
        /// </summary>
        void ShowPayments()
        {
            if (SelectedEntity == null)
                return;
            var paymentWindow = createPaymentBrowserView();
            paymentWindow.SetDocumentForConstraint(SelectedEntity);
            paymentWindow.Show();
        }

        public bool ShowPaidPurchases
        {
            get
            {
                return showPaidPurchases;
            }
            set
            {
                // The value is stored before the refresh, so the filter already sees it. The
                // property change is raised afterwards.
                showPaidPurchases = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowPaidPurchases");
            }
        }

        /// <summary>
        /// The setting is read on every access. The unboxing cast throws InvalidCastException if
        /// the stored value is not a bool.
        /// </summary>
        public virtual bool ShowStockModificationColumn
        {
            get
            {
                return (bool)Configuration.Root["Stock"]["ShowStockModificationColumn"].GetValue();
            }
        }

        public bool ShowNotPaidPurchases
        {
            get
            {
                return showNotPaidPurchases;
            }
            set
            {
                showNotPaidPurchases = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowNotPaidPurchases");
            }
        }

        public bool ShowDueNotPaidPurchases
        {
            get
            {
                return showDueNotPaidPurchases;
            }
            set
            {
                showDueNotPaidPurchases = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowDueNotPaidPurchases");
            }
        }

        /// <summary>
        /// The duplicate is printed from a freshly loaded copy of the selected document in a modal
        /// options dialog.
        /// </summary>
        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null)
                return;
            var printDialog = createPrintOptionsView();
            printDialog.PrintDuplicate(purchaseService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            printDialog.ShowDialog();
        }
    }
}
