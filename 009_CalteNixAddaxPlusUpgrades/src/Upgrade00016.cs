/*
 * Adds three nullable DECIMAL(12, 2) columns to STOCK: minimal, optimal and low quantity. Existing
 * rows get NULL in each. All three queries are built first and then run in the order MINIMAL,
 * OPTIMAL, LOW.
 */
using NHibernate;
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Documents;

namespace CalteNix.Addax.Plus.Upgrades {
    [UpgradeClass(Enabled = true, UpgradeNumber = 16)]
    public class Upgrade00016 : PlusUpgradeBase {

        /// <summary>
        /// Metoda w której zawarta jest funkcjonalość upgrada
        /// </summary>
        /// <param name="session">Aktywna sesja hibernate</param>
        public override void Execute(ISession session) {

            // DECIMAL(12, 2) holds up to 12 digits with 2 after the point, so the largest value is
            // 9999999999.99.
            ISQLQuery query = session.CreateSQLQuery
                (@"ALTER TABLE STOCK ADD MINIMAL_QUANTITY DECIMAL(12, 2);");

            ISQLQuery query2 = session.CreateSQLQuery
                (@"ALTER TABLE STOCK ADD OPTIMAL_QUANTITY DECIMAL(12, 2);");

            ISQLQuery query3 = session.CreateSQLQuery
                (@"ALTER TABLE STOCK ADD LOW_QUANTITY DECIMAL(12, 2);");  

            query.UniqueResult();
            query2.UniqueResult();
            query3.UniqueResult();

        }

    }

}
