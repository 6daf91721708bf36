/*
 * Contractor list control. It registers two button regions and binds each command button to the
 * access right it needs. It also exposes the view model's AddClientCommand globally as
 * "NewContractorCommand". Grid double-clicks and the Enter key are routed straight to the view
 * model's EditClientCommand and SearchCommand. Both handlers cast DataContext back to
 * ContractorsControlViewModel, so they depend on the constructor having set it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Users;
namespace CalteNix.Addax.Contractors.Views
{
    public partial class ContractorsControl : AdvancedUserControl
    {
        public ContractorsControl(ContractorsControlViewModel viewModel)
        {
            InitializeComponent();
            var menuButtonStyle = ControlHelper.GetResource<Style>(
              "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // Both regions are registered before any button is added, because each
            // RegisterButtonInRegion call names its target panel by these keys.
            registeredStackPanels.Add("ClientCommandsPanel", ClientCommandsPanel);
            registeredStackPanels.Add("ClientPanelRight", ClientPanelRight);
            RegisterButtonInRegion("ClientCommandsPanel", "AddClientCommand", ClientStrings.AddContractor,
                menuButtonStyle, new[] { ClientsAccessRights.GetClientEditAccessRight() });
            RegisterButtonInRegion("ClientCommandsPanel", "ShowBillsCommand", ClientStrings.ShowBills,
                menuButtonStyle, new[] { BillAccessRights.GetBillBrowseAccessRight() });
            // This one takes its access right from Constants, not from a rights class like the
            // other buttons.
            RegisterButtonInRegion("ClientCommandsPanel", "ShowInvoicesCommand", ClientStrings.ShowInvoices,
                menuButtonStyle, new[] { Constants.GetInvoiceBrowseAccessRight() });
            RegisterButtonInRegion("ClientCommandsPanel", "ShowPaymentsCommand", ClientStrings.ShowPayments,
                menuButtonStyle, new[] { PaymentsAccessRights.GetPaymentBrowseAccessRight() });
            RegisterButtonInRegion("ClientCommandsPanel", "ExportToExcelCommand", SharedStrings.ExportToExcel,
                menuButtonStyle, new[] { ClientsAccessRights.GetClientBrowseAccessRight() });
            RegisterButtonInRegion("ClientCommandsPanel", "ContractorSummaryCommand", SharedStrings.ContractorSummary,
                menuButtonStyle, new[] { MenuAccessRights.GetCreateSummaryAccessRight() });
            // This uses the same command instance the view model exposes, so a global trigger and
            // the button run identical logic.
            CommandHelper.RegisterCommand("NewContractorCommand", viewModel.AddClientCommand);
            DataContext = viewModel;

            // The label is looked up from DocumentStrings in ApplicationContext.CurrentCulture
            // rather than from ClientStrings. Only the browse right is needed, so users without
            // the edit right can still open a contractor.
            RegisterButtonInRegion("ClientPanelRight", "EditClientCommand", DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture),
                menuButtonStyle, new[] { ClientsAccessRights.GetClientBrowseAccessRight() });
        }
        /// <summary>
        /// Opens whichever row the view model considers selected. The command gets a null
        /// parameter, so it relies on its own state, not on the clicked row.
        /// </summary>
        void clientGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((ContractorsControlViewModel)DataContext).EditClientCommand.Execute(null);
        }
        void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // WPF gives Key.Return and Key.Enter the same value, so this reacts to Enter and
            // ignores every other key.
            if (e.Key != Key.Return) return;
            // Focus moves off the input before the search runs. Any binding that updates on lost
            // focus can then push its value first.
            SearchButton.Focus();
            ((ContractorsControlViewModel)DataContext).SearchCommand.Execute(null);
        }
    }
}
