/*
 * Adds a Tools menu entry that lets the user pick one Excel file (.xls or .xlsx), loads it into a
 * DataTable through ImportDataFromExcel, and opens a new plant import dialog holding that table.
 * If the file dialog is cancelled, the action ends without opening anything.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Views.TopMenuItems
{
    class ImportPlantFromExcelMenuItem : TopMenuItem
    {
        private Func<PlantImportView> createPlantImportView;

        public ImportPlantFromExcelMenuItem(Func<PlantImportView> createPlantImportView)
        {
            this.createPlantImportView = createPlantImportView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Tools; }
        }

        public override int MenuOrder
        {
            get { return 15; }
        }

        public override MenuItem Content
        {
            // Each read of Content builds a new MenuItem with its own Click handler.
            get
            {
                var menuItem = new MenuItem
                {
                    Header = DocumentStrings.ResourceManager.GetString("ImportPlantFromExcel", ApplicationContext.CurrentCulture)
                };
                menuItem.Click += ImportAction;
                return menuItem;
            }
        }

        private void ImportAction(object sender, RoutedEventArgs e)
        {
            var data = GetImportData();
            // Null means the file dialog was cancelled; any other result is passed on as returned.
            if (data == null)
                return;

            // A new view is created for each import, so no data or mappings carry over from one
            // import to the next.
            var view = createPlantImportView();
            view.SetDataTable(data);
            view.ShowDialog();
        }

        private DataTable GetImportData()
        {
            var dialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx"
            };
            // ShowDialog returns bool?; only an explicit true goes on, so closing the dialog
            // counts as a cancel.
            if (dialog.ShowDialog() != true)
                return null;

            var fileName = dialog.FileName;
            return ImportDataFromExcel.LoadDataFromExcelFile(fileName);
        }

        public override AccessRight RequiredAccessRight
        {
            get { return null; }
        }
    }
}
