/*
 * Abstract base for the "Plus" upgrade steps, marked with type "Plus" and priority 600; each
 * subclass does its work in Execute against an NHibernate session.
 */
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades
{
  [UpgradeClass( UpgradeType = "Plus", TypePriority = 600 )]
  public abstract class PlusUpgradeBase : IExecutableUpgrade
  {
    #region IExecutableUpgrade Members

    public Upgrade UpgradeInfo { get; set; }

    #endregion


    public abstract void Execute( NHibernate.ISession session );
  }
}
