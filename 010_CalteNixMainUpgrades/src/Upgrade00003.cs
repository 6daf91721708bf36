/*
 * Creates OFFER_ITEM with a primary key, a required link to PRODUCT and the OFFER_ITEMS_ID_SEQ
 * generator, so PRODUCT from upgrade 2 must already exist.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 3)]
    public class Upgrade00003:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            session.CreateSQLQuery(@"CREATE TABLE OFFER_ITEM (
  ID BIGINT NOT NULL,
  PRODUCT_ID BIGINT NOT NULL,
  CONTAINER VARCHAR(60) CHARACTER SET UTF8,
  ""SIZE"" VARCHAR(60) CHARACTER SET UTF8,
  RETAIL_PRICE DECIMAL(12, 2),
  BULK_PRICE DECIMAL(12, 2),
  OFFER_CODE VARCHAR(35) CHARACTER SET UTF8,
  ACTIVITY_STATUS_AS_STRING VARCHAR(30) CHARACTER SET UTF8)")
                .UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD PRIMARY KEY (ID)").UniqueResult();
            // PRODUCT_ID is NOT NULL, so every offer item must point at an existing product, and a
            // product that still has offer items cannot be deleted.
            session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD CONSTRAINT FK_OFFER_ITEM FOREIGN KEY (PRODUCT_ID) REFERENCES PRODUCT(ID)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR OFFER_ITEMS_ID_SEQ").UniqueResult();
        }
    }
}
