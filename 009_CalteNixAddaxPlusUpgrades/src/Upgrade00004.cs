/*
 * Upgrade 4 adds stock-related configuration. It adds column export masks for three printing
 * tables, a Stock section holding UseStock and AllowNegativeStock, and a Notification section
 * whose Stock subsection holds two notify flags. The leaf nodes are built first and attached only
 * after their parent sections exist. The tree is saved once, at the end.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

using NHibernate;


namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 4)]
    public class Upgrade00004 : PlusUpgradeBase
    {
      public override void Execute( ISession session )
      {
          // Called before any read of Configuration.Root in this method.
          Configuration.Uninitialize();
          var printingTablesNode = Configuration.Root["Printing"]["TablesColumnToExport"];
          // The masks are strings of "1;" entries: five for the invoice table and six for each
          // stock table.
          printingTablesNode.AddChild(new ConfigNode { Name = "InvoiceTable" }.SetValue("1;1;1;1;1;"));
          printingTablesNode.AddChild(new ConfigNode { Name = "StockTable" }.SetValue("1;1;1;1;1;1;"));
          printingTablesNode.AddChild(new ConfigNode { Name = "StockDocumentsTable" }.SetValue("1;1;1;1;1;1;"));
          // Sections get ConfigValueType set to the ConfigNode type name, whereas leaf settings
          // get a value through SetValue instead.
          Configuration.Root.AddChild(new ConfigNode() { Name = "Stock", ConfigValueType = typeof(ConfigNode).FullName });

          var useStock = new ConfigNode { Name = "UseStock" };
          useStock.SetValue(true);
          var allowNegativeStock = new ConfigNode { Name = "AllowNegativeStock" };
          allowNegativeStock.SetValue(false);
          var notifyAboutLackInOffer = new ConfigNode { Name = "NotifyAboutLackInOffer" };
          notifyAboutLackInOffer.SetValue(true);
          var notifyAboutNegativeStock = new ConfigNode { Name = "NotifyAboutNegativeStock" };
          notifyAboutNegativeStock.SetValue(true);



          Configuration.Root.AddChild(new ConfigNode() { Name = "Notification", ConfigValueType = typeof(ConfigNode).FullName });
          // The section is looked up again by name, so later additions go to whichever node the
          // configuration stored.
          var notificationNode = Configuration.Root["Notification"];
          notificationNode.AddChild(new ConfigNode() { Name = "Stock", ConfigValueType = typeof(ConfigNode).FullName });

          // The Root["Stock"] lookup relies on the Stock section that was added above.
          Configuration.Root["Stock"].AddChild(useStock);
          Configuration.Root["Stock"].AddChild(allowNegativeStock);

          // This path relies on both the Notification section and its Stock subsection having been
          // added before this point.
          Configuration.Root["Notification"]["Stock"].AddChild(notifyAboutLackInOffer);
          Configuration.Root["Notification"]["Stock"].AddChild(notifyAboutNegativeStock);
          Configuration.Save();
      }
    }
}
