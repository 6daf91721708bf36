/*
 * Sets up the shared document editor for the main invoice editor. ChangeInitialProperties offers
 * four invoice subtypes and preselects the VAT one. ChangeProperties binds the invoice service to
 * the view model and switches on the VAT summary, payment, contractor and price-editing flags. It
 * enables stock actions only when configuration asks for them, then calls AddAccessRights.
 * AddAccessRights tags the five DocumentPanel buttons with edit and print rights and rebuilds the
 * view's commands.
 */
using System.Collections.Generic;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Plus.Invoices.Editors
{
    class InvoiceEditorProperties : IDocumentEditorProperties
    {
        /// <summary>
        /// Set once in the constructor and passed to the view model as its document service in
        /// ChangeProperties.
        /// </summary>
        private IInvoiceService invoiceService;

        public InvoiceEditorProperties(IInvoiceService invoiceService)
        {
            this.invoiceService = invoiceService;
        }
        // base on counterService counter settings
        public int HandledCounterNumber
        {
            get{ return DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Vat); }
        }  
        
        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            // The four items share the Invoice document type and differ only in label and in the
            // InvoiceTypes subtype, which is cast to short.
            var invoiceVatDocumentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.InvoiceVat, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.Vat };
            var invoiceRrDocumentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.RrInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.RR };
            var invoiceMpDocumentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.MpInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.VatMp };
            var invoiceProFormaDocumentTypeItem = new DocumentTypeItem() { DisplayString = DocumentStrings.ProformaInvoice, DocumentType = DocumentTypes.Invoice, DocumentSubtype = (short)InvoiceTypes.ProForma };
            // Keyed by each item's DisplayString, so the collection initializer throws if two of
            // these DocumentStrings labels are equal.
            viewModel.AvailableDocumentTypes = new System.Collections.Generic.Dictionary<string, DocumentTypeItem>()
                                                                                  {
                                                                                      { invoiceVatDocumentTypeItem.DisplayString, invoiceVatDocumentTypeItem },
                                                                                      { invoiceRrDocumentTypeItem.DisplayString, invoiceRrDocumentTypeItem },
                                                                                      { invoiceMpDocumentTypeItem.DisplayString, invoiceMpDocumentTypeItem },
                                                                                      { invoiceProFormaDocumentTypeItem.DisplayString, invoiceProFormaDocumentTypeItem },
                                                                                  };
            // The VAT item is preselected, and it is the same instance stored in the dictionary.
            viewModel.SelectedDocumentType = invoiceVatDocumentTypeItem;


        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel viewModel = documentEditorView.DataContext as DocumentEditorViewModel;

            viewModel.UsedDocumentService = invoiceService;
            viewModel.VatSummaryVisible = true;
            viewModel.DocumentTypeEditable = true;
            viewModel.PaymentVisible = true;
            viewModel.ContractorVisible = true;
            // The Marza and Mp editors also use -1, while the RR editor uses 1 and the pro forma
            // editor uses 0.
            viewModel.UsedStockChangeFactor = -1;
            viewModel.ContractorRequired = true;
            viewModel.PriceEditionPossible = true;
            // The && short-circuits, so UseStock is read only when a Stock section exists, and its
            // value must then be a non-null bool because .Value is read. When the test fails,
            // PerformStockAction keeps its previous value rather than being set to false.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock") && 
                 ((bool?)Configuration.Root["Stock"]["UseStock"].GetValue()).Value == true)
            {
                viewModel.PerformStockAction = true;
            }
            AddAccessRights(documentEditorView);
        }
        
        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // The DocumentPanel group must hold at least five buttons, and they are picked by
            // position, so reordering the registered buttons moves the rights to different
            // buttons.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];
                
            // Buttons 0, 3 and 4 need the edit right, button 1 needs both edit and print, and
            // button 2 needs only print.
            registeredButtons[0].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[1].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };
                
            registeredButtons[2].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoicePrintAccessRight(null) };

            registeredButtons[3].RequiredAccesRights = new[] { InvoiceAccessRights.GetInvoiceEditAccessRight(null) };

            registeredButtons[4].RequiredAccesRights = new[] {InvoiceAccessRights.GetInvoiceEditAccessRight(null)};

            // Runs after all five assignments so the rebuilt commands see the new rights.
            documentEditorView.RebuildCommands();
        }
    }
}
