/*
 * Builds the payment editor's button row: the view model becomes the DataContext, the panel is
 * registered, and four buttons are added to it in order, each bound to a command on the view
 * model.
 */
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views.Converters;
using CalteNix.Addax.AccessRights.AccesRightsObjects;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for PaymentEditorView.xaml
    /// </summary>
    public partial class PaymentEditorView
    {
        public PaymentEditorView(PaymentEditorViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            var itemTemplate = ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // Registered under the key that the calls below use.
            registeredStackPanels.Add("PaymentPanel", PaymentPanel);

            // After the command, label and style come the access rights from PaymentsAccessRights
            // and a view-model property name. Save alone pairs "InEditMode" with a
            // BoolToVisibilityConverter.
            RegisterButtonInRegion("PaymentPanel", "SaveCommand", SharedStrings.Save, itemTemplate, new [] { PaymentsAccessRights.GetPaymentEditAccessRight()}, "InEditMode", new BoolToVisibilityConverter());
            // Save-and-print passes both the edit and the print right.
            RegisterButtonInRegion("PaymentPanel", "SaveAndPrintCommand", SharedStrings.SaveAndPrint, itemTemplate, new[] { PaymentsAccessRights.GetPaymentEditAccessRight(), PaymentsAccessRights.GetPaymentPrintAccessRight() }, "PrintSaveVisible");
            RegisterButtonInRegion("PaymentPanel", "PrintCommand", SharedStrings.Print, itemTemplate, new[] { PaymentsAccessRights.GetPaymentPrintAccessRight() }, "PrintVisible");
            // Cancel passes no access rights and no property.
            RegisterButtonInRegion("PaymentPanel", "CancelCommand", SharedStrings.Cancel, itemTemplate);
        }
    }
}
