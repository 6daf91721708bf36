/*
 * Creates the DOCUMENT table and, after a flush, its primary key, foreign keys to USERS,
 * CONTRACTOR and DOCUMENT itself, a uniqueness rule and the DOCUMENT_ID_SEQ generator; upgrades 1
 * and 4 must have run first.
 */
using NHibernate;
using static CalteNix.Addax.Additional.PersonalData;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate.Linq;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 8)]
    public class Upgrade00008:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            session.CreateSQLQuery(@"CREATE TABLE DOCUMENT (
				ID BIGINT NOT NULL,
				SOURCE_CONTRACTOR_ID BIGINT,
				CONTRACTOR_ID BIGINT,
				DOCUMENT_NUMBER VARCHAR(40) CHARACTER SET UTF8 NOT NULL,
				SOURCE_DOCUMENT_ID BIGINT,
				USER_ID BIGINT NOT NULL,
				DOCUMENT_TYPE INTEGER NOT NULL,
				DOCUMENT_SUBTYPE INTEGER NOT NULL,
				CREATION_TIME TIMESTAMP NOT NULL,
				SALE_TIME TIMESTAMP NOT NULL,
				TOTAL_VALUE DECIMAL(12, 2),
				PAID_VALUE DECIMAL(12, 2),
				TOTAL_PAID_VALUE DECIMAL(12, 2),
				NET_TOTAL_VALUE DECIMAL(12, 2),
				MODIFICATION_TIME TIMESTAMP,
				PAYMENT_TIME TIMESTAMP,
				EXPIRE_TIME TIMESTAMP,
				DELIVERY_TIME TIMESTAMP,
				STOCK_MODIFICATION_TIME TIMESTAMP,
				PAYMENT_TYPE_AS_STRING VARCHAR(30) CHARACTER SET UTF8)
				")
                .UniqueResult();
            session.Flush();
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD PRIMARY KEY (ID)").UniqueResult();
            // USER_ID is NOT NULL, so each document must name an existing user as its creator.
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONSTRAINT DOCUMENT_CREATOR FOREIGN KEY (USER_ID) REFERENCES USERS(ID)").UniqueResult();
            // CONTRACTOR_ID and SOURCE_CONTRACTOR_ID are both nullable and both point at
            // CONTRACTOR, so a document may name two contractors, one or none.
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONSTRAINT FOR_CONTRACTOR FOREIGN KEY (CONTRACTOR_ID) REFERENCES CONTRACTOR(ID)").UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONSTRAINT FROM_CONTRACTOR FOREIGN KEY (SOURCE_CONTRACTOR_ID) REFERENCES CONTRACTOR(ID)").UniqueResult();
            // SOURCE_DOCUMENT_ID lets a document refer to another document row, which must already
            // exist.
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONSTRAINT SOURCE_DOCUMENT FOREIGN KEY (SOURCE_DOCUMENT_ID) REFERENCES DOCUMENT(ID)").UniqueResult();
            // The same DOCUMENT_NUMBER may repeat under another type or subtype, e.g. number A1
            // with type 1 and with type 2, but repeating all three values fails.
            session.CreateSQLQuery(@"ALTER TABLE DOCUMENT ADD CONSTRAINT UQ_DOCUMENT UNIQUE (DOCUMENT_NUMBER,DOCUMENT_TYPE,DOCUMENT_SUBTYPE)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR DOCUMENT_ID_SEQ").UniqueResult();

        }
    }
}
