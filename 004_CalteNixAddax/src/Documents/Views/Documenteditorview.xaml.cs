/*
 * Builds the document editor window and turns what the user types into new document positions on
 * the DocumentEditorViewModel. The constructor puts command buttons into two named panels and
 * shows or hides most of them from view-model flags. It then sets the data context, places and
 * sizes the window and adds Ctrl+K. The text-changed handlers keep typed text and chosen
 * suggestions in step. AddDocumentItem, which the Enter handler also calls, sends the pending
 * position to the view model and resets the inputs for the next one.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Views.Converters;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views.ViewModels;
using Xceed.Wpf.Toolkit;
using System.Linq;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for DocumentEditorView.xaml
    /// </summary>
    public partial class DocumentEditorView : AdvancedWindow
    {
        #region Constructors
        public DocumentEditorView(DocumentEditorViewModel viewModel)
        {
            InitializeComponent();

            // One button style resource is loaded once and shared by every button registered
            // below.
            var bs2 = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The names given here are the region names that the RegisterButtonInRegion calls
            // below pass as their first argument.
            registeredStackPanels.Add("DocumentPanel",DocumentPanel);
            registeredStackPanels.Add("SpecificationPanel", SpecificationPanel);
            // Each call passes region, view-model command name, label, style, required access
            // rights (an empty array for none), and optionally a view-model property and converter
            // for the button's visibility.
            RegisterButtonInRegion("DocumentPanel", "SaveCommand", SharedStrings.Save, bs2, new AccessRight[0], "InEditMode", new BoolToVisibilityConverter());
            RegisterButtonInRegion("DocumentPanel", "SaveAndPrintCommand", SharedStrings.SaveAndPrint, bs2, new AccessRight[0], "InEditMode", new BoolToVisibilityConverter());
            // Print uses the same InEditMode property as the save buttons but through a converter
            // with IsReversed set, the opposite setting from theirs.
            RegisterButtonInRegion("DocumentPanel", "PrintCommand", SharedStrings.Print, bs2, new AccessRight[0], "InEditMode", new BoolToVisibilityConverter { IsReversed = true });
            RegisterButtonInRegion("DocumentPanel", "PerformStockManipulationCommand", DocumentStrings.PerformStockAction, bs2, new AccessRight[0], "PerformStockManipulationVisible", new BoolToVisibilityConverter());
            RegisterButtonInRegion("DocumentPanel", "RevertStockManipulationCommand", DocumentStrings.RevertStockAction, bs2, new AccessRight[0], "RevertStockManipulationVisible", new BoolToVisibilityConverter());
            RegisterButtonInRegion("DocumentPanel", "RevertSendCommand", DocumentStrings.RevertSentButton, bs2, new AccessRight[0], "RevertSendActionPossible", new BoolToVisibilityConverter());
            // Cancel and the position-in-documents button pass no visibility property or
            // converter.
            RegisterButtonInRegion("DocumentPanel", "CancelCommand", SharedStrings.Cancel, bs2, new AccessRight[0]);
            RegisterButtonInRegion("DocumentPanel", "OrderPositionsCommand", SharedStrings.OrderPositions, bs2, new AccessRight[0], "InEditMode", new BoolToVisibilityConverter());
            RegisterButtonInRegion("DocumentPanel", "DocumentFromSelectedCommand", DocumentStrings.DocumentFromSelected, bs2, new AccessRight[0], "InCreateMode", new BoolToVisibilityConverter { IsReversed = true });
            RegisterButtonInRegion("DocumentPanel", "LabelsFromSelectedCommand", DocumentStrings.LabelsFromSelected, bs2, new AccessRight[0], "InCreateMode", new BoolToVisibilityConverter { IsReversed = true });
            RegisterButtonInRegion("DocumentPanel", "PositionInDocumentsCommand", DocumentStrings.PositionInDerivedDocuments, bs2, new AccessRight[0]);
            // Specification buttons require access rights; save-and-print lists both the edit and
            // the print right.
            RegisterButtonInRegion("SpecificationPanel", "SaveSpecificationCommand", DocumentStrings.SaveSpecification, bs2, new []{ SpecificationAccessRights.GetSpecificationEditAccessRight()}, "InCreateMode", new BoolToVisibilityConverter());
            RegisterButtonInRegion("SpecificationPanel", "SavePrintSpecificationCommand", DocumentStrings.SavePrintSpecification, bs2, new [] { SpecificationAccessRights.GetSpecificationEditAccessRight(), SpecificationAccessRights.GetSpecificationPrintAccessRight() }, "InCreateMode", new BoolToVisibilityConverter());
            RegisterButtonInRegion("SpecificationPanel", "CashOnDemandCommand", DocumentStrings.COD, bs2, new AccessRight[0]);
            
            DataContext = viewModel;
            // Places the window's top edge at screen coordinate 0.
            Top = 0;
            // The setting's value is cast straight to bool, so it must hold a boolean.
            if ((bool)Configuration.Root["DocumentsSettings"]["NewDocumentViewMaximized"].GetValue())
                WindowState = WindowState.Maximized;
            // Ctrl+K runs the view model's SelectClientCommand from anywhere in the window.
            InputBindings.Add(new KeyBinding(viewModel.SelectClientCommand, new KeyGesture(Key.K, ModifierKeys.Control)));
            FocusCodeTextBox();

            // The grid's height limit comes from the primary screen: 55% of its height, e.g. 594
            // for a screen 1080 pixels high.
            System.Drawing.Rectangle monitorSize = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            DocumentPositionsDataGrid.MaxHeight = monitorSize.Height*0.55;
        }
        #endregion Constructors

        public void FocusCodeTextBox()
        {
            // Looks up the element named "Text" in the code box's template; if it is not a TextBox
            // the cast gives null and focus stays where it was.
            var textBox = CodeAutoCompleteBox.Template.FindName("Text", CodeAutoCompleteBox) as TextBox;
            if (textBox != null)
                textBox.Focus();
        }
        #region EventHandler

        /// <summary>
        /// Handles the add position item button click event
        /// </summary>
        private void AddDocumentItem(object sender, RoutedEventArgs e)
        {
            
            // With no suggestion chosen, the free-typed code and name become the pending
            // position's code and name.
            DocumentEditorViewModel viewModel = (DocumentEditorViewModel)DataContext;

            if (viewModel.SelectedOfferItem == null)
            {
                viewModel.CreatedDocumentPosition.PositionName = NameAutoCompleteBox.Text;
                viewModel.CreatedDocumentPosition.PositionCode = CodeAutoCompleteBox.Text;
            }

            // If the view model rejects the position, the method stops and the typed text stays in
            // the boxes.
            bool success = viewModel.AddDocumentPosition();

            if (!success) return;

            CodeAutoCompleteBox.Text = "";
            NameAutoCompleteBox.Text = ""; 

            // Selects the last grid row, e.g. index 4 when there are 5 rows, and scrolls it into
            // view.
            DocumentPositionsDataGrid.SelectedIndex = DocumentPositionsDataGrid.Items.Count - 1;
            DocumentPositionsDataGrid.ScrollIntoView(DocumentPositionsDataGrid.SelectedItem);
            // Clearing the chosen suggestion means the next add uses typed text unless a new
            // suggestion is picked.
            viewModel.SelectedOfferItem = null;

            FocusCodeTextBox();
        }
        
        /// <summary>
        /// Handles the text change event for the name auto complete box
        /// </summary>
        private void NameAutoCompleteBoxTextChanged(object sender, RoutedEventArgs e)
        {
            // The typed name goes to the pending position on every change, before any suggestion
            // check.
            AutoCompleteBox itemAutoCompleteBox = (AutoCompleteBox)sender;
            ((DocumentEditorViewModel)DataContext).CreatedDocumentPosition.PositionName = itemAutoCompleteBox.Text;

            if (itemAutoCompleteBox.SelectedItem == null) return;

            // A chosen suggestion is dropped once its ProductName no longer contains the typed
            // text.
            if (!((OfferItem)itemAutoCompleteBox.SelectedItem).ProductName.Contains(itemAutoCompleteBox.Text))
            {
                // Reaches the inner edit TextBox as the first child of the box's first visual
                // child, and saves the caret position and text first.
                var editText = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(itemAutoCompleteBox, 0), 0) as TextBox;
                int pos = editText.SelectionStart;
                string txt = itemAutoCompleteBox.Text;

                itemAutoCompleteBox.SelectedItem = null;

                // Puts the text back after the selection is cleared, then sets the caret, capped
                // at the text length.
                itemAutoCompleteBox.Text = txt;
                editText.SelectionStart = Math.Min(editText.Text.Length, pos);
            }
        }

        /// <summary>
        ///  Handles the text change event for the code auto complete box
        /// </summary>
        private void CodeAutoCompleteBoxTextChanged(object sender, RoutedEventArgs e)
        {
            AutoCompleteBox itemAutoCompleteBox = (AutoCompleteBox)sender;

            if (itemAutoCompleteBox.SelectedItem == null) return;

            // The code box is stricter than the name box: the suggestion's OfferCode must start
            // with the typed text. The typed code reaches the view model only in AddDocumentItem.
            if (!((OfferItem)itemAutoCompleteBox.SelectedItem).OfferCode.StartsWith(itemAutoCompleteBox.Text))
            {
                var editText = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(itemAutoCompleteBox, 0), 0) as TextBox;
                int pos = editText.SelectionStart;
                string txt = itemAutoCompleteBox.Text;

                itemAutoCompleteBox.SelectedItem = null;

                itemAutoCompleteBox.Text = txt;

                editText.SelectionStart = Math.Min(editText.Text.Length, pos);
            }
        }

        /// <summary>
        /// Recalculates the discount percentage when the discount value is changed
        /// </summary>
        private void UpdateDiscount(object sender, RoutedEventArgs e)
        {
            int discountMultiplicator = 100;
            DecimalUpDown discountPercentageEditor = (DecimalUpDown)sender;
            DocumentPosition item = (DocumentPosition)discountPercentageEditor.DataContext;

            // The typed value is the discount amount, and it is turned into a percentage of the
            // gross price. For example, 25 off a gross price of 200 gives 25 / 200 * 100 = 12.5. An
            // empty editor means no discount; a zero gross price leaves the discount as it is.
            if (item.GrossPrice != 0)
                item.Discount = (discountPercentageEditor.Value ?? 0)/item.GrossPrice*discountMultiplicator;

            // After the percentage is written, the editor's Value is bound one-way to the
            // position's DiscountValue, in place of any earlier binding on Value.
            Binding binding = new Binding
                                  {
                                      Path = new PropertyPath("DiscountValue"),
                                      Mode = BindingMode.OneWay,
                                      UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                  };

            discountPercentageEditor.SetBinding(DecimalUpDown.ValueProperty, binding);
        }

        /// <summary>
        /// Handles the key up event for the code auto complete box
        /// </summary>
        private void OnEnterAction(object sender, KeyEventArgs e)
        {
            // Only the Return key is handled; other keys do nothing.
            if (e.Key == Key.Return)
            {
                // The boolean setting turns on adding a position straight from the code box.
                if ((bool) Configuration.Root["DocumentsSettings"]["AutoAddDocumentPositionOnEnter"].GetValue())
                {
                    // An empty code adds nothing.
                    if (string.IsNullOrEmpty(CodeAutoCompleteBox.Text))
                        return;

                    ((DocumentEditorViewModel) DataContext).SelectFirstOfferItem(CodeAutoCompleteBox.Text);
                    ((DocumentEditorViewModel) DataContext).CreatedDocumentPosition.Quantity = decimal.One;

                    // When no offer item matched the code, the code is also used as the name, so
                    // the position is built from the typed text with quantity 1.
                    if (((DocumentEditorViewModel) DataContext).SelectedOfferItem == null)
                    {
                        NameAutoCompleteBox.Text = CodeAutoCompleteBox.Text;
                    }

                    // Reuses the button handler, so the same check, reset and refocus apply.
                    AddDocumentItem(sender, e);
                }
            }
        }
        #endregion EventHandler
    }
}
