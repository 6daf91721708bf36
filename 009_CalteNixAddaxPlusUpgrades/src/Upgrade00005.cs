/*
 * Upgrade 5 seeds STOCK with one zero-quantity row for each active offer item, reusing the offer
 * item ID as both the stock ID and OFFERITEM_ID. It then moves STOCK_ID_SEQ to the highest stock
 * ID, so IDs drawn from the generator start above the seeded rows.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.Addax.Plus.Upgrades
{
  [UpgradeClass(Enabled = true, UpgradeNumber = 5)]
  public class Upgrade00005 : PlusUpgradeBase
  {
    public override void Execute( ISession session )
    {
      var stockTableQuery = session.CreateSQLQuery(@"Insert into STOCK (
  ID,
  OFFERITEM_ID,
  QUANTITY,
  MODIFICATION_TIME
  )
Select id, id, 0, CURRENT_TIMESTAMP from Offer_item where ACTIVITY_STATUS_AS_STRING='Active';");
      stockTableQuery.UniqueResult();


      var selectMaxId = session.CreateSQLQuery(@"SELECT MAX(ID) FROM STOCK;");
      var maxId = selectMaxId.List<long?>();
      // MAX over an empty table gives null, which leaves this at 1; with stock IDs 3 and 8, the
      // generator is set to 8.
      long maxIdValue = 1;

      if (maxId.Count > 0 && maxId[0].HasValue)
        maxIdValue = maxId[0].Value;

      // The value is a long, so only digits are concatenated into the statement.
      var updateGeneratorValueQuery = session.CreateSQLQuery(@"SET GENERATOR STOCK_ID_SEQ TO " + maxIdValue + ";");
      updateGeneratorValueQuery.UniqueResult();

      //rem: selecting offer_item in which activity_status has value "Active", because offers can no longer be deactivated
    }
  }
}
