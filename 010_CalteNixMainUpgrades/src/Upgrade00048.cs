/*
 * Adds the monthly counter for client order documents and registers its next-number and reset-type
 * settings. The order matches the other counter upgrades: database row first, then configuration
 * nodes, then Save. Upgrade00058 later adds the matching ClientOrderTable export entry.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 48 )]
    public class Upgrade00048 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            // The row gets ID 27, starts at value 1 and resets 'Monthly'. GetCounterNumber is
            // called for ClientOrderDocument with no second argument, the same call used for both
            // configuration nodes.
            var command = session.CreateSQLQuery(
                 @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 27,  " + DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderDocument)
                + @",  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));"); command.UniqueResult();

            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            var docNumbersSet = docSets["DocumentNumbers"];
            var resetTypes = docSets["ResetTypes"];
            docNumbersSet.AddChild(new Addax.Entities.ConfigNode { Name = "NextClientOrderNumber" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderDocument)));
            resetTypes.AddChild(new Addax.Entities.ConfigNode { Name = "ClientOrderResetType" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderDocument)));
            Addax.Config.Configuration.Save();
        }


    }
}
