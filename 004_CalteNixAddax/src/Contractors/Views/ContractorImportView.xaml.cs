/*
 * Window for importing contractors from a DataTable. It gives ContractorImportViewModel its data
 * and hands over the window's Close method. Both of its buttons require the client edit right.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
namespace CalteNix.Addax.Contractors.Views
{
    public partial class ContractorImportView : AdvancedWindow
    {
        public ContractorImportView(ContractorImportViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            registeredStackPanels.Add("ImportPanel", ImportPanel);
            var menuButtonStyle = ControlHelper.GetResource<Style>(
              "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            RegisterButtonInRegion("ImportPanel", "PerformImport", ClientStrings.ImportContractors,
                   menuButtonStyle, new[] { ClientsAccessRights.GetClientEditAccessRight() });
            RegisterButtonInRegion("ImportPanel", "PreviewCommand", ClientStrings.PreviewSample,
                   menuButtonStyle, new[] { ClientsAccessRights.GetClientEditAccessRight() });
            // Lets the view model close this window itself once PerformImportAction has saved
            // every row.
            viewModel.CloseAction = Close;
        }
        /// <summary>
        /// Assigning ImportedData also resets the view model's default column mapping, so any
        /// mapping set before this call is overwritten for those fields.
        /// </summary>
        public void SetDataTable(DataTable importedRawData)
        {
            ((ContractorImportViewModel)DataContext).ImportedData = importedRawData;
        }
    }
}
