/*
 * Moves settings within the configuration tree. It removes DefaultExportFontSize and the three
 * root-level leaves from upgrade 11, then re-creates those three with their upgrade 11 defaults:
 * two go under DocumentsSettings and LogoutTimeout goes under a new GeneralSettings container.
 */
using System.Collections.Generic;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 25)]
	public class Upgrade00025 : MainUpgradeBase
    {
		public override void Execute(ISession session) 
		{
			var printingTablesColumnToExport = Configuration.Root["Printing"]["TablesColumnToExport"];
            printingTablesColumnToExport["DefaultExportFontSize"].Remove();
			// Old values are not carried over. A LogoutTimeout someone changed to 600 comes back
			// as 300 under GeneralSettings.
			Configuration.Root["MaxPaymentDelayInDays"].Remove();
			Configuration.Root["Location"].Remove();
			Configuration.Root["LogoutTimeout"].Remove();

			//adding settings to second layer
			Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "MaxPaymentDelayInDays" }
				.SetValue(30));
			Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "Location" }
				.SetValue("Miasto"));

			// GeneralSettings must be added before the indexer below can find it.
			Configuration.Root.AddChild(new ConfigNode { Name = "GeneralSettings", ConfigValueType = typeof(ConfigNode).FullName });
			Configuration.Root["GeneralSettings"].AddChild(new ConfigNode { Name = "LogoutTimeout" }
				.SetValue(300));

			Configuration.Save();
		}
    }
}
