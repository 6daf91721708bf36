/*
 * Creates CONFIG_NODE, a tree of configuration entries in which PARENT_ID points to another row of
 * the same table, and its CONFIG_NODE_ID_SEQ generator.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled= true, UpgradeNumber = 6)]
    public class Upgrade00006:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            session.CreateSQLQuery(@"CREATE TABLE CONFIG_NODE (
				ID BIGINT NOT NULL PRIMARY KEY,
				PARENT_ID BIGINT,
				""NAME"" VARCHAR(1000) CHARACTER SET UTF8 NOT NULL,
				SIMPLE_VALUE VARCHAR(4000) CHARACTER SET UTF8,
				EXTENDED_VALUE BLOB SEGMENT SIZE 120,
				CONFIG_VALUE_TYPE VARCHAR(250) CHARACTER SET UTF8 NOT NULL,
				MODIFICATION_TIME TIMESTAMP NOT NULL)
				")
                .UniqueResult();
            session.Flush();
            // The self-reference is added once the table exists; a NULL PARENT_ID marks a root,
            // and a non-null one must name an existing node.
            session.CreateSQLQuery(@"ALTER TABLE CONFIG_NODE ADD CONSTRAINT FK_CONFIG_NODE FOREIGN KEY (PARENT_ID) REFERENCES CONFIG_NODE(ID)").UniqueResult();
            session.CreateSQLQuery(@"CREATE GENERATOR CONFIG_NODE_ID_SEQ").UniqueResult();
        }
    }
}
