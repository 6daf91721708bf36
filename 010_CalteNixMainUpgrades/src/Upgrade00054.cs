/*
 * Adds a nullable HAS_CORRECTION integer column to DOCUMENT. Upgrade00055 fills it from existing
 * documents, so this upgrade has to run first.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 54)]
    public class Upgrade00054 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(
                 @"ALTER TABLE DOCUMENT ADD HAS_CORRECTION INTEGER;");
            command.UniqueResult();
        }


    }
}
