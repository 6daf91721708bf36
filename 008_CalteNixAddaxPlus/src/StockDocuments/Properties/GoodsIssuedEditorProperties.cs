/*
 * Configures the shared document editor for goods-issued documents. ChangeInitialProperties fills
 * the type selector from the stock type list of GoodsReceivedEditorProperties and preselects goods
 * issued. ChangeProperties then points the editor at the stock documents service and sets its
 * visibility and editability flags. It finally attaches stock-document access rights to the
 * editor's DocumentPanel buttons and rebuilds the commands.
 */
using System.Linq;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.StockDocuments.Properties
{
	internal class GoodsIssuedEditorProperties : IDocumentEditorProperties
	{
		/// <summary>
		/// Injected service that ChangeProperties hands to the editor as its document service.
		/// </summary>
		private readonly IStockDocumentsService stockDocumentsService;

		public GoodsIssuedEditorProperties(IStockDocumentsService stockDocumentsService)
		{
			this.stockDocumentsService = stockDocumentsService;
		}

		public int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsIssued); }
		}

		public void ChangeInitialProperties(DocumentEditorView documentEditorView)
		{
			// The view's DataContext must be a DocumentEditorViewModel, or this cast throws
			// InvalidCastException.
			var viewModel = (DocumentEditorViewModel) documentEditorView.DataContext;

			viewModel.AvailableDocumentTypes = GoodsReceivedEditorProperties.CreateStockDocumentTypesList();
			// Single throws unless exactly one entry has type GoodsIssued; the shared list holds
			// one entry per type.
			viewModel.SelectedDocumentType =
				viewModel.AvailableDocumentTypes.Values.Single(type => type.DocumentType == DocumentTypes.GoodsIssued);
		}


		public void ChangeProperties(DocumentEditorView documentEditorView)
		{
			var viewModel = (DocumentEditorViewModel) documentEditorView.DataContext;

			viewModel.UsedDocumentService = stockDocumentsService;
			viewModel.VatSummaryVisible = true;
			viewModel.DocumentTypeEditable = true;
			// The factor is -1 here, the opposite sign to the 1 set by the goods-received editor.
			viewModel.UsedStockChangeFactor = -1;

			viewModel.ContractorVisible = true;
			viewModel.ContractorRequired = true;

			viewModel.PaymentVisible = false;

			viewModel.PriceEditionPossible = true;
			// Purchase prices are hidden here, while the goods-received editor shows them.
			viewModel.PurchasePriceVisible = false;
			AddAccessRights(documentEditorView);
		}

		private static void AddAccessRights(DocumentEditorView documentEditorView)
		{
			// The view must have registered a DocumentPanel button set with at least five buttons,
			// since they are indexed directly.
			var buttons = documentEditorView.registeredButtons["DocumentPanel"];

			buttons[0].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			// Button 1 needs both edit and print rights, button 2 only print, and buttons 0, 3 and
			// 4 only edit.
			buttons[1].RequiredAccesRights = new[]
				{StockDocumentsAccessRights.GetStockDocumentsEditAccessRight(), StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight()};
			buttons[2].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsPrintAccessRight()};
			buttons[3].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			buttons[4].RequiredAccesRights = new[] {StockDocumentsAccessRights.GetStockDocumentsEditAccessRight()};
			// Commands are rebuilt once, after all rights are assigned, so that they pick up the
			// new requirements.
			documentEditorView.RebuildCommands();
		}
	}
}
