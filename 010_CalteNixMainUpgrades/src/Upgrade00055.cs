/*
 * Sets HAS_CORRECTION to 1 on every document that is named as the SOURCE_DOCUMENT_ID of at least
 * one document of type 50.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 55)]
    public class Upgrade00055 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            // Example: if document 7 is the source of a type-50 document, document 7 is marked;
            // other rows are left as they were.
            var command = session.CreateSQLQuery(
                @"UPDATE DOCUMENT doc SET HAS_CORRECTION =1 WHERE EXISTS
(SELECT DOCUMENT_TYPE FROM DOCUMENT doc2 WHERE doc2.SOURCE_DOCUMENT_ID = doc.ID AND doc2.DOCUMENT_TYPE=50 ) ;");
            command.UniqueResult();
        }

    }
}
