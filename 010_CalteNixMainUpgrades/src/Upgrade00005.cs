/*
 * Creates ROLE and the USER_ROLE link table between USERS and ROLE, each with a primary key, plus
 * the ROLE_ID_SEQ generator and the two foreign keys from USER_ROLE.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled =true, UpgradeNumber=5)]
    public class Upgrade00005:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // RULES is a required text BLOB (SUB_TYPE 1), and role names are made unique below.
            session.CreateSQLQuery(@"CREATE TABLE ROLE (
  ID BIGINT NOT NULL,
  NAME VARCHAR(100) CHARACTER SET UTF8 NOT NULL,
  RULES BLOB SUB_TYPE 1 SEGMENT SIZE 200 CHARACTER SET UTF8 NOT NULL)")
                .UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE ROLE ADD PRIMARY KEY (ID)").UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE ROLE ADD CONSTRAINT UQ_ROLE UNIQUE (""NAME"")").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR ROLE_ID_SEQ").UniqueResult();

            session.CreateSQLQuery(@"CREATE TABLE USER_ROLE (
  USER_ID BIGINT NOT NULL,
  ROLE_ID BIGINT NOT NULL)").UniqueResult();
            // The composite key lets a user hold many roles but the same user and role pair only
            // once.
            session.CreateSQLQuery(@"ALTER TABLE USER_ROLE ADD PRIMARY KEY (USER_ID,ROLE_ID)").UniqueResult();

            session.Flush();

            // FK_USER_ROLE needs USERS from upgrade 4; together with FK_USER_ROLE1 it rejects
            // links to users or roles that do not exist.
            session.CreateSQLQuery(@"ALTER TABLE USER_ROLE ADD CONSTRAINT FK_USER_ROLE FOREIGN KEY (USER_ID) REFERENCES USERS(ID);").UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE USER_ROLE ADD CONSTRAINT FK_USER_ROLE1 FOREIGN KEY (ROLE_ID) REFERENCES ROLE(ID);").UniqueResult();

        }
    }
}
