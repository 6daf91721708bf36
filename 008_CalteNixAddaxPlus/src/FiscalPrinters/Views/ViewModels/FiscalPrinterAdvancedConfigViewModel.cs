using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels
{
	/// <summary>
	/// Fiscal printer advanced configuration view model.
	/// </summary>
	public class FiscalPrinterAdvancedConfigViewModel : EntityViewModel<FiscalPrinter>
	{
		#region "Constructors"

		/// <summary>
		/// Class constructor.
		/// </summary>
		public FiscalPrinterAdvancedConfigViewModel()
		{
		}

		#endregion "Constructors"

	}
}
