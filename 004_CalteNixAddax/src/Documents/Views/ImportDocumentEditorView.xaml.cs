/*
 * Lets the user map each row of imported data to an offer item, creating one document position per
 * row. The caller passes the table, its column schema and the target document into
 * SetImportedData, which starts the analysis in the view model. Radio buttons and two autocomplete
 * boxes, one for code and one for product name, then feed the chosen offer item back to it.
 * RefreshOfferItem copies the view model's current item back into those boxes.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using System.Data;
using CalteNix.Addax.Controls;
using CalteNix.Addax.InterfaceTools;
using System.Windows;


namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for ImportDocumentEditorView.xaml
    /// </summary>
    public partial class ImportDocumentEditorView
    {

        public ImportDocumentEditorView(ImportDocumentEditorViewModel viewModel)
        {
            InitializeComponent();

            var itemTemplate = ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The panel has to be registered under this key before the RegisterButtonInRegion
            // calls that name it.
            registeredStackPanels.Add("ButtonPanel", ButtonPanel);

            RegisterButtonInRegion("ButtonPanel", "NextCommand", SharedStrings.Next, itemTemplate);
            RegisterButtonInRegion("ButtonPanel", "IgnoreCommand", SharedStrings.IgnoreRow, itemTemplate);
            RegisterButtonInRegion("ButtonPanel", "CancelCommand", SharedStrings.Cancel, itemTemplate);

            DataContext = viewModel;

        }

        public void RefreshOfferItem()
        {
            var viewModel = (ImportDocumentEditorViewModel)DataContext;
            // SelectedOfferItem must be non-null when this is called.
            NameAutoCompleteBox.Text = viewModel.SelectedOfferItem.ProductName;
            CodeAutoCompleteBox.Text = viewModel.SelectedOfferItem.OfferCode;
        }

        public void SetImportedData(DataTable data, List<ColumnDataType> columnSchema, Document selectedDocument, bool firstColumnHeader)
        {
            var viewModel = (ImportDocumentEditorViewModel)DataContext;
            viewModel.CurrentEntity = selectedDocument;
            viewModel.ColumnSchema = columnSchema;
            viewModel.FirstColumnHeader = firstColumnHeader;
            viewModel.ImportedData = data;
            // Runs last, once the document, schema, header flag and data are all on the view
            // model.
            viewModel.AnalyseGeneratedDocumentPosition();
        }

        private void SelectedPositionChange(object sender, System.Windows.RoutedEventArgs e)
        {
            var senderRadioButton = (RadioButton)sender;
            // Each radio button is bound to one OfferItem, and checking it makes that item the
            // current one.
            var selectedOfferItem = (OfferItem)senderRadioButton.DataContext;
            var viewModel = (ImportDocumentEditorViewModel)DataContext;
            viewModel.SelectedOfferItem = selectedOfferItem;
        }

        private void CodeAutoCompleteBoxTextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            var senderAutoCompleBox = (AutoCompleteBox)sender;
            
            // Free typing with nothing selected needs no reconciliation.
            if (senderAutoCompleBox.SelectedItem == null) return;
            // Typed text that is no longer a prefix of the selected code drops the selection but
            // keeps the text. With "AB12" selected, "AB1" keeps it and "AC" clears it.
            if (!((OfferItem)senderAutoCompleBox.SelectedItem).OfferCode.StartsWith(senderAutoCompleBox.Text))
            {
                var text = senderAutoCompleBox.Text;
                senderAutoCompleBox.SelectedItem = null;
                // The text is restored after clearing SelectedItem, and the caret goes to the end
                // of the inner TextBox, which is reached as the first child of the box's first
                // visual child.
                senderAutoCompleBox.Text = text;
                var textBox = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(senderAutoCompleBox, 0), 0) as TextBox;
                textBox.SelectionStart = textBox.Text.Length;                
            }
        }

        private void AddDocumentItem(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void NameAutoCompleteBoxTextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            var senderAutoCompleBox = (AutoCompleteBox)sender;
            var viewModel = (ImportDocumentEditorViewModel)DataContext;
            // The typed name becomes the position name on every change, whether or not an offer
            // item is selected.
            viewModel.CreatedDocumentPosition.PositionName = senderAutoCompleBox.Text;
            if (senderAutoCompleBox.SelectedItem == null) return;
            // Unlike the code box, this one keeps the selection while the typed text appears
            // anywhere inside the product name, not only at its start.
            if (!((OfferItem)senderAutoCompleBox.SelectedItem).ProductName.Contains(senderAutoCompleBox.Text))
            {
                var text = senderAutoCompleBox.Text;
                senderAutoCompleBox.SelectedItem = null;
                senderAutoCompleBox.Text = text;
                var textBox = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(senderAutoCompleBox, 0), 0) as TextBox;
                textBox.SelectionStart = textBox.Text.Length;
            }
        }


    }
}
