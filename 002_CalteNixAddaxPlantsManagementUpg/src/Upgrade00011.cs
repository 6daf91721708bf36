/*
 * Rewrites the stored soil moisture value ToleratesQuiteWet to ToleratesVeryWet in every PLANT
 * row.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 11
    
    
    [UpgradeClass(UpgradeNumber=11, Enabled=true)]
    public class Upgrade00011 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // Rows holding any other value, or NULL, are left alone. Running it a second time
            // changes nothing, because no ToleratesQuiteWet rows remain.
            ISQLQuery query = session.CreateSQLQuery(@"	Update plant set
					SOIL_WET_AS_STRING = 'ToleratesVeryWet'
					where SOIL_WET_AS_STRING='ToleratesQuiteWet';
				");
            query.UniqueResult();
            session.Flush();
        }
    }
    #endregion
}
