/*
 * Sets up the document editor for purchase pricing requests. ChangeInitialProperties fills the
 * type selector with the three purchase subtypes (0, 1 and 2) and preselects subtype 2.
 * ChangeProperties binds the view model to the purchase service, sets its visibility, editing and
 * stock flags, and then calls AddAccessRights. AddAccessRights assigns required rights to the
 * first five buttons of the "DocumentPanel" panel and rebuilds the view's commands.
 * HandledCounterNumber gives the Purchase/2 counter, the same subtype that ChangeInitialProperties
 * preselects.
 */
using System.Collections.Generic;
using System.Text;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Windows;
using CalteNix.Addax.Plus.Invoices;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.Plus.Purchases.Editors
{
    class PricingEditorProperties : IDocumentEditorProperties
    {
        /// <summary>
        /// Set once by the constructor and handed to the view model in ChangeProperties as its
        /// document service.
        /// </summary>
        private IPurchaseService purchaseService;

        public PricingEditorProperties(IPurchaseService purchaseService)
        {
            this.purchaseService = purchaseService;
        }

        #region IDocumentEditorProperties Members

        public int HandledCounterNumber
        {
            // Subtype 2 matches the pricingType entry below, so this editor's counter and its
            // preselected type agree.
            get { return DocumentHelpers.GetCounterNumber(CalteNix.Addax.Enumerations.DocumentTypes.Purchase, 2); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel documentViewModel = (DocumentEditorViewModel)documentEditorView.DataContext;

            DocumentTypeItem purchaseType = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("PurchaseDocument", ApplicationContext.CurrentCulture),
                DocumentType = CalteNix.Addax.Enumerations.DocumentTypes.Purchase,
                DocumentSubtype = 0
            };
            DocumentTypeItem orderType = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("Order", ApplicationContext.CurrentCulture),
                DocumentType = CalteNix.Addax.Enumerations.DocumentTypes.Purchase,
                DocumentSubtype = 1
            };
            DocumentTypeItem pricingType = new DocumentTypeItem
            {
                DisplayString = PurchaseStrings.ResourceManager.GetString("PricingRequest", ApplicationContext.CurrentCulture),
                DocumentType = CalteNix.Addax.Enumerations.DocumentTypes.Purchase,
                DocumentSubtype = 2
            };
            // The dictionary is keyed by the localized display text, so the initializer's Add
            // would throw ArgumentException if two of the three resource strings were identical.
            documentViewModel.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { purchaseType.DisplayString, purchaseType }, { orderType.DisplayString, orderType }, { pricingType.DisplayString, pricingType } };
            // This is the same pricingType instance that is stored in the dictionary, so the
            // selection refers to one of its values.
            documentViewModel.SelectedDocumentType = pricingType;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel documentViewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
            // The service comes from the constructor, which lets this editor load and save through
            // the purchase service.
            documentViewModel.UsedDocumentService = purchaseService;
            documentViewModel.VatSummaryVisible = true;
            documentViewModel.DocumentTypeEditable = true;
            documentViewModel.PaymentVisible = true;
            documentViewModel.ContractorVisible = true;
            // The stock factor is 0 and PerformStockAction is false, so both stock settings are
            // off for this document kind.
            documentViewModel.UsedStockChangeFactor = 0;
            documentViewModel.ContractorRequired = true;
            documentViewModel.PriceEditionPossible = true;
            documentViewModel.PurchasePriceVisible = true;
            documentViewModel.PerformStockAction = false;
            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// This method is public static and works only on the view passed in. The registeredButtons
        /// indexer throws KeyNotFoundException if no "DocumentPanel" entry exists, and indexes 0 to
        /// 4 need at least five buttons. Button 1 needs both the purchase edit right and the
        /// invoice print right. Buttons 0, 3 and 4 need only the edit right, and button 2 needs
        /// only the print right.
        /// </summary>
        public static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            var saveButtons = documentEditorView.registeredButtons["DocumentPanel"];
            saveButtons[0].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchaseEditAccessRight(null) };
            saveButtons[1].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchaseEditAccessRight(null), InvoiceAccessRights.GetInvoicePrintAccessRight(null) };
            saveButtons[2].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchasePrintAccessRight(null) };
            saveButtons[3].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchaseEditAccessRight(null) };
            saveButtons[4].RequiredAccesRights = new AccessRight[] { PurchaseAccessRights.GetPurchaseEditAccessRight(null) };
            // This runs after all five assignments, so the rebuild sees the complete set of
            // requirements.
            documentEditorView.RebuildCommands();
        }

        #endregion
    }
}
