/*
 * Hosts the bill list screen. The constructor binds the given view model, registers two named
 * button panels and fills them with buttons that are bound by command name and gated by bill or
 * payment access rights. It also publishes the view model's new-bill command under a global name.
 * Later handlers reach the view model through DataContext, so DataContext must stay a
 * BillControlViewModel: a rebuild refreshes the current user, a double click on a selected row
 * opens that row, and Enter in the search box runs the search.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for BillControl.xaml
    /// </summary>
    public partial class BillControl : AdvancedUserControl
    {
        public BillControl(BillControlViewModel billControlViewModel)
        {
            InitializeComponent();
            DataContext = billControlViewModel;
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The panels are registered under the keys that the following RegisterButtonInRegion
            // calls use, so these two lines must come first.
            registeredStackPanels.Add("BillPanel", BillPanel);
            registeredStackPanels.Add("BillPanelRight", BillPanelRight);
            // Each button names a view model command by a string, so the compiler does not catch a
            // renamed command. Every access right here is built with a null argument.
            RegisterButtonInRegion("BillPanel", "NewBillButtonCommand", DocumentStrings.NewBill, buttonStyle, new AccessRight[] { BillAccessRights.GetBillEditAccessRight(null) });
            RegisterButtonInRegion("BillPanel", "ShowPaymentsCommand", DocumentStrings.ResourceManager.GetString("PaymentHistory", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { PaymentsAccessRights.GetPaymentBrowseAccessRight(null) });
            RegisterButtonInRegion("BillPanel", "NewDocumentCommand", DocumentStrings.ResourceManager.GetString("CreateDocument", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillEditAccessRight(null) });
            RegisterButtonInRegion("BillPanel", "PrintDuplicateCommand", DocumentStrings.ResourceManager.GetString("PrintDuplicate", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillPrintDuplicateAccessRight(null) });
            RegisterButtonInRegion("BillPanel", "ExportToExcelCommand", SharedStrings.ResourceManager.GetString("ExportToExcel", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillBrowseAccessRight(null) });
            RegisterButtonInRegion("BillPanel", "PrintManyDocumentsCommand", DocumentStrings.ResourceManager.GetString("PrintDocuments", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillPrintAccessRight(null) });
            // This is registered under NewBillCommand, which differs from the NewBillButtonCommand
            // name that the button above uses.
            CommandHelper.RegisterCommand("NewBillCommand", billControlViewModel.NewBillButtonCommand);
            RegisterButtonInRegion("BillPanel", "CreateCorrectionCommand", DocumentStrings.ResourceManager.GetString("Correction", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillEditAccessRight(null) });
            // These two buttons go to the right-hand panel; all the others share BillPanel.
            RegisterButtonInRegion("BillPanelRight", "EditBillCommand", DocumentStrings.ResourceManager.GetString("Open", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillBrowseAccessRight(null) });
            RegisterButtonInRegion("BillPanelRight", "RefreshListCommand", DocumentStrings.ResourceManager.GetString("RefreshList", Users.ApplicationContext.CurrentCulture), buttonStyle, new AccessRight[] { BillAccessRights.GetBillBrowseAccessRight(null) });
        }

        public override void RebuildAction()
        {
            ((BillControlViewModel) DataContext).UpdateUser();
        }

        private void BillItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click with no selected row does nothing, so this handler never runs the
            // edit command on an empty selection.
            if (BillDataGrid.SelectedItem != null)
            {
                ((BillControlViewModel)DataContext).EditBillCommand.Execute(null);
            }
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Enter key activates search button and with that search action.
            if (e.Key == Key.Return)
            {
                // Moving focus off the search box first lets a text binding that updates on lost
                // focus push the typed term before the search runs.
                SearchButton.Focus();
                ((BillControlViewModel)DataContext).SearchCommand.Execute(null);
            }
        }
    }
}
