/*
 * Builds the stock screen's command strip. The constructor binds the given view model, registers
 * the command panel under a key, and adds labelled buttons bound by command name, each gated by an
 * access right. Two buttons are built by hand instead, because their captions change as they
 * toggle stocktaking and order-helper editing. Their TextBlocks are kept in fields so the click
 * handlers can rewrite them. Each handler flips a read-only flag on the view model to start
 * editing, and on the next click asks the view model to save, restoring the first caption only
 * when the save reports success.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Stocks.Views.ViewModels;
using CalteNix.Addax.Plus.StockDocuments;
using CalteNix.Addax.Plus.StockDocuments.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Controls;

namespace CalteNix.Addax.Plus.Stocks.Views
{
    /// <summary>
    /// Interaction logic for StockControl.xaml
    /// </summary>
    public partial class StockControl : AdvancedUserControl
    {

        /// <summary>
        /// Caption of the stocktaking button, created in PrepareSpecialButton and rewritten by
        /// onOffToggle_Click, so it stays null until the constructor has run.
        /// </summary>
        private TextBlock editTextBlock;
        private TextBlock editOrderHelpersTextBlock;
        
        public StockControl(StockControlViewModel stocksControlViewModel)
        {
            InitializeComponent();

            // Set before any button is registered. Every handler below casts DataContext back to
            // StockControlViewModel, so a DataContext of another type would make them throw.
            DataContext = stocksControlViewModel;

            Style basicButtonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            
            // The panel is registered under this key first, because every RegisterButtonInRegion
            // call below names its region by the same key.
            this.registeredStackPanels.Add("StockCommandPanel",this.StockCommandsPanel);
            
            RegisterButtonInRegion("StockCommandPanel",
                                   "NewStockDocumentCommand",
                                   StockDocumentsStrings.NewStockDocument,
                                   basicButtonStyle,
                                   StockDocumentsAccessRights.GetStockDocumentsEditAccessRight());

            RegisterButtonInRegion("StockCommandPanel",
                                   "ShowStockDocumentsCommand",
                                   StockDocumentsStrings.ShowStockDocuments,
                                   basicButtonStyle,
                                   StockDocumentsAccessRights.GetStockDocumentsBrowseAccessRight());

            RegisterButtonInRegion("StockCommandPanel",
                                   "ExportToExcelCommand",
                                   SharedStrings.ExportToExcel,
                                   basicButtonStyle,
                                   StockAccessRights.GetStockBrowseAccessRight());

            RegisterButtonInRegion("StockCommandPanel",
                                    "ShowHistoryCommand",
                                    "Pokaż historię",
                                    basicButtonStyle,
                                    StockAccessRights.GetStockBrowseAccessRight());
            // These two buttons carry an explicit click handler and a replaceable caption instead
            // of a command name, and both require the stock edit right.
            Button buttonForStockEdit = PrepareSpecialButton(basicButtonStyle);
            RegisterButtonInRegion("StockCommandPanel",
                                    buttonForStockEdit,
                                    new[] { StockAccessRights.GetStockEditAccessRight() });
            Button buttonForStockOrderEdit = PrepareSpecialButtonOrder(basicButtonStyle);
            RegisterButtonInRegion("StockCommandPanel",
                                    buttonForStockOrderEdit,
                                    new[] { StockAccessRights.GetStockEditAccessRight() });

            RegisterButtonInRegion("StockCommandPanel",
                                    "CreateOrderSummaryCommand",
                                    StockStrings.CreateOrderSummary,
                                    basicButtonStyle,
                                    StockAccessRights.GetStockBrowseAccessRight());

        }

        private Button PrepareSpecialButton(Style basicStyle)
        {
            Button specialButton = new Button()
                {
                    Style = basicStyle
                };
            specialButton.Click += onOffToggle_Click;
            editTextBlock = new TextBlock()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Text = StockStrings.ResourceManager.GetString("MakeStocktaking")
            };
            specialButton.Content = editTextBlock;
            return specialButton;
        }

        private Button PrepareSpecialButtonOrder(Style basicStyle)
        {
            Button specialButton = new Button()
            {
                Style = basicStyle
            };
            specialButton.Click += onOffOrder_Click;
            editOrderHelpersTextBlock = new TextBlock()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Text = StockStrings.ResourceManager.GetString("EditOrderHelpers")
            };
            specialButton.Content = editOrderHelpersTextBlock;
            return specialButton;
        }


        private void onOffToggle_Click(object sender, RoutedEventArgs e)
        {
            // The first click leaves read-only mode and shows the finish caption; the next click
            // saves all stocks. If SaveAllStocks returns false, the finish caption stays in place.
            if (((StockControlViewModel)DataContext).IsStockReadOnly)
            {
                ((StockControlViewModel)DataContext).IsStockReadOnly = !((StockControlViewModel)DataContext).IsStockReadOnly;

                editTextBlock.Text = StockStrings.ResourceManager.GetString("FinishStocktaking");
            }
            else
            {
                if (((StockControlViewModel)DataContext).SaveAllStocks())
                    editTextBlock.Text = StockStrings.ResourceManager.GetString("MakeStocktaking");
            }
        }
        private void onOffOrder_Click(object sender, RoutedEventArgs e)
        {
            // Same two-step toggle for the ordering columns. Enabling edits relabels the button to
            // save, and the edit caption returns only when SaveOrderNumberChanges succeeds.
            if (((StockControlViewModel)DataContext).IsOrderingColumnsReadOnly)
            {
                ((StockControlViewModel)DataContext).IsOrderingColumnsReadOnly = !((StockControlViewModel)DataContext).IsOrderingColumnsReadOnly;

                editOrderHelpersTextBlock.Text = StockStrings.ResourceManager.GetString("SaveChanges");

            }
            else
            {
                if (((StockControlViewModel)DataContext).SaveOrderNumberChanges())
                    editOrderHelpersTextBlock.Text = StockStrings.ResourceManager.GetString("EditOrderHelpers");
            }
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter) return;
            // Focus moves to the search button before the search runs. With WPF's default
            // lost-focus update for TextBox.Text bindings, this pushes the typed term into the
            // view model first.
            SearchButton.Focus();
            ((StockControlViewModel)DataContext).SearchCommand.Execute(null);
        }
    }
}
