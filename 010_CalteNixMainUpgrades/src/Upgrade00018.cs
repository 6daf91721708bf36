/*
 * Registers a correction-document counter in two places: a COUNTER row with ID 6 and the Annually
 * reset type, and two config leaves, NextCorrectionNumber and CorrectionResetType, under the
 * DocumentNumbers and ResetTypes nodes added by upgrade 16.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 18)]
	public class Upgrade00018 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			// The counter number is concatenated into the SQL text. The insert fails if ID 6 or
			// that number already exists, because of the key and unique constraint from upgrade
			// 13.
			ISQLQuery addCounter = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 6,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.Correction) + ",  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
			addCounter.UniqueResult();

			var documentsSettings = Configuration.Root["DocumentsSettings"];
			var documentNumbers = documentsSettings["DocumentNumbers"];
			var resetTypes = documentsSettings["ResetTypes"];
			documentNumbers.AddChild(new ConfigNode { Name = "NextCorrectionNumber" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction)));
			resetTypes.AddChild(new ConfigNode { Name = "CorrectionResetType" }
				.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction)));
			Configuration.Save();
		}
    }
}
