/*
 * Upgrade 8 adds counters for four invoice subtypes, with COUNTER IDs 16 through 19 and an annual
 * reset. Each is numbered by GetCounterNumber for Invoice, with an InvoiceTypes value cast to int
 * as the second argument. All four rows are inserted first; the eight config nodes are added
 * afterwards, and the configuration is saved once.
 */
using System;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

using NHibernate;


namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 8)]
    public class Upgrade00008 : PlusUpgradeBase
    {
      public override void Execute( ISession session )
      {
        // Counter ID 16 for the Marza invoice subtype.
        var invoiceMargaCounter
          = session.CreateSQLQuery(String.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 16,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Marza), 0));
        // Executes the insert; the result is discarded.
        invoiceMargaCounter.UniqueResult();

        // Counter ID 17 for the VatMp subtype.
        var invoiceMpCounter
          = session.CreateSQLQuery(String.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 17,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.VatMp), 0));
        // Executes the VatMp insert.
        invoiceMpCounter.UniqueResult();

        // Counter ID 18 for the ProForma subtype.
        var invoiceProFormaCounter
          = session.CreateSQLQuery(String.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 18,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.ProForma), 0));
        // Executes the ProForma insert.
        invoiceProFormaCounter.UniqueResult();

        // Counter ID 19 for the RR subtype.
        var invoiceRrCounter
          = session.CreateSQLQuery(String.Format(@"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( 19,  {0},  1,  'Annually',  cast ('01-01-2013 12:00:00' as timestamp));", DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.RR), 0));
        // Executes the RR insert.
        invoiceRrCounter.UniqueResult();

        // Config nodes are added only after all four inserts succeed, so a failed insert leaves
        // the configuration untouched by this step.
        var documentNumbersNode = Configuration.Root["DocumentsSettings"];
        ConfigNode numbers = documentNumbersNode["DocumentNumbers"];
        ConfigNode resetTypes = documentNumbersNode["ResetTypes"];

        // Valued with the same Marza counter number as row 16.
        numbers.AddChild(new ConfigNode { Name = "NextInvoiceMarzaNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Marza)));
        // The reset-type node also carries that counter number.
        resetTypes.AddChild(new ConfigNode { Name = "InvoiceMarzaResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.Marza)));

        // VatMp nodes, matching row 17.
        numbers.AddChild(new ConfigNode { Name = "NextInvoiceMpNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.VatMp)));
        resetTypes.AddChild(new ConfigNode { Name = "InvoiceMpResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.VatMp)));

        // ProForma nodes, matching row 18.
        numbers.AddChild(new ConfigNode { Name = "NextInvoiceProFormaNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.ProForma)));
        resetTypes.AddChild(new ConfigNode { Name = "InvoiceProFormaResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.ProForma)));

        // RR nodes, matching row 19.
        numbers.AddChild(new ConfigNode { Name = "NextInvoiceRrNumber" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.RR)));
        resetTypes.AddChild(new ConfigNode { Name = "InvoiceRrResetType" }.SetValue(DocumentHelpers.GetCounterNumber(DocumentTypes.Invoice, (int)InvoiceTypes.RR)));

        // Writes all eight new nodes.
        Configuration.Save();
      }



    }
}
