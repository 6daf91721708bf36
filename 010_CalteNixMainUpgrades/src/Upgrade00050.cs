/*
 * Adds SERIAL_NUMBER (up to 30 characters) and SOURCE_COUNTRY (up to 2 characters) to both
 * DOCUMENT_POSITION and OFFER_ITEM, so both tables carry the same pair of columns.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 50)]
    public class Upgrade00050 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            
           // Each ALTER runs as its own statement through UniqueResult, so if one throws, the
           // later ones are not reached.
           var command = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD SERIAL_NUMBER VARCHAR(30) COLLATE UTF8;");
           command.UniqueResult();
           command = session.CreateSQLQuery(@"ALTER TABLE DOCUMENT_POSITION ADD SOURCE_COUNTRY VARCHAR(2) COLLATE UTF8;");
           command.UniqueResult();
           command = session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD SERIAL_NUMBER VARCHAR(30) COLLATE UTF8;");
           command.UniqueResult();
           command = session.CreateSQLQuery(@"ALTER TABLE OFFER_ITEM ADD SOURCE_COUNTRY VARCHAR(2) COLLATE UTF8;");
           command.UniqueResult();          
        }


    }
}
