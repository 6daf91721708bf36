using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views
{
	/// <summary>
	/// Interaction logic for FiscalReceiptHeaderView.xaml
	/// </summary>
	public partial class FiscalReceiptHeaderView : AdvancedWindow
	{
		#region "Constructors"
 
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="viewModel">Fiscal receipt header view model.</param>
		public FiscalReceiptHeaderView(FiscalReceiptHeaderViewModel viewModel)
		{
			// InitializeComponent assigns FiscalHeaderPanel. GetHeaderFromPrinter runs after
			// DataContext is set, so the printer is read each time this window is built, before
			// any button exists.
			InitializeComponent();			
 
			// Setting datacontext.
			DataContext = viewModel;
			
			// Getting header from the device
			viewModel.GetHeaderFromPrinter();
			
            // Getting needed style.
            System.Windows.Style style = ControlHelper.GetResource<System.Windows.Style>(
                  "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml", null);
				
			// Register stack panels.
			registeredStackPanels.Add("FiscalHeaderPanel", FiscalHeaderPanel);
			
			// The region name must equal the key registered just above, and SaveCommand and
			// CancelCommand must exist by those names on the view model.
			RegisterButtonInRegion("FiscalHeaderPanel", "SaveCommand", SharedStrings.Save, style);
			RegisterButtonInRegion("FiscalHeaderPanel", "CancelCommand", SharedStrings.Cancel, style);
			
		}

		#endregion "Constructors"
	}
}
