/*
 * Builds one Excel worksheet from a DataTable of products, grouped under category and subcategory
 * headings. CreateDocumentContent appends two integer sort columns and fills them from the OrderId
 * of matching entries in the ProductCategory dictionary and in per-category subcategory
 * dictionaries. It then sorts a DataView by those columns. PrintHeader writes the title, export
 * date and column captions. PrintRows walks the sorted view, inserting spacer, header and
 * subheader rows whenever the category or subcategory value changes, then writes each data row.
 * All print and style methods share the currentRowNumber cursor and the columnsNumber width, so
 * they must run in the order CreateDocumentContent calls them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Excel;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace CalteNix.Addax.Offers
{
    public class ExportFormatted : ExcelDocumentBuilderBase<DataTable, ExportParameters>
    {
        private readonly IBrowserCellsFormatter browserCellsFormatter;
		   /// <summary>
		   /// The 1-based worksheet row that the next print or style call targets; each print step
		   /// advances it after writing.
		   /// </summary>
		   private int currentRowNumber;
           private IDictionaryService dictionaryService;
           /// <summary>
           /// Zero-based index of the ProductCategory column; PrintRows reads the subcategory from
           /// the column immediately after this one.
           /// </summary>
           private int categoriesColumnNumber;
		    /// <summary>
		    /// Last worksheet column covered by row styling and the header merge. It equals the
		    /// category column's zero-based index, so the band spans the columns before it: with
		    /// the category at index 5, columns 1 to 5 are styled.
		    /// </summary>
		    private int columnsNumber;

	    public ExportFormatted(IBrowserCellsFormatter browserCellsFormatter, ExcelPurifier excelPurifier, IDictionaryService dictionaryService)
			: base(excelPurifier)
		{
            this.browserCellsFormatter = browserCellsFormatter;
            this.dictionaryService = dictionaryService;
		}

       protected override void CreateDocumentContent(ExcelPackage document, DataTable source, ExportParameters parameter)
       {
           // The code relies on the source having a ProductCategory column, since the index found
           // below is used directly to read every row.
           IList<DictionaryField> categories = dictionaryService.GetDictionary("ProductCategory");
		   
		   var rowEnumerator = source.Rows.GetEnumerator();
           string subcatcol = "";
		   
		   categoriesColumnNumber = source.Columns.IndexOf("ProductCategory");
           columnsNumber = categoriesColumnNumber;
		   
           // The two sort columns are appended at the end of the table, which is why the caption
           // and cell loops stop four columns short of the full count.
           DataColumn sortOrderColumn = source.Columns.Add("orderid", typeof(Int32));
           DataColumn sortOrderSubColumn = source.Columns.Add("ordersubid", typeof(Int32));

           while (rowEnumerator.MoveNext())
           {
               // A row gets the OrderId of its category's dictionary entry. Single throws if two
               // entries share the same ValueField. A null or unknown category gets 99999, so it
               // sorts after any category with a smaller OrderId.
               if ((((DataRow)rowEnumerator.Current)[categoriesColumnNumber] is string) && (categories.Any(fi => fi.ValueField == (string)((DataRow)rowEnumerator.Current)[categoriesColumnNumber])))
               {
                   ((DataRow)rowEnumerator.Current)[sortOrderColumn.Ordinal] = categories.Single(fi => fi.ValueField == (string)((DataRow)rowEnumerator.Current)[categoriesColumnNumber]).OrderId;
               }
               else
               {
                   ((DataRow)rowEnumerator.Current)[sortOrderColumn.Ordinal] = 99999;
               }
               
           }
           // Sorting by orderid first makes rows of one category adjacent, so the next loop
           // fetches each subcategory dictionary once per run of equal categories instead of once
           // per row.
           DataView dataView = new DataView(source);
           string sort = "orderid";
           dataView.Sort = sort;
		   
		   rowEnumerator = dataView.GetEnumerator();


            IList<DictionaryField> subCategories = new List<DictionaryField>();
            int subCategoriesColumnNumber = source.Columns.IndexOf("ProductSubcategory");
            
		   while (rowEnumerator.MoveNext())
           {
               
               // Only rows whose category is found in the dictionary get an ordersubid; all other
               // rows keep a null value in that column.
               if ((((DataRowView)rowEnumerator.Current)[categoriesColumnNumber] is string) && (categories.Any(fi => fi.ValueField == (string)((DataRowView)rowEnumerator.Current)[categoriesColumnNumber])))
               {
                   // subcatcol here caches the category whose subcategory dictionary is loaded;
                   // the dictionary name is built as "SubCategoriesOf_" plus the category value.
                   if (subcatcol != (string)((DataRowView)rowEnumerator.Current)[categoriesColumnNumber])
                   {
                       subcatcol = (string)((DataRowView)rowEnumerator.Current)[categoriesColumnNumber];
                       subCategories = dictionaryService.GetDictionary("SubCategoriesOf_" + subcatcol);
                   }

                   // Matched subcategories take their OrderId, using the first entry if several
                   // match. Unmatched or non-string subcategories get 99999 and fall to the end of
                   // their category.
                   if ((((DataRowView)rowEnumerator.Current)[subCategoriesColumnNumber] is string) && (subCategories.Any(fi => fi.ValueField == (string)((DataRowView)rowEnumerator.Current)[subCategoriesColumnNumber])))
                       ((DataRowView)rowEnumerator.Current)[sortOrderSubColumn.Ordinal] = subCategories.First(fi => fi.ValueField == (string)((DataRowView)rowEnumerator.Current)[subCategoriesColumnNumber]).OrderId;
                   else
                       ((DataRowView)rowEnumerator.Current)[sortOrderSubColumn.Ordinal] = 99999;
               }

           }

           // The final order is by category rank, then subcategory rank, then by product name and
           // wholesale price when those columns exist.
           string sort2 = "orderid, ordersubid";
           if (source.Columns.IndexOf("Nazwa produktu") >= 0)
               sort2 += ", Nazwa produktu";
           if (source.Columns.IndexOf("Cena hurtowa netto") >= 0)
               sort2 += ", Cena hurtowa netto";
           dataView.Sort = sort2;
		   
		   
		   // The title passes through the purifier to produce a usable worksheet name.
		   var sheetName = ExcelPurifier.CreateSheetName(parameter.Title);
		   ExcelWorksheet sheet = document.Workbook.Worksheets.Add(sheetName); 
		  		
			PrintHeader(sheet, source.Columns, parameter.Title);

            // With no rows, the sheet still gets its title, date and captions.
            if (source.Rows.Count > 0)
            {
                PrintRows(sheet, dataView, source);
            }

            sheet.Cells.AutoFitColumns();
       }



		/// <summary>
		/// Header rows get a dark gray fill, hair borders, bold 14-point centred text, and 10 extra
		/// points of height. Cells 1 to columnsNumber are merged so the category label spans the
		/// band.
		/// </summary>
		void StyleAsHeaderCurrentRow(ExcelWorksheet sheet)
		{
			using (var cells = sheet.Cells[currentRowNumber, 1, currentRowNumber, columnsNumber])
			{
				// Set Pattern for the background to Solid
				cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                cells.Style.Fill.BackgroundColor.SetColor(Color.DarkGray);

				cells.Style.Border.Top.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Top.Color.SetColor(Color.Black);
				cells.Style.Border.Right.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Right.Color.SetColor(Color.Black);
				cells.Style.Border.Bottom.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Bottom.Color.SetColor(Color.Black);
				cells.Style.Border.Left.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Left.Color.SetColor(Color.Black);

				cells.Style.Font.Size = 14;
				cells.Style.Font.Bold = true;

                cells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
				cells.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
			}

            sheet.Row(currentRowNumber).Height = sheet.Row(currentRowNumber).Height + 10;
			sheet.Cells[currentRowNumber, 1, currentRowNumber, columnsNumber].Merge = true;
		}

        /// <summary>
        /// Subheader rows get a lighter fill, hair borders on all four sides and bold 12-point
        /// text, with no merge, so the label stays in column 1.
        /// </summary>
        void StyleAsSubheaderCurrentRow(ExcelWorksheet sheet)
        {
            using (var cells = sheet.Cells[currentRowNumber, 1, currentRowNumber, columnsNumber])
            {
                // Set Pattern for the background to Solid
                cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                cells.Style.Fill.BackgroundColor.SetColor(Color.Gainsboro);

                cells.Style.Border.Top.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Top.Color.SetColor(Color.Black);
                cells.Style.Border.Right.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Right.Color.SetColor(Color.Black);
                cells.Style.Border.Bottom.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Bottom.Color.SetColor(Color.Black);
                cells.Style.Border.Left.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Left.Color.SetColor(Color.Black);

                cells.Style.Font.Size = 12;
                cells.Style.Font.Bold = true;
            }

        }
        	/// <summary>
        	/// Normal rows get no fill, hair borders only on the right, bottom and left, and
        	/// regular 12-point text. Blank spacer rows reuse this style.
        	/// </summary>
        	void StyleAsNormalCurrentRow(ExcelWorksheet sheet)
		{
			using (var cells = sheet.Cells[currentRowNumber, 1, currentRowNumber, columnsNumber])
			{
				cells.Style.Fill.PatternType = ExcelFillStyle.None;
				cells.Style.Border.Right.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Right.Color.SetColor(Color.Black);
				cells.Style.Border.Bottom.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Bottom.Color.SetColor(Color.Black);
				cells.Style.Border.Left.Style = ExcelBorderStyle.Hair;
				cells.Style.Border.Left.Color.SetColor(Color.Black);

				cells.Style.Font.Size = 12;
				cells.Style.Font.Bold = false;
			}
		}
		/// <summary>
		/// Gives rows 2 through the computed last row thin side and bottom borders. Each worksheet
		/// column then gets the number format matching its DataColumn type.
		/// </summary>
		void StyleRows(ExcelWorksheet sheet, int rowsNumber, DataColumnCollection columns)
		{
			var lastColumnNumber = BrowserExcelTools.GetLastColumnNumber(columns.Count);
			var lastRowNumber = BrowserExcelTools.GetLastRowNumber(rowsNumber);

			using (var cells = sheet.Cells[2, 1, lastRowNumber, lastColumnNumber])
			{
				cells.Style.Border.Right.Style = ExcelBorderStyle.Thin;
				cells.Style.Border.Right.Color.SetColor(Color.Black);
				cells.Style.Border.Left.Style = ExcelBorderStyle.Thin;
				cells.Style.Border.Left.Color.SetColor(Color.Black);
				cells.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
				cells.Style.Border.Bottom.Color.SetColor(Color.Black);
			}

			for (int columnNumber = 0; columnNumber < columns.Count; columnNumber++)
			{
				int memoryColumnIndex = 1 + columnNumber;

				using (var cells = sheet.Cells[2, memoryColumnIndex, lastRowNumber, memoryColumnIndex])
				{
					ApplyFormatFromDataColumn(columns[columnNumber], cells);
				}
			}
		}


        /// <summary>
        /// A format string beginning with "#" is treated as numeric and right-aligned before the
        /// format itself is applied to the range.
        /// </summary>
        private void ApplyFormatFromDataColumn(DataColumn column, ExcelRange range)
		{
			var columnFormat = browserCellsFormatter.GetColumnStyleFormat(column.DataType);
			var shouldRightAlignNumber = columnFormat.StartsWith("#");
			if (shouldRightAlignNumber)
			{
				range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
			}
			range.Style.Numberformat.Format = browserCellsFormatter.GetColumnStyleFormat(column.DataType);
		}

	            /// <summary>
	            /// Row 1 holds the title and row 2 the localized export date. The cursor is then
	            /// set to 3 so the captions land on row 3.
	            /// </summary>
	            private void PrintHeader(ExcelWorksheet sheet, DataColumnCollection columns, string title)
        {
            var exportDateText = string.Format(Exports.ExportStrings.ResourceManager.GetString("DataExportedOn", ApplicationContext.CurrentCulture), DateTime.Now.ToShortDateString());

            sheet.Cells[1, 1].Value = title;
            sheet.Cells[2, 1].Value = exportDateText;
            currentRowNumber = 3;

            if (columns.Count > 0)
            {
                PrintColumnCaptions(sheet, columns);
            }
        }

        private void PrintColumnCaptions(ExcelWorksheet sheet, DataColumnCollection columns)
		{

			// Skips the last four table columns, two of which are the orderid and ordersubid sort
			// columns added earlier.
			for (var columnNumber = 0; columnNumber < columns.Count - 4; columnNumber++)
			{
                int memoryColumnIndex = 1 + columnNumber;
				sheet.Cells[currentRowNumber, memoryColumnIndex].Value = columns[columnNumber].ColumnName;
			}

            // The caption band uses columnsNumber, like the other row styles, rather than the
            // caption count.
            using (var cells = sheet.Cells[currentRowNumber, 1, currentRowNumber, columnsNumber])
            {
                // Set Pattern for the background to Solid
                cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                cells.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
	
                cells.Style.Border.Top.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Top.Color.SetColor(Color.Black);
                cells.Style.Border.Right.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Right.Color.SetColor(Color.Black);
                cells.Style.Border.Bottom.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Bottom.Color.SetColor(Color.Black);
                cells.Style.Border.Left.Style = ExcelBorderStyle.Hair;
                cells.Style.Border.Left.Color.SetColor(Color.Black);

                cells.Style.Font.Size = 14;
                cells.Style.Font.Bold = false;
            }
            // Leaves the cursor on the first row below the captions, where PrintRows starts.
            currentRowNumber++;
		}

        /// <summary>
        /// For rows with categories A/x, A/x, A/y, B/none, starting at row 4, the first row gives:
        /// row 4 blank, row 5 header A, row 6 subheader x, row 7 data. The second gives data on row
        /// 8. The third gives subheader y on row 9 and data on row 10. The last gives row 11 blank,
        /// header B on row 12 and data on row 13.
        /// </summary>
        private void PrintRows(ExcelWorksheet sheet, DataView content, DataTable source)
        {
            var rowEnumerator = content.GetEnumerator();
            string categorycol = "";
            string subcatcol = "";

            while (rowEnumerator.MoveNext())
            {

                DataRowView row = (DataRowView)rowEnumerator.Current;

                // Leaving a category for a row without one writes a styled blank row as a
                // separator and resets the category tracker.
                if( categorycol != "" && !((row[categoriesColumnNumber] is string)))
                {
                    StyleAsNormalCurrentRow(sheet);
                    currentRowNumber++;
                    categorycol = "";
                }

                // A new category value always starts with a blank separator row, then a merged
                // header, then a subheader when the row's subcategory is not blank.
                if ((row[categoriesColumnNumber] is string) && ((string)row[categoriesColumnNumber] != categorycol))
                {
                    categorycol = (string)row[categoriesColumnNumber];

                    if (row[categoriesColumnNumber + 1] is string)
                        subcatcol = (string)row[categoriesColumnNumber + 1];
                    else
                    {
                        subcatcol = "";
                    }
                    StyleAsNormalCurrentRow(sheet);
                    currentRowNumber++;


                    StyleAsHeaderCurrentRow(sheet);
                    sheet.Cells[currentRowNumber, 1].Value = browserCellsFormatter.GetCellValue(row[categoriesColumnNumber], source.Columns[categoriesColumnNumber]);
                    currentRowNumber++;

                    if (!string.IsNullOrWhiteSpace(subcatcol))
                    {
                        StyleAsSubheaderCurrentRow(sheet);

                        sheet.Cells[currentRowNumber, 1].Value = browserCellsFormatter.GetCellValue(row[categoriesColumnNumber + 1], source.Columns[categoriesColumnNumber+1]);
                        currentRowNumber++;
                    }
                }
                else
                {
                    // Within a category, a row that has lost its subcategory gets a blank
                    // separator row and clears the subcategory tracker.
                    if( subcatcol != "" && !((row[categoriesColumnNumber + 1] is string)))
                    {
                        StyleAsNormalCurrentRow(sheet);
                        currentRowNumber++;
                        subcatcol = "";
                    }

                    // A changed subcategory within the same category gets its own subheader row,
                    // but only if the new value is not blank.
                    if((row[categoriesColumnNumber+1] is string) && (string)row[categoriesColumnNumber+1] != subcatcol)
                    {
                        subcatcol = (string)row[categoriesColumnNumber + 1];
                        if (!string.IsNullOrWhiteSpace(subcatcol))
                        {
                            StyleAsSubheaderCurrentRow(sheet);

                            sheet.Cells[currentRowNumber, 1].Value = browserCellsFormatter.GetCellValue(row[categoriesColumnNumber + 1], source.Columns[categoriesColumnNumber + 1]);
                            currentRowNumber++;
                        }
                    }
                }
                
                
                PrintRowCells(sheet, row, source.Columns);
                currentRowNumber++;
                
            }
        }

        private void PrintRowCells(ExcelWorksheet sheet, DataRowView row, DataColumnCollection columnCollection)
        {
            // Writes every cell except the last four, formatted by the cell formatter, then styles
            // the row as normal.
            for( var columnIndex = 0;columnIndex<row.Row.ItemArray.Count()-4; columnIndex++)
            {
                int memoryColumnIndex = 1 + columnIndex;
                sheet.Cells[currentRowNumber, memoryColumnIndex].Value = browserCellsFormatter.GetCellValue(row[columnIndex], columnCollection[columnIndex]);
            }
            StyleAsNormalCurrentRow(sheet);
        }

     
      
    }
  
}
