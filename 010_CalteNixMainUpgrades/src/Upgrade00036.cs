/*
 * Adds two DocumentsSettings flags: NewDocumentViewMaximized set to true and
 * DoNotShowMoneyTransferOnDocumentView set to false. Neither is checked for before it is added,
 * and one Save writes them together.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber =36  )]
    public class Upgrade00036 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            docSets.AddChild
                (new Addax.Entities.ConfigNode 
                    { Name = "NewDocumentViewMaximized" }.SetValue(true));
            docSets.AddChild
                (new Addax.Entities.ConfigNode
                { Name = "DoNotShowMoneyTransferOnDocumentView" }.SetValue(false));
            Addax.Config.Configuration.Save();
        }


    }
}
