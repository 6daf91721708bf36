/*
 * Upgrade 11 copies each offer item's FISCAL_NAME from its product. It then builds a
 * FiscalPrinterConfiguration section with ConnectionSettings and PrintSettings subsections. Each
 * section is attached first and then read back by name, and leaf settings are added to what was
 * read. The configuration is saved once at the end.
 */
using System;
using System.Linq;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 11)]
    public class Upgrade00011 : PlusUpgradeBase
    {
      public override void Execute( NHibernate.ISession session )
      {
        //copying all fiscal names from product to offer_items
        var offerItemFiscalNamesQ = session.CreateSQLQuery(@"UPDATE  Offer_ITEM oi SET FISCAL_NAME =(SELECT FISCAL_NAME from PRODUCT pr where oi.PRODUCT_ID= pr.ID)");
        // The correlated subquery sets FISCAL_NAME to null on any offer item whose PRODUCT_ID
        // matches no product.
        offerItemFiscalNamesQ.UniqueResult();

        //FiscalPrinterConfiguration
        var fiscalPrinterConfiguration = new ConfigNode() { Name = "FiscalPrinterConfiguration", ConfigValueType = typeof(ConfigNode).FullName };
        Configuration.Root.AddChild(fiscalPrinterConfiguration);

        // The node is read back from Root so that children are added to the stored node.
        var fiscalPrinterConfigurationNode = Configuration.Root["FiscalPrinterConfiguration"];

        //FiscalPrinterConfiguration.ConnectionSettings
        var fiscalPrinterConnectionSettings = new ConfigNode() { Name = "ConnectionSettings", ConfigValueType = typeof(ConfigNode).FullName };
        fiscalPrinterConfigurationNode.AddChild(fiscalPrinterConnectionSettings);

        // Same pattern: the subsection is attached first, then looked up by its path.
        var connectionSettings = Configuration.Root["FiscalPrinterConfiguration"]["ConnectionSettings"];

        var portName = new ConfigNode { Name = "PortName" };
        portName.SetValue("COM1");
        var baudRateValue = new ConfigNode { Name = "BaudRateValue" };
        // The baud rate is stored as the string "9600", not as a number.
        baudRateValue.SetValue("9600");
        var useFlowControl = new ConfigNode { Name = "UseFlowControl" };
        useFlowControl.SetValue(false);

        // Defaults set here: port COM1, no flow control.
        connectionSettings.AddChild(portName);
        connectionSettings.AddChild(baudRateValue);
        connectionSettings.AddChild(useFlowControl);

        //FiscalPrinterConfiguration.PrintSettings
        var fiscalPrinterPrintSettings = new ConfigNode() { Name = "PrintSettings", ConfigValueType = typeof(ConfigNode).FullName };
        fiscalPrinterConfigurationNode.AddChild(fiscalPrinterPrintSettings);

        // Looked up by path after being attached at the previous step.
        var printSettings = Configuration.Root["FiscalPrinterConfiguration"]["PrintSettings"];

        
        var allowToPrintReceiptMoreThanOnce = new ConfigNode { Name = "AllowToPrintReceiptMoreThanOnce" };
        allowToPrintReceiptMoreThanOnce.SetValue(false);
        var printReceiptFiscallyOnSave = new ConfigNode { Name = "PrintReceiptFiscallyOnSave" };
        printReceiptFiscallyOnSave.SetValue(false);
        var lastDailyReportDate = new ConfigNode { Name = "LastDailyReportDate" };
        // The report dates are set relative to the day the upgrade runs: five days back for the
        // daily report and two months back for the monthly one.
        lastDailyReportDate.SetValue(System.DateTime.Today.AddDays(-5));
        var lastMonthlyReportDate = new ConfigNode { Name = "LastMonthlyReportDate" };
        lastMonthlyReportDate.SetValue(System.DateTime.Today.AddMonths(-2));

        printSettings.AddChild(allowToPrintReceiptMoreThanOnce);
        printSettings.AddChild(printReceiptFiscallyOnSave);
        printSettings.AddChild(lastDailyReportDate);
        printSettings.AddChild(lastMonthlyReportDate);

        // A single Save writes the whole new section.
        Configuration.Save();
      }
    }
}
