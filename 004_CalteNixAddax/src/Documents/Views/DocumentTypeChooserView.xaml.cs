/*
 * Shows the available document types as buttons and records which one was clicked, as its integer
 * key, in SelectedDocumentType before closing. The caller reads that field after the window
 * closes; null means no button was clicked.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Controls;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for DocumentTypeChooserView.xaml
    /// </summary>
    public partial class DocumentTypeChooserView
    {
        public int? SelectedDocumentType;

        public DocumentTypeChooserView(DocumentTypeChooserViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            SelectedDocumentType = null;
        }

        private void DocumentTypeChosen(object sender, System.Windows.RoutedEventArgs e)
        {
            var sendingButton = (Button)sender;
            // Each button's DataContext is expected to be one key/value entry of the view model's
            // DocumentTypes, and the key is the type number.
            KeyValuePair<int, string> chosenPair = (KeyValuePair<int, string>)sendingButton.DataContext;
            this.SelectedDocumentType = chosenPair.Key;
            Close();
        }

        /// <summary>
        /// Drops the client-order-for-missings entry from the offered types if it is present;
        /// calling it when the entry is absent changes nothing.
        /// </summary>
        internal void RemoveClientOrderMissings()
        {
            if (((DocumentTypeChooserViewModel)this.DataContext).DocumentTypes.ContainsKey(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderForMissings, 1)))
            {
                ((DocumentTypeChooserViewModel)this.DataContext).DocumentTypes.Remove(DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderForMissings, 1));
                // Refreshed by hand so the bound buttons stop showing the removed entry.
                System.Windows.Data.CollectionViewSource.GetDefaultView(((DocumentTypeChooserViewModel)this.DataContext).DocumentTypes).Refresh();
            }
        }

    }
}
