/*
 * Holds upgrade number 12 with Enabled set to false; its Execute runs no statements.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades {
	[UpgradeClass( Enabled=false, UpgradeNumber=12 )]
	public class Upgrade00012 : PlusUpgradeBase {

		public override void Execute(NHibernate.ISession session)
		{

		}
	}
}
