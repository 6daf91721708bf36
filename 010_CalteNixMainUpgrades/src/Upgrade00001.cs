/*
 * Creates the CONTRACTOR table, makes ID its primary key and creates the CONTRACTOR_ID_SEQ
 * generator; later upgrades point foreign keys at CONTRACTOR(ID), so this one has to run before
 * them.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 1)]
    public class Upgrade00001:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // Only ID and NIP are NOT NULL. The DISCOUNT default of 0 and the COUNTRY default of
            // 'Polska' apply only when an INSERT leaves the column out; an explicit NULL is stored
            // as NULL.
            session.CreateSQLQuery(@"CREATE TABLE CONTRACTOR (
  ID BIGINT NOT NULL,
  ""NAME"" VARCHAR(250) CHARACTER SET UTF8,
  NIP VARCHAR(13) NOT NULL,
  EMAIL VARCHAR(125) CHARACTER SET UTF8,
  TELEPHONE1 VARCHAR(60),
  TELEPHONE2 VARCHAR(60),
  STREET VARCHAR(120) CHARACTER SET UTF8,
  CITY VARCHAR(60) CHARACTER SET UTF8,
  POST_CODE VARCHAR(10),
  DISCOUNT SMALLINT DEFAULT 0,
  COUNTRY VARCHAR(60) DEFAULT 'Polska',
  CONTRACTOR_TYPE_AS_STRING VARCHAR(60) CHARACTER SET UTF8,
  WEB_PAGE VARCHAR(120) CHARACTER SET UTF8,
  BANK_ACCOUNT VARCHAR(60) CHARACTER SET UTF8,
  CONTACT_PERSON_NAME VARCHAR(60) CHARACTER SET UTF8,
  REGON_NUMBER VARCHAR(20) CHARACTER SET UTF8,
  CONTACT_STREET VARCHAR(120) CHARACTER SET UTF8,
  CONTACT_CITY VARCHAR(60) CHARACTER SET UTF8,
  CONTACT_POST_CODE VARCHAR(10))")
                .UniqueResult();
            session.CreateSQLQuery(@"ALTER TABLE CONTRACTOR ADD PRIMARY KEY (ID)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR CONTRACTOR_ID_SEQ").UniqueResult();
        }
    }
}
