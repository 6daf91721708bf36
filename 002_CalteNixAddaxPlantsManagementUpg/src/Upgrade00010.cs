/*
 * Widens LABEL_PROJECT.XML from VARCHAR(5000) to VARCHAR(7500), so texts up to 7500 characters fit
 * while existing values stay as they are.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 10
    
    
    [UpgradeClass(UpgradeNumber=10, Enabled=true)]
    public class Upgrade00010 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"	ALTER TABLE LABEL_PROJECT
					ALTER COLUMN XML
					TYPE VARCHAR(7500);
				");
            // The flush after the ALTER writes out anything pending in the session before the
            // upgrade ends.
            query.UniqueResult();
            session.Flush();
        }
    }
    #endregion
}
