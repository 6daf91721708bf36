/*
 * Adds more fixed sample data through raw SQL: stock rows, three contractors and one PLANT row per
 * sample product. The stock rows point at the active offer items 12, 16, 17 and 18 written by
 * Upgrade09998. The PLANT rows carry the product IDs from that upgrade in their fifteenth value.
 * All values are positional, with no column lists, so they must follow each table's column order.
 */
using System;
using CalteNix.Addax.Helpers;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Services;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(UpgradeNumber = 9999, Version = 1, Enabled = true)]
    public class Upgrade09999 : PlusUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // Stock IDs 3, 5, 7 and 8 stay below the STOCK_ID_SEQ value 9 set in Upgrade09998. The
            // second value is the offer item ID, so each active offer item gets exactly one stock
            // row.
            ISQLQuery query = session.CreateSQLQuery(@"INSERT INTO STOCK
VALUES(3, 12, 0, '2014-03-13 10:32:20', NULL, 0, 0, 0, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO STOCK
VALUES(5, 16, 0, '2014-03-13 10:32:20', NULL, 0, 0, 0, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO STOCK
VALUES(7, 17, 0, '2014-03-13 10:32:20', NULL, 0, 0, 0, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO STOCK
VALUES(8, 18, 0, '2014-03-13 10:32:20', NULL, 0, 0, 0, 1)");
            query.UniqueResult();
            // Contractors are written with fixed IDs 101, 103 and 106. Each has type 'Client' and
            // country code 'PL', and the other fields are NULL or literal values.
            query = session.CreateSQLQuery(@"INSERT INTO CONTRACTOR
VALUES (101, 'CalteNix', '1234567890', 'biuro@firma.example', '500000000', NULL, 'Przykładowa 1', 'Miasteczko', '00-000', 20, 'Polska', 'Client', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'PL')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO CONTRACTOR
VALUES (103, 'Znajome Centrum', '9933615675', NULL, NULL, NULL, 'Wielka 20', 'Śrem', '63-100', 10, 'Polska', 'Client', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL,'PL')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO CONTRACTOR
VALUES (106, 'Dobry Klient', '5440505913', NULL, NULL, NULL, 'Długa 12', 'Środa', '63-000', 20, 'Polska', 'Client', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL,'PL');");
            query.UniqueResult();
            // Moves the contractor generator to 107, one past the largest explicit ID 106.
            // Contractors created later then do not reuse 101, 103 or 106.
            query = session.CreateSQLQuery(@"SET GENERATOR CONTRACTOR_ID_SEQ TO 107;");
            query.UniqueResult();
            // One PLANT row per sample product. The fifteenth value is the product ID, in the
            // order 1, 2, 3, 4, 5, 7, 8, 9. Product 1's description gives 0,5 m height and 1 m
            // width, and this row holds 0.5 and 1 in its second and fourth values.
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('FDKwGWaBrSGlJV22QEK+ZHk0LoZsB0qU', 0.5, -1, 1, -1, 'True', 'Round', 'NoColor', 'NoColor', 'Coniferus', -1, -1, -1, 'False', 1, 'None', 'Green', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('OOg2ERteV7Y/Eub4LOLc8/AfL7YPNMG7', 0.4, -1, 0.8, -1, 'True', 'Round', 'Red', 'NoColor', 'Ericaceous', -1, -1, -1, 'False', 2, 'None', 'Red', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('elM9Z2+6XDsY4ADUz5ONsUpa63gKRVc7', -1, 2, -1, 2, 'False', 'Irregular', 'Yellow', 'Red', 'Leafy', -1, -1, -1, 'False', 3, 'None', 'Red', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('SXY8BXy3jrY1sAL8ijgUKA==', -1, 3, -1, 3, 'False', 'Irregular', 'Red', 'NoColor', 'Leafy', -1, -1, -1, 'False', 4, 'None', 'Green', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('+XisVoo8L2gAyTSmZUn1dIoZ+myfu+mj', 2.5, 5, 1, 2.5, 'True', 'NarrowConical', 'NoColor', 'NoColor', 'Coniferus', -1, -1, -1, 'False', 5, 'None', 'Yellow', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('/3BEEcjb2lP6rDzccjBkAA==', 3, 20, 1, 5, 'True', 'NarrowConical', 'NoColor', 'NoColor', 'Coniferus', -1, -1, -1, 'False', 7, 'None', 'Green', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('ejwlVdbBtNfshmy6QOUZxS4p8SEqeYg1', -1, 0.5, -1, 1, 'False', 'Irregular', 'Red', 'NoColor', 'Leafy', -1, -1, -1, 'False', 8, 'ToleratesDry', 'Green', 'NoColor')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT
VALUES('wEwwG4+INew47Wjs14HF0g==', -1, 20, -1, -1, 'False', 'WideConical', 'NoColor', 'NoColor', 'Leafy', -1, -1, -1, 'False', 9, 'ToleratesFlooding', 'Green', 'Red')");
            query.UniqueResult();
        }
    }
}
