/*
 * Adds a nullable ACTIVE_STATUS integer column to OFFER_ITEM and then to PRODUCT, flushing the
 * session after each. Upgrade00053 fills these columns, so it needs this upgrade to have run
 * first.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 52)]
    public class Upgrade00052 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
           
            //dodac kolumne ActiveStatus w tabelkach Product i OfferItem
            var command = session.CreateSQLQuery(
               @"ALTER TABLE OFFER_ITEM ADD ACTIVE_STATUS INTEGER;");
            command.UniqueResult();
            session.Flush();
            command = session.CreateSQLQuery(
                 @"ALTER TABLE PRODUCT ADD ACTIVE_STATUS INTEGER;");
            command.UniqueResult();
            session.Flush();

        }

    }
}
