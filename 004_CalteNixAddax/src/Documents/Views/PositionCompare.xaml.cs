/*
 * Window for comparing document positions: it registers Add to orders and Cancel buttons and binds
 * the view model. It opens at the top of the screen, maximized if the configuration says so, and
 * caps the positions grid at three quarters of the primary screen height.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Documents.Views
{
    public partial class PositionCompare : AdvancedWindow
    {
        public PositionCompare(PositionCompareViewModel viewModel)
        {
            InitializeComponent();

            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            registeredStackPanels.Add("DocumentPanel", DocumentPanel);
            registeredStackPanels.Add("SpecificationPanel", SpecificationPanel);

            RegisterButtonInRegion("DocumentPanel", "AddToOrdersCommand",
                DocumentStrings.AddToOrders, buttonStyle, new AccessRights.AccessRight[] {});

            RegisterButtonInRegion("DocumentPanel", "CancelCommand",
                InterfaceTools.SharedStrings.Cancel, buttonStyle, new AccessRights.AccessRight[] { });

            DataContext = viewModel;

            Top = 0;

            // The cast throws if the setting's value is null or not a bool.
            if ((bool)Configuration.Root["DocumentsSettings"]["NewDocumentViewMaximized"].GetValue())
                WindowState = System.Windows.WindowState.Maximized;

            System.Drawing.Rectangle resolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

            // Example: a primary screen 1080 pixels high caps the grid at 810.
            DocumentPositionsDataGrid.MaxHeight = resolution.Height * 0.75;
        }
    }
}
