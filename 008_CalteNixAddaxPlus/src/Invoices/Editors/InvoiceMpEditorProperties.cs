/*
 * Sets up the shared document editor for the VatMp invoice subtype alone. ChangeInitialProperties
 * gives the view model a one-entry type list with that subtype selected. ChangeProperties wires in
 * the invoice service, shows the VAT summary, payment and contractor sections, requires a
 * contractor, allows price edits and uses a stock factor of -1. It turns stock actions on when the
 * Stock/UseStock setting is true, then AddAccessRights attaches edit and print rights to the five
 * DocumentPanel buttons and rebuilds the commands.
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
    class InvoiceMpEditorProperties : IDocumentEditorProperties
    {
        private IInvoiceService invoiceService;

        public InvoiceMpEditorProperties(IInvoiceService invoiceService)
        {
            this.invoiceService = invoiceService;
        }
        // base on counterService counter settings
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.VatMp); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            var documentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.MpInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.VatMp };
            // The only entry is the Mp item, keyed by its label, so selecting another subtype is
            // not possible from this list.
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
            // -1, matching the VAT and Marza editors; the RR editor uses 1 and the pro forma
            // editor uses 0.
            viewModel.UsedStockChangeFactor = -1;
            viewModel.PriceEditionPossible = true;
            // Short-circuit evaluation means UseStock is read only if a Stock section exists, and
            // a present UseStock must hold a non-null bool. A false result leaves
            // PerformStockAction at its earlier value.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock") &&
                 ((bool?)Configuration.Root["Stock"]["UseStock"].GetValue()).Value == true)
            {
                viewModel.PerformStockAction = true;
            }
            AddAccessRights(documentEditorView);
        }

        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // Indexes 0 to 4 are taken by position and must exist in the DocumentPanel group.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];

            // Buttons 0, 3 and 4 need the edit right, button 1 needs edit and print together, and
            // button 2 needs print only.
            registeredButtons[0].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[1].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[2].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[3].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[4].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            // Called last so the commands are rebuilt with the rights assigned above.
            documentEditorView.RebuildCommands();
        }
    }
}
