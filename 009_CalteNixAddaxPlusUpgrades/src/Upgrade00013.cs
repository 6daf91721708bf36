/*
 * Upgrade 13 adds a QUANTITY_AVAILABLE column to STOCK with QUANTITY's DECIMAL(12, 2) type;
 * existing rows hold null there until upgrade 14 runs.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades {
	[UpgradeClass( Enabled=true, UpgradeNumber=13 )]
	public class Upgrade00013 : PlusUpgradeBase {
		public override void Execute(NHibernate.ISession session)
		{
			var stockTableQuery = session.CreateSQLQuery(@"ALTER TABLE STOCK ADD QUANTITY_AVAILABLE DECIMAL(12, 2);");
			stockTableQuery.UniqueResult();
		}
	}
}
