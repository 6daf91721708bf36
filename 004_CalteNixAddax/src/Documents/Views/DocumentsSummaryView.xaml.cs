/*
 * Switches the documents summary to one contractor: SetConstraintContractor changes the title,
 * hides the contractor-summary buttons and passes the contractor on to the view model.
 */
using System.Windows.Controls;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for DocumentsSummaryView.xaml
    /// </summary>
    public partial class DocumentsSummaryView
    {
        public DocumentsSummaryView(DocumentsSummaryViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public void SetConstraintContractor(Contractor contractor)
        {
            // Reads contractor.Name directly, so a null contractor throws here before anything is
            // changed.
            TopTitleTextBlock.Text = "Podsumowanie dla kontrahenta:" + contractor.Name;
            ContractorsSummaryButtonGroup.Visibility = System.Windows.Visibility.Collapsed;
            ((DocumentsSummaryViewModel) DataContext).ConstraintContractor = contractor;
        }
    }
}
