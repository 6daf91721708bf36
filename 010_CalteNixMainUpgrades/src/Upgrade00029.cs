/*
 * Adds PURCHASE_PRICE and PURCHASE_GROSS_PRICE to DOCUMENT_POSITION as DECIMAL(12, 2), like the
 * gross-price columns from upgrade 21. No values are filled in, so existing rows hold NULL in
 * both.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 29)]
	public class Upgrade00029 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			ISQLQuery priceColumnInDocumentPositionTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD PURCHASE_PRICE DECIMAL(12, 2);");
			priceColumnInDocumentPositionTable.UniqueResult();
			ISQLQuery grossPriceColumnInDocumentPositionTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD PURCHASE_GROSS_PRICE DECIMAL(12, 2);");
			grossPriceColumnInDocumentPositionTable.UniqueResult();
		}
    }
}
