/*
 * Builds the printed goods-received document with BasePrintGenerator's table helpers, labelling
 * the contractors Receiver and Supplier.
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
	internal class GoodsReceivedPrintGenerator : BasePrintGenerator
	{
		public GoodsReceivedPrintGenerator(IPaymentService paymentService) : base(paymentService)
		{
		}

		/// <summary>
		/// Contractor remarks and receiver data are not overridden, so the base class setting
		/// applies.
		/// </summary>
		public override bool AddProductCodePossible
		{
			get { return true; }
		}

		public override int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsReceived); }
		}

		/// <summary>
		/// Passes true to the items, summary and VAT tables, where the goods-created and
		/// goods-issued generators pass false.
		/// </summary>
		public override void CreateDocumentContent(Document document)
		{
			AddHeaderTable(document, DocumentStrings.GoodsReceived, DocumentStrings.GoodsReceivedDuplicate);
			AddTopContractorsTables(document, StockDocumentsStrings.Receiver, StockDocumentsStrings.Supplier);

			AddItemsTable(document, null, true, true);

			AddSummaryTable(document, null, true);
			AddVatSummaryTable(document, null, true);

			AddSignatureTables(document, true);
		}
	}
}
