/*
 * Sets up the shared document editor for pro forma invoices. ChangeInitialProperties limits the
 * type list to the ProForma subtype and selects it. ChangeProperties binds the invoice service and
 * shows the VAT summary, payment and contractor parts, with a required contractor and editable
 * prices. Unlike the other invoice editors, it turns stock actions off unconditionally instead of
 * consulting configuration. AddAccessRights then gives the five DocumentPanel buttons their edit
 * and print rights and rebuilds the commands.
 */
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Entities;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.Invoices.Editors
{
    class InvoiceProFormaEditorProperties : IDocumentEditorProperties
    {
        private IInvoiceService invoiceService;

        public InvoiceProFormaEditorProperties(IInvoiceService invoiceService)
        {
            this.invoiceService = invoiceService;
        }
        // base on counterService counter settings
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.ProForma); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            var documentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.ProformaInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.ProForma };
            // A single-entry list, so the ProForma item is the only type offered.
            viewModel.AvailableDocumentTypes = new System.Collections.Generic.Dictionary<string, DocumentTypeItem>()
                                                                                  {
                                                                                      { documentTypeItem.DisplayString, documentTypeItem }
                                                                                  };
            viewModel.SelectedDocumentType = documentTypeItem;


        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            viewModel.UsedDocumentService = invoiceService;
            viewModel.VatSummaryVisible = true;
            viewModel.DocumentTypeEditable = true;
            viewModel.PaymentVisible = true;
            viewModel.ContractorVisible = true;
            viewModel.ContractorRequired = true;
            viewModel.UsedStockChangeFactor = 0; // not make stock changes
            viewModel.PriceEditionPossible = true;
            // Set to false explicitly on every call, so a previously enabled stock action is
            // cleared; the other invoice editors only ever set it to true.
            viewModel.PerformStockAction = false;

            AddAccessRights(documentEditorView);
        }

        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // The DocumentPanel group must contain at least five buttons, which are addressed by
            // position.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];

            // Buttons 0, 3 and 4 require edit, button 1 requires edit and print, and button 2
            // requires print.
            registeredButtons[0].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[1].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[2].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[3].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[4].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            // Rebuilds the commands once all five buttons carry their rights.
            documentEditorView.RebuildCommands();
        }
    }
}
