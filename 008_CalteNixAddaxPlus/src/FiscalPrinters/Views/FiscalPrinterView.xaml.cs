using System.ComponentModel;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views
{
	/// <summary>
	/// Interaction logic for FiscalPrinterView.xaml
	/// </summary>
	public partial class FiscalPrinterView : AdvancedWindow
	{
		#region "Constructors"
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="viewModel">Fiscal printer view model.</param>
		public FiscalPrinterView(FiscalPrinterViewModel viewModel)
		{
			InitializeComponent();
			// The view model gets this window before DataContext is set. The Closing handler
			// checks CurrentEntity for null, because the menu treats a null entity as a cancelled
			// open.
			viewModel.DisplayingWindow = this;
			// Setting datacontext.
			DataContext = viewModel;
			
			// Breaking connection to the device on closing the window
			Closing += (object e, CancelEventArgs a) => { if (viewModel.CurrentEntity != null)
				viewModel.CurrentEntity.Disconnect(); } ;
		}
		
		#endregion "Constructors"
	}
}
