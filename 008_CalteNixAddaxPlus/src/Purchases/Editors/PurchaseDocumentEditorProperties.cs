/*
 * Sets up the shared document editor for plain purchase documents, subtype Document. It has the
 * same three steps as the order editor and differs only in the counter subtype and the preselected
 * type. HandledCounterNumber names the counter. ChangeInitialProperties fills the type picker.
 * ChangeProperties sets the service, flags and button rights. Both change methods cast the view's
 * DataContext to DocumentEditorViewModel, so that view model must be attached before either is
 * called.
 */
using Autofac;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Invoices;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;

namespace CalteNix.Addax.Plus.Purchases.Editors
{
    /// <summary>
    /// Purchase document editor properties
    /// </summary>
    class PurchaseDocumentEditorProperties : IDocumentEditorProperties
    {
        /// <summary>
        /// Set once in the constructor and later assigned to the view model as the service it uses
        /// for loading, numbering and saving.
        /// </summary>
        private IPurchaseService purchaseService;
        public PurchaseDocumentEditorProperties(IPurchaseService purchaseService)
        {
            this.purchaseService = purchaseService;
        }
        /// <summary>
        /// Gets a number of counter witch is manage by this view model
        /// </summary>
        /// <value>
        /// Counter number.
        /// </value>
        public int HandledCounterNumber
        {
            get
            {
                // The counter is chosen from the purchase document type with the Document subtype.
                // Here the subtype is cast to int, where the order editor casts it to short.
                return DocumentHelpers.GetCounterNumber(Enumerations.DocumentTypes.PurchaseDocument, (int)PurchaseSybtypes.Document);
            }
        }
        /// <summary>
        /// Changes view properties when elements are not available or have not been initialized
        /// </summary>
        /// <param name="documentEditorView">The document editor view.</param>
        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            // The explicit cast fails with InvalidCastException when the DataContext holds any
            // other type.
            DocumentEditorViewModel editorViewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
            // Each item pairs the purchase document type with one subtype (Document, Order or
            // Pricing), and its label is read from the purchase resources in the current culture.
            DocumentTypeItem purchaseDocument = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("PurchaseDocument", ApplicationContext.CurrentCulture),
                DocumentType = Enumerations.DocumentTypes.PurchaseDocument,
                DocumentSubtype = (short)PurchaseSybtypes.Document
            };
            DocumentTypeItem purchase = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("Order", ApplicationContext.CurrentCulture),
                DocumentType = Enumerations.DocumentTypes.PurchaseDocument,
                DocumentSubtype = (short)PurchaseSybtypes.Order
            };
            DocumentTypeItem purchasePricingRequest = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("PricingRequest", ApplicationContext.CurrentCulture),
                DocumentType = Enumerations.DocumentTypes.PurchaseDocument,
                DocumentSubtype = (short)PurchaseSybtypes.Pricing
            };
            // The localized labels act as dictionary keys, so two identical translations would
            // make the initializer throw ArgumentException.
            editorViewModel.AvailableDocumentTypes = new System.Collections.Generic.Dictionary<string, DocumentTypeItem>
            {
                {purchaseDocument.DisplayString,purchaseDocument},
                {purchase.DisplayString,purchase},
                {purchasePricingRequest.DisplayString,purchasePricingRequest}
            };
            // Unlike the order editor, this preselects the plain purchase document, while the
            // order and pricing request stay selectable.
            editorViewModel.SelectedDocumentType = purchaseDocument;
        }

        /// <summary>
        /// Changes view properties before documents are open
        /// </summary>
        /// <param name="documentEditorView">The document editor view.</param>
        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel editorViewModel = (DocumentEditorViewModel)documentEditorView.DataContext;

            editorViewModel.UsedDocumentService = purchaseService;
            editorViewModel.VatSummaryVisible = true;
            editorViewModel.DocumentTypeEditable = true;
            editorViewModel.PaymentVisible = true;
            editorViewModel.ContractorVisible = true;
            // A factor of 0 with PerformStockAction false sets the editor to make no stock change
            // for purchase documents.
            editorViewModel.UsedStockChangeFactor = 0;
            editorViewModel.ContractorRequired = true;
            editorViewModel.PriceEditionPossible = true;
            editorViewModel.PurchasePriceVisible = true;
            editorViewModel.PerformStockAction = false;

            // This is called last, after every view model flag is set.
            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// Adds the access rights to defined user interface elements.
        /// </summary>
        /// <param name="documentEditorView">The document editor window.</param>
        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // The five buttons are reached by index, which relies on the DocumentPanel
            // registration order and on at least five entries. Save as, Delete and Save need the
            // purchase edit right, Print needs purchase print, and Print invoice needs both
            // purchase edit and invoice print.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];
            registeredButtons[0].RequiredAccesRights = new AccessRight[] {PurchaseAccessRights.GetPurchaseEditAccessRight()};  // Save as
            registeredButtons[1].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchaseEditAccessRight(), InvoiceAccessRights.GetInvoicePrintAccessRight() }; // Print invoice
            registeredButtons[2].RequiredAccesRights = new AccessRight[] {PurchaseAccessRights.GetPurchasePrintAccessRight()};   // Print
            registeredButtons[3].RequiredAccesRights = new AccessRight[] {PurchaseAccessRights.GetPurchaseEditAccessRight()};   // Delete
            registeredButtons[4].RequiredAccesRights = new AccessRight[] {PurchaseAccessRights.GetPurchaseEditAccessRight()};   // Save
            // This runs only after every button has its rights, so the rebuilt commands reflect
            // them.
            documentEditorView.RebuildCommands();
        }
    }
}
