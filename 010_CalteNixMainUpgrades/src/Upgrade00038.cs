/*
 * Adds a nullable TOTAL_PURCHASE_VALUE column to DOCUMENT as DECIMAL(12, 2): up to 12 digits, 2 of
 * them after the decimal point.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 38)]
    public class Upgrade00038 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD TOTAL_PURCHASE_VALUE DECIMAL(12, 2);"); 
            command.UniqueResult();
        }
    }
}
