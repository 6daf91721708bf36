/*
 * Specifications list control: it binds the given view model and fills two named panels with
 * command buttons, each paired with the access rights it requires. A double-click on the bill grid
 * runs EditBillCommand, the Return key runs SearchCommand, and RebuildAction asks the view model
 * to update its user.
 */
using System.Windows.Controls;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Users;
using System.Windows;
using System.Windows.Input;

namespace CalteNix.Addax.Documents.Views
{
    public partial class SpecificationControl : AdvancedUserControl
    {
        public SpecificationControl(SpecificationControlViewModel specificationControlViewModel)
        {
            InitializeComponent();
            DataContext = specificationControlViewModel;

            // One style resource is loaded and shared by every button registered below.
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // These keys are the region names that the RegisterButtonInRegion calls below refer
            // to.
            registeredStackPanels.Add("SpecificationPanel", SpecificationPanel);
            registeredStackPanels.Add("SpecificationPanelRight", SpecificationPanelRight);

            // The command is named by a string, so the compiler cannot check it against the view
            // model; creating a specification and creating a document both need the edit right.
            RegisterButtonInRegion("SpecificationPanel", "NewSpecificationButtonCommand",
                DocumentStrings.NewSpecification, buttonStyle, new[]
                {
                    SpecificationAccessRights.GetSpecificationEditAccessRight()
                });

            // The label is fetched by resource key for ApplicationContext.CurrentCulture, and
            // ResourceManager.GetString returns null for an unknown key. Payment history is gated
            // by the payments browse right rather than a specification right.
            RegisterButtonInRegion("SpecificationPanel", "ShowPaymentsCommand",
                DocumentStrings.ResourceManager.GetString("PaymentHistory", ApplicationContext.CurrentCulture),
                buttonStyle, new[]
                {
                    PaymentsAccessRights.GetPaymentBrowseAccessRight()
                });

            RegisterButtonInRegion("SpecificationPanel", "NewDocumentCommand", DocumentStrings.ResourceManager.GetString("CreateDocument", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    SpecificationAccessRights.GetSpecificationEditAccessRight()
                });

            // Both Excel exports need only the specification browse right.
            RegisterButtonInRegion("SpecificationPanel", "ExportDocumentToExcelCommand",
                SharedStrings.ExportDocumentToExcel, buttonStyle, new[]
                {
                    SpecificationAccessRights.GetSpecificationBrowseAccessRight()
                });

            // Deleting needs the same edit right as creating.
            RegisterButtonInRegion("SpecificationPanel", "DeleteDocumentCommand",
                DocumentStrings.ResourceManager.GetString("DeleteDocument", ApplicationContext.CurrentCulture), buttonStyle, new[]
                {
                    SpecificationAccessRights.GetSpecificationEditAccessRight()
                });

            // Printing a duplicate and printing many documents each need their own print right.
            RegisterButtonInRegion("SpecificationPanel", "PrintDuplicateCommand",
                DocumentStrings.ResourceManager.GetString("PrintDuplicate", ApplicationContext.CurrentCulture), buttonStyle, new[]
                {
                    SpecificationAccessRights.GetSpecificationPrintDuplicateAccessRight()
                });

            RegisterButtonInRegion("SpecificationPanel", "ExportToExcelCommand",
                SharedStrings.ResourceManager.GetString("ExportToExcel", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    SpecificationAccessRights.GetSpecificationBrowseAccessRight()
                });

            RegisterButtonInRegion("SpecificationPanel", "PrintManyDocumentsCommand",
                DocumentStrings.ResourceManager.GetString("PrintDocuments", ApplicationContext.CurrentCulture),
                buttonStyle, new[]
                {
                    SpecificationAccessRights.GetSpecificationPrintAccessRight()
                });

            // The right-hand panel holds only the button that opens the selected bill.
            RegisterButtonInRegion("SpecificationPanelRight", "EditBillCommand",
                DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), buttonStyle,
                new[]
                {
                    SpecificationAccessRights.GetSpecificationEditAccessRight()
                });
        }

        public override void RebuildAction()
        {
            ((SpecificationControlViewModel)DataContext).UpdateUser();
        }

        void BillItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Without a selected row the double-click does nothing; the command is executed with a
            // null parameter.
            if (BillDataGrid.SelectedItem != null)
            {
                ((SpecificationControlViewModel)DataContext).EditBillCommand.Execute(null);
            }
        }

        void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Any key other than Return leaves the event untouched.
            if (e.Key != Key.Return)
            {
                return;
            }

            // Focus leaves the input before the search runs, so any binding that updates its
            // source on lost focus has already pushed the typed text.
            SearchButton.Focus();

            ((SpecificationControlViewModel) DataContext).SearchCommand.Execute(null);
        }
    }
}
