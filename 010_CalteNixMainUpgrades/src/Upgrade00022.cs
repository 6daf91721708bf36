/*
 * Copies each row's existing price into the gross-price columns from upgrade 21: RETAIL_PRICE and
 * BULK_PRICE on OFFER_ITEM, and PRICE on DOCUMENT_POSITION. There is no WHERE clause and no
 * arithmetic, so every row changes; for example, PRICE 12.50 gives GROSS_PRICE 12.50.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 22)]
	public class Upgrade00022 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			ISQLQuery updateOfferItemTable = session.CreateSQLQuery(@"UPDATE OFFER_ITEM SET RETAIL_GROSS_PRICE = RETAIL_PRICE;");
			updateOfferItemTable.UniqueResult();
			ISQLQuery updateOfferItemTable2 = session.CreateSQLQuery(@"UPDATE OFFER_ITEM SET BULK_GROSS_PRICE = BULK_PRICE;");
			updateOfferItemTable2.UniqueResult();
			ISQLQuery updateDocumentPositionTable = session.CreateSQLQuery(@"UPDATE DOCUMENT_POSITION SET GROSS_PRICE = PRICE;");
			updateDocumentPositionTable.UniqueResult();
		}
    }
}
