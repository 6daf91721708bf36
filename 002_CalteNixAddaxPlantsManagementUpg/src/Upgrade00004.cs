/*
 * Creates LABEL_PROJECT, which stores a name and an XML text under a BIGINT id, then adds the
 * primary key and a generator.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 4
    
    
    [UpgradeClass(UpgradeNumber=4, Enabled=true)]
    public class Upgrade00004 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // NAME is quoted, so it is stored as the exact identifier NAME. At this point XML is a
            // required VARCHAR(5000).
            ISQLQuery query = session.CreateSQLQuery(@"CREATE TABLE LABEL_PROJECT (
 ""NAME"" VARCHAR(100) CHARACTER SET UTF8 NOT NULL,
  XML VARCHAR(5000) NOT NULL,
  ID BIGINT NOT NULL)
				");
            query.UniqueResult();
            session.Flush();
            query = session.CreateSQLQuery("ALTER TABLE LABEL_PROJECT ADD PRIMARY KEY (ID)");
            query.UniqueResult();
            // CREATE GENERATOR only makes a sequence. ID has no default that reads from it, so
            // whoever inserts rows must supply the id.
            query = session.CreateSQLQuery("CREATE GENERATOR LABEL_PROJECTS_ID_SEQ");
            query.UniqueResult();
        }
    }
    #endregion
}
