/*
 * Creates FLOWER_TIME, which pairs a plant id with a month number, then adds a composite primary
 * key and a foreign key. The table has to exist before either ALTER can run, so it is created and
 * flushed first.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 2
    
    
    [UpgradeClass(UpgradeNumber=2, Enabled=true)]
    public class Upgrade00002 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE FLOWER_TIME (
  PLANT_ID BIGINT NOT NULL,
  FLOWER_MONTH SMALLINT NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            // With the key on (PLANT_ID, FLOWER_MONTH) a plant can have many months but no
            // duplicates; inserting (7, 5) twice fails on the second row.
            query = session.CreateSQLQuery("ALTER TABLE FLOWER_TIME ADD CONSTRAINT PK_FLOWER_TIME PRIMARY KEY (PLANT_ID,FLOWER_MONTH)");
            query.UniqueResult();
            // PLANT_ID references PRODUCT(ID), so each row must name an existing product id.
            query = session.CreateSQLQuery("ALTER TABLE FLOWER_TIME ADD CONSTRAINT FK_FLOWER_TIME FOREIGN KEY (PLANT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
        }
    }
    #endregion
}
