/*
 * Maps the Upgrade entity to the UPGRADE table with three mapped properties, and names the
 * generator that UpgradeDao creates alongside the table.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Upgrades;

namespace CalteNix.MainUpgrades.Upgrades.Entities
{
    public class UpgradeMapping : EntityMap<Upgrade>
    {
        public UpgradeMapping()
        {
            Table("UPGRADE");
            Map(p => p.UpgradeNumber);
            Map(p => p.UpgradeVersion);
            Map(p => p.UpgradeType);
        }

        public override string getSeqName()
        {
            return "UPGRADE_ID_SEQ";
        }
    }
}
