/*
 * Code-behind for the stock documents list view. The constructor binds the view to its view model,
 * registers two named button panels, and places command buttons in them, each tied to a caption
 * and an access right. A mouse double-click on a row and an Enter key press are forwarded to the
 * view model's edit and search commands.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Invoices;
using CalteNix.Addax.Plus.StockDocuments.Views.ViewModels;

namespace CalteNix.Addax.Plus.StockDocuments.Views
{
    /// <summary>
    /// Interaction logic for StockDocumentsControl.xaml
    /// </summary>
    public partial class StockDocumentsControl
    {
        /// <summary>
        /// Tworzy nowy widok dokumentów magazynowych dla podanego modelu
        /// </summary>
        /// <param name="stockDocumentsControlViewModel">Model widoku dokumentów magazynowych</param>
        public StockDocumentsControl(StockDocumentsControlViewModel stockDocumentsControlViewModel)
        {
            InitializeComponent();

            // RebuildAction and both event handlers cast DataContext back to
            // StockDocumentsControlViewModel, so it must stay an instance of that type or those
            // casts throw InvalidCastException.
            this.DataContext = stockDocumentsControlViewModel;

            Style blueButtonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The keys added here are the region names that RegisterButtonInRegion takes as its
            // first argument below, so the two must match.
            this.registeredStackPanels.Add("StockDocumentsPanel", StockDocumentsPanel);
            this.registeredStackPanels.Add("StockPanelRight", StockPanelRight);

            #region Buttons

            // Each access right is created on the spot with no parent. It carries the same
            // Identifier Guid as the matching child built by
            // StockDocumentsAccessRights.GetGroupAccessRight.
            RegisterButtonInRegion("StockDocumentsPanel", "NewStockDocumentCommand", StockDocumentsStrings.NewStockDocument,
                blueButtonStyle, StockDocumentsAccessRights.GetStockDocumentsEditAccessRight());
            RegisterButtonInRegion("StockDocumentsPanel", "ShowPaymentsCommand", InvoiceStrings.InvoicePaymentHistory,
                blueButtonStyle, AccessRights.AccesRightsObjects.PaymentsAccessRights.GetPaymentBrowseAccessRight());
            RegisterButtonInRegion("StockDocumentsPanel", "ExportToExcelCommand", InterfaceTools.SharedStrings.ExportToExcel,
                blueButtonStyle, StockDocumentsAccessRights.GetStockDocumentsBrowseAccessRight());
            RegisterButtonInRegion("StockDocumentsPanel", "NewDocumentCommand", 
                Documents.DocumentStrings.ResourceManager.GetString("CreateDocument",Users.ApplicationContext.CurrentCulture),
                blueButtonStyle , StockDocumentsAccessRights.GetStockDocumentsEditAccessRight());
            RegisterButtonInRegion("StockDocumentsPanel", "ExportDocumentToExcelCommand",
                InterfaceTools.SharedStrings.ExportDocumentToExcel,blueButtonStyle,
                InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("StockDocumentsPanel", "PrintDuplicateCommand",
                Documents.DocumentStrings.PrintDuplicate,blueButtonStyle,
                StockDocumentsAccessRights.GetStockDocumentsPrintDuplicateAccessRight());

            RegisterButtonInRegion("StockPanelRight", "EditStockDocumentCommand",
                Documents.DocumentStrings.ResourceManager.GetString("Open", Users.ApplicationContext.CurrentCulture),
                blueButtonStyle, StockDocumentsAccessRights.GetStockDocumentsBrowseAccessRight());

            #endregion
        }
        /// <summary>
        /// Metoda będąca przesłonięciem abstrakcyjnej metody klasy bazowej
        /// </summary>
        public override void RebuildAction()
        {
            ((StockDocumentsControlViewModel)DataContext).UpdateUser();
        }

        /// <summary>
        /// Otwiera okno edytujące dokument magazynowy na żądanie użytkownika
        /// </summary>
        /// <param name="sender">Element inicjujący zdarzenie</param>
        /// <param name="e">Parametry zdarzenia</param>
        private void StockDocumentsItemMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The edit command runs only when the grid has a selected row, and it is executed with
            // a null parameter.
            if(StockDocumentsDataGrid.SelectedItem != null)
                ((StockDocumentsControlViewModel)DataContext).EditStockDocumentCommand.Execute(null);            
        }

        /// <summary>
        /// Metoda warunkowego wykoniania wyszukiwania w przypadku wciśnięcia klawisza Enter
        /// </summary>
        /// <param name="sender">Element inicjujący zdarzenie</param>
        /// <param name="e">Parametry zdarzenia</param>
        private void IfEnterKeyPressed(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Return key triggers a search, and e.Handled is left unset in both cases.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Focus moves to the search button first, so the text box has already lost focus
                // when SearchCommand runs with a null parameter.
                SearchButton.Focus();
                ((StockDocumentsControlViewModel)DataContext).SearchCommand.Execute(null);
            }
        }
    }
}
