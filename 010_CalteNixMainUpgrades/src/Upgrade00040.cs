/*
 * Adds a LOCATION column to DOCUMENT_POSITION and makes sure the printing column settings live
 * under the name TablesColumnToExport. It then adds two tables to those settings and a print flag
 * for product location. All configuration edits are saved together at the end.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Config;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 40 )]
    public class Upgrade00040 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery("ALTER TABLE DOCUMENT_POSITION ADD LOCATION VARCHAR(100) CHARACTER SET UTF8;");
            command.UniqueResult();

            Addax.Entities.ConfigNode configColumnPrint;
            // If the older TablesColumnPrintWidths node exists, it is renamed in place; otherwise
            // the existing TablesColumnToExport node is used. Upgrades 51 and 58 look up
            // TablesColumnToExport, so they depend on this step.
            if (Configuration.Root[@"Printing"].HasChild("TablesColumnPrintWidths"))
            {
                configColumnPrint = Configuration.Root[@"Printing"][@"TablesColumnPrintWidths"];
                configColumnPrint.Name = "TablesColumnToExport";
            }
            else
            {
                configColumnPrint = Configuration.Root[@"Printing"][@"TablesColumnToExport"];
            }
            // Each of the two tables gets a string of six '1' entries separated by semicolons.
            configColumnPrint.AddChild(new Addax.Entities.ConfigNode { Name = "SpecificationTable" }.SetValue("1;1;1;1;1;1"));
            configColumnPrint.AddChild(new Addax.Entities.ConfigNode { Name = "ReceiptTable" }.SetValue("1;1;1;1;1;1"));
            
            var docSets = Configuration.Root[@"DocumentsSettings"];
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "PrintProductLocationByDefault" }.SetValue(false));

            Configuration.Save();
        }
    }
}
