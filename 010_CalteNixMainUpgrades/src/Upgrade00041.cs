/*
 * Creates the DICTIONARY_FIELD table, then adds its primary key on ID, then creates a generator
 * named for its IDs. Each is a separate statement, run in this order. Upgrade00042 fills this
 * table and sets the generator.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 41)]
    public class Upgrade00041 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(
                @"CREATE TABLE DICTIONARY_FIELD (
  ID BIGINT NOT NULL,
  NAME_DICT VARCHAR(50) NOT NULL,
  ORDER_ID INTEGER NOT NULL,
  VALUE_FIELD VARCHAR(120));"
                ); command.UniqueResult();
            // The key is added after the table is created, so every row inserted later must have a
            // unique ID.
            command = session.CreateSQLQuery
                (@"ALTER TABLE DICTIONARY_FIELD ADD PRIMARY KEY (ID)"); command.UniqueResult();
            command = session.CreateSQLQuery(
                @"CREATE GENERATOR DICTIONARY_FIELD_ID_SEQ;"); command.UniqueResult();

        }

    }
}
