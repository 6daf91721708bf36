/*
 * Starts converting LABEL_PROJECT.XML into a text BLOB by adding a new column and renaming the old
 * one, and Upgrade00013 finishes the work.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 12
    
    
    [UpgradeClass(UpgradeNumber=12, Enabled=true)]
    public class Upgrade00012 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // This clears the NOT NULL flag on XML by writing Firebird's RDB$RELATION_FIELDS
            // system table directly, so the column then accepts NULL.
            ISQLQuery query = session.CreateSQLQuery(@"UPDATE RDB$RELATION_FIELDS SET RDB$NULL_FLAG = NULL
WHERE RDB$FIELD_NAME = 'XML' AND RDB$RELATION_NAME = 'LABEL_PROJECT';");
            query.UniqueResult();
            // SUB_TYPE 1 makes XML_TEMP a text BLOB. It has no NOT NULL, so existing rows hold
            // NULL there for now.
            query = session.CreateSQLQuery("ALTER TABLE LABEL_PROJECT ADD XML_TEMP BLOB SUB_TYPE 1;");
            query.UniqueResult();
            // Renaming the old column to XMLOLD frees the name XML for the BLOB column, and the
            // data stays in XMLOLD in the meantime.
            query = session.CreateSQLQuery("ALTER TABLE LABEL_PROJECT ALTER COLUMN XML TO XMLOLD;");
            query.UniqueResult();
        }
    }
    #endregion
}
