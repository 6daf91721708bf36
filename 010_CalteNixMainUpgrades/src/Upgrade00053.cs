/*
 * Sets ACTIVE_STATUS to 1 on every OFFER_ITEM and PRODUCT row after a 600 ms pause. It relies on
 * the columns added in Upgrade00052.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using System.Threading;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 53)]
    public class Upgrade00053 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            Thread.Sleep(600);

            //ustalenie wartosci

            var command = session.CreateSQLQuery(
            @"UPDATE OFFER_ITEM SET ACTIVE_STATUS =1;");
            command.UniqueResult();

            // Neither UPDATE has a WHERE clause, so rows that already hold another value are
            // overwritten too.
            command = session.CreateSQLQuery(
                 @"UPDATE PRODUCT SET ACTIVE_STATUS =1;");
            command.UniqueResult();
        }

    }
}
