using CalteNix.Addax.Controls;

namespace CalteNix.Addax.Views
{
	/// <summary>
	/// Interaction logic for ProgressView.xaml
	/// </summary>
	public partial class ProgressView : AdvancedWindow
	{
		/// <summary>
		/// Shows only an indeterminate bar; this class sets no progress value.
		/// </summary>
		public ProgressView()
		{
			InitializeComponent();

			
		}
	}
}
