/*
 * Code-behind for the print preview window; the window binds to the view model it is given.
 */
namespace CalteNix.Addax.Printing.Views
{
    using CalteNix.Addax.Printing.Views.ViewModels;

    public partial class PrintPreviewView
    {       
        public PrintPreviewView(PrintPreviewViewModel viewModel) 
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
