/*
 * Upgrade 10 adds a receipt counter. It inserts a COUNTER row with ID 21 and a monthly reset,
 * numbered from the Receipt document type. It then adds matching next-number and reset-type nodes
 * under DocumentsSettings, saves the configuration and flushes the session.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

using NHibernate;


namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 10)]
    public class Upgrade000010 : PlusUpgradeBase
    {
      public override void Execute( ISession session )
      {

        // The counter number comes from DocumentHelpers, so the database row and the two config
        // nodes below carry the same number.
        var receiptCounter = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 21,  {0},  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt)));
        receiptCounter.UniqueResult();


        // DocumentsSettings must already hold DocumentNumbers and ResetTypes children, because
        // both are read straight from the indexer.
        var documentNumbersNode = Configuration.Root["DocumentsSettings"];
        ConfigNode numbers = documentNumbersNode["DocumentNumbers"];
        ConfigNode resetTypes = documentNumbersNode["ResetTypes"];

        numbers.AddChild(new ConfigNode { Name = "NextReceiptNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt)));
        // The reset-type node is given the counter number as its value, the same value as the
        // next-number node.
        resetTypes.AddChild(new ConfigNode { Name = "ReceiptResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Receipt)));

        Configuration.Save();

        // The insert already ran through UniqueResult; Flush pushes any other pending session
        // changes.
        session.Flush();
      }
    }
}
