using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Windows;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;

namespace CalteNix.Addax.Plus.Receipts
{
    /// <summary>
    /// Used to change view properties
    /// </summary>
    class ReceiptDocumentEditorProperties : IDocumentEditorProperties
    {
        /// <summary>
        /// Set once by the constructor and handed to the view model as its document service in
        /// ChangeProperties.
        /// </summary>
        private IReceiptService receiptService;
        public ReceiptDocumentEditorProperties(IReceiptService receiptService)
        {
            this.receiptService = receiptService;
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
                return DocumentHelpers.GetCounterNumber(Enumerations.DocumentTypes.Receipt, (int)ReceiptTypes.Normal);
            }
        }
        /// <summary>
        /// Changes view properties when elements are not available or have not been initialized
        /// </summary>
        /// <param name="documentEditorView">The document editor view.</param>
        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            // The cast throws if the DataContext is not a DocumentEditorViewModel, so the view
            // model must be bound before this runs.
            DocumentEditorViewModel editorViewModel = (DocumentEditorViewModel)((FrameworkElement)documentEditorView).DataContext;
            DocumentTypeItem receipt = new DocumentTypeItem
            {
                DisplayString = ReceiptStrings.ResourceManager.GetString("Receipt", ApplicationContext.CurrentCulture),
                DocumentType = Enumerations.DocumentTypes.Receipt,
                DocumentSubtype = (short)ReceiptTypes.Normal
            };
            // Receipt is the only type offered, so the type selector has a single entry.
            editorViewModel.AvailableDocumentTypes = new System.Collections.Generic.Dictionary<string, DocumentTypeItem>
            {
                {receipt.DisplayString, receipt}
            };
            editorViewModel.SelectedDocumentType = receipt;
        }

        /// <summary>
        /// Changes view properties before documents are open
        /// </summary>
        /// <param name="documentEditorView">The document editor view.</param>
        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel editorViewModel = (DocumentEditorViewModel)((FrameworkElement)documentEditorView).DataContext;

            editorViewModel.UsedDocumentService = receiptService;
            editorViewModel.VatSummaryVisible = true;
            // With one type available there is nothing to switch to, so the type is locked.
            editorViewModel.DocumentTypeEditable = false;
            editorViewModel.PaymentVisible = true;
            editorViewModel.ContractorVisible = true;
            // A factor of -1 makes a receipt lower stock, unlike the purchase editors, which use
            // zero.
            editorViewModel.UsedStockChangeFactor = -1;
            editorViewModel.PriceEditionPossible = true;

            // The "Stock" key is checked first so an unconfigured stock section skips the block
            // instead of throwing; the cast throws if UseStock is not a bool. When the block is
            // skipped, PerformStockAction is left as it was.
            if (Config.Configuration.Root.ChildrenDictionary.ContainsKey("Stock") && (bool)Config.Configuration.Root["Stock"]["UseStock"].GetValue())
            {
                editorViewModel.PerformStockAction = true;
            }

            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// Adds the access rights to defined user interface elements.
        /// </summary>
        /// <param name="documentEditorView">The document editor window.</param>
        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // Assumes the "DocumentPanel" key exists and holds at least five buttons in this fixed
            // order; a missing key or a shorter list throws.
            var registeredButtons = documentEditorView.registeredButtons["DocumentPanel"];
            registeredButtons[0].RequiredAccesRights = new AccessRight[] { ReceiptAccessRights.GetReceiptEditAccessRight() };  // Save as
            // The print invoice button needs both the receipt edit right and the receipt print
            // right.
            registeredButtons[1].RequiredAccesRights = new AccessRight[] { ReceiptAccessRights.GetReceiptEditAccessRight(), ReceiptAccessRights.GetReceiptPrintAccessRight() }; // Print invoice
            registeredButtons[2].RequiredAccesRights = new AccessRight[] { ReceiptAccessRights.GetReceiptPrintAccessRight() }; // Print
            registeredButtons[3].RequiredAccesRights = new AccessRight[] { ReceiptAccessRights.GetReceiptEditAccessRight() };  // Delete
            registeredButtons[4].RequiredAccesRights = new AccessRight[] { ReceiptAccessRights.GetReceiptEditAccessRight() };  // Save
            // Without this call the rights set above have no effect on the existing commands.
            documentEditorView.RebuildCommands();
        }
    }
}
