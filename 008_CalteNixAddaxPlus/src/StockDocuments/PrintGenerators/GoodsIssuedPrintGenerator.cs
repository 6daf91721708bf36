/*
 * Builds the printed goods-issued document with BasePrintGenerator's table helpers, labelling the
 * contractors Giver and Receiver.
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
	internal class GoodsIssuedPrintGenerator : BasePrintGenerator
	{
		public GoodsIssuedPrintGenerator(IPaymentService paymentService) : base(paymentService)
		{
		}

		/// <summary>
		/// Only product codes are overridden here, so contractor remarks and receiver data keep the
		/// base class setting.
		/// </summary>
		public override bool AddProductCodePossible
		{
			get { return true; }
		}

		public override int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsIssued); }
		}

		/// <summary>
		/// Unlike the receipt generators, no VAT summary table is added. The items and summary
		/// tables take false as their boolean flag.
		/// </summary>
		public override void CreateDocumentContent(Document document)
		{
			AddHeaderTable(document, DocumentStrings.GoodsIssued, DocumentStrings.GoodsIssuedDuplicate);
			AddTopContractorsTables(document, StockDocumentsStrings.Giver, StockDocumentsStrings.Receiver);

			AddItemsTable(document, null, false, true);

			AddSummaryTable(document, null, false);

			AddSignatureTables(document, true);
		}
	}
}
