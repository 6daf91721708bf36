/*
 * Creates FRUIT_TIME to hold plant-and-month pairs, then adds its primary key and a foreign key.
 * The layout matches FLOWER_TIME, and the steps follow the same order.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 3
    
    
    [UpgradeClass(UpgradeNumber=3, Enabled=true)]
    public class Upgrade00003 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE FRUIT_TIME (
  PLANT_ID BIGINT NOT NULL,
  FRUIT_MONTH SMALLINT NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            // The composite key allows rows (3, 8) and (3, 9) for one plant, but it rejects a
            // repeated (3, 8).
            query = session.CreateSQLQuery("ALTER TABLE FRUIT_TIME ADD CONSTRAINT PK_FRUIT_TIME PRIMARY KEY (PLANT_ID,FRUIT_MONTH)");
            query.UniqueResult();
            // The link is to PRODUCT(ID), so a month row can only exist for an id present in
            // PRODUCT.
            query = session.CreateSQLQuery("ALTER TABLE FRUIT_TIME ADD CONSTRAINT FK_FRUIT_TIME FOREIGN KEY (PLANT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
        }
    }
    #endregion
}
