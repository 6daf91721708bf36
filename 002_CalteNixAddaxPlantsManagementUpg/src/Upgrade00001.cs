/*
 * Creates the PLANT table of plant attributes and then links each row to a product through a
 * foreign key on PRODUCT_ID. The table is created and the session flushed before the ALTER runs,
 * because the constraint needs the table to exist.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 1
    
    
    [UpgradeClass(UpgradeNumber=1, Enabled=true)]
    public class Upgrade00001 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // The sizes are DECIMAL(9, 2), which holds up to 9999999.99. Only POLISH_NAME,
            // PLANT_TYPE_AS_STRING and PRODUCT_ID are NOT NULL, so every other attribute may be
            // left empty.
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE PLANT (
				POLISH_NAME VARCHAR(250) CHARACTER SET UTF8 NOT NULL,
				HEIGHT10_Y DECIMAL(9, 2),
				HEIGHT_FINAL DECIMAL(9, 2),
				WIDTH10_Y DECIMAL(9, 2),
				WIDTH_FINAL DECIMAL(9, 2),
				EVERGREEN VARCHAR(10),
				SHAPE_AS_STRING VARCHAR(30) CHARACTER SET UTF8,
				FLOWER_COLOR_AS_STRING VARCHAR(30) CHARACTER SET UTF8,
				FRUIT_COLOR_AS_STRING VARCHAR(30) CHARACTER SET UTF8,
				PLANT_TYPE_AS_STRING VARCHAR(30) CHARACTER SET UTF8 NOT NULL,
				NUMBER_ON_SQUARE SMALLINT,
				DISTANCE_BETWEEN_FROM DECIMAL(9, 2),
				DISTANCE_BETWEEN_TO DECIMAL(9, 2),
				PBR VARCHAR(10),
				PRODUCT_ID BIGINT NOT NULL,
				SOIL_WET_AS_STRING VARCHAR(30) CHARACTER SET UTF8)
				");
            // UniqueResult is what sends the statement to the database; DDL returns no row, so the
            // result is ignored.
            query.UniqueResult();
            session.Flush();
            // PRODUCT(ID) must already exist, or this statement fails and the upgrade stops here.
            query = session.CreateSQLQuery("ALTER TABLE PLANT ADD CONSTRAINT FK_PLANT_PRODUCT FOREIGN KEY (PRODUCT_ID) REFERENCES PRODUCT(ID)");
            query.UniqueResult();
        }
    }
    #endregion
}
