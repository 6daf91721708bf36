/*
 * Serves as the code-behind for the invoice list view. It sets the view model as DataContext,
 * registers three named stack panels as regions, and fills them with buttons. Each button pairs a
 * command name with a localized label, one shared style and an access right. A double-click on a
 * selected grid row and the Enter key in the search field forward to view-model commands.
 * RebuildAction asks the view model to refresh its user.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Invoices.Views.ViewModels;
using CalteNix.Addax.Users;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalteNix.Addax.Plus.Invoices.Views
{
    /// <summary>
    /// Interaction logic for InvoiceControl.xaml
    /// </summary>
    public partial class InvoiceControl : AdvancedUserControl
    {
        public InvoiceControl(InvoiceControlViewModel invoiceControlViewModel)
        {
            InitializeComponent();
            // The event handlers below cast DataContext back to InvoiceControlViewModel, so it
            // must stay that type.
            this.DataContext = invoiceControlViewModel;
            // One style instance is loaded from the shared assembly and reused by every button.
            var btnStyle = ControlHelper.GetResource<Style>(@"/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // These keys are the region names that every RegisterButtonInRegion call below refers
            // to.
            registeredStackPanels.Add("InvoicePanel", InvoicePanel);
            registeredStackPanels.Add("InvoicePanelRight", InvoicePanelRight);
            registeredStackPanels.Add("InvoicePanelBottom", InvoicePanelBottom);

            // New invoice, correction and new document need the edit right. History, export,
            // refresh and open need the browse right. Printing and reports need the print right,
            // and duplicates have their own right.
            RegisterButtonInRegion("InvoicePanel", "NewInvoiceCommand", InvoiceStrings.NewInvoice, btnStyle, InvoiceAccessRights.GetInvoiceEditAccessRight());
            RegisterButtonInRegion("InvoicePanel", "ShowPaymentsCommand", InvoiceStrings.InvoicePaymentHistory, btnStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("InvoicePanel", "ExportToExcelCommand", SharedStrings.ExportToExcel, btnStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("InvoicePanel", "ExportDocumentToExcelCommand", SharedStrings.ExportDocumentToExcel, btnStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            // Some labels are read by key through DocumentStrings.ResourceManager with
            // ApplicationContext.CurrentCulture rather than through typed properties.
            RegisterButtonInRegion("InvoicePanel", "CreateCorrectionCommand", DocumentStrings.ResourceManager.GetString("Correction", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoiceEditAccessRight());
            RegisterButtonInRegion("InvoicePanel", "NewDocumentCommand", DocumentStrings.ResourceManager.GetString("CreateDocument", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoiceEditAccessRight());
            RegisterButtonInRegion("InvoicePanel", "PrintDuplicateCommand", DocumentStrings.PrintDuplicate, btnStyle, InvoiceAccessRights.GetInvoicePrintDuplicateAccessRight());
            RegisterButtonInRegion("InvoicePanel", "PrintManyDocumentsCommand", DocumentStrings.ResourceManager.GetString("PrintDocuments", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoicePrintAccessRight());
            RegisterButtonInRegion("InvoicePanelBottom", "CreateSaleSummaryCommand", DocumentStrings.ResourceManager.GetString("CreateSaleSummary", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoicePrintAccessRight());

            RegisterButtonInRegion("InvoicePanelRight", "RefreshListCommand", DocumentStrings.ResourceManager.GetString("RefreshList", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());

            // Besides getting a button, the new-invoice command is also registered by name with
            // CommandHelper.
            CommandHelper.RegisterCommand("NewInvoiceCommand", invoiceControlViewModel.NewInvoiceCommand);

            RegisterButtonInRegion("InvoicePanelRight", "EditInvoiceCommand", DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("InvoicePanelBottom", "CreateJPKCommand", DocumentStrings.ResourceManager.GetString("CreateJPK", ApplicationContext.CurrentCulture), btnStyle, InvoiceAccessRights.GetInvoicePrintAccessRight());
        }

        public override void RebuildAction()
        {
            ((InvoiceControlViewModel)this.DataContext).UpdateUser();
        }

        private void InvoiceItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected does nothing.
            if (InvoiceDataGrid.SelectedItem != null)
            {
                ((InvoiceControlViewModel)this.DataContext).EditInvoiceCommand.Execute(null);
            }
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Every key except Return is ignored here.
            if (e.Key != Key.Return)
                return;

            // Focus moves to the search button before the search command runs.
            SearchButton.Focus();
            ((InvoiceControlViewModel)this.DataContext).SearchCommand.Execute(null);
        }
    }
}
