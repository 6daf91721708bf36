/*
 * Adds the ShowContainerColumn and ShowSizeColumn flags under DocumentsSettings, both set to
 * false, then saves the configuration.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 31 )]
    public class Upgrade00031 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "ShowContainerColumn" }.SetValue(false));
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "ShowSizeColumn" }.SetValue(false));
            // Save runs after both AddChild calls, so one write covers both nodes.
            Addax.Config.Configuration.Save();
        }
    }
}
