/*
 * Hosts a PaymentsControl and narrows its payment list to one document or one contractor. Each
 * setter writes the filter both into the hosted control's view model and into the browser's own
 * view model, so the two stay in step.
 */
using System.Windows.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for PaymentBrowserView.xaml
    /// </summary>
    public partial class PaymentBrowserView
    {
        /// <summary>
        /// The hosted control's DataContext must be a PaymentsControlViewModel, because both
        /// setters cast to that type.
        /// </summary>
        public PaymentBrowserView(PaymentBrowserViewModel paymentBrowserViewModel, 
            PaymentsControl paymentsControl)
        {
            InitializeComponent();
            DataContext = paymentBrowserViewModel;
            BrowserContent.Content = paymentsControl;
        }

        /// <summary>
        /// Sets only the bill filter and leaves any contractor filter already set in place.
        /// </summary>
        public void SetDocumentForConstraint(Document selectedBill)
        {
            ((PaymentsControlViewModel)((PaymentsControl)BrowserContent.Content).DataContext).ConstraintBill = selectedBill;
            ((PaymentBrowserViewModel)DataContext).SelectedDocument = selectedBill;
        }

        /// <summary>
        /// Sets only the contractor filter; any bill filter from SetDocumentForConstraint stays.
        /// </summary>
        public void SetContractorForConstraint(Contractor selectedContractor)
        {
            ((PaymentsControlViewModel)((PaymentsControl)BrowserContent.Content).DataContext).ConstraintContractor = selectedContractor;
            ((PaymentBrowserViewModel)DataContext).SelectedContractor = selectedContractor;
        }

    }
}
