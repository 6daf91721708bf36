/*
 * Window listing a stock position's history through a PositionHistoryViewModel. The constructor
 * binds the view model, registers an Excel export button that requires the stock browse right, and
 * switches on the filter for positions that change quantity. Pressing Enter runs the search, and
 * SetStockConstraint forwards a Stock to the view model.
 */
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.StockDocuments;
using CalteNix.Addax.Plus.StockDocuments.Views.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalteNix.Addax.Plus.Stocks.Views
{
    /// <summary>
    /// Logika interakcji dla klasy PositionHistoryView.xaml
    /// </summary>
    public partial class PositionHistoryView : AdvancedWindow
    {
        private TextBlock editTextBlock;
        private TextBlock editOrderHelpersTextBlock;

        public PositionHistoryView(ViewModels.PositionHistoryViewModel stocksControlViewModel)
        {
            InitializeComponent();
            DataContext = stocksControlViewModel;
            // The shared button style is loaded from the main assembly's resource dictionary.
            var defaultStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            registeredStackPanels.Add("RegistryAllCommandsPanel", RegistryAllCommandsPanel);
            RegisterButtonInRegion("RegistryAllCommandsPanel", "ExportToExcelCommand", InterfaceTools.SharedStrings.ExportToExcel, defaultStyle, new[] { StockAccessRights.GetStockBrowseAccessRight() });
            // The checkbox and the view model flag are both set, so the filter starts on in both
            // the view and the model.
            OnlyPositionsThatChangeComboBox.IsChecked = true;
            stocksControlViewModel.OnlyPositionsThatChangeQuantity = true;
        }


        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Focus moves to the search button before the search runs, and any key other than
            // Return is ignored.
            if (e.Key != Key.Return) return;
            SearchButton.Focus();
            ((ViewModels.PositionHistoryViewModel)DataContext).SearchCommand.Execute(null);
        }

        /// <summary>
        /// Casts DataContext, so it assumes the view model passed to the constructor is still
        /// bound.
        /// </summary>
        public void SetStockConstraint(Stock usedStockElement)
        {
            ((ViewModels.PositionHistoryViewModel)DataContext).SetStockConstraint(usedStockElement);
        }
    }
}
