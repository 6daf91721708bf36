/*
 * Turns a DataTable into a single-sheet Excel workbook. CreateDocumentContent names the sheet from
 * the export title, writes column names into row 1 and the table's rows from row 2. It then
 * applies header styling, borders and per-column number formats, and finally auto-fits the column
 * widths. Cell positions come from BrowserExcelTools. Cell values and number formats both come
 * from the injected IBrowserCellsFormatter, chosen by each column's data type. Of ExportParameters
 * only Title is read here.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Helpers;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;

namespace CalteNix.Addax.Exports.Excel
{
    public class ExcelDocumentFromBrowserContentBuilder : ExcelDocumentBuilderBase<DataTable, ExportParameters>
    {
        #region Protected methods

        protected override void CreateDocumentContent(ExcelPackage document, DataTable source, ExportParameters parameter)
        {
            // The title goes through the purifier, which strips characters the pattern forbids and
            // cuts the name to 31 characters. A null or empty title yields "Sheet1".
            var sheetName = ExcelPurifier.CreateSheetName(parameter.Title);
            var sheet = document.Workbook.Worksheets.Add(sheetName);

            PrintHeader(sheet, source.Columns, parameter.Title);
            StyleHeader(sheet, source.Columns.Count);

            // An empty table skips row printing and styling, because GetLastRowNumber(0) still
            // returns 2 and would border and format an empty row under the header.
            if (source.Rows.Count > 0)
            {
                PrintRows(sheet, source);
                StyleRows(sheet, source.Rows.Count, source.Columns);
            }

            // Runs last, once values and formats are in place, so widths fit the formatted text;
            // the argument is the minimum width.
            sheet.Cells.AutoFitColumns(0);
        }

        #endregion

        #region Private methods

        private void StyleHeader(ExcelWorksheet sheet, int columnsNumber)
        {
            var lastColumn = BrowserExcelTools.GetLastColumnNumber(columnsNumber);

            // Needed because GetLastColumnNumber(0) returns 1, so without this check a table with
            // no columns would still get a styled A1.
            if (columnsNumber > 0)
            {
                // Row 1 across all columns, e.g. 4 columns → A1:D1.
                using (var headerRange = sheet.Cells[1, 1, 1, lastColumn])
                {
                    headerRange.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    headerRange.Style.Fill.BackgroundColor.SetColor(Color.WhiteSmoke);
                    headerRange.Style.Border.Top.Style = ExcelBorderStyle.Medium;
                    headerRange.Style.Border.Top.Color.SetColor(Color.Black);
                    headerRange.Style.Border.Right.Style = ExcelBorderStyle.Medium;
                    headerRange.Style.Border.Right.Color.SetColor(Color.Black);
                    headerRange.Style.Border.Bottom.Style = ExcelBorderStyle.Medium;
                    headerRange.Style.Border.Bottom.Color.SetColor(Color.Black);
                    headerRange.Style.Border.Left.Style = ExcelBorderStyle.Medium;
                    headerRange.Style.Border.Left.Color.SetColor(Color.Black);
                    headerRange.Style.Font.Size = 12;
                    headerRange.Style.Font.Bold = true;
                }
            }
        }

        private void StyleRows(ExcelWorksheet sheet, int rowsNumber, DataColumnCollection columns)
        {
            var lastColumn = BrowserExcelTools.GetLastColumnNumber(columns.Count);
            var lastRow = BrowserExcelTools.GetLastRowNumber(rowsNumber);

            // Covers data rows only, e.g. 3 rows and 4 columns → A2:D4, so the header keeps its
            // medium borders.
            using (var contentRange = sheet.Cells[2, 1, lastRow, lastColumn])
            {
                contentRange.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                contentRange.Style.Border.Right.Color.SetColor(Color.Black);
                contentRange.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                contentRange.Style.Border.Left.Color.SetColor(Color.Black);
                contentRange.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                contentRange.Style.Border.Bottom.Color.SetColor(Color.Black);
            }

            // Table column i maps to worksheet column 1+i, and the format of the DataColumn's type
            // covers that column's whole data span.
            for (int i = 0; i < columns.Count; i++)
            {
                var columnIndex = BrowserExcelTools.FirstColumnNumber + i;
                using (var columnRange = sheet.Cells[2, columnIndex, lastRow, columnIndex])
                {
                    ApplyFormatFromDataColumn(columns[i], columnRange);
                }
            }
        }

        private void ApplyFormatFromDataColumn(DataColumn column, ExcelRange range)
        {
            // A format beginning with "#" is treated as numeric and right-aligned; any other
            // format keeps default alignment. The format is then requested again and set as the
            // range's number format.
            var styleFormat = browserCellsFormatter.GetColumnStyleFormat(column.DataType);
            bool aligmentRequired = styleFormat.StartsWith("#");
            if (aligmentRequired)
            {
                range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
            }

            range.Style.Numberformat.Format = browserCellsFormatter.GetColumnStyleFormat(column.DataType);
        }

        /// <summary>
        /// Captions are written only when the table has columns; with none, row 1 stays blank.
        /// </summary>
        private void PrintHeader(ExcelWorksheet sheet, DataColumnCollection columns, string title)
        {
            if (columns.Count > 0)
            {
                PrintColumnCaptions(sheet, columns);
            }
        }

        private void PrintColumnCaptions(ExcelWorksheet sheet, DataColumnCollection columns)
        {
            for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
            {
                var columnNumber = BrowserExcelTools.FirstColumnNumber + columnIndex;
                // The DataColumn name is written as it is, e.g. the third column's name lands in
                // C1.
                sheet.Cells[BrowserExcelTools.Header.ColumnHeadersRowNumber, columnNumber].Value = columns[columnIndex].ColumnName;
            }
        }

        private void PrintRows(ExcelWorksheet sheet, DataTable content)
        {
            // Rows are walked with a separate counter, so index 0 lands on worksheet row 2,
            // directly under the captions.
            var rowsEnumarator = content.Rows.GetEnumerator();

            for (int rowIndex = 0; rowsEnumarator.MoveNext(); rowIndex++)
            {
                var rowNumber = BrowserExcelTools.Content.StartingRowNumber + rowIndex;
                PrintRowCells(sheet, rowNumber, (DataRow)rowsEnumarator.Current, content.Columns);
            }
        }

        private void PrintRowCells(ExcelWorksheet sheet, int rowNumber, DataRow row, DataColumnCollection columnCollection)
        {
            // One cell per item in the row, so row[i] and columnCollection[i] line up by position,
            // and the formatter gets the column to convert the raw value by type.
            for (int i = 0; i < row.ItemArray.Count(); i++)
            {
                var columnNumber = BrowserExcelTools.FirstColumnNumber + i;
                sheet.Cells[rowNumber, columnNumber].Value = browserCellsFormatter.GetCellValue(row[i], columnCollection[i]);
            }
        }

        #endregion

        #region Private fields

        private readonly IBrowserCellsFormatter browserCellsFormatter;

        #endregion

        #region Constructors

        /// <summary>
        /// Both collaborators are supplied here; the purifier is passed on to the base class.
        /// </summary>
        public ExcelDocumentFromBrowserContentBuilder(IBrowserCellsFormatter browserCellsFormatter, ExcelPurifier excelPurifier)
            : base(excelPurifier)
        {
            this.browserCellsFormatter = browserCellsFormatter;
        }

        #endregion
    }
}
