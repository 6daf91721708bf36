/*
 * Adds the ShowDiscountValueColumn flag to DocumentsSettings with false as its starting value,
 * then saves the configuration. It follows the same add-then-save pattern as the other display
 * flags.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 33)]
    public class Upgrade00033 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            docSets.AddChild(
                new Addax.Entities.ConfigNode { Name = "ShowDiscountValueColumn" }.SetValue(false));
            Addax.Config.Configuration.Save();
        }
    }
}
