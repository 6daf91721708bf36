/*
 * Builds a table of the stock records that pass the chosen shortage filters and exports it to
 * Excel through ExportHelper. Each row's values come from the stock service's FillRow, which
 * receives the new row, the record and a running number. The finished table is re-sorted before
 * export.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Plus.Stocks.Views.ViewModels;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.Stocks {
    public class OrderSummaryGenerator {
         
        private ExportHelper exportHelper;
        private IStockService stockService;


        public OrderSummaryGenerator(ExportHelper exportHelper, IStockService stockService) {
            this.exportHelper = exportHelper;
            this.stockService = stockService;
        }
        
        #region Automagical
        
        /// <summary>
        /// Each enabled filter drops records at or above its threshold, so with several filters on,
        /// a record must be below all of them to appear. Example: quantity 5, minimal 3 and low 8,
        /// with the minimal and low filters on, is skipped because 5 &gt;= 3.
        /// </summary>
        internal void GenerateSummary(IList<Stock> stockList, OrderSummaryPropertiesViewModel orderSummaryPropertiesViewModel) {
            DataTable tableToExport = new DataTable();
            tableToExport.Columns.Add("Lp.", typeof (int));
            tableToExport.Columns.Add("Nazwa produktu", typeof (string));
            tableToExport.Columns.Add("Cena detal brutto", typeof (decimal));
            tableToExport.Columns.Add("Ilość", typeof (decimal));
            tableToExport.Columns.Add("Optymalna ilość", typeof (decimal));
            tableToExport.Columns.Add("Niska ilość", typeof (decimal));
            tableToExport.Columns.Add("Minimalna ilość", typeof (decimal));
            tableToExport.Columns.Add("Do opt. brakuje", typeof (decimal));
            tableToExport.Columns.Add("Dostawca", typeof(string));
            // Counts only the rows actually added, starting at 1, in product-name order.
            int counter = 1;
            foreach (var it in stockList.OrderBy(s => s.ProductName)) {
                if (orderSummaryPropertiesViewModel.BelowMinimalQuantities && it.Quantity >= it.MinimalQuantity) {
                    continue;
                }
                if (orderSummaryPropertiesViewModel.BelowLowQuantities && it.Quantity >= it.LowQuantity) {
                    continue;
                }
                if (orderSummaryPropertiesViewModel.BelowOptimalQuantities && it.Quantity >= it.OptimalQuantity) {
                    continue;
                }
                DataRow toAdd = tableToExport.NewRow();
                toAdd = stockService.FillRow(toAdd, it, counter);
                tableToExport.Rows.Add(toAdd);
                counter++;
            }
            var dv = tableToExport.DefaultView;
            // The exported order is by the Dostawca column, descending, so the numbers assigned in
            // name order may appear out of sequence in the sheet.
            dv.Sort = "Dostawca desc";
            var sortedDt = dv.ToTable();
            exportHelper.ExportDataTableToExcel(sortedDt, "Podsumowanie stanu magazynu", "Podsumowanie magazynu");
        }
        #endregion Automagical
    }
}
