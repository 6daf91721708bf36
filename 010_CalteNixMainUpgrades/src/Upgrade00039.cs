/*
 * Creates the counter for specification documents and registers it in the document-number
 * settings. It follows the same pattern as Upgrade00030 but resets annually. The database insert
 * runs before any configuration change.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 39)]
    public class Upgrade00039 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // The row gets ID 22, starts at value 1 and resets 'Annually'. Here GetCounterNumber
            // is called with the document type alone.
            var command = session.CreateSQLQuery(
               @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 22,  " + DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.SpecificationDocument) + @",  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));"); command.UniqueResult();

            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            var docNumbersSet = docSets["DocumentNumbers"];
            var resetTypes = docSets["ResetTypes"];
            // Both nodes get the same GetCounterNumber result that was used in the insert.
            docNumbersSet.AddChild(new Addax.Entities.ConfigNode { Name = "NextSpecificationNumber" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.SpecificationDocument)));
            resetTypes.AddChild(new Addax.Entities.ConfigNode { Name = "SpecificationResetType" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.SpecificationDocument)));
            Addax.Config.Configuration.Save();
        }
    }
}
