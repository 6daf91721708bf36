/*
 * Runs five schema changes in sequence. It adds a PRINT_TIME timestamp to DOCUMENT and sets
 * PRODUCT.FISCAL_NAME to 50 characters. It then adds matching FISCAL_NAME columns to
 * DOCUMENT_POSITION and OFFER_ITEM, and a RECEIPT_INVOICE column to DOCUMENT. Its attribute also
 * sets Version = 1, unlike the neighbouring upgrades.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 44,Version = 1)]
    public class Upgrade00044 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery
                 (@"ALTER TABLE DOCUMENT ADD PRINT_TIME TIMESTAMP;");
            command.UniqueResult();

            // All three FISCAL_NAME columns share VARCHAR(50), so a value from any one of them
            // fits in the others.
            command = session.CreateSQLQuery(
                "ALTER TABLE PRODUCT ALTER COLUMN FISCAL_NAME TYPE VARCHAR(50)");
            command.UniqueResult();
            command = session.CreateSQLQuery
                (@"ALTER TABLE DOCUMENT_POSITION ADD FISCAL_NAME VARCHAR(50) COLLATE UTF8");
            command.UniqueResult();
            command = session.CreateSQLQuery
                (@"ALTER TABLE OFFER_ITEM ADD FISCAL_NAME VARCHAR(50) COLLATE UTF8");
            command.UniqueResult();
            command = session.CreateSQLQuery
                 (@"ALTER TABLE DOCUMENT ADD RECEIPT_INVOICE VARCHAR(10);");
           command.UniqueResult();
        }
    }
}
