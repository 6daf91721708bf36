/*
 * Adds a REMARKS column of up to 1020 characters with UTF8 collation to DOCUMENT, twice the length
 * of the contractor remarks from upgrade 19.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 23)]
	public class Upgrade00023 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			ISQLQuery addRemarksColumnInDocumentTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD REMARKS VARCHAR(1020) COLLATE UTF8;");
			addRemarksColumnInDocumentTable.UniqueResult();
		}
    }
}
