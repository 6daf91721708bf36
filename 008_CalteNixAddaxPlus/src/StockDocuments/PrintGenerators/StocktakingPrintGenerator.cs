/*
 * Builds the printed stocktaking document with BasePrintGenerator's table helpers.
 */
using CalteNix.Addax.Documents;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Document = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Addax.Plus.StockDocuments.PrintGenerators
{
	internal class StocktakingPrintGenerator : BasePrintGenerator
	{
		public StocktakingPrintGenerator(IPaymentService paymentService) : base(paymentService)
		{
		}

		public override bool AddProductCodePossible
		{
			get { return true; }
		}

		public override int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Stocktaking); }
		}

		/// <summary>
		/// Uses the same section order, Receiver and Supplier labels and true flags as the
		/// goods-received print; only the header strings differ.
		/// </summary>
		public override void CreateDocumentContent(Document document)
		{
			AddHeaderTable(document, DocumentStrings.Stocktaking, DocumentStrings.StocktakingDuplicate);
			AddTopContractorsTables(document, StockDocumentsStrings.Receiver, StockDocumentsStrings.Supplier);

			AddItemsTable(document, null, true, true);

			AddSummaryTable(document, null, true);
			AddVatSummaryTable(document, null, true);

			AddSignatureTables(document, true);
		}

		/// <summary>
		/// Unlike goods received, contractor remarks and document receiver data are turned off
		/// here.
		/// </summary>
		public override bool AddContractorRemarksPossible
		{
			get { return false; }
		}

		public override bool AddDocumentReceiverData
		{
			get { return false; }
		}
	}
}
