/*
 * Creates the REGISTRY_ITEM table, which links a STOCK row to a DOCUMENT_POSITION row through two
 * foreign keys. It then marks products that have a PLANT row, and finally gives REGISTRY_ITEM its
 * primary key and an id generator. Each statement is built and run in turn through the given
 * session, so an exception from one statement stops all the later ones.
 */
using CalteNix.Addax.Upgrades;
using NHibernate;
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.Addax.Plus.Upgrades {
   [UpgradeClass(Enabled = true, UpgradeNumber = 19)]
		public class Upgrade000019 : PlusUpgradeBase {

		  /// <summary>
		  /// Metoda w której zawarta jest funkcjonalość upgrada
		  /// </summary>
		  /// <param name="session">Aktywna sesja hibernate</param>
		  public override void Execute(ISession session) {

         // ID is declared NOT NULL, which the primary key added on ID further down needs.
         ISQLQuery sql = session.CreateSQLQuery
             (@"CREATE TABLE REGISTRY_ITEM (
 ID BIGINT NOT NULL, 
STOCK_ID BIGINT NOT NULL,
  DOCUMENT_POSITION_ID BIGINT NOT NULL);");

         sql.UniqueResult();

         sql = session.CreateSQLQuery
          (@"ALTER TABLE REGISTRY_ITEM ADD CONSTRAINT FK_STOCK_REG FOREIGN KEY (STOCK_ID) REFERENCES STOCK(ID)");

         sql.UniqueResult(); 

         sql = session.CreateSQLQuery
          (@"ALTER TABLE REGISTRY_ITEM ADD CONSTRAINT FK_DOCUMENT_POS_REG FOREIGN KEY (DOCUMENT_POSITION_ID) REFERENCES DOCUMENT_POSITION(ID)");

         sql.UniqueResult();

         // Sets IS_PLANT to 1 on every product that has at least one PLANT row whose PRODUCT_ID
         // matches its ID. Other products keep their current value.
         ISQLQuery query = session.CreateSQLQuery
             (@"UPDATE PRODUCT pr SET pr.IS_PLANT =1 WHERE EXISTS
  (SELECT * FROM PLANT p
   WHERE p.PRODUCT_ID = PR.ID);");

         query.UniqueResult();

         sql = session.CreateSQLQuery
          (@"ALTER TABLE REGISTRY_ITEM ADD PRIMARY KEY (ID)");

         sql.UniqueResult(); 

         sql = session.CreateSQLQuery
          (@"CREATE GENERATOR REGISTRY_ITEM_ID_SEQ");

         sql.UniqueResult();

		  }

		}
}
