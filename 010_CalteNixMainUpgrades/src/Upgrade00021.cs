/*
 * Adds price columns in four separate statements: BULK_GROSS_PRICE and RETAIL_GROSS_PRICE on
 * OFFER_ITEM, and GROSS_PRICE and a 20-character PKWIU column on DOCUMENT_POSITION. The three
 * price columns start empty, and upgrade 22 fills them.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 21)]
	public class Upgrade00021 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			// DECIMAL(12, 2) allows 10 digits before the point and 2 after, so the largest value
			// is 9999999999.99.
			ISQLQuery bulkGrossPriceColumnInOfferItemTable = session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD BULK_GROSS_PRICE DECIMAL(12, 2);");
			bulkGrossPriceColumnInOfferItemTable.UniqueResult();
			ISQLQuery retailGrossPriceColumnInOfferItemTable = session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD RETAIL_GROSS_PRICE DECIMAL(12, 2);");
			retailGrossPriceColumnInOfferItemTable.UniqueResult();
			ISQLQuery grossPriceColumnInDocumentPositionTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD GROSS_PRICE DECIMAL(12, 2);");
			grossPriceColumnInDocumentPositionTable.UniqueResult();
			ISQLQuery pkwiuColumnInDocumentPositionTable = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD PKWIU VARCHAR(20) COLLATE UTF8;");
			pkwiuColumnInDocumentPositionTable.UniqueResult();
		}
    }
}
