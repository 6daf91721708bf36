/*
 * Copies each distinct product category into DICTIONARY_FIELD as a ProductCategory entry, then
 * moves the ID generator past the rows it inserted.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using System.Collections.Generic;
namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 42)]
    public class Upgrade00042 : MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            var command = session.CreateSQLQuery(
                @"SELECT DISTINCT Category from product ;");
            IList<string> categories = command.List<string>();
            // i serves as both the row ID and ORDER_ID. It grows only when a row is inserted, so
            // IDs run consecutively from 1.
            int i = 1;
            foreach (var item in categories)
            {
                // Null, blank and the literal text "Null" are skipped. Example: categories A, null
                // and B give rows 1 and 2 and leave i at 3.
                if (item == "Null" || string.IsNullOrWhiteSpace(item))
                {
                }
                else
                {
                    command = session.CreateSQLQuery(
                        "Insert into DICTIONARY_FIELD " +
                        "(ID,NAME_DICT,ORDER_ID, VALUE_FIELD ) " +
                        "VALUES (" + i + ", 'ProductCategory', " + i + ", :value)");
                    // The category text is bound as a parameter, while the numeric i is
                    // concatenated into the SQL.
                    command.SetString("value", item);
                    command.UniqueResult();
                    i++;

                }
            }
            // The generator is set to i, which is one past the last inserted ID, or 1 when nothing
            // was inserted.
            command = session.CreateSQLQuery(
                   "SET GENERATOR DICTIONARY_FIELD_ID_SEQ TO " + i + ";"); command.UniqueResult();
        }


    }
}
