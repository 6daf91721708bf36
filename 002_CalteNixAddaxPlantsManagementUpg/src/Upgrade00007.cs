/*
 * Creates PLANT_POSITION, which lists position numbers per plant, then adds a composite primary
 * key and a foreign key to PRODUCT. The table is created and flushed before the ALTER statements
 * that depend on it.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 7
    
    
    [UpgradeClass(UpgradeNumber=7, Enabled=true)]
    public class Upgrade00007 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE PLANT_POSITION (
  PLANT_ID BIGINT NOT NULL,
  POSITION_NUMBER SMALLINT NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            // Because the key is (PLANT_ID, POSITION_NUMBER), one plant can take positions 1 and
            // 2, but position 1 only once.
            query = session.CreateSQLQuery("ALTER TABLE PLANT_POSITION ADD CONSTRAINT PK_PLANT_POSITION PRIMARY KEY (PLANT_ID,POSITION_NUMBER)");
            query.UniqueResult();
            // Each PLANT_ID must be an existing PRODUCT(ID).
            query = session.CreateSQLQuery("ALTER TABLE PLANT_POSITION ADD CONSTRAINT FK_PLANT_POSITION FOREIGN KEY (PLANT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
        }
    }
    #endregion
}
