/*
 * Builds a PDF page from a DataTable: a centered title followed by a bordered table with a shaded
 * header row and one row per data row. Each column's width is scaled from the requested width so
 * that together they fill the usable page width. Every cell value first goes through the injected
 * cell formatter, then gets a type-specific text layout. Any word too wide for its column is
 * broken into lines with carriage returns. The base-class overrides only read font size, author
 * and orientation from ExportParameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.Exports.Pdf
{
    public class PdfDocumentFromBrowserContentBuilder
        : PdfDocumentBuilderBase<DataTable, ExportParameters>
    {
        private readonly IBrowserCellsFormatter browserCellsFormatter;

        public PdfDocumentFromBrowserContentBuilder(IBrowserCellsFormatter browserCellsFormatter)
        {
            this.browserCellsFormatter = browserCellsFormatter;
        }

        #region Overrides of PdfDocumentBuilderBase<DataTable,ExportParameters>

        protected override void CreateDocumentContent(Document document, DataTable source, ExportParameters parameters)
        {
            // ToDictionary throws if two entries in ColumnsWidth share a column name.
            IList<double> columnOnPageSize = ChangeColumnSizesToPageSizes(source.Columns,
                                                                          parameters.ColumnsWidth.ToDictionary(
                                                                              tup => tup.ColumnName,
                                                                              tup => tup.ColumnWidth),
                                                                          parameters.LandscapeOrientation);
            string title = string.Format(parameters.Title);
            document.LastSection.AddParagraph(title, CenteredHeader2Style);
            PrintDataTable(document, source, columnOnPageSize);
        }

        protected override double GetContentFontSize(ExportParameters parameter)
        {
            return parameter.FontSize;
        }

        protected override string GetDocumentAuthorName(ExportParameters parameter)
        {
            return parameter.UserName;
        }

        protected override bool IsInLandscapeMode(ExportParameters parameter)
        {
            return parameter.LandscapeOrientation;
        }

        #endregion

        #region Column widths

        /// <summary>
        /// Every column in the table must have an entry in columnsWidth, or the dictionary indexer
        /// throws. The result keeps the order of the table's columns, which PrintDataTable relies
        /// on when it indexes by position. For example, widths 100, 200 and 100 (total 400) on a
        /// usable width of 24 give 6, 12 and 6. PrintDataTable treats these results as centimetres.
        /// </summary>
        private IList<double> ChangeColumnSizesToPageSizes(DataColumnCollection columns,
                                                           IDictionary<string, double> columnsWidth,
                                                           bool isInLandscapeMode)
        {
            var cols = new List<DataColumn>();
            foreach (DataColumn dataColumn in columns)
            {
                cols.Add(dataColumn);
            }
            var widths = cols.Select(dataColumn => columnsWidth[dataColumn.ColumnName]).ToList();
            double totalWidth = widths.Sum();
            double usablePageWidth = GetUsablePageWidth(isInLandscapeMode);
            return widths.Select(columnWidth => columnWidth/totalWidth*usablePageWidth).ToList();
        }

        #endregion

        #region Table printing

        private void PrintDataTable(Document document, DataTable source, IList<double> columnOnPageSize)
        {
            // Columns are added in the same order as the scaled widths, so column i gets
            // columnOnPageSize[i].
            Table table = document.LastSection.AddTable();
            table.Borders.Width = 0.25;
            for (int i = 0; i < source.Columns.Count; i++)
                table.AddColumn(Unit.FromCentimeter(columnOnPageSize[i]));
            // The header row takes each DataColumn's name as its text, with over-wide words split
            // the same way as data cells.
            Row row = table.AddRow();
            row.Shading.Color = new Color(Convert.ToByte(250), Convert.ToByte(230), Convert.ToByte(230), Convert.ToByte(230));
            row.Format.LeftIndent = -2.5;
            for (int i = 0; i < source.Columns.Count; i++)
                row.Cells[i].AddParagraph(AdjustIfTooWideToFitIn(document,
                                                                 row.Cells[i],
                                                                 source.Columns[i].ColumnName));
            foreach (DataRow dataRow in source.Rows)
            {
                var currentRow = table.AddRow();
                currentRow.Format.LeftIndent = -2.5;
                for (int i = 0; i < dataRow.ItemArray.Count(); i++)
                {
                    // Cells are matched to columns by position, so ItemArray and source.Columns
                    // must line up.
                    object cellValue = browserCellsFormatter.GetCellValue(dataRow.ItemArray[i], source.Columns[i]);
                    // Floating-point values print with two decimals and group separators in the
                    // current culture; for example, 1234.5 prints as "1,234.50" under en-US.
                    if (cellValue is double || cellValue is decimal || cellValue is float)
                        currentRow.Cells[i].AddParagraph(cellValue == null
                                                             ? ""
                                                             : AdjustIfTooWideToFitIn(document,
                                                                                      currentRow.Cells[i],
                                                                                      string.Format("{0:N2}",cellValue)));
                    else if ((cellValue is DateTime) && (((DateTime) cellValue).TimeOfDay.Equals(new TimeSpan(0))))
                        currentRow.Cells[i].AddParagraph(cellValue == null
                                                             ? ""
                                                             : AdjustIfTooWideToFitIn(document,
                                                                                      currentRow.Cells[i],
                                                                                      string.Format("{0:yyyy-MM-dd}", cellValue)));
                    else
                        currentRow.Cells[i].AddParagraph(cellValue == null
                                                             ? ""
                                                             : AdjustIfTooWideToFitIn(document,
                                                                                      currentRow.Cells[i],
                                                                                      cellValue.ToString()));
                }
            }
        }

        /// <summary>
        /// The space available for text is the column width minus the table border width and the
        /// cell border width. StringBuilder.Replace swaps every occurrence of a word at once, so
        /// each distinct word is measured and split only once.
        /// </summary>
        private string AdjustIfTooWideToFitIn(Document document, Cell cell, string text)
        {
            var currentColumn = cell.Column;
            float availableWidth = (float)currentColumn.Width - (float)currentColumn.Table.Borders.Width - (float)cell.Borders.Width;
            //HACK: ugly hack but otherwise performance on large Tables is horrible
            var allUsedWords = text.Split(' ').Distinct();
            IEnumerable<string> wordsTooBig = allUsedWords.Where(word => IsWordTooWide(document, word, availableWidth));
            var stringBuilder = new System.Text.StringBuilder(text);
            foreach (var s in wordsTooBig)
            {
                var replacement = MakeFit(document, s, availableWidth);
                stringBuilder.Replace(s, replacement);
            }
            var result = stringBuilder.ToString();
            return result;
        }

        /// <summary>
        /// Measures with the document's base text measurement and compares in points against the
        /// given width.
        /// </summary>
        private bool IsWordTooWide(Document document, string word, Unit width)
        {
            var textMeasurement = GetDocumentBaseTextMeasurement(document);
            //NOTE: we add a dot to avoid to have to handle the hyphen if it is cut
            double wordWidth = textMeasurement.MeasureString(string.Format("{0}.", word), UnitType.Point).Width;
            return wordWidth > width.Point;
        }

        /// <summary>
        /// Greedy split, one character at a time: when adding the next letter would overflow, the
        /// current line is flushed with a '\r' and a new line starts with that letter. If only
        /// three letters fit, "abcdefg" becomes "abc\rdef\rg". If a single letter is already too
        /// wide, an empty segment comes before the break.
        /// </summary>
        private string MakeFit(Document document, string word, Unit width)
        {
            var resultStringBuilder = new System.Text.StringBuilder();
            //NOTE: we add one char at a time until it's too wide then we add a carriage return
            string lineCumul = string.Empty;
            foreach (var letter in word)
            {
                if (IsWordTooWide(document, lineCumul + letter, width))
                {
                    resultStringBuilder.Append(lineCumul);
                    resultStringBuilder.Append('\r');
                    lineCumul = letter.ToString(CultureInfo.InvariantCulture);
                }else
                {
                    lineCumul = lineCumul + letter;
                }
            }
            resultStringBuilder.Append(lineCumul);
            return resultStringBuilder.ToString();
        }
        #endregion
    }
}
