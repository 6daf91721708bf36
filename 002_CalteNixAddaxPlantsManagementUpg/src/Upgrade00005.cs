/*
 * Creates PAGE_PROJECT with the same columns as LABEL_PROJECT, with ID placed first, then adds the
 * primary key on ID and a generator.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 5
    
    
    [UpgradeClass(UpgradeNumber=5, Enabled=true)]
    public class Upgrade00005 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE PAGE_PROJECT (
  ID BIGINT NOT NULL,
  ""NAME"" VARCHAR(100) CHARACTER SET UTF8 NOT NULL,
  XML VARCHAR(5000) NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            // The key is added after the flush so the ALTER finds the new table, and it makes each
            // ID unique.
            query = session.CreateSQLQuery("ALTER TABLE PAGE_PROJECT ADD PRIMARY KEY (ID)");
            query.UniqueResult();
            // Creating a generator that already exists fails, so this step cannot run twice on the
            // same database.
            query = session.CreateSQLQuery("CREATE GENERATOR PAGE_PROJECTS_ID_SEQ");
            query.UniqueResult();
        }
    }
    #endregion
}
