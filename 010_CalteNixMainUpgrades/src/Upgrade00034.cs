/*
 * Adds a nullable CONTRACTOR_CODE column of up to 40 characters with UTF8 collation to CONTRACTOR.
 * UniqueResult is called only to execute the DDL statement.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber =  34)]
    public class Upgrade00034 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery
                (@"ALTER TABLE CONTRACTOR ADD CONTRACTOR_CODE VARCHAR(40) COLLATE UTF8;"); command.UniqueResult();

        }
    }
}
