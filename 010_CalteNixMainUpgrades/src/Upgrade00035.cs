/*
 * Adds DefaultProductVatRate to the OfferItems section rather than DocumentsSettings and sets it
 * to the VatRateTypes.Vat23Perc enum value. The configuration is then saved.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Enumerations;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 35 )]
    public class Upgrade00035 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            var root = Addax.Config.Configuration.Root;
            var offerItems = root[@"OfferItems"];
            // The enum member is passed to SetValue directly, not converted to a string first.
            offerItems.AddChild
                (new Addax.Entities.ConfigNode 
                    { Name = "DefaultProductVatRate" }.SetValue(VatRateTypes.Vat23Perc));
            Addax.Config.Configuration.Save();
        }


    }
}
