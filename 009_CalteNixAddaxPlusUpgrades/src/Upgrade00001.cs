/*
 * Upgrade 1 inserts one COUNTER row with ID 5, counter number 300, current value 1 and a monthly
 * reset.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 1)]
    public class Upgrade00001 : PlusUpgradeBase
    {
      public override void Execute(NHibernate.ISession session)
      {
        var countersQuery = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 5,  300,  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));");
        // UniqueResult is what runs the insert; its return value is discarded.
        countersQuery.UniqueResult();
      }
    }
}
