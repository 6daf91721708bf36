/*
 * Adds four DocumentsSettings flags, all set to false: one named for the container-and-size editor
 * and three named for printing the container, size and code columns by default. It then saves the
 * configuration. These sit beside the display flags ShowContainerColumn and ShowSizeColumn added
 * by Upgrade00031.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 37)]
    public class Upgrade00037 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            docSets.AddChild(new Addax.Entities.ConfigNode
            { Name = "ShowContainerAndSizeEditor" }.SetValue(false));
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "PrintContainerColumnByDefault" }.SetValue(false));
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "PrintSizeColumnByDefault" }.SetValue(false));
            docSets.AddChild(new Addax.Entities.ConfigNode { Name = "PrintCodeColumnByDefault" }.SetValue(false));
            Addax.Config.Configuration.Save();
        }
    }
}
