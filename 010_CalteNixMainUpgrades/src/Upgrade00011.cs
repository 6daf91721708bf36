/*
 * Seeds the application's configuration tree with default settings. It adds container nodes
 * (Printing, OfferItems, DocumentsSettings), fetches each one back by name, and attaches leaf
 * nodes with values beneath them. LogoutTimeout, MaxPaymentDelayInDays and Location are the
 * exceptions: they sit directly on the root. The finished tree is written by the single
 * Configuration.Save call at the end, and later upgrades in this set rely on the nodes created
 * here.
 */
using System;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 11, Version = 1, ForceNewVersion = true)]
	public class Upgrade00011 : MainUpgradeBase
    {
		public override void Execute(ISession session) 
		{
			//adding first layer
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "Printing", ConfigValueType = typeof(ConfigNode).FullName });
			// A container node is marked by setting ConfigValueType to the ConfigNode type name,
			// the same way as Printing. Printing must already have been added for the root indexer
			// to find it.
			Addax.Config.Configuration.Root["Printing"].AddChild(new ConfigNode { Name = "TablesColumnToExport", ConfigValueType = typeof(ConfigNode).FullName });
			//adding settings to first layer
			var printing = Addax.Config.Configuration.Root["Printing"];
            var printingTablesColumnToExport = printing["TablesColumnToExport"];
            // Each table setting is six "1" entries, each followed by a semicolon, and all five
            // tables start with the same string.
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "OfferTable" }.SetValue("1;1;1;1;1;1;"));
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "ClientTable" }.SetValue("1;1;1;1;1;1;"));
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "BillTable" }.SetValue("1;1;1;1;1;1;"));
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "PaymentTable" }.SetValue("1;1;1;1;1;1;"));
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "ProductTable" }.SetValue("1;1;1;1;1;1;"));
            // This leaf holds an integer, unlike its string siblings. Upgrade 25 removes it again.
            printingTablesColumnToExport.AddChild(new ConfigNode { Name = "DefaultExportFontSize" }.SetValue(10));

			// Despite the variable name, this is the same Printing node fetched above, so
			// AcrobatReader becomes a child of Printing.
			var acrobatReader = Addax.Config.Configuration.Root["Printing"];
            acrobatReader.AddChild(new ConfigNode { Name = "AcrobatReader", ConfigValueType = typeof(ConfigNode).FullName });
            // This lookup goes through ChildrenDictionary rather than the indexer used elsewhere,
            // and it reaches the node that was just added.
            var acrobatReaderTree = acrobatReader.ChildrenDictionary["AcrobatReader"];
            acrobatReaderTree.AddChild(new ConfigNode { Name = "AcrobatReaderPath" }.SetValue(@"C:\Program Files (x86)\Adobe\Reader 11.0\Reader\AcroRd32.exe"));
            acrobatReaderTree.AddChild(new ConfigNode { Name = "DdeServerName" }.SetValue("AcroViewR11"));

			// Upgrade 25 removes these three root-level leaves and re-creates them under
			// DocumentsSettings and GeneralSettings.
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "LogoutTimeout" }
				.SetValue(300));
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "MaxPaymentDelayInDays" }
				.SetValue(30));
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "Location" }
				.SetValue("Miasto"));
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "OfferItems", ConfigValueType = typeof(ConfigNode).FullName });
			// This value is passed as a decimal literal (20M), unlike the integer values 300 and
			// 30 above.
			Addax.Config.Configuration.Root["OfferItems"].AddChild(new ConfigNode { Name = "OfferDefaultBulkDiscount" }
				.SetValue(20M));
			Addax.Config.Configuration.Root["OfferItems"].AddChild(new ConfigNode { Name = "GrossPriceInput" }
				.SetValue(false));

			//adding second layer
			Addax.Config.Configuration.Root.AddChild(new ConfigNode { Name = "DocumentsSettings", ConfigValueType = typeof(ConfigNode).FullName });
			//adding settings to second layer
			Addax.Config.Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "CodeUsedInFilling" }
				.SetValue(CodeUsedInFilling.AllOfferCode));
			Addax.Config.Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "ShowOnlyDocumentsThisYear" }
				.SetValue(true));
			Addax.Config.Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode { Name = "BillBottomText" }
				.SetValue("Sprzedawca zwolniony podmiotowo z podatku od towarów i usług (VAT)."));

			// This is the only save. If any call above throws, the save is never reached.
			Addax.Config.Configuration.Save();
		}
    }
}
