/*
 * Calls DocumentHelpers' static methods directly, with no database. The first two tests check the
 * counter numbers and the type ids chosen from a DocumentTypes value and a subtype. The next test
 * builds a document position from a one-row DataTable, matching column n to schema entry n. The
 * last test passes an NPOI .xls number cell through ImportDataFromExcel.getCellValueAsString under
 * Polish culture, so the string it gives must parse back to the same decimal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using NPOI.HSSF.UserModel;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The numbering rules documents are counted and printed by, and the Excel import of a
    /// document position (an .xls cell as ImportDataFromExcel reads it). The VAT summaries read
    /// ApplicationContext (WPF windows) and cannot run under Mono.
    /// </summary>
    [TestFixture]
    public class DocumentHelpersTests
    {
        [Test]
        public void CounterNumbersKeepSubtypesApartButCorrectionsOnlyForBillInvoiceAndReceipt()
        {
            // A Bill with no subtype gives 400, and subtype 1 adds one (401). Correction subtypes
            // 3, 4 and 5 give 5003 to 5005, while correction subtype 1 stays at the base 5000.
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Bill), Is.EqualTo(400));
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Bill, 1), Is.EqualTo(401));
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 3), Is.EqualTo(5003));
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 4), Is.EqualTo(5004));
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 5), Is.EqualTo(5005));
            Assert.That(DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 1), Is.EqualTo(5000));
        }

        [Test]
        public void DocumentTypeIdsNameEveryKindAndRejectUnknownSubtypes()
        {
            // Every pair below gets its own two-letter id. Bill with subtype 2 has none, and it
            // throws exactly Exception, since Assert.Throws does not accept derived exception
            // types.
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Bill, 0), Is.EqualTo("RS"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Bill, 1), Is.EqualTo("RF"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Invoice, 4), Is.EqualTo("RR"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Correction, 4), Is.EqualTo("KR"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Correction, 1), Is.EqualTo("KD"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Order, 1), Is.EqualTo("KB"));
            Assert.That(DocumentHelpers.GetDocumentTypeId(DocumentTypes.Payment, 0), Is.EqualTo("KP"));
            Assert.Throws<Exception>(() => DocumentHelpers.GetDocumentTypeId(DocumentTypes.Bill, 2));
        }

        [Test]
        public void ImportedRowJoinsNamePartsAndReadsNumbers()
        {
            var table = new DataTable();
            // The column names play no part here; schema entry n describes column n of the row.
            foreach (var column in new[] { "genus", "species", "skip", "container", "price", "quantity" })
                table.Columns.Add(column);
            table.Rows.Add("Acer", "palmatum", "x", "C2", "12", "pięć");
            // The two PlantName columns are joined with a space ("Acer" + "palmatum"). The None
            // column is skipped. "pięć" is not a number, so the quantity falls back to 0.
            var schema = new List<ColumnDataType>
            {
                new ColumnDataType { DataType = DocumentPositionDataType.PlantName },
                new ColumnDataType { DataType = DocumentPositionDataType.PlantName },
                new ColumnDataType { DataType = DocumentPositionDataType.None },
                new ColumnDataType { DataType = DocumentPositionDataType.Container },
                new ColumnDataType { DataType = DocumentPositionDataType.NetPrice },
                new ColumnDataType { DataType = DocumentPositionDataType.Quantity }
            };

            var position = DocumentHelpers.GenerateDocumentPositionFromRow(table, schema);

            Assert.That(position.PositionName, Is.EqualTo("Acer palmatum"));
            Assert.That(position.Container, Is.EqualTo("C2"));
            Assert.That(position.Price, Is.EqualTo(12m));
            Assert.That(position.Quantity, Is.EqualTo(0m), "text that is no number gives 0");
        }

        [Test]
        public void XlsNumberCellsReachThePositionAsNumbers()
        {
            // Under pl-PL the decimal separator is a comma, so the cell's text and the later parse
            // must agree on it. The culture is put back in finally, so a failed assert cannot leak
            // it into other tests.
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                // The workbook, sheet and row exist only to produce a numeric cell.
                var cell = new HSSFWorkbook().CreateSheet().CreateRow(0).CreateCell(0);
                cell.SetCellValue(7.02);
                var table = new DataTable();
                table.Columns.Add("price");
                table.Rows.Add(ImportDataFromExcel.getCellValueAsString(cell));

                var position = DocumentHelpers.GenerateDocumentPositionFromRow(table,
                    new List<ColumnDataType> { new ColumnDataType { DataType = DocumentPositionDataType.GrossPrice } });

                // 7.02 is not exact as a double, so this only passes if the cell's string turns it
                // back into exactly 7.02m.
                Assert.That(position.GrossPrice, Is.EqualTo(7.02m));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
        }
    }
}
