/*
 * Upgrade 6 creates six warehouse-document counters, with COUNTER IDs 7 through 12 and an annual
 * reset. Each one is numbered by DocumentHelpers from its own DocumentTypes value. For each
 * counter, the method inserts the COUNTER row and then adds next-number and reset-type nodes
 * valued with that same number, so the database and the configuration agree. The configuration is
 * saved once, after all six; if any insert throws, Save is not reached.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 6)]
    public class Upgrade00006 : PlusUpgradeBase
    {
        public override void Execute( ISession session )
        {

            // Both parent nodes are looked up once and reused for all six counters.
            var numbers = Configuration.Root["DocumentsSettings"]["DocumentNumbers"];
            var resetTypes = Configuration.Root["DocumentsSettings"]["ResetTypes"];
            //GOODS RECEIVED
            var goodsReceivedCounterQ
              = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 7,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.SzmPz), 0));
            // UniqueResult executes the insert for COUNTER ID 7.
            goodsReceivedCounterQ.UniqueResult();
            // Uses the same SzmPz counter number as the row just inserted.
            numbers.AddChild(new ConfigNode { Name = "NextGoodsReceivedNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.SzmPz)));
            // The reset-type node gets the counter number, as the next-number node does.
            resetTypes.AddChild(new ConfigNode { Name = "GoodsReceivedResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.SzmPz)));

            //GOODS ISSUED
            var goodsIssuedCounterQ = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 8,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.RchPz), 0));
            // Inserts COUNTER ID 8 for RchPz; IDs 7–12 must not clash with those used by other
            // upgrades (5, 14, 16–19, 21).
            goodsIssuedCounterQ.UniqueResult();
            // Next-number node valued with the RchPz counter number.
            numbers.AddChild(new ConfigNode { Name = "NextGoodsIssuedNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.RchPz)));
            // Reset-type node for the same counter.
            resetTypes.AddChild(new ConfigNode { Name = "GoodsIssuedResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.RchPz)));

            //STOCKTAKING
            var stocktakingCounterQ = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 9,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Inwentaryzacja), 0));
            // Inserts COUNTER ID 9 for the Inwentaryzacja type.
            stocktakingCounterQ.UniqueResult();
            // Next-number node for that counter.
            numbers.AddChild(new ConfigNode { Name = "NextStocktakingNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Inwentaryzacja)));
            // Reset-type node for that counter.
            resetTypes.AddChild(new ConfigNode { Name = "StocktakingResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Inwentaryzacja)));

            //GOODS CREATED
            var goodsCreatedCounterQ
              = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 10,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.RwPz), 0));
            // Inserts COUNTER ID 10 for RwPz.
            goodsCreatedCounterQ.UniqueResult();
            // Next-number node for RwPz.
            numbers.AddChild(new ConfigNode { Name = "NextGoodsCreatedNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.RwPz)));
            // Reset-type node for RwPz.
            resetTypes.AddChild(new ConfigNode { Name = "GoodsCreatedResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.RwPz)));

            //INTERNAL CONSUMPTION
            var internalConsumptionCounterQ = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 11,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Bw), 0));
            // Inserts COUNTER ID 11 for Bw.
            internalConsumptionCounterQ.UniqueResult();
            // Next-number node for Bw.
            numbers.AddChild(new ConfigNode { Name = "NextInternalConsumptionNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Bw)));
            // Reset-type node for Bw.
            resetTypes.AddChild(new ConfigNode { Name = "InternalConsumptionResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Bw)));

            //SURPLUS RECEIVED
            var surplusReceivedCounterQ
              = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 12,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Nw), 0));
            // Inserts COUNTER ID 12 for Nw, the last of the six.
            surplusReceivedCounterQ.UniqueResult();
            // Next-number node for Nw.
            numbers.AddChild(new ConfigNode { Name = "NextSurplusReceivedNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Nw)));
            // Reset-type node for Nw.
            resetTypes.AddChild(new ConfigNode { Name = "SurplusReceivedResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Nw)));

            // A single Save writes all twelve new nodes.
            Configuration.Save();
          }
    }
}
