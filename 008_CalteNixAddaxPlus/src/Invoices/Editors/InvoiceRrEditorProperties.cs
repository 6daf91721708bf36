/*
 * Sets up the shared document editor for the RR invoice subtype. ChangeInitialProperties offers
 * only that subtype and selects it. ChangeProperties binds the invoice service, shows the VAT
 * summary, payment and contractor sections, requires a contractor and allows price edits. It uses
 * a stock factor of +1, the opposite sign to the VAT, Marza and Mp editors. It also writes a fixed
 * seller statement into the current entity's remarks and enables stock actions when configured.
 * AddAccessRights then sets the five DocumentPanel button rights and rebuilds the commands.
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
    class InvoiceRrEditorProperties : IDocumentEditorProperties
    {
        private IInvoiceService invoiceService;

        public InvoiceRrEditorProperties(IInvoiceService invoiceService)
        {
            this.invoiceService = invoiceService;
        }
        // base on counterService counter settings
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.RR); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            var documentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.RrInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.RR };
            // Only the RR item is offered, keyed by its label.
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
            // Positive 1, whereas the VAT, Marza and Mp editors use -1 and the pro forma editor
            // uses 0.
            viewModel.UsedStockChangeFactor = 1;
            viewModel.PriceEditionPossible = true;
            // Overwrites any existing Remarks on every call with a fixed statement text in Polish.
            // It requires CurrentEntity to be set when ChangeProperties runs.
            viewModel.CurrentEntity.Remarks = "Sprzedawca składa następujące oświadczenie: \"Oświadczam, że jestem rolnikiem ryczałtowym zwolnionym od podatku od towarów i usług na podstawie art. 43 ust. 1 pkt 3 ustawy o podatku od towarów i usług.\"";
            // UseStock is consulted only when a Stock section exists, and it must then give a
            // non-null bool. If the result is false, PerformStockAction is not changed.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock") &&
                 ((bool?)Configuration.Root["Stock"]["UseStock"].GetValue()).Value == true)
            {
                viewModel.PerformStockAction = true;
            }

            AddAccessRights(documentEditorView);
        }

        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // Relies on at least five buttons in the DocumentPanel group, taken by index.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];

            // Buttons 0, 3 and 4 need edit, button 1 needs edit and print, and button 2 needs
            // print.
            registeredButtons[0].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[1].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[2].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[3].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[4].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            // Rebuilds the commands after the assignments so they apply.
            documentEditorView.RebuildCommands();
        }
    }
}
