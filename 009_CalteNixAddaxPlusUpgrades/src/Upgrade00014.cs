/*
 * Upgrade 14 copies QUANTITY into QUANTITY_AVAILABLE on every STOCK row; it needs the column that
 * upgrade 13 adds.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades {
	[UpgradeClass( Enabled=true, UpgradeNumber=14 )]
	public class Upgrade00014 : PlusUpgradeBase {
		public override void Execute(NHibernate.ISession session)
		{
			var stockTableQuery = session.CreateSQLQuery(@"Update STOCK set QUANTITY_AVAILABLE =Quantity;");
			stockTableQuery.UniqueResult();
		}

	}
}
