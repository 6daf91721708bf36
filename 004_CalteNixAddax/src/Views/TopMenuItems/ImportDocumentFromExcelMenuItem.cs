/*
 * Adds the first item of the Other Actions group, which imports a document from an Excel file. A
 * click lets the user pick one .xls or .xlsx file and loads it into a DataTable through
 * ImportDataFromExcel. It hands that table to a new column-mapping view so the view can build its
 * column schema, then shows the view modally. No access right is required.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Contractors.Views;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Products.Database;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using log4net;
using Autofac;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Views.ViewCreators;




namespace CalteNix.Addax.Views.TopMenuItems
{
    class ImportDocumentFromExcelMenuItem : TopMenuItem
    {
        private Func<AdjustDataColumnsView> createAdjustDataColumnView;

        public ImportDocumentFromExcelMenuItem(Func<AdjustDataColumnsView> createAdjustDataColumnView)
        {
            this.createAdjustDataColumnView = createAdjustDataColumnView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            get { return 1; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem() { Header = DocumentStrings.ResourceManager.GetString("ImportDocumentFromExcel", ApplicationContext.CurrentCulture) };
                res.Click += ImportAction;
                return res;
            }
        }

        private void ImportAction(object sender, RoutedEventArgs e)
        {
            var dataTable = GetImportData();
            // A null table means the user cancelled the file dialog or the loader returned null.
            // In either case the import stops without opening any window.
            if (dataTable == null) return;
            var adjustWindow = createAdjustDataColumnView();
            // The schema is built from the loaded table before ShowDialog, because ShowDialog
            // blocks until the view is closed.
            adjustWindow.CreateColumnSchema(dataTable);
            adjustWindow.ShowDialog();
        }


        private DataTable GetImportData()
        {
            var dialog = new OpenFileDialog { Multiselect = false, Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx" };
            // Any result other than true, including a dialog closed without choosing a file,
            // returns null to ImportAction.
            if (dialog.ShowDialog() != true) return null;
            var fileName = dialog.FileName;
            return ImportDataFromExcel.LoadDataFromExcelFile(fileName);
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return null; }
        }
    }
}
