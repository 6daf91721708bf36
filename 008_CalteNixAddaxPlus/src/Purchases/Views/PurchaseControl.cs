/*
 * WPF control for browsing and adding purchase documents, bound to a PurchaseControlViewModel that
 * holds its commands. The constructor registers the buttons of the "PurchasePanel" region. Each
 * button names a command, a label, a shared style and the access right needed to use it. The
 * purchase button needs the purchase edit right, while the others reuse invoice rights. The
 * double-click and Enter-key handlers pass control to the view model's edit and search commands.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Invoices;
using CalteNix.Addax.Plus.Purchases.Views.ViewModels;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.Purchases.Views
{
    /// <summary>
    /// Kontrolka przeglądania i dodawania dokumentów zakupu
    /// </summary>
    public partial class PurchaseControl : AdvancedUserControl
    {
        #region Constructor

        public PurchaseControl(PurchaseControlViewModel purchaseControlViewModel)
        {
            InitializeComponent();

            // The view model becomes the DataContext, and every handler below casts DataContext
            // back to this type.
            DataContext = purchaseControlViewModel;
            var buttonStyle = ControlHelper.GetResource<Style>(
                "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The panel is registered under "PurchasePanel" first, because every
            // RegisterButtonInRegion call below refers to the region by that name.
            registeredStackPanels.Add("PurchasePanel", PurchasePanel);

            RegisterButtonInRegion("PurchasePanel", "NewPurchaseCommand", PurchaseStrings.NewPurchase, buttonStyle,
                                   PurchaseAccessRights.GetPurchaseEditAccessRight());
            RegisterButtonInRegion("PurchasePanel", "ShowPaymentsCommand", InvoiceStrings.InvoicePaymentHistory,
                                   buttonStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("PurchasePanel", "ExportToExcelCommand", SharedStrings.ExportToExcel, buttonStyle,
                                   InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            RegisterButtonInRegion("PurchasePanel", "ExportDocumentToExcelCommand", SharedStrings.ExportDocumentToExcel,
                                   buttonStyle, InvoiceAccessRights.GetInvoiceBrowseAccessRight());
            // This label and the next one are looked up by key in DocumentStrings using the
            // application's current culture, not through a typed property.
            RegisterButtonInRegion("PurchasePanel", "NewDocumentCommand",
                                   Addax.Documents.DocumentStrings.ResourceManager.GetString("CreateDocument",
                                                                                      ApplicationContext.CurrentCulture),
                                   buttonStyle, InvoiceAccessRights.GetInvoiceEditAccessRight());
            RegisterButtonInRegion("PurchasePanel", "PrintManyDocumentsCommand",
                                   Addax.Documents.DocumentStrings.ResourceManager.GetString("PrintDocuments",
                                                                                      ApplicationContext.CurrentCulture),
                                   buttonStyle, InvoiceAccessRights.GetInvoicePrintAccessRight());
            // NewPurchaseCommand is the only command here that is also registered by name with
            // CommandHelper.
            CommandHelper.RegisterCommand("NewPurchaseCommand", purchaseControlViewModel.NewPurchaseCommand);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Refreshes user-dependent state by calling the view model's UpdateUser.
        /// </summary>
        public override void RebuildAction()
        {
            ((PurchaseControlViewModel)DataContext).UpdateUser();
        }

        /// <summary>
        /// Uruchamiane przez dwuklik na dokumencie, pokazuje dokument do edycji.
        /// </summary>
        private void PurchaseItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // tylko gdy zaznaczono dokument
            if (PurchaseDataGrid.SelectedItem != null)
            {
                ((PurchaseControlViewModel)DataContext).EditPurchaseCommand.Execute(null);
            }
        }

        /// <summary>
        /// Handles only the Return key: focus moves to SearchButton, then the view model's search
        /// command runs.
        /// </summary>
        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            SearchButton.Focus();
            ((PurchaseControlViewModel)DataContext).SearchCommand.Execute(null);
        }

        #endregion
    }
}
