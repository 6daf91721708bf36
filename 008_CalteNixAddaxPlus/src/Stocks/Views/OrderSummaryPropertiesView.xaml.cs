/*
 * Window that shows an OrderSummaryPropertiesViewModel by binding it as the DataContext after its
 * XAML is built.
 */
using CalteNix.Addax.Controls;
using System.Windows.Controls;

namespace CalteNix.Addax.Plus.Stocks.Views
{
    public partial class OrderSummaryPropertiesView : AdvancedWindow
    {
        public OrderSummaryPropertiesView(ViewModels.OrderSummaryPropertiesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
