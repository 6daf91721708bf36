/*
 * Sets up the shared document editor for internal consumption stock documents.
 * ChangeInitialProperties preselects this type from the shared stock type list. ChangeProperties
 * binds the stock service, sets a stock change factor of -1 and shows the purchase price while
 * keeping prices read-only. It then gates the panel buttons behind the stock edit and print
 * rights.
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
	class InternalConsumptionEditorProperties : IDocumentEditorProperties
	{
		//Fields
		private IStockDocumentsService stockDocumentsService;

//Properties
		public int HandledCounterNumber
		{
			// Recomputed on every read from the internal consumption type through DocumentHelpers.
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.InternalConsumption); }
		}

		//Constructors
		public InternalConsumptionEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.AvailableDocumentTypes = GoodsReceivedEditorProperties.CreateStockDocumentTypesList();
			// Single throws if the shared list holds no entry, or more than one entry, with the
			// internal consumption type.
			viewModel.SelectedDocumentType = viewModel.AvailableDocumentTypes.Values.Single(type => type.DocumentType == DocumentTypes.InternalConsumption);
		}

		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.VatSummaryVisible = true;
			viewModel.DocumentTypeEditable = true;
			// -1 is the opposite sign of the 1 used by the goods-created and surplus
			// configurations, and stocktaking uses 0.
			viewModel.UsedStockChangeFactor = -1;
			viewModel.PaymentVisible = false;
			viewModel.ContractorVisible = false;
			viewModel.ContractorRequired = false;
			// Resets any contractor kept from earlier editing, since no contractor is shown or
			// required for this type.
			viewModel.SelectedContractor = null;
			viewModel.PriceEditionPossible = false;
			viewModel.PurchasePriceVisible = true;
			AddAccessRights(documentEditorView);
		}

		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			// Indexes 0 to 4 must exist in the document panel registrations; a shorter list throws
			// before any rights are rebuilt.
			var documentButtonsRegistrations = documentEditorView.registeredButtons["DocumentPanel"];

			documentButtonsRegistrations[0].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			// Button 1 lists both the edit and the print right, unlike the edit-only buttons 0, 3
			// and 4 and the print-only button 2.
			documentButtonsRegistrations[1].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[2].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[3].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[4].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };

			// Called once after the assignments so the commands are rebuilt with all five rights
			// in place.
			documentEditorView.RebuildCommands();
		}
	}
}
