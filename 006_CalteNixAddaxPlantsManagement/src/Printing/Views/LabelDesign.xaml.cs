/*
 * Label design window around LabelDesignViewModel. Saving closes it only after a successful save
 * and a short status message.
 */
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.PlantsManagement.Printing.Views
{
	/// <summary>
	/// Interaction logic for LabelDesign.xaml
	/// </summary>
	public partial class LabelDesign : AdvancedWindow
	{
	    public LabelDesign(LabelDesignViewModel viewModel)
		{
			this.InitializeComponent();

            this.DataContext = viewModel;
		}

	    private void CloseButton_OnClick(object sender, RoutedEventArgs e)
	    {
	        this.Close();
	    }

	    private void SaveButton_OnClick(object sender, RoutedEventArgs e)
	    {
	        // When SaveProject returns false the window stays open with its edits.
	        if (!((LabelDesignViewModel) DataContext).SaveProject()) return;
	        InteractionHelper.ShowStatusWindow("Zapisano", this, 1);
            Close();    // wyzamknij
	    }
	}
}
