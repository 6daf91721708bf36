/*
 * An upgrade step: Execute runs it on a given ISession, and UpgradeInfo holds its Upgrade.
 */
using NHibernate;

namespace CalteNix.Addax.Upgrades
{
    public interface IExecutableUpgrade
    {
        void Execute(ISession session);

        Upgrade UpgradeInfo { get; set; }
    }
}
