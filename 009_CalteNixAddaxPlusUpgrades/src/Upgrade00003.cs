/*
 * Upgrade 3 creates the STOCK table, then makes ID its primary key, then creates the STOCK_ID_SEQ
 * generator, each as its own statement.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 3)]
    public class Upgrade00003 : PlusUpgradeBase
    {
        public override void Execute(NHibernate.ISession session)
      {
          // QUANTITY holds up to 12 digits, 2 of them after the decimal point.
          var stockTableQuery = session.CreateSQLQuery(@"CREATE TABLE STOCK (
  ID BIGINT NOT NULL,
  OFFERITEM_ID BIGINT NOT NULL,
  QUANTITY DECIMAL(12, 2),
  MODIFICATION_TIME TIMESTAMP
  )");
          stockTableQuery.UniqueResult();

          var stockPkQuery = session.CreateSQLQuery(@"ALTER TABLE STOCK ADD PRIMARY KEY (ID)");
          stockPkQuery.UniqueResult();

          // Upgrade 5 later sets this generator to the highest STOCK ID.
          var stockGeneratorQuery = session.CreateSQLQuery(@"CREATE GENERATOR STOCK_ID_SEQ");
          stockGeneratorQuery.UniqueResult();
        }
    }
}
