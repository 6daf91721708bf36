/*
 * Window for importing offer items. It binds to its view model and adds an import panel with
 * import and preview buttons. It also lets the view model close it, and callers hand it the raw
 * imported table through SetDataTable.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Offers.Views.ViewModels;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;

namespace CalteNix.Addax.Offers.Views
{
    /// <summary>
    ///     Interaction logic for OfferImportView.xaml
    /// </summary>
    public partial class OfferImportView : AdvancedWindow
    {
        public OfferImportView(OfferImportViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            // The buttons below name this region, so it is added before them.
            registeredStackPanels.Add("ImportPanel", ImportPanel);
            var style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml", null);

            // Both buttons require the client edit right, not an offer right.
            RegisterButtonInRegion("ImportPanel", "PerformImport", GeneralViewStrings.ImportOfferItems, style,
                                   new AccessRight[] { AccesRightsObjects.ClientsAccessRights.GetClientEditAccessRight() });
            RegisterButtonInRegion("ImportPanel", "PreviewCommand", ClientStrings.PreviewSample, style,
                                   new AccessRight[] { AccesRightsObjects.ClientsAccessRights.GetClientEditAccessRight() });

            // Lets the view model close the window without holding a reference to it.
            viewModel.CloseAction = Close;
        }

        /// <summary>
        /// Assumes DataContext is still the view model set in the constructor; the cast throws
        /// otherwise.
        /// </summary>
        public void SetDataTable(DataTable importedRawData)
        {
           ( (OfferImportViewModel)DataContext).ImportedData = importedRawData;
        }
    }
}
