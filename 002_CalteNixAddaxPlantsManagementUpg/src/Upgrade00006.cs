/*
 * Creates PLANT_PICTURE, which records numbered picture paths per plant under its own surrogate
 * ID. It then adds a primary key, a foreign key and a generator. The steps run in order because
 * each ALTER needs the table that the first statement creates.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 6
    
    
    [UpgradeClass(UpgradeNumber=6, Enabled=true)]
    public class Upgrade00006 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // PLANT_ID is nullable, and a NULL foreign key is not checked, so a picture row may
            // belong to no product. WATERMARKED is a free VARCHAR(10) with no check on its values.
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE PLANT_PICTURE (
  ID BIGINT NOT NULL,
  PLANT_ID BIGINT,
  PICTURE_NUMBER SMALLINT NOT NULL,
  PICTURE_PATH VARCHAR(250) CHARACTER SET UTF8,
  PICTURE_SUBFOLDER VARCHAR(60) CHARACTER SET UTF8,
  WATERMARKED VARCHAR(10))
				");
            query.UniqueResult();
            session.Flush();
            query = session.CreateSQLQuery("ALTER TABLE PLANT_PICTURE ADD CONSTRAINT PK_PLANT_PICTURE PRIMARY KEY (ID)");
            query.UniqueResult();
            // A non-NULL PLANT_ID must match PRODUCT(ID).
            query = session.CreateSQLQuery("ALTER TABLE PLANT_PICTURE ADD CONSTRAINT FK_PLANT_PICTURE FOREIGN KEY (PLANT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
            // The generator gives no default to ID, so inserts must supply ID values themselves.
            query = session.CreateSQLQuery("CREATE GENERATOR PLANT_PICTURES_ID_SEQ");
            query.UniqueResult();
        }
    }
    #endregion
}
