/*
 * Copies each LABEL_PROJECT text from XMLOLD into the BLOB column XML_TEMP, drops XMLOLD and
 * renames XML_TEMP to XML. It needs the columns that Upgrade00012 left behind.
 */
namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    #region Upgrade 13
    
    
    [UpgradeClass(UpgradeNumber=13, Enabled=true)]
    public class Upgrade00013 : PlantsUpgradeBase {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public override void Execute(ISession session) {
            // Every row is updated. A row whose XMLOLD is NULL gets NULL in XML_TEMP.
            ISQLQuery query = session.CreateSQLQuery("UPDATE LABEL_PROJECT SET XML_TEMP = cast(XMLOLD as BLOB);");
            query.UniqueResult();
            // The drop must come after the copy, or the text would be lost.
            query = session.CreateSQLQuery("ALTER TABLE LABEL_PROJECT DROP XMLOLD;");
            query.UniqueResult();
            // The rename can only succeed once XMLOLD is gone, because then no other column is
            // called XML.
            query = session.CreateSQLQuery("ALTER TABLE LABEL_PROJECT ALTER COLUMN XML_TEMP TO XML;");
            query.UniqueResult();
        }
    }
    #endregion
}
