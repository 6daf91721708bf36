/*
 * Adds two optional leaf colour columns, LEAF_MAIN_COLOR_AS_STRING and
 * LEAF_SECOND_COLOR_AS_STRING, to PLANT, and existing rows get NULL in both.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 14
    
    
    [UpgradeClass(UpgradeNumber=14, Enabled=true)]
    public class Upgrade00014 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // Unlike the earlier *_AS_STRING columns, no CHARACTER SET is given here, so the
            // database default applies.
            ISQLQuery query = session.CreateSQLQuery("ALTER TABLE PLANT ADD LEAF_MAIN_COLOR_AS_STRING VARCHAR(30);");
            query.UniqueResult();
            query = session.CreateSQLQuery("ALTER TABLE PLANT ADD LEAF_SECOND_COLOR_AS_STRING VARCHAR(30);");
            query.UniqueResult();
        }
    }
    #endregion
}
