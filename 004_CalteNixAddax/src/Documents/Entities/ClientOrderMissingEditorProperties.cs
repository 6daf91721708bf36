/*
 * Configures the shared document editor for client order subtype 1, labelled from the
 * ClientOrderMissing resource. It follows the same flow as the subtype 0 client order setup: a
 * single-entry type picker, its own service, stock actions off, and the same edit and print rights
 * on the first five document panel buttons before the commands are rebuilt. Unlike that setup, it
 * leaves payment visibility, the price controls, StockActionPossible and the initial
 * ContractorRequired value as the view model already has them.
 */
using System.Collections.Generic;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using System;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Entities
{
    class ClientOrderMissingEditorProperties : IDocumentEditorProperties
    {
        private IClientOrderMissingService clientOrderMissingService;

        public ClientOrderMissingEditorProperties(IClientOrderMissingService clientOrderMissingService)
        {
            this.clientOrderMissingService = clientOrderMissingService;
        }
        public int HandledCounterNumber
        {
            // Counter number for client order subtype 1. It must match the DocumentSubtype in the
            // type item below, so that the counter and the selected type refer to the same pair.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.ClientOrder, 1); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            var documentTypeItem = new DocumentTypeItem
                                       {
                                           DisplayString = DocumentStrings.ResourceManager.GetString("ClientOrderMissing", ApplicationContext.CurrentCulture),
                                           DocumentType = DocumentTypes.ClientOrder,
                                           DocumentSubtype = 1
                                       };
            // Only one type is offered, keyed by its display string from the current culture's
            // resources.
            viewModel.AvailableDocumentTypes = new Dictionary<String, DocumentTypeItem>
                                               {{documentTypeItem.DisplayString, documentTypeItem}};
            viewModel.SelectedDocumentType = documentTypeItem;
            viewModel.SaleTimeLabel = DocumentStrings.ResourceManager.GetString("PickUpTime", ApplicationContext.CurrentCulture);
            viewModel.PurchasePriceVisible = true;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            viewModel.UsedDocumentService = clientOrderMissingService;
            // Sets a stock change factor of 0 and turns PerformStockAction off.
            // StockActionPossible is not set here, so it keeps whatever value the view model
            // already holds.
            viewModel.UsedStockChangeFactor = 0;
            viewModel.VatSummaryVisible = true;
            viewModel.DocumentTypeEditable = true;
            viewModel.ContractorRequired = false;
            viewModel.PerformStockAction = false;
            // Container and size columns and the container size editor are shown, as in the
            // subtype 0 setup.
            viewModel.ContainerColumnVisible = true;
            viewModel.SizeColumnVisible = true;
            viewModel.ContainerSizeEditorVisible = true;
            AddAccessRights(documentEditorView);
        }

        private static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // The buttons are addressed by position, so the "DocumentPanel" entry must hold at
            // least five buttons.
            var buttonsList = documentEditorView.registeredButtons["DocumentPanel"];
            // The first, fourth and fifth buttons need the edit right, the second needs both edit
            // and print, and the third needs only print. Each right is fetched with a null
            // argument.
            buttonsList[0].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderEditAccessRight(null)
                                                 };
            buttonsList[1].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderEditAccessRight(null),
                                                     ClientOrderAccessRights.GetClientOrderPrintAccessRight(null)
                                                 };
            buttonsList[2].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderPrintAccessRight(null)
                                                 };
            buttonsList[3].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderEditAccessRight(null)
                                                 };
            buttonsList[4].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderEditAccessRight(null)
                                                 }; 
            // Rebuilt once, after all five right lists are assigned.
            documentEditorView.RebuildCommands();
        }
    }
}
