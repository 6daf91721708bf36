/*
 * Code-behind for the plant import dialog. The constructor binds the injected view model, puts an
 * import button and a preview button into the ImportPanel region under the client-edit access
 * right, and gives the view's Close to the view model so the view model can close the dialog once
 * an import finishes. SetDataTable passes the loaded spreadsheet table on to that view model.
 */
using System.Data;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Products.Views.ViewModels;

namespace CalteNix.Addax.Products.Views
{
    /// <summary>
    /// Interaction logic for PlantImportView.xaml
    /// </summary>
    public partial class PlantImportView
    {
        public PlantImportView(PlantImportViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // The panel has to be registered under this key before the button registrations below
            // refer to the ImportPanel region.
            registeredStackPanels.Add("ImportPanel", ImportPanel);
            var resource = ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The second argument matches the name of a command property on the view model:
            // PerformImport here, PreviewCommand on the next line.
            RegisterButtonInRegion("ImportPanel", "PerformImport", "Import roślin", resource, ClientsAccessRights.GetClientEditAccessRight());
            RegisterButtonInRegion("ImportPanel", "PreviewCommand", Contractors.ClientStrings.PreviewSample, resource, ClientsAccessRights.GetClientEditAccessRight());
            viewModel.CloseAction = Close;
        }

        /// <summary>
        /// Assigning ImportedData also resets the view model's column mappings to their defaults.
        /// </summary>
        public void SetDataTable(DataTable importedRawData)
        {
            ((PlantImportViewModel) DataContext).ImportedData = importedRawData;
        }
    }
}
