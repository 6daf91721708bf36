/*
 * Changes application configuration rather than the schema. It adds a RegistryConfiguration node
 * under the config root, holding an AddRegistryItemsForAllProducts entry set to false, then saves
 * the configuration. The session parameter is not used.
 */
using System.Transactions;
using CalteNix.Addax.Upgrades;
using NHibernate;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Plus.Upgrades {
    [UpgradeClass(Enabled = true, UpgradeNumber = 20)]
    public class Upgrade000020 : PlusUpgradeBase {

        /// <summary>
        /// Metoda w której zawarta jest funkcjonalość upgrada
        /// </summary>
        /// <param name="session">Aktywna sesja hibernate</param>
        public override void Execute(ISession session) {

            ConfigNode root = Addax.Config.Configuration.Root;
            ConfigNode registryConfiguration = new ConfigNode { Name = "RegistryConfiguration",
           ConfigValueType = typeof(ConfigNode).FullName };

            root.AddChild(registryConfiguration);

            ConfigNode addAllProductsFromOfferos = new ConfigNode
            {
                Name = "AddRegistryItemsForAllProducts",
            };

            addAllProductsFromOfferos.SetValue(false);

            // The parent is looked up by name, which relies on the node having been added to the
            // root above.
            Addax.Config.Configuration.Root["RegistryConfiguration"].AddChild(addAllProductsFromOfferos);
            // Called last, so the saved configuration contains both new nodes.
            Addax.Config.Configuration.Save();
        }
    }
}
