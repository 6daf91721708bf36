/*
 * Adds two DocumentsSettings flags, AutoAddDocumentPositionOnEnter and
 * BlockPositionInputWithoutContractor, both set to false, then saves. DocumentsSettings is looked
 * up from the root separately for each addition, and a single Save writes both.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 57)]
    public class Upgrade00057 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            Addax.Config.Configuration.Root[@"DocumentsSettings"].AddChild
              (new Addax.Entities.ConfigNode { Name = "AutoAddDocumentPositionOnEnter" }.SetValue(false));
            Addax.Config.Configuration.Root[@"DocumentsSettings"].AddChild
              (new Addax.Entities.ConfigNode { Name = "BlockPositionInputWithoutContractor" }.SetValue(false));
            Addax.Config.Configuration.Save();
        }
    }
}
