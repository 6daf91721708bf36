/*
 * Lets the user pick a single .xls or .xlsx workbook, loads it into a DataTable through
 * ImportDataFromExcel and hands that table to a new import window shown modally; the window
 * factory is injected so each import gets a fresh view.
 */
using System;
using System.Data;
using log4net;
using Microsoft.Win32;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Views;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Views;

namespace CalteNix.Addax.Offers.Database
{
    public class OfferImportFromExcel
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(OfferImportFromExcel));
        private Func<OfferImportView> createOfferImportView;

        public OfferImportFromExcel(Func<OfferImportView> createOfferImportView)
        {
            this.createOfferImportView = createOfferImportView;
        }

        public void Import()
        {
            var fileDialog = new OpenFileDialog { Multiselect = false, Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx" };
            // ShowDialog returns a nullable bool, so both a cancel (false) and null end the import
            // here.
            if (fileDialog.ShowDialog() != true) return;
            string filePath = fileDialog.FileName;
            DataTable dataTable = ImportDataFromExcel.LoadDataFromExcelFile(filePath);
            if (dataTable == null) return;
            var view = createOfferImportView();
            view.SetDataTable(dataTable);
            view.ShowDialog();
        }
    }
}
