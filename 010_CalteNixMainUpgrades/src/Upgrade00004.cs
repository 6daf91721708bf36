/*
 * Creates the USERS table with a primary key, the USER_ID_SEQ generator and a uniqueness rule on
 * USER_LOGIN; later upgrades reference USERS(ID).
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 4)]
    public class Upgrade00004:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // USER_PASSWORD holds at most 128 characters; login, password and first name are
            // required, surname is optional.
            session.CreateSQLQuery(@"CREATE TABLE USERS (
  ID BIGINT NOT NULL,
  USER_LOGIN VARCHAR(40) CHARACTER SET UTF8 NOT NULL,
  USER_PASSWORD VARCHAR(128) CHARACTER SET UTF8 NOT NULL,
  USER_NAME VARCHAR(50) CHARACTER SET UTF8 NOT NULL,
  USER_SURNAME VARCHAR(100) CHARACTER SET UTF8)")
                .UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE USERS ADD PRIMARY KEY (ID)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR USER_ID_SEQ").UniqueResult();
            // Logins are unique, so inserting a second user with an existing USER_LOGIN fails.
            session.CreateSQLQuery(@"ALTER TABLE USERS ADD CONSTRAINT UQ_USERS UNIQUE (USER_LOGIN)").UniqueResult();
        }
    }
}
