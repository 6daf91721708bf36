using System;
using System.IO;
using CalteNix.Addax.InterfaceTools;
using NPOI.HSSF.UserModel;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The imports (offers, contractors, products, documents) read a sheet into a table whose
    /// columns come from the first row. Its error messages are WPF message boxes.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class ImportDataFromExcelTests
    {
        [Test]
        public void LegacySheetWithOneColumnIsReadWhateverTheExtensionsCase()
        {
            string path = Path.Combine(Path.GetTempPath(), "tests004-" + Guid.NewGuid().ToString("N") + ".XLS");
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet();
            foreach (var name in new[] { "Acer", "Buxus", "Cornus" })
                sheet.CreateRow(sheet.PhysicalNumberOfRows).CreateCell(0).SetCellValue(name);
            using (var file = File.Create(path))
                workbook.Write(file);
            try
            {
                var table = ImportDataFromExcel.LoadDataFromExcelFile(path);

                Assert.That(table.Columns.Count, Is.EqualTo(1));
                Assert.That(table.Rows.Count, Is.EqualTo(3));
                Assert.That(table.Rows[2][0], Is.EqualTo("Cornus"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
