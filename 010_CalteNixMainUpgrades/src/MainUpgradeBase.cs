/*
 * Abstract base for upgrades of type Main, priority 300: subclasses apply one change in Execute
 * through the given NHibernate session, and UpgradeInfo carries its Upgrade record.
 */
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(UpgradeType = "Main", TypePriority = 300)]
    public abstract class MainUpgradeBase : IExecutableUpgrade
    {
        #region Methods

        public abstract void Execute(ISession session);

        #endregion

        #region Properties
        public Upgrade UpgradeInfo { get; set; }
        #endregion
    }
}
