/*
 * View model for the receipts panel: it filters the receipt list by search text and dates and
 * exposes the commands behind the toolbar buttons. Edit, duplicate print and fiscal print reload
 * the selected receipt by Id through the receipt service before acting on it. Fiscal printing
 * connects to a Posnet printer and refuses or confirms a second print based on configuration. On
 * success it stamps PrintTime, saves the receipt and publishes the edit. Dialogs and editors come
 * from injected factories, so each command opens a new instance.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Plus.FiscalPrinters;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Views;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Receipts.Entities;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Plus.Receipts.Views.ViewModels
{
    public class ReceiptControlViewModel : AdvancedUserControlViewModel<Document>
    {
        private readonly IReceiptService receiptService;
        private readonly Func<PaymentBrowserView> createPaymentBrowserView;
        private readonly Func<PrintOptionsView> createPrintOptionsView;
        private Contractor constraintContractor;
        private readonly Func<ChooserView> createChooserView;
        private readonly DocumentEditorFactory documentEditorFactory;
        private readonly Func<DocumentTypeChooserView> createDocumentTypeChooser;

        public ReceiptControlViewModel(ExportHelper exportHelper, IReceiptService receiptService,
            ReceiptList receiptList, Func<PaymentBrowserView> createPaymentBrowserView,
            Func<PrintOptionsView> createPrintOptionsView, Func<ChooserView> createChooserView,
            DocumentEditorFactory documentEditorFactory, Func<DocumentTypeChooserView> createDocumentTypeChooser)
            : base(exportHelper)
        {
            this.receiptService = receiptService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            CurrentList = receiptList;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChooserView = createChooserView;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            this.documentEditorFactory = documentEditorFactory;
        }

        public override string ControlName
        {
            get { return "ReceiptTable"; }
        }

        public void UpdateUser()
        {
            RaisePropertyChanged("CurrentUser");
        }

        public User CurrentUser
        {
            get { return ApplicationContext.CurrentUser; }
        }

        /// <summary>
        /// An item is accepted only when it passes both the search text check on its ToString value
        /// and the creation date check. The helpers also receive the event arguments.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var invoiceEntity = e.Item as Document;
            if (!ContainsSearchTerm(e, invoiceEntity.ToString())) return;
            if (!DatesCorrect(e, invoiceEntity.CreationTime)) return;
            e.Accepted = true;
        }

        public virtual bool ShowStockModificationColumn
        {
            get { return (bool) Configuration.Root["Stock"]["ShowStockModificationColumn"].GetValue(); }
        }

        /// <summary>
        /// Each read of a command property builds a new ActionCommand, which holds nothing beyond
        /// the bound method.
        /// </summary>
        public ICommand EditInvoiceCommand
        {
            get { return new ActionCommand(EditReceipt); }
        }

        public ICommand NewReceiptCommand
        {
            get { return new ActionCommand(AddReceipt); }
        }

        public ICommand ShowPaymentsCommand
        {
            get { return new ActionCommand(ShowPayments); }
        }

        public ICommand PrintManyDocumentsCommand
        {
            get { return new ActionCommand(PrintManyDocumentsAction); }
        }

        public ICommand FiscalPrintCommand
        {
            get { return new ActionCommand(PrintReceiptOnFiscalPrinter); }
        }
        public ICommand NewDocumentCommand
        {
            get { return new ActionCommand(NewDocumentCommandAction); }
        }
        /// <summary>
        /// Delegates to the shared helper for creating a document from existing ones, passing the
        /// chooser factories, the editor factory and the receipt service.
        /// </summary>
        private void NewDocumentCommandAction()
        {
            NewDocumentFromDocuments(createChooserView, createDocumentTypeChooser, documentEditorFactory, receiptService);
        }

        private void PrintReceiptOnFiscalPrinter()
        {
            if (SelectedEntity == null) return;
            // An already printed receipt is reprinted only when the configuration allows it and
            // the user confirms. Otherwise an error message is shown and nothing is sent to the
            // printer.
            if (SelectedEntity.PrintTime.HasValue)
            {
                var allowedToPrintSecondTime =
                    (bool) Configuration.Root["FiscalPrinterConfiguration"]["PrintSettings"]["AllowToPrintReceiptMoreThanOnce"].GetValue();
                if (allowedToPrintSecondTime)
                {
                    if (!InteractionHelper.ShowConfirmationQuestion(ReceiptStrings.ResourceManager.GetString("ReceiptSecondTimePrintConfirmation", ApplicationContext.CurrentCulture))) return;
                }
                else
                {
                    InteractionHelper.ShowErrorMessage("Paragon, który został już wydrukowany fiskalnie nie może zostać wydrukowany ponownie.");
                    return;
                }
            }

            // If ConnectToPrinter returns null, the command ends without a Disconnect call. Every
            // later exit disconnects.
            var fiscalPrinter = PosnetFiscalPrinterOperations.ConnectToPrinter(receiptService);
            if (fiscalPrinter == null)
                return;

            if (!fiscalPrinter.Connected)
            {
                InteractionHelper.ShowErrorMessage("Nie udało się uzyskać połączenia z drukarką fiskalną. Sprawdź stan drukarki i połączenie z komputerem.");
                fiscalPrinter.Disconnect();
                return;
            }

            // This exit calls Disconnect, like the other failure path above.
            if (!fiscalPrinter.PreparePrinter())
            {
                fiscalPrinter.Disconnect();
                return;
            }

            // The receipt is reloaded by Id rather than printed from the list item. A missing Id
            // becomes 0 through GetValueOrDefault.
            var receipt = receiptService.GetById(SelectedEntity.Id.GetValueOrDefault());
            // PrintTime is set and saved only after a successful print, so a failed print leaves
            // the receipt printable without the second-print check.
            if (fiscalPrinter.PrintReceipt(receipt))
            {
                receipt.PrintTime = DateTime.Now;
                receiptService.Save(receipt);
                // Publishing the edit lets subscribed lists refresh the row with the new
                // PrintTime.
                UpdatesNotifier.PublishEdit(receipt);
            }

            fiscalPrinter.Disconnect();
        }

        private void PrintManyDocumentsAction()
        {
            // The candidates are the documents currently passing the view's filter, in view order.
            // Print options open only if the chooser returns at least one selection.
            var documentsToPrint = CurrentView.View.Cast<Document>().ToList();
            var chooser = createChooserView();
            chooser.SetSelectionList(documentsToPrint);
            chooser.ShowDialog();

            if (((ChooserViewModel)chooser.DataContext).SelectedDocuments.Count > 0)
            {
                var printOptions = createPrintOptionsView();
                printOptions.PrintMany(((ChooserViewModel)chooser.DataContext).SelectedDocuments);
                printOptions.ShowDialog();
            }
        }

        public void EditReceipt()
        {
            if (SelectedEntity == null) return;

            // The editor is chosen by the receipt counter number, the same value the receipt print
            // generator reports as its handled counter.
            var documentEditorView = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt));
            ((DocumentEditorViewModel) documentEditorView.DataContext).SetEntityForEdit(receiptService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            documentEditorView.Show();
        }

        public void AddReceipt()
        {
            // In the demo version the check uses the loaded list count. With 50 receipts a new one
            // can still be added, but from 51 on the editor is not opened.
            if (ApplicationContext.IsDemoVersion && CurrentList.Items.Count > 50)
            {
                InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 paragonów.");
                return;
            }
            var documentEditorView = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt));
            documentEditorView.Show();
        }

        private void ShowPayments()
        {
            if (SelectedEntity == null) return;
            var paymentBrowser = createPaymentBrowserView();
            // The payment browser is limited to the payments of the selected receipt.
            paymentBrowser.SetDocumentForConstraint(SelectedEntity);
            paymentBrowser.Show();
        }

        protected override void PrintDuplicateAction()
        {
            if (SelectedEntity == null) return;
            var printOptionsView = createPrintOptionsView();
            // The duplicate is printed from a freshly loaded copy of the receipt, and the options
            // dialog is shown modally.
            printOptionsView.PrintDuplicate(receiptService.GetById(SelectedEntity.Id.GetValueOrDefault()));
            printOptionsView.ShowDialog();
        }
    }
}
