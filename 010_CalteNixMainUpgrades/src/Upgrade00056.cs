/*
 * Adds the UsePositiveStockOnly flag to DocumentsSettings with false as its starting value, then
 * saves the configuration so the new node is written.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 56)]
    public class Upgrade00056 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            Addax.Config.Configuration.Root[@"DocumentsSettings"].AddChild
                (new Addax.Entities.ConfigNode { Name = "UsePositiveStockOnly" }.SetValue(false));
            Addax.Config.Configuration.Save();
        }


    }
}
