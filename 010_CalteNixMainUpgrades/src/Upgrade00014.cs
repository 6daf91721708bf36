/*
 * Seeds the COUNTER table from upgrade 13 with four rows, all starting at CURRENT_VALUE 1 with the
 * same fixed LAST_RESET_DATE. Counter numbers 100, 101 and 102 reset 'Annually' and 400 resets
 * 'Monthly'.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 14)]
	public class Upgrade00014 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			// ID is the primary key and COUNTER_NUMBER is unique, so running these inserts against
			// rows that already exist fails.
			ISQLQuery addCounters = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 1,  100,  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounters.UniqueResult();
			addCounters = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 2,  101,  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounters.UniqueResult();
			addCounters = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 3,  102,  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounters.UniqueResult();
			addCounters = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 4,  400,  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounters.UniqueResult();
		}
    }
}
