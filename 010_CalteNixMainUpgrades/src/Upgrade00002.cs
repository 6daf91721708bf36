/*
 * Creates the PRODUCT table with its primary key, a supplier link to CONTRACTOR, a unique product
 * name and the PRODUCT_ID_SEQ generator; CONTRACTOR from upgrade 1 must already exist.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 2)]
    public class Upgrade00002:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // SALE_MU_QUANTITY_IN_ORDER_MU is DECIMAL(12, 3), so it holds up to 9 integer digits
            // and 3 decimals, at most 999999999.999.
            session.CreateSQLQuery(@"CREATE TABLE PRODUCT (
  ID BIGINT NOT NULL,
  PRODUCT_NAME VARCHAR(250) CHARACTER SET UTF8 NOT NULL,
  FISCAL_NAME VARCHAR(20) CHARACTER SET UTF8,
  CATEGORY VARCHAR(100) CHARACTER SET UTF8,
  DESCRIPTION VARCHAR(2000) CHARACTER SET UTF8,
  HIERARCHY_INDEX VARCHAR(20) CHARACTER SET UTF8,
  PKWIU VARCHAR(20) CHARACTER SET UTF8,
  SALE_MEASURE_UNIT_AS_STRING VARCHAR(20) CHARACTER SET UTF8,
  ORDER_MEASURE_UNIT_AS_STRING VARCHAR(20) CHARACTER SET UTF8,
  SALE_MU_QUANTITY_IN_ORDER_MU DECIMAL(12, 3),
  VAT_RATE_AS_STRING VARCHAR(20) CHARACTER SET UTF8,
  SUPPLIER_ID BIGINT,
  FEATURE1 VARCHAR(30) CHARACTER SET UTF8,
  FEATURE2 VARCHAR(30) CHARACTER SET UTF8,
  FEATURE3 VARCHAR(30) CHARACTER SET UTF8,
  FEATURE4 VARCHAR(30) CHARACTER SET UTF8,
  FEATURE5 VARCHAR(30) CHARACTER SET UTF8,
  CODE VARCHAR(30) CHARACTER SET UTF8 NOT NULL)")
                .UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE PRODUCT ADD PRIMARY KEY (ID)").UniqueResult();
            // SUPPLIER_ID is nullable, so a product may have no supplier; a non-null value must
            // match an existing CONTRACTOR ID.
            session.CreateSQLQuery(@"ALTER TABLE PRODUCT ADD CONSTRAINT FK_PRODUCT FOREIGN KEY (SUPPLIER_ID) REFERENCES CONTRACTOR(ID)").UniqueResult();
            // Names must be unique across all products even when CODE differs; CODE is required
            // but not unique.
            session.CreateSQLQuery(@"ALTER TABLE PRODUCT ADD CONSTRAINT UQ_PRODUCT UNIQUE (PRODUCT_NAME)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR PRODUCT_ID_SEQ").UniqueResult();
        }
    }
}
