/*
 * Creates PLANT_SOIL, which stores soil type codes per plant, then adds its composite primary key
 * and a foreign key to PRODUCT, in the same order as the other link tables.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 8
    
    
    [UpgradeClass(UpgradeNumber=8, Enabled=true)]
    public class Upgrade00008 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE PLANT_SOIL (
  PLANT_ID BIGINT NOT NULL,
  SOIL_TYPE SMALLINT NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            // A plant may list several SOIL_TYPE values, but the key rejects the same (PLANT_ID,
            // SOIL_TYPE) pair twice.
            query = session.CreateSQLQuery("ALTER TABLE PLANT_SOIL ADD CONSTRAINT PK_PLANT_SOIL PRIMARY KEY (PLANT_ID,SOIL_TYPE)");
            query.UniqueResult();
            // A soil row can only point to an id already in PRODUCT.
            query = session.CreateSQLQuery("ALTER TABLE PLANT_SOIL ADD CONSTRAINT FK_PLANT_SOIL FOREIGN KEY (PLANT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
        }
    }
    #endregion
}
