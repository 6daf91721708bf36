using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views
{
	/// <summary>
	/// Interaction logic for FiscalPrinterChangeVatRatesView.xaml
	/// </summary>
	public partial class FiscalPrinterChangeVatRatesView : AdvancedWindow
	{

		#region "Constructors"

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="viewModel">VAT rates view model.</param>
		public FiscalPrinterChangeVatRatesView(FiscalPrinterChangeVatRatesViewModel viewModel)
		{
			// InitializeComponent assigns ChangeVatRatesPanel, so the panel is null until it has
			// run.
			InitializeComponent();
			
			// Setting datacontext.
			DataContext = viewModel;

            // Getting needed style.
            System.Windows.Style style = ControlHelper.GetResource<System.Windows.Style>(
				  "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml", null);
				
			// Register stack panels.
			registeredStackPanels.Add("ChangeVatRatesPanel", ChangeVatRatesPanel);
			
			// The region name must equal the key registered just above, and SaveCommand and
			// CancelCommand must exist by those names on the view model.
			RegisterButtonInRegion("ChangeVatRatesPanel", "SaveCommand", SharedStrings.Save, style);
			RegisterButtonInRegion("ChangeVatRatesPanel", "CancelCommand", SharedStrings.Cancel, style);

		}
		#endregion "Constructors"
    }
}
