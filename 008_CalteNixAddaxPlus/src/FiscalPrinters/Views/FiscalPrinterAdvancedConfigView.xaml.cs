using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views
{
    /// <summary>
    /// Fiscal printer advanced configuration form.
    /// </summary>
    public partial class FiscalPrinterAdvancedConfigView : AdvancedWindow
    {
        #region "Constructors"

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="viewModel">Fiscal printer advanced configuration view model.</param>
        public FiscalPrinterAdvancedConfigView(FiscalPrinterAdvancedConfigViewModel viewModel)
        {
            // InitializeComponent assigns PeriodicReportPanel, so it must run before the panel is
            // registered below.
            InitializeComponent();

            // Setting datacontext.
            DataContext = viewModel;

            // Getting needed style.
            Style style = ControlHelper.GetResource<Style>(
                "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml", null);

            // Register stack panels.
            registeredStackPanels.Add("PeriodicReportPanel", PeriodicReportPanel);
            
            // The region name must match the key added to registeredStackPanels, and the command
            // names must match properties on the view model.
            RegisterButtonInRegion("PeriodicReportPanel", "SaveCommand", SharedStrings.Save, style);
            RegisterButtonInRegion("PeriodicReportPanel", "CancelCommand", SharedStrings.Cancel, style);
        }

        #endregion "Constructors"
    }
}
