/*
 * Hosts the export parameters window for a single document around an injected
 * DocumentExportParametersViewModel. The constructor registers the ExportPanel region, adds
 * save-configuration and export buttons to it, and then sets the view model as DataContext.
 * SetDocumentToExport passes the document to that view model and has to be called after
 * construction, before the export command runs.
 */
using System.Windows.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Exports.Views
{
    public partial class DocumentExportParametersView : AdvancedWindow
    {
        public DocumentExportParametersView(DocumentExportParametersViewModel viewModel)
        {
            InitializeComponent();
            var style = ControlHelper.GetResource<System.Windows.Style>(@"/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            
            registeredStackPanels.Add("ExportPanel", ExportPanel);
            RegisterButtonInRegion("ExportPanel", "SaveConfigurationCommand", SharedStrings.SaveConfiguration, style);
            RegisterButtonInRegion("ExportPanel", "ExportCommand", SharedStrings.Export, style);
            

            DataContext = viewModel;
        }

        public void SetDocumentToExport(Document documentToExport)
        {
            ((DocumentExportParametersViewModel)DataContext).DocumentToExport = documentToExport;
        }

        
    }
}
