/*
 * Sets up the shared document editor for surplus-received stock documents. Like stocktaking,
 * ChangeInitialProperties builds a one-entry type list with subtype 0 and selects it directly,
 * rather than using the shared stock type list. ChangeProperties binds the stock service, sets a
 * stock change factor of 1 and shows the purchase price with prices read-only. It then gates the
 * panel buttons behind the stock edit and print rights.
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
	public class SurplusReceivedEditorProperties : IDocumentEditorProperties
	{
		//Fields
		private IStockDocumentsService stockDocumentsService;

//Properties
		public int HandledCounterNumber
		{
			// Recomputed on each read from the surplus-received type through DocumentHelpers.
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.SurplusReceived); }
		}

		//Constructors
		public SurplusReceivedEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			// The localized name doubles as the dictionary key below, so the resource lookup for
			// the current culture must yield a non-null string.
			var stockDocumentType = new DocumentTypeItem() { DisplayString = DocumentStrings.ResourceManager.GetString("SurplusReceived", ApplicationContext.CurrentCulture), DocumentType = DocumentTypes.SurplusReceived, DocumentSubtype = 0 };
			var stockDocumentTypesList = new Dictionary<string, DocumentTypeItem>() {
				{ stockDocumentType.DisplayString, stockDocumentType }
			};
			viewModel.AvailableDocumentTypes = stockDocumentTypesList;
			// Selects the very instance stored in the list, so the selection is an entry of
			// AvailableDocumentTypes.
			viewModel.SelectedDocumentType = stockDocumentType;
		}

		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.DocumentTypeEditable = true;
			viewModel.VatSummaryVisible = true;
			// 1 is the same sign as goods created and the opposite of internal consumption's -1.
			viewModel.UsedStockChangeFactor = 1;
			viewModel.PaymentVisible = false;
			viewModel.ContractorVisible = false;
			viewModel.ContractorRequired = false;
			// Removes any contractor kept from earlier editing, as this type neither shows nor
			// requires one.
			viewModel.SelectedContractor = null;
			viewModel.PriceEditionPossible = false;
			viewModel.PurchasePriceVisible = true;
			AddAccessRights(documentEditorView);
		}

		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			// Expects at least five registered document panel buttons in a fixed order; a shorter
			// list throws.
			var documentButtonsRegistrations = documentEditorView.registeredButtons["DocumentPanel"];

			documentButtonsRegistrations[0].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[1].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[2].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight() };
			documentButtonsRegistrations[3].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };
			documentButtonsRegistrations[4].RequiredAccesRights = new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() };

			// Rebuilt only after all five rights are set, so the commands reflect the complete
			// set.
			documentEditorView.RebuildCommands();
		}
	}
}
