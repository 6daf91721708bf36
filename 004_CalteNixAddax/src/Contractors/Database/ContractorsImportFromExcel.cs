/*
 * Lets the user pick one Excel workbook and loads it into a DataTable with ImportDataFromExcel.
 * The table is handed to a freshly created ContractorImportView, which is shown as a modal dialog.
 * Cancelling the file dialog, or a null table, ends the import silently.
 */
using System;
using CalteNix.Addax.Contractors.Entities;
using CalteNix.Addax.InterfaceTools;
using log4net;
using Microsoft.Win32;
using CalteNix.Addax.Contractors.Views;


namespace CalteNix.Addax.Contractors.Database
{
    public class ContractorsImportFromExcel
    {
        private readonly Func<ContractorImportView> createContractorImportView;
        public ContractorsImportFromExcel(Func<ContractorImportView> createContractorImportView)
        {
            this.createContractorImportView = createContractorImportView;

        }
        public void Import()
        {
            var dialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx"
            };
            // ShowDialog returns a nullable bool, so both false and null count as a cancel.
            if (dialog.ShowDialog() != true) return;
            var filePath = dialog.FileName;
            var dataTable = ImportDataFromExcel.LoadDataFromExcelFile(filePath);

            if (dataTable == null) return;
            // The factory supplies a new view for each import, so no table carries over from an
            // earlier run.
            var importView = createContractorImportView.Invoke();
            importView.SetDataTable(dataTable);
            importView.ShowDialog();

        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ContractorsImportFromExcel));

    }
}
