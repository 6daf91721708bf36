/*
 * Adds a nullable SUBCATEGORY column of up to 100 characters to PRODUCT, next to the Category
 * column that Upgrade00042 reads.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 43)]
    public class Upgrade00043 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(
                 @"ALTER TABLE PRODUCT ADD SUBCATEGORY VARCHAR(100);");
            command.UniqueResult();
        }
    }
}
