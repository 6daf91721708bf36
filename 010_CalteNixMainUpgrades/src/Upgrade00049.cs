/*
 * Adds three printing settings and two DocumentsSettings column flags, then saves. Unlike the
 * column flags in earlier upgrades, both new ones start as true.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 49)]
    public class Upgrade00049 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            // SellerRegistryNumber starts as a fixed pattern string. DefaultSourceCountrySymbol is
            // a two-letter code that fits the VARCHAR(2) SOURCE_COUNTRY columns added in
            // Upgrade00050. The visibility string has six entries and a trailing semicolon.
            var printSets = Addax.Config.Configuration.Root[@"Printing"];
            printSets.AddChild(new Addax.Entities.ConfigNode { Name = "SellerRegistryNumber" }.SetValue("PL xx/xx/xxx"));
            printSets.AddChild(new Addax.Entities.ConfigNode { Name = "DefaultSourceCountrySymbol" }.SetValue("PL"));
            printSets.AddChild(new Addax.Entities.ConfigNode { Name = "PrintingColumnsVisibility" }.SetValue("1;1;1;1;1;1;"));

            var docSets = Addax.Config.Configuration.Root[@"DocumentsSettings"];
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "ShowSourceCountryColumn" }.SetValue(true));
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "ShowSerialNumberColumn" }.SetValue(true));
            Addax.Config.Configuration.Save();
        }
    }
}
