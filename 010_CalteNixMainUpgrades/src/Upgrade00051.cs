/*
 * Adds a country code to contractors, a registry number to documents and a plant marker to
 * products. It then extends the export column settings and the offer generation options. Schema
 * changes run first; the configuration edits follow and are saved once at the end.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 51)]
    public class Upgrade00051 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {

            // COUNTRY_CODE is two characters wide, the same width as SOURCE_COUNTRY from
            // Upgrade00050.
            var command = session.CreateSQLQuery(@"ALTER TABLE CONTRACTOR ADD COUNTRY_CODE VARCHAR(2) COLLATE UTF8;");
            command.UniqueResult();

            command = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONTRACTOR_REGISTRY_NUMBER VARCHAR(40) COLLATE UTF8;");
            command.UniqueResult();

            // IS_PLANT is a plain nullable INTEGER with no collation.
            var plantCommand = session.CreateSQLQuery(@"ALTER TABLE PRODUCT ADD IS_PLANT INTEGER;");
            plantCommand.UniqueResult();
            // Looks up TablesColumnToExport, the name that Upgrade00040 ensures. RegistryTable
            // gets five entries and StockHistoryTable six, each string ending in a semicolon.
            var printSets = Addax.Config.Configuration.Root[@"Printing"]["TablesColumnToExport"];
            printSets.AddChild(new Addax.Entities.ConfigNode { Name = "RegistryTable" }.SetValue(("1;1;1;1;1;")));
            printSets.AddChild(new Addax.Entities.ConfigNode { Name = "StockHistoryTable" }.SetValue("1;1;1;1;1;1;"));

            // GenerateOfferPlants starts on and GenerateOfferAll starts off.
            var offerSets = Addax.Config.Configuration.Root[@"OfferItems"];
            offerSets.AddChild(new Addax.Entities.ConfigNode { Name = "GenerateOfferPlants" }.SetValue(true));
            offerSets.AddChild(new Addax.Entities.ConfigNode { Name = "GenerateOfferAll" }.SetValue(false));

            Addax.Config.Configuration.Save();
        }
    }
}
