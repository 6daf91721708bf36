/*
 * Configures the document editor for goods-received documents and supplies the stock document type
 * list that GoodsIssuedEditorProperties also uses. ChangeInitialProperties loads that list into
 * the view model and preselects goods received. ChangeProperties then sets the stock documents
 * service, a stock change factor of 1, a required contractor, hidden payment and visible purchase
 * prices. It finally assigns stock-document access rights to the DocumentPanel buttons and
 * rebuilds the view's commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.StockDocuments.Properties
{
	public class GoodsReceivedEditorProperties : IDocumentEditorProperties
	{
		/// <summary>
		/// Injected service that ChangeProperties assigns as the editor's document service.
		/// </summary>
		private readonly IStockDocumentsService stockDocumentsService;

		public GoodsReceivedEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsReceived); }
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			// The view's DataContext must be a DocumentEditorViewModel, or this cast throws
			// InvalidCastException.
			var viewModel = (DocumentEditorViewModel) documentEditorView.DataContext;
			viewModel.AvailableDocumentTypes = CreateStockDocumentTypesList();
			// Single throws unless exactly one entry in the list has type GoodsReceived.
			viewModel.SelectedDocumentType =
				viewModel.AvailableDocumentTypes.Values.Single(type => type.DocumentType == DocumentTypes.GoodsReceived);
		}

		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel) documentEditorView.DataContext;

			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.DocumentTypeEditable = true;
			viewModel.VatSummaryVisible = true;
			// Factor 1 is the counterpart of the -1 set by the goods-issued editor.
			viewModel.UsedStockChangeFactor = 1;

			viewModel.ContractorVisible = true;
			viewModel.ContractorRequired = true;

			viewModel.PaymentVisible = false;

			viewModel.PriceEditionPossible = true;
			// Purchase prices are shown here, unlike in the goods-issued editor, which hides them.
			viewModel.PurchasePriceVisible = true;
			AddAccessRights(documentEditorView);
		}

		/// <summary>
		/// Uses the same button-to-right mapping as GoodsIssuedEditorProperties. The view must
		/// expose at least five DocumentPanel buttons, and the commands are rebuilt only after
		/// every right is set.
		/// </summary>
		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			var buttons = documentEditorView.registeredButtons["DocumentPanel"];

			buttons[0].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			buttons[1].RequiredAccesRights = new[]
				{StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight()};
			buttons[2].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight()};
			buttons[3].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			buttons[4].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			documentEditorView.RebuildCommands();
		}

		/// <summary>
		/// Builds a fresh dictionary on every call, keyed by each item's DisplayString, with six
		/// stock types all at subtype 0. Orders are not offered here, although
		/// StockDocumentsService lists orders with subtypes 20 to 25.
		/// </summary>
		public static Dictionary<string, DocumentTypeItem> CreateStockDocumentTypesList()
		{
			var receivedItem = new DocumentTypeItem {DisplayString = DocumentStrings.GoodsReceived,
				DocumentType = DocumentTypes.GoodsReceived, DocumentSubtype = 0};
			var SurplusReceivedItem = new DocumentTypeItem { DisplayString = DocumentStrings.SurplusReceived,
				DocumentType = DocumentTypes.SurplusReceived, DocumentSubtype = 0 };
			var issuedItem = new DocumentTypeItem { DisplayString = DocumentStrings.GoodsIssued,
				DocumentType = DocumentTypes.GoodsIssued, DocumentSubtype = 0 };
			var internalConsumptionItem = new DocumentTypeItem { DisplayString = DocumentStrings.InternalConsumption,
				DocumentType = DocumentTypes.InternalConsumption, DocumentSubtype = 0 };
			var createdItem = new DocumentTypeItem { DisplayString = DocumentStrings.GoodsCreated,
				DocumentType = DocumentTypes.GoodsCreated, DocumentSubtype = 0 };
			var stocktakingItem = new DocumentTypeItem { DisplayString = DocumentStrings.Stocktaking,
				DocumentType = DocumentTypes.Stocktaking, DocumentSubtype = 0 };

			// The initializer adds entries one by one, so two types with the same display string
			// would throw ArgumentException. Callers look types up with Single over Values, so
			// each DocumentType must also appear exactly once.
			return new Dictionary<string, DocumentTypeItem>
			       	{
			       		{receivedItem.DisplayString, receivedItem},
			       		{issuedItem.DisplayString, issuedItem},
			       		{createdItem.DisplayString, createdItem},
			       		{stocktakingItem.DisplayString, stocktakingItem},
			       		{internalConsumptionItem.DisplayString, internalConsumptionItem},
			       		{SurplusReceivedItem.DisplayString, SurplusReceivedItem}
			       	};
		}
	}
}
