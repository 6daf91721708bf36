/*
 * Adds the bill-correction counter in a way that can run more than once. It queries COUNTER for a
 * row with the bill-correction counter number and inserts one with ID 13 only if none is found. It
 * also adds the NextBillCorrectionNumber and BillCorrectionResetType leaves only where they are
 * missing. The number comes from the two-argument DocumentHelpers.GetCounterNumber, with the bill
 * document type passed as an int.
 */
using System;
using System.Linq;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 26, Version = 2, ForceNewVersion = true)]
	public class Upgrade00026 : MainUpgradeBase
	{
		public override void Execute(ISession session)
		{
			// Only the Ids of matching Counter entities are fetched. The count alone decides the
			// next step, so one or more matches skip the insert.
			var counters = session.QueryOver<Counter>().Select(count => count.Id).Where(count => count.CounterNumber == DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Bill)).List<ulong>();
			if (counters.Count == 0)
			{
				ISQLQuery addCounter = session.CreateSQLQuery(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 13,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Bill) + ",  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));");
				addCounter.UniqueResult();
			}


			var documentsSettings = Configuration.Root["DocumentsSettings"];
			var documentNumbers = documentsSettings["DocumentNumbers"];
			var resetTypes = documentsSettings["ResetTypes"];
			// The HasChild checks mean a repeat run leaves existing leaves and their values
			// unchanged.
			if (!documentNumbers.HasChild("NextBillCorrectionNumber"))
				documentNumbers.AddChild(new ConfigNode { Name = "NextBillCorrectionNumber" }
					.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Bill)));
			if (!resetTypes.HasChild("BillCorrectionResetType"))
				resetTypes.AddChild(new ConfigNode { Name = "BillCorrectionResetType" }
					.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, (int)DocumentTypes.Bill)));
			// The tree is saved even when neither leaf was added.
			Configuration.Save();
		}
	}
}
