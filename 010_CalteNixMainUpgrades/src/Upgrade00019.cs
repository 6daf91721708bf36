/*
 * Adds a REMARKS column of up to 510 characters with UTF8 collation to CONTRACTOR. Existing rows
 * hold NULL in it.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 19)]
	public class Upgrade00019 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			ISQLQuery remarksColumnInContractorTable = session.CreateSQLQuery(@"ALTER TABLE CONTRACTOR ADD REMARKS VARCHAR(510) COLLATE UTF8;");
			remarksColumnInContractorTable.UniqueResult();
		}
    }
}
