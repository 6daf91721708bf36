/*
 * Inserts the root configuration node with ID 1 and no parent, then sets CONFIG_NODE_ID_SEQ to 2
 * so generated IDs start above the hand-set one.
 */
using NHibernate;
using NHibernate.Linq;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 7)]
    public class Upgrade00007:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // NAME, CONFIG_VALUE_TYPE and MODIFICATION_TIME are NOT NULL since upgrade 6, so all
            // three must be given here.
            session.CreateSQLQuery(@"INSERT Into CONFIG_NODE (ID,""NAME"",CONFIG_VALUE_TYPE ,MODIFICATION_TIME )
				VALUES (1,'Configuration','CalteNix.Addax.Entities.ConfigNode',CURRENT_TIMESTAMP)")
                .UniqueResult();
            session.CreateSQLQuery(@"SET GENERATOR CONFIG_NODE_ID_SEQ TO 2")
                .UniqueResult();

        }
    }
}
