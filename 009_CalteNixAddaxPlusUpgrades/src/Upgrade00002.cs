/*
 * Upgrade 2 changes only the configuration and touches no database rows. It adds invoice-payment
 * next-number and reset-type nodes, both valued with the Invoice counter number. It also adds an
 * empty InvoiceBottomText setting, then saves.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

using NHibernate;


namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 2)]
    public class Upgrade00002 : PlusUpgradeBase
    {
      public override void Execute( ISession session )
      {
        var documentNumbersNode = Configuration.Root["DocumentsSettings"];
        ConfigNode numbers = documentNumbersNode["DocumentNumbers"];
        ConfigNode resetTypes = documentNumbersNode["ResetTypes"];

        numbers.AddChild(new ConfigNode { Name = "NextInvoicePaymentNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice)));
        resetTypes.AddChild(new ConfigNode { Name = "InvoicePaymentResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice)));

        // This text node goes directly under DocumentsSettings, beside DocumentNumbers and
        // ResetTypes rather than inside either of them.
        documentNumbersNode.AddChild(new ConfigNode { Name = "InvoiceBottomText" }.SetValue(""));
        Configuration.Save();
      }
    }
}
