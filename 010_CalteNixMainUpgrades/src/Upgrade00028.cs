/*
 * Adds EuroExchangeRate under DocumentsSettings with the double literal 4.21 as its starting
 * value, then saves the tree.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 28)]
	public class Upgrade00028 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			var documentsSettings = Configuration.Root["DocumentsSettings"];
			documentsSettings.AddChild(new ConfigNode { Name = "EuroExchangeRate" }
				.SetValue(4.21));
			Configuration.Save();
		}
    }
}
