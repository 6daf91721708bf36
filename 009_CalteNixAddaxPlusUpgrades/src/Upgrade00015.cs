/*
 * Upgrade 15 adds an InputPurchasePriceInNetPrice setting with the value false directly under
 * DocumentsSettings and saves the configuration.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
  [UpgradeClass( Enabled = true, UpgradeNumber = 15 )]
  public class Upgrade00015 : PlusUpgradeBase
  {
    public override void Execute( NHibernate.ISession session )
    {
      var inputPurchaseSettingInNetPrice = new ConfigNode { Name = "InputPurchasePriceInNetPrice" };

      inputPurchaseSettingInNetPrice.SetValue(false);
      // The node goes on DocumentsSettings itself, not into its DocumentNumbers or ResetTypes
      // children.
      Configuration.Root["DocumentsSettings"].AddChild(inputPurchaseSettingInNetPrice);
      Configuration.Save();
    }
  }
}
