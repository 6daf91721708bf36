/*
 * Builds the printed surplus-received document with BasePrintGenerator's table helpers.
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
	internal class SurplusReceivedPrintGenerator : BasePrintGenerator
	{
		public SurplusReceivedPrintGenerator(IPaymentService paymentService) : base(paymentService)
		{
		}

		public override bool AddProductCodePossible
		{
			get { return true; }
		}

		public override int HandledCounterNumber
		{
			get { return DocumentHelpers.GetCounterNumber(DocumentTypes.SurplusReceived); }
		}

		/// <summary>
		/// Labels the contractors Giver and Supplier, a pair no other stock print uses. Items,
		/// summary and VAT tables all take true, as in the goods-received print.
		/// </summary>
		public override void CreateDocumentContent(Document document)
		{
			AddHeaderTable(document, DocumentStrings.SurplusReceived, DocumentStrings.SurplusReceivedDuplicate);
			AddTopContractorsTables(document, StockDocumentsStrings.Giver, StockDocumentsStrings.Supplier);

			AddItemsTable(document, null, true, true);

			AddSummaryTable(document, null, true);
			AddVatSummaryTable(document, null, true);

			AddSignatureTables(document, true);
		}

		/// <summary>
		/// Contractor remarks and document receiver data are turned off here.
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
