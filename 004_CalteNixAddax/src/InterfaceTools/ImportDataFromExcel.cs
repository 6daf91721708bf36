/*
 * Reads the first worksheet of a spreadsheet file into a DataTable whose columns all hold strings
 * and are captioned "1", "2", … by position. LoadDataFromExcelFile sends .xls files to the NPOI
 * reader and every other file to the EPPlus reader. Both readers keep the first sheet row as an
 * ordinary data row. On failure they show a message box, log the exception and return null instead
 * of throwing. The xlsx reader takes its width from the non-empty run at the start of row 1 and
 * drops rows with no values. The xls reader takes its width from the cells of the first enumerated
 * row and keeps every row.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using log4net;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfficeOpenXml;

namespace CalteNix.Addax.InterfaceTools
{
    public class ImportDataFromExcel
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ImportDataFromExcel));

        /// <summary>
        /// Callers must handle null, which comes back for unreadable files, workbooks without
        /// sheets and empty xlsx sheets.
        /// </summary>
        public static DataTable LoadDataFromExcelFile(string fileToImport)
        {
            // The comparison ignores case, so ".xls" in any case goes to the legacy reader and every
            // other extension goes to the xlsx reader.
            if (string.Equals(Path.GetExtension(fileToImport), ".xls", StringComparison.OrdinalIgnoreCase))
                return LoadDataFromXlsFile(fileToImport);
            return LoadDataFromXlsxFile(fileToImport);
        }

        /// <summary>
        /// EPPlus cell addresses are 1-based, so row and column counters start at 1 here.
        /// </summary>
        private static DataTable LoadDataFromXlsxFile(string fileToImport)
        {
            DataTable dt = new DataTable();
            // Set to true once any cell of the current row has a value; only such rows are added
            // to the table.
            bool emptyRow = false;

            try
            {
                using (ExcelPackage excelPackage = new ExcelPackage(new FileInfo(fileToImport)))
                {
                    if (excelPackage.Workbook.Worksheets.Count < 1)
                    {
                        InteractionHelper.ShowErrorMessage(
                            "Wybrany plik nie posiada arkuszy. Wybierz plik posiadający odpowiednie dane.");
                        return null;
                    }
                    ExcelWorksheet excelWorksheet = excelPackage.Workbook.Worksheets.First();
                    int rowIndex = 1;
                    int columnIndex = 1;

                    string cellValue = getCellValueAsString(rowIndex, columnIndex, excelWorksheet);

                    // The column count stops at the first empty cell in row 1. With A1–C1 filled
                    // and D1 empty, the table gets three columns, and anything to the right of D1
                    // is never read.
                    while (!String.IsNullOrEmpty(cellValue))
                    {
                        DataColumn column = new DataColumn() {Caption = columnIndex.ToString(), DataType = typeof(string)};
                        dt.Columns.Add(column);
                        columnIndex++;

                        cellValue = getCellValueAsString(rowIndex, columnIndex, excelWorksheet);
                    }

                    // After the scan, columnIndex points at the first empty column, so stepping
                    // back one turns it into the column count (4 becomes 3). If A1 is empty it
                    // becomes 0, no cells are copied and the table comes back empty.
                    columnIndex--;

                    // Dimension is null for a sheet with no used cells. The check runs after the
                    // column scan, which works on an empty sheet and just finds zero columns.
                    if (excelWorksheet.Dimension == null)
                    {
                        InteractionHelper.ShowErrorMessage(
                            "Wybrany plik nie posiada danych. Arkusz jest pusty. Proszę wybrać plik z danymi.");
                        return null;
                    }

                    // Walks from row 1 to the last used row, so the row that defined the columns
                    // is imported as data too.
                    while (rowIndex <= excelWorksheet.Dimension.End.Row)
                    {
                        var columnCollectionIndex = 0;
                        // The loop reads one cell ahead: each pass stores the value already read,
                        // then fetches the next column. The final fetch, past the last column, is
                        // discarded.
                        cellValue = getCellValueAsString(rowIndex, columnCollectionIndex + 1, excelWorksheet);
                        emptyRow = false;
                        DataRow dataRow = dt.NewRow();
                        while (columnCollectionIndex < columnIndex)
                        {
                            dataRow[columnCollectionIndex] = cellValue;

                            columnCollectionIndex++;

                            if (!string.IsNullOrEmpty(cellValue))
                                emptyRow = true;
                            cellValue = getCellValueAsString(rowIndex, columnCollectionIndex + 1, excelWorksheet);
                        }

                        // Rows inside the used range that have no values in the counted columns
                        // are skipped, so gaps in the sheet do not become blank rows.
                        if (emptyRow)
                            dt.Rows.Add(dataRow);
                        rowIndex++;
                    }
                }
            }
            catch (IOException ex)
            {
                InteractionHelper.ShowErrorMessage(
                    "Nie można otworzyć pliku. Sprawdź czy jest otwarty w innym programie i czy jest do niego dostęp.");
                Log.Error(ex);
                return null;
            }
            catch (Exception ex)
            {
                InteractionHelper.ShowErrorMessage(
                    "Nie można odczytać pliku. Wybierz poprawny plik arkusza kalkulacyjnego.");
                Log.Error(ex);
                return null;
            }
            return dt;
        }

        private static DataTable LoadDataFromXlsFile(string fileToImport)
        {
            DataTable dt = new DataTable();
            try
            {
                // The file is opened read-only with FileShare.Read. Opening fails if another
                // process has it open for writing, and that failure ends in the IOException
                // branch.
                using (FileStream fileStream = new FileStream(fileToImport, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    HSSFWorkbook workbook = new HSSFWorkbook(fileStream);
                    ISheet sheet = workbook.GetSheetAt(0);
                    // The enumerator returns only the rows stored in the sheet, so rows absent
                    // from the file produce no DataRow.
                    System.Collections.IEnumerator rows = sheet.GetRowEnumerator();
                    int columnIndex = 1;
                    while (rows.MoveNext())
                    {
                        HSSFRow row = (HSSFRow)rows.Current;
                        // The setup runs once, on the first enumerated row. Because
                        // dt.Columns.Count must be zero, it is not repeated after the columns
                        // exist.
                        if (columnIndex == 1 && dt.Columns.Count == 0)
                        {
                            // The first cell of that row may be missing, so it is only
                            // converted when present.
                            ICell firstCell = row.GetCell(columnIndex-1);
                            if (firstCell != null)
                                firstCell.SetCellType(CellType.String);
                            // The width equals the number of cells present in that row, not its
                            // last cell index. With cells only in A and C the table gets two
                            // columns, and the values read come from A and B.
                            foreach (ICell unused in row.Cells)
                            {
                                DataColumn column = new DataColumn() { Caption = columnIndex.ToString(), DataType = typeof(string) };
                                dt.Columns.Add(column);
                                columnIndex++;
                            }
                            // This turns the counter into the column count (3 cells: 4 becomes 3).
                            // With no cells it drops to 0, the setup condition never matches again
                            // and the table stays without columns.
                            columnIndex--;
                        }
                        DataRow dataRow = dt.NewRow();

                        var columnCollectionIndex = 0;
                        while (columnCollectionIndex < columnIndex)
                        {
                            // A missing cell returns null and leaves the DataRow field at its
                            // default. Cells beyond the column count are ignored.
                            ICell cell = row.GetCell(columnCollectionIndex);
                            if (cell != null)
                            {
                                dataRow[columnCollectionIndex] = getCellValueAsString(cell);
                            }
                            columnCollectionIndex++;
                        }

                        // Every enumerated row is added, including rows whose counted cells are
                        // all empty.
                        dt.Rows.Add(dataRow);
                    }
                }
            }
            catch (IOException ex)
            {
                Log.Error(ex);
                InteractionHelper.ShowErrorMessage(
                    "Nie można otworzyć pliku. Sprawdź czy jest otwarty w innym programie i czy jest do niego dostęp.");
                return null;
            }
            catch (Exception ex)
            {
                InteractionHelper.ShowErrorMessage(
                    "Nie można odczytać pliku. Wybierz poprawny plik arkusza kalkulacyjnego.");
                Log.Error(ex);
                return null;
            }
            return dt;
        }

        /// <summary>
        /// Returns null for an empty cell. Otherwise it returns ToString of the stored object, so
        /// numbers come out in the current culture.
        /// </summary>
        public static string getCellValueAsString(int rowIndex, int columnIndex, ExcelWorksheet worksheet)
        {
            return worksheet.Cells[rowIndex, columnIndex].Value == null
                ? null
                : worksheet.Cells[rowIndex, columnIndex].Value.ToString();
        }

        /// <summary>
        /// The .xls counterpart: numbers are written in the current culture, as the xlsx reader
        /// writes them, so the importers parse them. Forcing the string type makes the other cells
        /// readable through StringCellValue.
        /// </summary>
        public static string getCellValueAsString(ICell cell)
        {
            if (cell.CellType == CellType.Numeric)
                return cell.NumericCellValue.ToString();
            // Changing the type alters the in-memory workbook only; the file on disk is not
            // written.
            cell.SetCellType(CellType.String);
            return cell.StringCellValue;
        }
    }
}
