/*
 * Registers a new counter row for pro forma bills and adds matching entries to the document
 * settings, then saves the configuration. The SQL insert runs through the session first, so a
 * failing insert stops the upgrade before any setting is touched. The configuration changes are
 * made on nodes under DocumentsSettings, and Save at the end writes them.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 30 )]
    public class Upgrade00030 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            // The counter number comes from DocumentHelpers and is concatenated into the SQL text.
            // The row gets the fixed ID 20, starts at value 1 and resets 'Monthly'. UniqueResult
            // is called only to run the statement.
            var command = session.CreateSQLQuery(
                @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 20,  " + DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ProFormaBillDocument, 1) + @",  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));"); command.UniqueResult();
 
            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            var docNumbersSet = docSets["DocumentNumbers"];
            var resetTypes = docSets["ResetTypes"];
            // Both new nodes get the same GetCounterNumber result, with the argument 1 as in the
            // insert.
            docNumbersSet.AddChild(new Addax.Entities.ConfigNode { Name = "NextProFormaBillNumber" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ProFormaBillDocument, 1)));
            resetTypes.AddChild(new Addax.Entities.ConfigNode { Name = "ProFormaBillResetType" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ProFormaBillDocument, 1)));             
            Addax.Config.Configuration.Save();
            
        }
    }
}
