/*
 * Builds the printed goods-created document as a MigraDoc layout with the table helpers of
 * BasePrintGenerator.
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
	internal class GoodsCreatedPrintGenerator : BasePrintGenerator
	{
		public GoodsCreatedPrintGenerator(IPaymentService paymentService) : base(paymentService)
		{
		}

		public override bool AddProductCodePossible
		{
			get { return true; }
		}

		/// <summary>
		/// Ties this generator to the goods-created counter, using the same DocumentHelpers lookup
		/// as the editor properties.
		/// </summary>
		public override int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsCreated); }
		}

		/// <summary>
		/// Sections are added top to bottom in this order, with Receiver and Supplier as contractor
		/// labels. The items, summary and VAT tables get false as their boolean argument, where the
		/// goods-received generator passes true.
		/// </summary>
		public override void CreateDocumentContent(Document document)
		{
			AddHeaderTable(document, DocumentStrings.GoodsCreated, DocumentStrings.GoodsCreatedDuplicate);
			AddTopContractorsTables(document, StockDocumentsStrings.Receiver, StockDocumentsStrings.Supplier);

			AddItemsTable(document, null, false, true);

			AddSummaryTable(document, null, false);
			AddVatSummaryTable(document, null, false);

			AddSignatureTables(document, true);
		}

		/// <summary>
		/// Contractor remarks and document receiver data are switched off for this document.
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
