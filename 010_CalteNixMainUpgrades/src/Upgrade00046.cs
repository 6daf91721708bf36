/*
 * Creates the annually reset counter for money transfer withdrawal documents. It then adds the
 * counter's next-number and reset-type entries to DocumentsSettings. The order is the same
 * insert-then-configure order as in Upgrades 30, 39 and 48.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers; 
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 46)]
    public class Upgrade00046 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            // The row gets ID 26 and starts at 1. The SQL calls GetCounterNumber with a second
            // argument of 1, while the two configuration values below call it with the document
            // type alone.
            var command = session.CreateSQLQuery(
                @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 26,  " + DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.MoneyTransferWithdrawalDocument, 1)
                + @",  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));"); command.UniqueResult();

            var root = Addax.Config.Configuration.Root;
            var docSets = root[@"DocumentsSettings"];
            var docNumbersSet = docSets["DocumentNumbers"];
            var resetTypes = docSets["ResetTypes"];
            docNumbersSet.AddChild(new Addax.Entities.ConfigNode { Name = "NextMoneyTransferWithdrawalNumber" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.MoneyTransferWithdrawalDocument)));
            resetTypes.AddChild(new Addax.Entities.ConfigNode { Name = "MoneyTransferWithdrawalResetType" }.
               SetValue(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.MoneyTransferWithdrawalDocument)));
            // A single Save writes both nodes after they are attached.
            Addax.Config.Configuration.Save();
        }

    }
}
