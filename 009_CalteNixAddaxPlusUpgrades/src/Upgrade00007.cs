/*
 * Upgrade 7 adds an invoice-correction counter. It inserts a COUNTER row with ID 14 and an annual
 * reset, numbered by GetCounterNumber for Correction with Invoice passed as an int second
 * argument. It then adds matching next-number and reset-type nodes and saves.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
  [UpgradeClass(Enabled = true, UpgradeNumber = 7)]
  public class Upgrade00007 : PlusUpgradeBase
  {
    public override void Execute( NHibernate.ISession session )
    {
      // The same two-argument GetCounterNumber call is repeated for the row and both nodes;
      // changing one call alone would make them disagree.
      var invoiceCorrectionCounter = session.CreateSQLQuery(string.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 14,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Invoice)));
      invoiceCorrectionCounter.UniqueResult();

      var documentNumbersNode = Configuration.Root["DocumentsSettings"];
      ConfigNode numbers = documentNumbersNode["DocumentNumbers"];
      ConfigNode resetTypes = documentNumbersNode["ResetTypes"];

      numbers.AddChild(new ConfigNode { Name = "NextInvoiceCorrectionNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Invoice)));
      resetTypes.AddChild(new ConfigNode { Name = "InvoiceCorrectionResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Invoice)));

      Configuration.Save();
    }
  }
}
