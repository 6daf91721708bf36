/*
 * Creates the COUNTER table with raw SQL, then adds a primary key on ID and a unique constraint on
 * COUNTER_NUMBER, so no two rows can share either value. The table must exist before the two ALTER
 * statements run.
 */
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 13)]
	public class Upgrade00013 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			IQuery createCounterTable = session.CreateSQLQuery(@"CREATE TABLE COUNTER (
				ID BIGINT NOT NULL,
				COUNTER_NUMBER INTEGER NOT NULL,
				CURRENT_VALUE BIGINT NOT NULL,
				RESET_TYPE_AS_STRING VARCHAR(30) CHARACTER SET UTF8 NOT NULL,
				LAST_RESET_DATE TIMESTAMP NOT NULL)
				");
			// UniqueResult is called here only to execute the DDL statement.
			createCounterTable.UniqueResult();
			session.Flush();

			ISQLQuery addPrimaryKeyToCounterTable = session.CreateSQLQuery("ALTER TABLE COUNTER ADD PRIMARY KEY (ID)");
			addPrimaryKeyToCounterTable.UniqueResult();

			ISQLQuery addUniqueConstraintToCounterTable = session.CreateSQLQuery("ALTER TABLE COUNTER ADD CONSTRAINT UQ_COUNTER UNIQUE (COUNTER_NUMBER)");
			addUniqueConstraintToCounterTable.UniqueResult();
		}
    }
}
