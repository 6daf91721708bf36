/*
 * Adds an Other Actions menu item that imports products from an Excel sheet. A click asks for one
 * .xls or .xlsx file and loads it into a DataTable through ImportDataFromExcel. It passes the
 * table to a new product import view from the injected factory and shows that view as a modal
 * dialog. The steps match the document import item, and no access right is required.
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
using CalteNix.Addax.Offers.Database;
using CalteNix.Addax.Views.ViewCreators;




namespace CalteNix.Addax.Views.TopMenuItems
{
    #region Pozycja - Import produktów z excela

    class ImportProductFromExcelMenuItem : TopMenuItem
    {
        private Func<ProductImportView> createProductImportView;

        public ImportProductFromExcelMenuItem(Func<ProductImportView> createProductImportView)
        {
            this.createProductImportView = createProductImportView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            // Order 20 places this item after the XML offer export (10) and before the category
            // editor (50) in the Other Actions group.
            get { return 20; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem() { Header = DocumentStrings.ResourceManager.GetString("ImportProductFromExcel", ApplicationContext.CurrentCulture) };
                res.Click += ImportAction;
                return res;
            }
        }

        private void ImportAction(object sender, RoutedEventArgs e)
        {
            var dataTable = GetImportData();
            // Stops when no file was chosen or the loader gave no table, so the import view is not
            // created.
            if (dataTable == null) return;
            ProductImportView piw = createProductImportView();
            // SetDataTable is called before ShowDialog, which blocks until the view is closed, so
            // the data is in place when the dialog opens.
            piw.SetDataTable(dataTable);
            piw.ShowDialog();
        }


        private DataTable GetImportData()
        {
            var dialog = new OpenFileDialog { Multiselect = false, Filter = "Excel Documents (*.xls, *.xlsx)|*.xls;*.xlsx" };
            if (dialog.ShowDialog() != true) return null;
            var fileName = dialog.FileName;
            return ImportDataFromExcel.LoadDataFromExcelFile(fileName);
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return null; }
        }

    }

    #endregion
}
