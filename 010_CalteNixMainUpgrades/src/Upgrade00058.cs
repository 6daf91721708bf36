/*
 * Adds the ClientOrderTable export entry under Printing/TablesColumnToExport only when it is
 * missing, so running this again adds nothing. Save is called either way. The value has five
 * entries, the last being 0.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 58 )]
    public class Upgrade00058 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            if (!Addax.Config.Configuration.Root[@"Printing"][@"TablesColumnToExport"].HasChild("ClientOrderTable"))
            Addax.Config.Configuration.Root[@"Printing"][@"TablesColumnToExport"].AddChild
              (new Addax.Entities.ConfigNode { Name = "ClientOrderTable" }.SetValue("1;1;1;1;0"));
            Addax.Config.Configuration.Save();
        }


    }
}
