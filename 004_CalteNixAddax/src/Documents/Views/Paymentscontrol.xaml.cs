/*
 * Shows the payments list as a user control and puts it in a main-window tab. The constructor sets
 * the PaymentsControlViewModel as data context and registers delete, export and open buttons in
 * two panels, each tied to a payments access right. Double-clicking a selected row opens it
 * through EditPaymentCommand, and Enter runs SearchCommand. PaymentTabItem wraps a given control
 * with a localized header, style, fixed name, sort index and the browse right.
 */
using CalteNix.Addax.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using System.Windows;
using System.Windows.Input;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewCreators;
using System.Collections.Generic;
namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for Paymentscontrol.xaml
    /// </summary>
    public partial class PaymentsControl : AdvancedUserControl
    {
        public PaymentsControl(PaymentsControlViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            registeredStackPanels.Add("PaymentPanel", PaymentPanel);
            registeredStackPanels.Add("PaymentPanelRight", PaymentPanelRight);
            // Delete needs the delete right; export and open need only the browse right.
            RegisterButtonInRegion("PaymentPanel", "DeletePaymentCommand", SharedStrings.Delete, buttonStyle, new [] { PaymentsAccessRights.GetPaymentDeleteAccessRight() });
            RegisterButtonInRegion("PaymentPanel", "ExportToExcelCommand", SharedStrings.ExportToExcel, buttonStyle, new [] { PaymentsAccessRights.GetPaymentBrowseAccessRight() });
            // This label is looked up with ApplicationContext.CurrentCulture, while the tab header
            // uses the thread's current culture.
            RegisterButtonInRegion("PaymentPanelRight", "EditPaymentCommand", DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), buttonStyle, new[] { PaymentsAccessRights.GetPaymentBrowseAccessRight() });
        }
        private void PaymentMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected does nothing; the command gets a null parameter.
            if (PaymentDataGrid.SelectedItem != null)
            {
                ((PaymentsControlViewModel)DataContext).EditPaymentCommand.Execute(null); 
            }
        }
        public bool ShowDelete
        {
            get { return (bool)GetValue(ShowDeleteProperty); }
            set { SetValue(ShowDeleteProperty, value); }
        }

        /// <summary>
        /// Registered on PaymentsControl with a default of false.
        /// </summary>
        public static DependencyProperty ShowDeleteProperty = DependencyProperty.Register("ShowDelete", typeof(bool), typeof(PaymentsControl), new FrameworkPropertyMetadata(false));
        
        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Focus moves to the search button before SearchCommand runs with a null
                // parameter.
                SearchButton.Focus();
                ((PaymentsControlViewModel)DataContext).SearchCommand.Execute(null);      
            }
        }        
    }

    internal class PaymentTabItem : MainTabItem
    {
        public PaymentTabItem(PaymentsControl paymentsControl)
        {
            Header = DocumentStrings.ResourceManager.GetString("Payments", System.Threading.Thread.CurrentThread.CurrentCulture);
            Content = paymentsControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }
        public override string TabItemName
        {
            get
            {
                return "PaymentTabItem";
            }
        }

        public override int TabItemIndex
        {
            // The tab's index value is fixed at 40.
            get { return 40; }
        }

        public override List<CalteNix.Addax.AccessRights.AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list holding only the browse right is built on each read.
                return new List<CalteNix.Addax.AccessRights.AccessRight>()
                           {
                               PaymentsAccessRights.GetPaymentBrowseAccessRight()};
            }
        }

    }
}
