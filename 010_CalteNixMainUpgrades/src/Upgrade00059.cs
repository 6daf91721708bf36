/*
 * Adds BancAccountNumber to GeneralSettings with an empty value only if that node is not there
 * yet. The configuration is saved whether or not anything was added.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 59)]
    public class Upgrade00059 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
			if (!Addax.Config.Configuration.Root[@"GeneralSettings"].HasChild("BancAccountNumber"))
				Addax.Config.Configuration.Root[@"GeneralSettings"].AddChild
				  (new Addax.Entities.ConfigNode { Name = "BancAccountNumber" }.SetValue(""));
			
            Addax.Config.Configuration.Save();
        }

    }
}
