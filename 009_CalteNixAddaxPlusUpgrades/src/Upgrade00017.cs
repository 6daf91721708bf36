/*
 * Lets STOCK.OFFERITEM_ID hold NULL by clearing its RDB$NULL_FLAG in the Firebird system table. It
 * then adds a nullable ACTIVE_STATUS integer column to STOCK.
 */
using NHibernate;
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Documents;

namespace CalteNix.Addax.Plus.Upgrades {
    [UpgradeClass(Enabled = true, UpgradeNumber = 17)]
    public class Upgrade00017 : PlusUpgradeBase {

        /// <summary>
        /// Metoda w której zawarta jest funkcjonalość upgrada
        /// </summary>
        /// <param name="session">Aktywna sesja hibernate</param>
        public override void Execute(ISession session) {

            // Editing RDB$RELATION_FIELDS directly is how older Firebird versions drop a NOT NULL
            // constraint. Only metadata changes; the rows already stored are not touched.
            ISQLQuery query = session.CreateSQLQuery
                (@"UPDATE RDB$RELATION_FIELDS SET
			RDB$NULL_FLAG = NULL
			WHERE (RDB$FIELD_NAME = 'OFFERITEM_ID')
			AND (RDB$RELATION_NAME = 'STOCK');");

            ISQLQuery query2 = session.CreateSQLQuery
                (@"ALTER TABLE STOCK ADD ACTIVE_STATUS INTEGER;");
            
            query.UniqueResult();
            query2.UniqueResult();

            session.Flush();
        }

    }

}
