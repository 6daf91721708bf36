/*
 * Sets up the shared document editor for stocktaking documents. Instead of the shared stock type
 * list, ChangeInitialProperties offers a one-entry list holding only stocktaking, with subtype 0.
 * ChangeProperties binds the stock service, sets a stock change factor of 0 and shows the purchase
 * price with prices read-only. It then gates the panel buttons behind the stock edit and print
 * rights.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Collections.Generic;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus.StockDocuments.Properties
{
	class StocktakingEditorProperties : IDocumentEditorProperties
	{
		//Fields
		private IStockDocumentsService stockDocumentsService;

//Properties
		public int HandledCounterNumber
		{
			// Recomputed on each read from the stocktaking type through DocumentHelpers.
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Stocktaking); }
		}

		//Constructors
		public StocktakingEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			// The display string comes from the resource for the current culture and also serves
			// as the dictionary key below, so that lookup must return a non-null string.
			var stockDocumentType = new DocumentTypeItem() { DisplayString = DocumentStrings.ResourceManager.GetString("Stocktaking", ApplicationContext.CurrentCulture), DocumentType = DocumentTypes.Stocktaking, DocumentSubtype = 0 };
			var stockDocumentTypesList = new Dictionary<string, DocumentTypeItem>() {
				{ stockDocumentType.DisplayString, stockDocumentType }
			};
			// With a single entry, the type can stay editable yet has only one choice to pick.
			viewModel.AvailableDocumentTypes = stockDocumentTypesList;
			viewModel.SelectedDocumentType = stockDocumentType;
		}

		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.VatSummaryVisible = true;
			viewModel.DocumentTypeEditable = true;
			// 0 differs from the 1 used for goods created and the -1 used for internal
			// consumption.
			viewModel.UsedStockChangeFactor = 0;
			viewModel.PaymentVisible = false;
			viewModel.ContractorVisible = false;
			viewModel.ContractorRequired = false;
			// Drops any contractor carried from earlier editing, because contractor fields are
			// hidden and not required.
			viewModel.SelectedContractor = null;
			viewModel.PriceEditionPossible = false;
			viewModel.PurchasePriceVisible = true;
			AddAccessRights(documentEditorView);
		}

		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			// The five indexed registrations must already exist in the document panel in a fixed
			// order, or the indexing throws.
			var documentButtonsRegistrations = documentEditorView.registeredButtons["DocumentPanel"];

			documentButtonsRegistrations[0].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[1].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[2].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[3].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[4].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };

			// Rebuilt after every button has its rights, so no command is built with a partial
			// set.
			documentEditorView.RebuildCommands();
		}
	}
}
