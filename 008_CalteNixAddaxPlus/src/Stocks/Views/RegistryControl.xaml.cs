/*
 * Window over a RegistryControlViewModel for browsing registry items. The constructor binds the
 * view model and registers four command buttons in one panel, each gated by an access right. On
 * closing, the window unsubscribes the view model from updates. Pressing Enter runs the search,
 * and SetDataToDisplay swaps in a new item list.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.StockDocuments;
using CalteNix.Addax.Plus.StockDocuments.Views.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalteNix.Addax.Plus.Stocks.Views
{
    /// <summary>
    /// Logika interakcji dla klasy RegistryControl.xaml
    /// </summary>
    public partial class RegistryControl : AdvancedWindow
    {
        private TextBlock editTextBlock;
        private TextBlock editOrderHelpersTextBlock;

        public RegistryControl(ViewModels.RegistryControlViewModel registryControlViewModel)
        {
            InitializeComponent();
            DataContext = registryControlViewModel;
            // The button style is loaded once and shared by all four buttons.
            var defaultStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The panel must be registered under this key before RegisterButtonInRegion can place
            // buttons in it.
            registeredStackPanels.Add("RegistryAllCommandsPanel", RegistryAllCommandsPanel);
            // Adding items and showing sold positions require the stock-documents edit right.
            // Delete requires the stock edit right, and export requires the stock browse right.
            RegisterButtonInRegion("RegistryAllCommandsPanel", "AddNewRegistryItemCommand", StockStrings.AddNewRegistryItem, defaultStyle, new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() });
            RegisterButtonInRegion("RegistryAllCommandsPanel", "ShowSoldPositionsCommand", StockStrings.ShowSoldPositions, defaultStyle, new[] { StockDocumentsAccessRights.GetStockDocumentsEditAccessRight() });
            RegisterButtonInRegion("RegistryAllCommandsPanel", "DeleteRegistryItemButtonCommand", InterfaceTools.SharedStrings.Delete, defaultStyle, new[] { StockAccessRights.GetStockEditAccessRight() });
            RegisterButtonInRegion("RegistryAllCommandsPanel", "ExportToExcelCommand", InterfaceTools.SharedStrings.ExportToExcel, defaultStyle, new[] { StockAccessRights.GetStockBrowseAccessRight() });
            // Ties the view model's update subscription to the window's lifetime.
            this.Closing += OnWindowClosing;
        }

        /// <summary>
        /// Runs on every close, so the view model stops receiving updates once the window goes
        /// away.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            ((ViewModels.RegistryControlViewModel)DataContext).UnsubscribeForUpdates();
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Any key other than Return is ignored, and focus moves to the search button before
            // the search runs.
            if (e.Key != Key.Return) return;
            SearchButton.Focus();
            ((ViewModels.RegistryControlViewModel)DataContext).SearchCommand.Execute(null);
        }

        /// <summary>
        /// Replaces CurrentList with a new EntityList whose items are copied into a fresh
        /// ObservableCollection, so later changes to the caller's list do not reach the view.
        /// </summary>
        public void SetDataToDisplay(IList<RegistryItem> dataToDisplay)
        {
            ((ViewModels.RegistryControlViewModel)DataContext).CurrentList = new EntityList<RegistryItem> { Items = new ObservableCollection<RegistryItem>(dataToDisplay) };
        }
    }
}
