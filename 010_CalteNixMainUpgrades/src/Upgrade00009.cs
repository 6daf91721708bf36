/*
 * Creates DOCUMENT_POSITION, rows tied to a document, with a primary key, links to DOCUMENT and
 * PRODUCT and the DOCUMENT_POSITION_ID_SEQ generator; upgrades 2 and 8 must run first.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 9)]
    public class Upgrade00009:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // QUANTITY and STOCK_AFTER are DECIMAL(12, 3), up to 999999999.999, while PRICE and
            // DISCOUNT keep 2 decimals.
            session.CreateSQLQuery(@"CREATE TABLE DOCUMENT_POSITION (
				ID BIGINT NOT NULL,
				POSITION_NUMBER INTEGER,
				PRODUCT_ID BIGINT,
				DOCUMENT_ID BIGINT,
				DISCOUNT DECIMAL(12, 2),
				QUANTITY DECIMAL(12, 3) NOT NULL,
				VAT_RATE_AS_STRING VARCHAR(30) CHARACTER SET UTF8 NOT NULL,
				PRICE DECIMAL(12, 2) NOT NULL,
				MEASURE_UNIT_AS_STRING VARCHAR(30) CHARACTER SET UTF8 NOT NULL,
				STOCK_AFTER DECIMAL(12, 3),
				STOCK_CHANGE_FACTOR SMALLINT NOT NULL,
				POSITION_NAME VARCHAR(250) CHARACTER SET UTF8 NOT NULL,
				CONTAINER VARCHAR(60) CHARACTER SET UTF8,
				""SIZE"" VARCHAR(60) CHARACTER SET UTF8,
				POSITION_CODE VARCHAR(35) CHARACTER SET UTF8)
				")
                .UniqueResult();
            session.Flush();
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD PRIMARY KEY (ID)").UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD CONSTRAINT FK_DOC_POS_DOC FOREIGN KEY (DOCUMENT_ID) REFERENCES DOCUMENT(ID)").UniqueResult();
            // DOCUMENT_ID and PRODUCT_ID are both nullable, so a position may lack a product link,
            // yet POSITION_NAME, PRICE and QUANTITY are always required.
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD CONSTRAINT FK_DOC_POS_PRODUCT FOREIGN KEY (PRODUCT_ID) REFERENCES PRODUCT(ID)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR DOCUMENT_POSITION_ID_SEQ").UniqueResult();

        }
    }
}
