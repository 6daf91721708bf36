/*
 * Adds a DESCRIPTION column of up to 100 characters with UTF8 collation to DOCUMENT_POSITION. No
 * NOT NULL is given, so existing rows hold NULL.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 20)]
	public class Upgrade00020 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			ISQLQuery descriptionColumnInDocumentPositionTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD DESCRIPTION VARCHAR(100) COLLATE UTF8;");
			descriptionColumnInDocumentPositionTable.UniqueResult();
		}
    }
}
