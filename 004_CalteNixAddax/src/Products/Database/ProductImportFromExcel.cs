/*
 * Lets the user pick one Excel workbook, loads its contents into a table and opens the product
 * import window on that table. The window comes from an injected factory, so each import gets a
 * fresh view. Cancelling the file dialog, or getting null back from the loader, ends the import
 * without showing anything.
 */
using System;
using Microsoft.Win32;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Products.Views;
using log4net;

namespace CalteNix.Addax.Products.Database
{
    public class ProductImportFromExcel
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (ProductImportFromExcel));
        private Func<ProductImportView> createProductImportView;

        public ProductImportFromExcel(Func<ProductImportView> createProductImportView)
        {
            this.createProductImportView = createProductImportView;
        }

        public void Import()
        {   
            var dlg = new OpenFileDialog
                          {
                              Multiselect = false,
                              Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx"
                          };
            
            // ShowDialog returns a nullable bool, so both false and null (dialog dismissed) stop
            // here.
            if (dlg.ShowDialog() != true) return;
            
            var fileName = dlg.FileName;
            var rawData = ImportDataFromExcel.LoadDataFromExcelFile(fileName);
            if (rawData == null) return;

            var mapView = createProductImportView();
            // The data is set before ShowDialog because the modal call blocks until the window
            // closes.
            mapView.SetDataTable(rawData);
            mapView.ShowDialog();
        }
    }
}
