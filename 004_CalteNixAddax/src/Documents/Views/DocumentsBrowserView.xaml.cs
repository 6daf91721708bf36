/*
 * Hosts whichever document list control the caller supplies and passes a chosen contractor down to
 * it as a filter. SetControlUsed should come first, because SetContractorForConstraint only
 * reaches the hosted control's view model when one is present.
 */
using System.Windows.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for DocumentsBrowserView.xaml
    /// </summary>
    public partial class DocumentsBrowserView
    {
        public DocumentsBrowserView(DocumentsBrowserViewModel documentsBrowserViewModel)
        {
            InitializeComponent();
            DataContext = documentsBrowserViewModel;
        }

        public void SetControlUsed(Control controlToDisplay)
        {
            BrowserContent.Content = controlToDisplay;
        }

        public void SetContractorForConstraint(Contractor selectedContractor)
        {
            // With no hosted control, only the browser's own view model receives the contractor. A
            // hosted control's DataContext must implement IDocumentControlViewModel.
            if(BrowserContent.Content is Control)
                ((IDocumentControlViewModel)((Control)BrowserContent.Content).DataContext).ConstraintContractor = selectedContractor;
            ((DocumentsBrowserViewModel) DataContext).SelectedContractor = selectedContractor;
        }
    }
}
