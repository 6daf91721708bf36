/*
 * Adds a DefaultPlantVatRate entry to the OfferItems section of the application configuration and
 * saves it. It changes only configuration, not the database.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.Addax.Config;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Enumerations;
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 9
    
    
    [UpgradeClass(UpgradeNumber=9, Enabled=true)]
    public class Upgrade00009 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // Add default VAT rate to config
            ConfigNode offerItemsCfgNode = Configuration.Root["OfferItems"];
            // SetValue returns the node, which lets the new child be built and passed to AddChild
            // in one expression.
            offerItemsCfgNode.AddChild(new ConfigNode { Name = "DefaultPlantVatRate" }.SetValue(VatRateTypes.Vat23Perc));
            // Without Save, the new node would exist only in memory.
            Configuration.Save();
        }
    }
    #endregion
}
