/*
 * Adds OfferTypeInDocument, set to the OfferItemsWithStatusOn enum value, under OfferItems. Adds
 * ShowChangeView, set to true, under DocumentsSettings. Both parents come from upgrade 11, and the
 * tree is saved afterwards.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 24)]
	public class Upgrade00024 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			//adding settings to second layer
			Configuration.Root["OfferItems"].AddChild(new ConfigNode { Name = "OfferTypeInDocument" }
				.SetValue(OfferTypeUsedInFilling.OfferItemsWithStatusOn));

			Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "ShowChangeView" }
				.SetValue(true));

			Configuration.Save();
		}
    }
}
