/*
 * Sets up purchase-delivery numbering across the database and the configuration tree, then marks
 * all stock as active. Three raw SQL statements add COUNTER rows whose counter numbers come from
 * DocumentHelpers.GetCounterNumber for PurchaseDelivery with indexes 0, 1 and 2. The same helper
 * calls then fill matching entries under DocumentsSettings. Every configuration node is added only
 * when missing, and Configuration.Save writes the changes. Session flushes follow the
 * configuration save and the final stock update.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(UpgradeNumber = 18, Enabled = true)]
    public class Upgrade000018 : PlusUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // UniqueResult runs each raw statement at once. This one clears DELIVERY_TIME on every
            // DOCUMENT row because the UPDATE has no WHERE clause.
            ISQLQuery query = session.CreateSQLQuery(@"UPDATE DOCUMENT SET DELIVERY_TIME =NULL;");
            query.UniqueResult();

            // Adds three COUNTER rows with fixed IDs 23, 24 and 25, each starting at 1 with a
            // 'Monthly' reset type. Their counter numbers come from GetCounterNumber for
            // PurchaseDelivery with index 0, 1 and 2, and the configuration block below reuses
            // those same three numbers.
            query = session.CreateSQLQuery(
                @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 23,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 0) +
                @",  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));");
            query.UniqueResult();

            query = session.CreateSQLQuery(
                @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 24,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 1) +
                @",  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));");
            query.UniqueResult();

            query = session.CreateSQLQuery(
                @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 25,  " + DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 2) +
                @",  1,  'Monthly',  cast ('01-01-2013 12:00:00' as timestamp));");
            query.UniqueResult();

            // Uninitialize runs before Root is read, so the nodes edited below are the ones
            // Configuration provides after that call. The edits reach storage only through Save
            // further down.
            Config.Configuration.Uninitialize();

            ConfigNode node = Config.Configuration.Root["DocumentsSettings"];
            ConfigNode docNumbers = node["DocumentNumbers"];
            ConfigNode resetTypes = node["ResetTypes"];

            // Each node is added only when it is missing, so a value already present is kept and a
            // second run adds nothing. The reset-type node for each index gets the same counter
            // number as its document-number node, with index 0 for purchase documents, 1 for
            // purchase orders and 2 for pricing.
            if (!docNumbers.HasChild("NextPurchaseDocumentNumber"))
                docNumbers.AddChild(new ConfigNode()
                                        {
                                            Name = "NextPurchaseDocumentNumber"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 0)));
            if (!resetTypes.HasChild("PurchaseDocumentResetType"))
                resetTypes.AddChild(new ConfigNode()
                                        {
                                            Name = "PurchaseDocumentResetType"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 0)));

            if (!docNumbers.HasChild("NextPurchaseOrderNumber"))
                docNumbers.AddChild(new ConfigNode()
                                        {
                                            Name = "NextPurchaseOrderNumber"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 1)));
            if (!resetTypes.HasChild("PurchaseOrderResetType"))
                resetTypes.AddChild(new ConfigNode()
                                        {
                                            Name = "PurchaseOrderResetType"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 1)));

            if (!docNumbers.HasChild("NextPricingNumber"))
                docNumbers.AddChild(new ConfigNode()
                                        {
                                            Name = "NextPricingNumber"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 2)));
            if (!resetTypes.HasChild("PricingResetType"))
                resetTypes.AddChild(new ConfigNode()
                                        {
                                            Name = "PricingResetType"
                                        }.SetValue(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.PurchaseDelivery, 2)));

            // The value is one semicolon-separated string, 14 followed by 14 True/False fields,
            // stored exactly as written. The add-if-missing rule applies here too.
            if (!Configuration.Root["DocumentsSettings"].HasChild("PurchaseExportToExcel"))
                Configuration.Root["DocumentsSettings"].AddChild(new ConfigNode()
                                                                     {
                                                                         Name = "PurchaseExportToExcel"
                                                                     }.SetValue(
                    "14;False;True;False;False;False;False;False;False;False;False;False;False;True;False"));

            // Follows the same add-if-missing rule under Printing/TablesColumnToExport. The string
            // holds 11 digit fields and ends with a semicolon, which is kept as is.
            if (
                !Configuration.Root["Printing"]["TablesColumnToExport"].HasChild(
                    "PurchaseTable"))
                Configuration.Root["Printing"]["TablesColumnToExport"].AddChild(new ConfigNode()
                                                                                    {
                                                                                        Name = "PurchaseTable"
                                                                                    }.SetValue(
                    "1;1;0;0;0;1;0;0;1;0;0;"));

            // Writes all the configuration changes above in one call. The Flush after it pushes
            // any pending session changes before the stock update.
            Configuration.Save();

            session.Flush();

            // Sets ACTIVE_STATUS to 1 on every STOCK row, whatever each one held before.
            query = session.CreateSQLQuery(
                @"UPDATE STOCK SET ACTIVE_STATUS =1;");
            query.UniqueResult();

            session.Flush();
        }
    }
}
