/*
 * Exports a two-row DataTable to PDF and to Excel with the real builders under Polish culture,
 * then reads the results back. The PDF is read back as plain text through PdfText.Read, and the
 * workbook is opened with EPPlus's ExcelPackage. PassThroughFormatter keeps
 * BrowserCellsFormatter's real column formats but returns cell values unchanged. ExportParameters
 * is built without running its constructor. A third test gathers the LocalizedDescription texts of
 * Document's properties and checks that the bill browser's columns appear in the expected order,
 * with no text repeated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Excel;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Exports.Pdf;
using NUnit.Framework;
using OfficeOpenXml;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// A browser's rows exported to PDF and to Excel. The real cell formatter reads the WPF
    /// application's resources for yes/no cells, so its values are passed through here; its
    /// column formats are the real ones.
    /// </summary>
    [TestFixture]
    public class ExportTests
    {
        /// <summary>
        /// Culture is per-thread state that later tests on the same thread would inherit, so SetUp
        /// keeps the old one for TearDown to restore.
        /// </summary>
        private CultureInfo previousCulture;

        [SetUp]
        public void UsePolishCulture()
        {
            previousCulture = Thread.CurrentThread.CurrentCulture;
            // The expected texts below, such as "234,50", depend on pl-PL's decimal comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
        }

        [TearDown]
        public void RestoreCulture()
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// String, decimal and DateTime columns each get a different column format. The Polish
        /// letters in the second row must survive into both outputs.
        /// </summary>
        private static DataTable Browser()
        {
            var table = new DataTable();
            table.Columns.Add("Nazwa", typeof(string));
            table.Columns.Add("Cena", typeof(decimal));
            table.Columns.Add("Data", typeof(DateTime));
            table.Rows.Add("Klon palmowy", 234.5m, new DateTime(2024, 3, 5));
            table.Rows.Add("Żywotnik zachodni", 19.9m, new DateTime(2024, 3, 6));
            return table;
        }

        /// <summary>
        /// The export view builds these from the current user (ApplicationContext), so the
        /// constructor is skipped here.
        /// </summary>
        private static ExportParameters Parameters(string title)
        {
            // GetUninitializedObject leaves every field at its default. Any field the builders
            // read therefore has to be set here, or it stays null or zero.
            var parameters = (ExportParameters)FormatterServices.GetUninitializedObject(typeof(ExportParameters));
            parameters.Title = title;
            parameters.FontSize = 10;
            parameters.UserName = "Jan Nowak";
            // There is one entry for each column of Browser(), matched by ColumnName.
            parameters.ColumnsWidth = new List<ExportParameters.ColumnWidthParameter>
            {
                new ExportParameters.ColumnWidthParameter { ColumnName = "Nazwa", ColumnWidth = 3 },
                new ExportParameters.ColumnWidthParameter { ColumnName = "Cena", ColumnWidth = 1 },
                new ExportParameters.ColumnWidthParameter { ColumnName = "Data", ColumnWidth = 1 }
            };
            return parameters;
        }

        [Test]
        public void PdfHoldsTitleRowsAndFormattedValues()
        {
            var builder = new PdfDocumentFromBrowserContentBuilder(new PassThroughFormatter());

            byte[] pdf;
            // The cast relies on the builder returning a MemoryStream. ToArray takes the bytes
            // before the stream is disposed.
            using (var stream = (MemoryStream)builder.GetPdfDocumentStream(Browser(), Parameters("Cennik wiosna")))
                pdf = stream.ToArray();
            var text = PdfText.Read(pdf);

            StringAssert.Contains("Cennik wiosna", text);
            StringAssert.Contains("Nazwa Cena Data", text);
            // 234.5 is shown with two decimals and a comma, and the DateTime only as
            // year-month-day.
            StringAssert.Contains("Klon palmowy 234,50 2024-03-05", text);
            StringAssert.Contains("Żywotnik zachodni 19,90 2024-03-06", text);
            // The user name set in Parameters appears followed by " - ".
            StringAssert.Contains("Jan Nowak - ", text);
        }

        [Test]
        public void ExcelSheetHoldsCaptionsValuesAndNumberFormats()
        {
            var builder = new ExcelDocumentFromBrowserContentBuilder(new PassThroughFormatter(), new ExcelPurifier());

            // The title contains ':' and '/'. Without them, "Cennik: wiosna/2024" becomes the
            // sheet name "Cennik wiosna2024".
            using (var stream = builder.GetExcelDocumentStream(Browser(), Parameters("Cennik: wiosna/2024")))
            using (var package = new ExcelPackage(stream))
            {
                var sheet = package.Workbook.Worksheets["Cennik wiosna2024"];
                Assert.That(sheet, Is.Not.Null, "the sheet is named from the title without the characters Excel rejects");
                // Row 1 holds the captions and the data starts at row 2, so cell [3, 1] is the
                // second data row.
                Assert.That(sheet.Cells[1, 1].Text, Is.EqualTo("Nazwa"));
                Assert.That(sheet.Cells[1, 3].Text, Is.EqualTo("Data"));
                Assert.That(sheet.Cells[3, 1].Value, Is.EqualTo("Żywotnik zachodni"));
                // Convert.ToDecimal accepts whatever numeric type the cell holds.
                Assert.That(Convert.ToDecimal(sheet.Cells[2, 2].Value), Is.EqualTo(234.5m));
                // These are the formats that the real BrowserCellsFormatter gives decimal and
                // DateTime columns.
                Assert.That(sheet.Cells[2, 2].Style.Numberformat.Format, Is.EqualTo("# ##0.00"));
                Assert.That(sheet.Cells[2, 3].Style.Numberformat.Format, Is.EqualTo("yyyy-mm-dd, HH:mm:ss"));
            }
        }

        /// <summary>
        /// ExportHelper exports the properties that carry a LocalizedDescription, in its Order,
        /// each named by its resource text; it finds a column's width by that name with Single.
        /// </summary>
        [Test]
        public void DocumentListExportsTheBrowsersColumnsInItsOrder()
        {
            // Follows ExportHelper's steps: take the properties that have a LocalizedDescription,
            // order them by Order, and turn each into its resource text.
            var columns = typeof(Document).GetProperties()
                .Select(prop => (LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false).FirstOrDefault())
                .Where(desc => desc != null)
                .OrderBy(desc => desc.Order)
                .Select(LocalizedEnumSource<string>.GetStringResource)
                .ToList();
            var billBrowser = new[] { "Numer dokumentu", "Data wystawienia", "Data sprzedaży", "Nabywca", "Wartość netto", "Wartość brutto",
                "Pozostało do zapłaty", "Termin płatności", "Forma płatności", "Mag.", "Uwagi" };

            // Where keeps only the bill browser's columns, in property order, so the sequence must
            // match exactly. Is.Unique matters because a repeated text would make the Single
            // lookup of a column's width by name throw.
            Assert.That(columns.Where(billBrowser.Contains), Is.EqualTo(billBrowser));
            Assert.That(columns, Is.Unique);
        }

        /// <summary>
        /// Delegates formats to the real BrowserCellsFormatter but skips its value formatting,
        /// which needs the WPF application's resources.
        /// </summary>
        private class PassThroughFormatter : IBrowserCellsFormatter
        {
            private readonly BrowserCellsFormatter formats = new BrowserCellsFormatter();

            public string GetColumnStyleFormat(Type columnType)
            {
                return formats.GetColumnStyleFormat(columnType);
            }

            public object GetCellValue(object cellValue, DataColumn column)
            {
                // DBNull becomes null; every other value passes through unchanged.
                return cellValue == DBNull.Value ? null : cellValue;
            }

            public void RegisterColumnStyleFormat<T>(Func<string> formatProvider)
            {
                // Registrations are forwarded, so a format registered by a builder reaches the
                // real formatter.
                formats.RegisterColumnStyleFormat<T>(formatProvider);
            }
        }
    }
}
