/*
 * Adds an ExportToExcel entry under DocumentsSettings that holds a fixed semicolon-separated
 * string, then saves the configuration.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 32 )]
    public class Upgrade00032 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            // The value is stored as one string, and nothing here splits or checks its parts.
            docSets.AddChild(
                new Addax.Entities.ConfigNode { Name = "ExportToExcel" }.
                    SetValue("12;1;1;1;1;1;1;0;1;4.21"));
            Addax.Config.Configuration.Save();
        }
    }
}
