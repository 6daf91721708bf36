/*
 * Registers a withdrawal counter: a COUNTER row with ID 15 that resets Annually, plus its
 * DocumentHelpers counter number written to NextWithdrawalNumber and WithdrawalResetType. Unlike
 * upgrade 26, it does not check whether the entries already exist first.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 27)]
	public class Upgrade00027 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			// The insert fails on a second run, because ID is the primary key and COUNTER_NUMBER
			// is unique.
			ISQLQuery addCounter = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 15,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.Withdrawal) + ",  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounter.UniqueResult();

			var documentsSettings = Configuration.Root["DocumentsSettings"];
			var documentNumbers = documentsSettings["DocumentNumbers"];
			var resetTypes = documentsSettings["ResetTypes"];
			documentNumbers.AddChild(new ConfigNode { Name = "NextWithdrawalNumber" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Withdrawal)));
			resetTypes.AddChild(new ConfigNode { Name = "WithdrawalResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Withdrawal)));
			Configuration.Save();
		}
    }
}
