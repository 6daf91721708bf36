/*
 * Page design window that loads its markup and uses PageDesignViewModel as its data context.
 */
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Views
{
	/// <summary>
	/// Interaction logic for PageDesign.xaml
	/// </summary>
	public partial class PageDesign : AdvancedWindow
	{
		public PageDesign(PageDesignViewModel viewModel)
		{
			this.InitializeComponent();

		    this.DataContext = viewModel;
		}
	}
}
