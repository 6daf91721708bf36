/*
 * Configures the shared document editor for client orders of subtype 0. ChangeInitialProperties
 * narrows the type picker to a single client order entry and sets labels and column visibility.
 * ChangeProperties binds the client order service, switches stock actions off and hides the price
 * label and editor. It then calls AddAccessRights, which puts edit and print rights on the first
 * five document panel buttons and rebuilds the view's commands. Both public methods cast the
 * view's DataContext to DocumentEditorViewModel, so the view must already carry that view model.
 */
using System.Collections.Generic;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using System;
using CalteNix.Addax.Users;
using System.Windows;

namespace CalteNix.Addax.Documents.Entities
{
    class ClientOrderEditorProperties : IDocumentEditorProperties
    {
        private IClientOrderService clientOrderService;

        public ClientOrderEditorProperties(IClientOrderService clientOrderService)
        {
            this.clientOrderService = clientOrderService;
        }
        /// <summary>
        /// Counter number for client order subtype 0, the same type and subtype pair placed in the
        /// type item below, so the two must be changed together.
        /// </summary>
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.ClientOrder, 0); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            var documentTypeItem = new DocumentTypeItem
                                       {
                                           DisplayString = DocumentStrings.ResourceManager.GetString("ClientOrder", ApplicationContext.CurrentCulture),
                                           DocumentType = DocumentTypes.ClientOrder,
                                           DocumentSubtype = 0
                                       };
            // The dictionary holds one entry keyed by its localized display string, so the user
            // cannot pick another document type.
            viewModel.AvailableDocumentTypes = new Dictionary<String, DocumentTypeItem>
                                               {{documentTypeItem.DisplayString, documentTypeItem}};
            viewModel.SelectedDocumentType = documentTypeItem;
            viewModel.PaymentVisible = false;
            viewModel.ContractorRequired = true;
            viewModel.SaleTimeLabel = DocumentStrings.ResourceManager.GetString("PickUpTime", ApplicationContext.CurrentCulture);
            viewModel.PurchasePriceVisible = true;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            viewModel.UsedDocumentService = clientOrderService;
            // A stock change factor of 0 with PerformStockAction and StockActionPossible both
            // false; correction bills use -1 instead.
            viewModel.UsedStockChangeFactor = 0;
            viewModel.VatSummaryVisible = true;
            viewModel.DocumentTypeEditable = true;
            viewModel.ContractorRequired = false;
            viewModel.PerformStockAction = false;
            viewModel.StockActionPossible = false;
            viewModel.ContainerColumnVisible = true;
            viewModel.VatSummaryVisible = false;
            viewModel.SizeColumnVisible = true;
            viewModel.ContainerSizeEditorVisible = true;
            // These two controls are reached directly on the view rather than through the view
            // model, and they are hidden only in this client order setup.
            documentEditorView.PriceLabel.Visibility = Visibility.Collapsed;
            documentEditorView.PriceDecimalEditor.Visibility = Visibility.Collapsed;
            AddAccessRights(documentEditorView);
        }

        private static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            // The buttons are addressed by position, so the "DocumentPanel" entry must exist and
            // hold at least five buttons.
            var buttonsList = documentEditorView.registeredButtons["DocumentPanel"];
            // Each right is fetched with a null argument. The first, fourth and fifth buttons need
            // only the edit right, and the third needs only the print right.
            buttonsList[0].RequiredAccesRights = new[]
                                                 {
                                                     ClientOrderAccessRights.GetClientOrderEditAccessRight(null)
                                                 };
            // The second button also needs the client order print right.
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
            // Called once, after all five right lists are assigned, so the rebuild sees every one
            // of them.
            documentEditorView.RebuildCommands();
        }
    }
}
