/*
 * Client order list control: it binds the given view model and fills two named panels with command
 * buttons, each paired with the access rights it requires. A double-click on the bill grid runs
 * EditBillCommand, the Return key runs SearchCommand, and RebuildAction asks the view model to
 * update its user.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Views
{
    public partial class ClientOrderControl : AdvancedUserControl
    {
        public ClientOrderControl(ClientOrderControlViewModel clientOrderControlViewModel)
        {
            InitializeComponent();
            DataContext = clientOrderControlViewModel;

            // One style resource is loaded and shared by every button registered below.
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // These keys are the region names that the RegisterButtonInRegion calls below refer
            // to.
            registeredStackPanels.Add("ClientOrderPanel", ClientOrderPanel);
            registeredStackPanels.Add("ClientOrderPanelRight", ClientOrderPanelRight);

            // The command is named by a string, so the compiler cannot check it against the view
            // model; creating an order and creating a document both need the edit right.
            RegisterButtonInRegion("ClientOrderPanel", "NewClientOrderButtonCommand",
                DocumentStrings.NewClientOrder, buttonStyle, new[]
                {
                    ClientOrderAccessRights.GetClientOrderEditAccessRight()
                });

            // The label is fetched by resource key for ApplicationContext.CurrentCulture, and
            // ResourceManager.GetString returns null for an unknown key. Payment history is gated
            // by the payments browse right rather than a client order right.
            RegisterButtonInRegion("ClientOrderPanel", "ShowPaymentsCommand",
                DocumentStrings.ResourceManager.GetString("PaymentHistory", ApplicationContext.CurrentCulture),
                buttonStyle, new[]
                {
                    PaymentsAccessRights.GetPaymentBrowseAccessRight()
                });

            RegisterButtonInRegion("ClientOrderPanel", "NewDocumentCommand", DocumentStrings.ResourceManager.GetString("CreateDocument", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    ClientOrderAccessRights.GetClientOrderEditAccessRight()
                });

            // Both Excel exports need only the client order browse right.
            RegisterButtonInRegion("ClientOrderPanel", "ExportDocumentToExcelCommand",
                SharedStrings.ExportDocumentToExcel, buttonStyle, new[]
                {
                    ClientOrderAccessRights.GetClientOrderBrowseAccessRight()
                });

            RegisterButtonInRegion("ClientOrderPanel", "DeleteDocumentCommand",
                DocumentStrings.ResourceManager.GetString("DeleteDocument", ApplicationContext.CurrentCulture), buttonStyle, new[]
                {
                    ClientOrderAccessRights.GetClientOrderEditAccessRight()
                });

            // Printing a duplicate and printing many documents each need their own print right.
            RegisterButtonInRegion("ClientOrderPanel", "PrintDuplicateCommand",
                DocumentStrings.ResourceManager.GetString("PrintDuplicate", ApplicationContext.CurrentCulture), buttonStyle, new[]
                {
                    ClientOrderAccessRights.GetClientOrderPrintDuplicateAccessRight()
                });

            RegisterButtonInRegion("ClientOrderPanel", "ExportToExcelCommand",
                SharedStrings.ResourceManager.GetString("ExportToExcel", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    ClientOrderAccessRights.GetClientOrderBrowseAccessRight()
                });

            RegisterButtonInRegion("ClientOrderPanel", "PrintManyDocumentsCommand",
                DocumentStrings.ResourceManager.GetString("PrintDocuments", ApplicationContext.CurrentCulture),
                buttonStyle, new[]
                {
                    ClientOrderAccessRights.GetClientOrderPrintAccessRight()
                });

            // The right-hand panel holds only the button that opens the selected bill.
            RegisterButtonInRegion("ClientOrderPanelRight", "EditBillCommand",
                DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    ClientOrderAccessRights.GetClientOrderEditAccessRight()
                });
        }

        public override void RebuildAction()
        {
            ((ClientOrderControlViewModel) DataContext).UpdateUser();
        }

        void BillItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Without a selected row the double-click does nothing; the command is executed with a
            // null parameter.
            if (BillDataGrid.SelectedItem != null)
            {
                ((ClientOrderControlViewModel) DataContext).EditBillCommand.Execute(null);
            }
        }

        void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Any key other than Return leaves the event untouched.
            if (e.Key!=Key.Return)
            {
                return;
            }

            // Focus leaves the input before the search runs, so any binding that updates its
            // source on lost focus has already pushed the typed text.
            SearchButton.Focus();

            ((ClientOrderControlViewModel) DataContext).SearchCommand.Execute(null);
        }
    }
}
