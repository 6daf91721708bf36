/*
 * Sets up the shared document editor for goods-created stock documents. ChangeInitialProperties
 * fills the type list and preselects this type. ChangeProperties binds the stock service, hides
 * the contractor and payment fields and sets a stock change factor of 1. It then gates the panel
 * buttons behind the stock edit and print rights.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Linq;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus.StockDocuments.Properties
{
	class GoodsCreatedEditorProperties : IDocumentEditorProperties
	{
		//Fields
		private IStockDocumentsService stockDocumentsService;

//Properties
		public int HandledCounterNumber
		{
			// Recomputed on every read from the goods-created type, so it always matches what
			// DocumentHelpers maps that type to.
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsCreated); }
		}

		//Constructors
		public GoodsCreatedEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.AvailableDocumentTypes = GoodsReceivedEditorProperties.CreateStockDocumentTypesList();
			// Single throws unless exactly one entry in the shared stock type list has the
			// goods-created type, so that list must hold it exactly once.
			viewModel.SelectedDocumentType = viewModel.AvailableDocumentTypes.Values.Single(type => type.DocumentType == DocumentTypes.GoodsCreated);
		}

		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.VatSummaryVisible = true;
			viewModel.DocumentTypeEditable = true;
			viewModel.PaymentVisible = false;
			viewModel.ContractorVisible = false;
			viewModel.ContractorRequired = false;
			// Clears any contractor left over from earlier editing, because this type hides and
			// does not require one.
			viewModel.SelectedContractor = null;
			viewModel.UsedStockChangeFactor = 1;
			viewModel.PriceEditionPossible = false;
			viewModel.PurchasePriceVisible = false;
			AddAccessRights(documentEditorView);
		}

		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			// The indexes below assume the document panel registered at least five buttons in a
			// fixed order; with fewer, the indexing throws.
			var documentButtonsRegistrations = documentEditorView.registeredButtons["DocumentPanel"];

			documentButtonsRegistrations[0].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[1].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[2].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[3].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[4].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };

			// Runs only after all five buttons are assigned, so the rebuilt commands see the new
			// rights together.
			documentEditorView.RebuildCommands();
		}
	}
}
