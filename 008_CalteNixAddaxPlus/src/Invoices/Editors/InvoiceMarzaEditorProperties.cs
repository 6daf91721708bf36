/*
 * Sets up the shared document editor for the Marza invoice subtype only. ChangeInitialProperties
 * offers that single type and selects it. ChangeProperties binds the invoice service and turns on
 * the VAT summary, payment, contractor and price-editing flags with a stock factor of -1. It
 * enables stock actions when configuration asks, then AddAccessRights assigns edit and print
 * rights to the five DocumentPanel buttons and rebuilds the commands. Apart from the type list,
 * the behaviour matches the main invoice editor.
 */
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Users;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Plus.Invoices.Editors
{
    class InvoiceMarzaEditorProperties : IDocumentEditorProperties
    {
        private IInvoiceService invoiceService;

        public InvoiceMarzaEditorProperties(IInvoiceService invoiceService)
        {
            this.invoiceService = invoiceService;
        }
        // base on counterService counter settings
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Marza); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            var documentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.MarzaInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.Marza };
            // Holds only the Marza item, so the type choice has a single option even though
            // ChangeProperties sets DocumentTypeEditable to true.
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
            // Same sign as the VAT and Mp editors; the RR editor uses 1 and the pro forma editor
            // uses 0.
            viewModel.UsedStockChangeFactor = -1;
            viewModel.PriceEditionPossible = true;
            // UseStock is read only when the Stock section exists, and it must then yield a
            // non-null bool for .Value. Without the section, or with a false value,
            // PerformStockAction is left untouched.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock") &&
                 ((bool?)Configuration.Root["Stock"]["UseStock"].GetValue()).Value == true)
                viewModel.PerformStockAction = true;

            AddAccessRights(documentEditorView);
        }

        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // Positions 0 to 4 must exist in the DocumentPanel group. Buttons 0, 3 and 4 require
            // edit, button 1 requires edit and print, and button 2 requires print.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];

            registeredButtons[0].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[1].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[2].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[3].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[4].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            // Rebuilds the view's commands after the assignments so the new rights take effect.
            documentEditorView.RebuildCommands();
        }
    }
}
