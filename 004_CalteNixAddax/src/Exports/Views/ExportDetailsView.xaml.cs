/*
 * Builds the export details dialog with a fresh ExportDetailsViewModel of its own, whose
 * CurrentEntity callers set or read around ShowDialog. The save-configuration and export buttons
 * each require one access right, while cancel requires none.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Exports.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Exports.Views
{
    public partial class ExportDetailsView : AdvancedWindow
    {
        public ExportDetailsView()
        {
            InitializeComponent();
            DataContext = new ExportDetailsViewModel();

            var style = ControlHelper.GetResource<Style>(@"/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            registeredStackPanels.Add("CommandsPanel", CommandsPanel);
            RegisterButtonInRegion("CommandsPanel", "SaveConfigurationCommand", SharedStrings.SaveConfiguration, style, new []{ MenuAccessRights.GetProgramConfigurationAccessRight() });
            RegisterButtonInRegion("CommandsPanel", "ExportCommand", SharedStrings.Export, style, new[] { OffersAccessRights.GetOfferEditAccessRight() });
            RegisterButtonInRegion("CommandsPanel", "CancelQuickCommand", SharedStrings.Cancel, style);




            // Fills the font size list with the 32 values 4 through 35 as doubles.
            for (double i = 4; i < 36; i++)
            {
                fontSizeCombo.Items.Add(i);
            }
        }
    }
}
