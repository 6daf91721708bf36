/*
 * Code-behind for the product import window. It binds the view model, registers the import and
 * preview buttons in the import panel and lets the view model close the window.
 * ProductImportFromExcel passes the loaded spreadsheet in through SetDataTable before showing the
 * window.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Products.Views.ViewModels;
using CalteNix.Addax.Views;


namespace CalteNix.Addax.Products.Views
{
    public partial class ProductImportView : AdvancedWindow
    {
        public ProductImportView(ProductImportViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // The panel is added under this key, and the button registrations below name that same
            // key as their region.
            registeredStackPanels.Add("ImportPanel", ImportPanel);

            Style buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // Both buttons are gated by the product edit right.
            RegisterButtonInRegion("ImportPanel", "PerformImport", GeneralViewStrings.ImportProductItems, buttonStyle, AccesRightsObjects.ProductAccessRights.GetProductEditAccessRight());
            RegisterButtonInRegion("ImportPanel", "PreviewCommand", ClientStrings.PreviewSample, buttonStyle, AccesRightsObjects.ProductAccessRights.GetProductEditAccessRight());

            // Gives the view model a way to close this window without holding a reference to it.
            viewModel.CloseAction = Close;
        }

        /// <summary>
        /// Hands the raw spreadsheet table to the view model's ImportedData; the Excel import calls
        /// this before ShowDialog.
        /// </summary>
        public void SetDataTable(DataTable importedRawData)
        {
            ((ProductImportViewModel) DataContext).ImportedData = importedRawData;
        }


    }
}
