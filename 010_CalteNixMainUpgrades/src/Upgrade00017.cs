/*
 * Adds a PaymentTypes container under DocumentsSettings holding four boolean availability flags,
 * of which only cash starts as true. It also adds two leaves directly under DocumentsSettings:
 * DocumentTypeInNumber (true) and DocumentNumberPrefix. Each node is built and given its value as
 * a separate variable before it is attached, and the tree is saved once.
 */
using System;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 17, Version = 1, ForceNewVersion = true)]
	public class Upgrade00017 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			var documentsSettings = Configuration.Root["DocumentsSettings"];
			// PaymentTypes has to exist before the lookups below attach the flags to it.
			documentsSettings.AddChild(new ConfigNode { Name = "PaymentTypes", ConfigValueType = typeof(ConfigNode).FullName });
			ConfigNode cashPaymentAvailable = new ConfigNode { Name = "CashPaymentAvailable" };
			cashPaymentAvailable.SetValue(true);
			ConfigNode cardPaymentAvailable = new ConfigNode { Name = "CardPaymentAvailable" };
			cardPaymentAvailable.SetValue(false);
			ConfigNode bonPaymentAvailable = new ConfigNode { Name = "BonPaymentAvailable" };
			bonPaymentAvailable.SetValue(false);
			ConfigNode otherPaymentAvailable = new ConfigNode { Name = "OtherPaymentAvailable" };
			otherPaymentAvailable.SetValue(false);
			// These calls reach PaymentTypes through the root each time instead of reusing
			// documentsSettings, but they land on the same node.
			Configuration.Root["DocumentsSettings"]["PaymentTypes"].AddChild(cashPaymentAvailable);
			Configuration.Root["DocumentsSettings"]["PaymentTypes"].AddChild(cardPaymentAvailable);
			Configuration.Root["DocumentsSettings"]["PaymentTypes"].AddChild(bonPaymentAvailable);
			Configuration.Root["DocumentsSettings"]["PaymentTypes"].AddChild(otherPaymentAvailable);
			ConfigNode documentTypeInNumber = new ConfigNode { Name = "DocumentTypeInNumber" };
			documentTypeInNumber.SetValue(true);
			ConfigNode documentNumberPrefix = new ConfigNode { Name = "DocumentNumberPrefix" };
			documentNumberPrefix.SetValue("");
			Configuration.Root["DocumentsSettings"].AddChild(documentTypeInNumber);
			Configuration.Root["DocumentsSettings"].AddChild(documentNumberPrefix);
			Configuration.Save();
		}
    }
}
