/*
 * Adds a nullable STOCK_ID BIGINT column to DOCUMENT_POSITION. Nothing here adds a foreign key or
 * index for it.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 45)]
    public class Upgrade00045 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD STOCK_ID BIGINT;");
            command.UniqueResult();
        }
    }
}
