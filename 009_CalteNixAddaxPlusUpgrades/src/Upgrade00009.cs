/*
 * Upgrade 9 adds a ShowStockModificationColumn setting with the value false to the Stock config
 * section, which upgrade 4 adds, and saves.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 9)]
    public class Upgrade00009 : PlusUpgradeBase
    {
      public override void Execute(NHibernate.ISession session)
      {
        var showStockModificationColumn = new ConfigNode { Name = "ShowStockModificationColumn" };
        showStockModificationColumn.SetValue(false);
        Configuration.Root["Stock"].AddChild(showStockModificationColumn);
        Configuration.Save();
      }
    }
}
