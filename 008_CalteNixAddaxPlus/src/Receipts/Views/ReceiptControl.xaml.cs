/*
 * Code-behind for the receipts panel: it sets the view model as DataContext and registers the
 * panel's toolbar buttons, each tied by name to a view model command and an access right.
 * Double-clicking a selected row opens it for editing, and Enter in the search field runs the
 * search. RebuildAction refreshes the user shown by the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Receipts.Views.ViewModels;

namespace CalteNix.Addax.Plus.Receipts.Views
{
    /// <summary>
    /// Interaction logic for ReceiptControl.xaml
    /// </summary>
    public partial class ReceiptControl : AdvancedUserControl
    {
        public ReceiptControl(ReceiptControlViewModel invoiceControlViewModel)
        {
            InitializeComponent();
            DataContext = invoiceControlViewModel;

            var basicButtonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The panel is registered under the region name first, because every button below is
            // placed by that same name.
            registeredStackPanels.Add("ReceiptPanel", ReceiptPanel);
            // The second argument names the view model command property the button invokes. Edit
            // rights gate creation, browse rights gate payment history and exports, and printing
            // and fiscal printing each have their own right.
            RegisterButtonInRegion("ReceiptPanel", "NewReceiptCommand", ReceiptStrings.NewReceipt, basicButtonStyle, ReceiptAccessRights.GetReceiptEditAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "ShowPaymentsCommand", Invoices.InvoiceStrings.InvoicePaymentHistory, basicButtonStyle, ReceiptAccessRights.GetReceiptBrowseAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "FiscalPrintCommand", ReceiptStrings.FiscalPrint, basicButtonStyle, ReceiptAccessRights.GetReceiptFiscalPrintAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "ExportToExcelCommand", InterfaceTools.SharedStrings.ExportToExcel, basicButtonStyle, ReceiptAccessRights.GetReceiptBrowseAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "ExportDocumentToExcelCommand", InterfaceTools.SharedStrings.ExportDocumentToExcel, basicButtonStyle, ReceiptAccessRights.GetReceiptBrowseAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "PrintManyDocumentsCommand", Documents.DocumentStrings.ResourceManager.GetString("PrintDocuments", Users.ApplicationContext.CurrentCulture), basicButtonStyle, ReceiptAccessRights.GetReceiptPrintAccessRight());
            RegisterButtonInRegion("ReceiptPanel", "NewDocumentCommand", Documents.DocumentStrings.ResourceManager.GetString("CreateDocument", Users.ApplicationContext.CurrentCulture), basicButtonStyle, ReceiptAccessRights.GetReceiptEditAccessRight());
        }

        public override void RebuildAction()
        {
            ((ReceiptControlViewModel)DataContext).UpdateUser();
        }

        private void ReceiptItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ReceiptDataGrid.SelectedItem != null)
            {
                ((ReceiptControlViewModel)DataContext).EditInvoiceCommand.Execute(null);
            }
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Only Return triggers the search. Moving focus to the search button first lets a text
            // box bound to update on lost focus push its text before the command reads it.
            if (e.Key != Key.Return) return;

            SearchButton.Focus();
            ((ReceiptControlViewModel)DataContext).SearchCommand.Execute(null);
        }
    }
}
