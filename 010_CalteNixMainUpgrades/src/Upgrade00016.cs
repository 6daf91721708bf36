/*
 * Adds two containers, DocumentNumbers and ResetTypes, under the DocumentsSettings node from
 * upgrade 11. It then fills them with one leaf per document kind: KP payments, money-transfer
 * payments, with-document payments and bills. Each leaf is set from
 * DocumentHelpers.GetCounterNumber for its document type, plus the subtype for payments. The tree
 * is saved once at the end.
 */
using System;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 16, Version = 1, ForceNewVersion = true)]
	public class Upgrade00016 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			// Configuration here is the imported CalteNix.Addax.Config class, the same one upgrade
			// 11 reaches through its full name.
			var documentsSettings = Configuration.Root["DocumentsSettings"];
			// Both containers are added first and then fetched back by name, so the leaves attach
			// to the nodes that are actually in the tree.
			documentsSettings.AddChild(new ConfigNode { Name = "DocumentNumbers", ConfigValueType = typeof(ConfigNode).FullName });
			documentsSettings.AddChild(new ConfigNode { Name = "ResetTypes", ConfigValueType = typeof(ConfigNode).FullName });
			var documentNumbers = documentsSettings["DocumentNumbers"];
			var resetTypes = documentsSettings["ResetTypes"];
			// Each payment subtype gets its own counter number through the two-argument call.
			// Bills use the single-argument call.
			documentNumbers.AddChild(new ConfigNode { Name = "NextKPPaymentNumber" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.KP)));
			resetTypes.AddChild(new ConfigNode { Name = "KPPaymentResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.KP)));
			documentNumbers.AddChild(new ConfigNode { Name = "NextMoneyTransferPaymentNumber" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.MoneyTransfer)));
			resetTypes.AddChild(new ConfigNode { Name = "MoneyTransferPaymentResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.MoneyTransfer)));
			documentNumbers.AddChild(new ConfigNode { Name = "NextWithDocumentPayment" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.WithDocument)));
			resetTypes.AddChild(new ConfigNode { Name = "WithDocumentPaymentResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Payment, PaymentSubtypes.WithDocument)));
			documentNumbers.AddChild(new ConfigNode { Name = "NextBillNumber" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Bill)));
			resetTypes.AddChild(new ConfigNode { Name = "BillResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Bill)));
			Configuration.Save();
		}
    }
}
