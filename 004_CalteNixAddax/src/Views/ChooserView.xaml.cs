/*
 * Lets the user pick one or several entries in a maximized window. A caller passes one of six
 * typed lists to a SetSelectionList overload, which stores it on the ChooserViewModel, sets the
 * list box to single or multiple mode and, for some overloads, sets the title. Every selection
 * change rebuilds the view model's SelectedObjects from the list box. Approve, double-click and
 * Ctrl+W close the window only when something is selected. Cancel empties SelectedObjects before
 * closing, so after a cancel SelectedObjects is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Interaction logic for ChooserView.xaml
    /// </summary>
    public partial class ChooserView : AdvancedWindow
    {
		private readonly Hashtable plantHash = new Hashtable();

        public ChooserView(ChooserViewModel viewModel)
        {
            InitializeComponent();
            // Every handler casts DataContext back to ChooserViewModel, so any other object here
            // makes those handlers throw InvalidCastException.
            DataContext = viewModel;

            ObjectListBox.Items.Clear();

            plantHash.Clear();

            WindowState = System.Windows.WindowState.Maximized;
            // Ctrl+W goes through the approve handler, so it has the same rule: the window closes
            // only when at least one object is selected.
            this.InputBindings.Add(new KeyBinding(new ActionCommand(() => approveButon_Click(ApproveButon, new RoutedEventArgs())), new KeyGesture(Key.W, ModifierKeys.Control)));
        }

        /// <summary>
        /// With multipleSelection left false the list box stays in Single mode, where
        /// SelectionChanged stores at most one entry.
        /// </summary>
        public void SetSelectionList(IList<Product> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.ProductList = items;
			plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
        }

        public void SetSelectionList(IList<OfferItem> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.OffersList = items;
            plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
        }

        public void SetSelectionList(IList<Stock> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.StockList = items;
			plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
            // The stock, document and document-position overloads set a title; the other overloads
            // keep whatever title the window already has.
            Title = "Wybierz pozycję magazynu dla której utworzyć wpis w rejestrze.";
        }

        public void SetSelectionList(IList<Contractor> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.ContractorList = items;
			plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
        }

        public void SetSelectionList(IList<Document> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.DocumentList = items;
			plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
            Title = "Wybierz dokument, który zostanie użyty.";
        }

        public void SetSelectionList(IList<DocumentPosition> items, bool multipleSelection = false)
        {
            var dataContext = (ChooserViewModel)DataContext;
            dataContext.DocumentPositionList = items;
            plantNameTextBox.Focus();

            dataContext.MultipleSelection = multipleSelection;
            ObjectListBox.SelectionMode = multipleSelection ? SelectionMode.Multiple : SelectionMode.Single;
            Title = "Wybierz pozycję dokumentu, która zostanie użyta.";
        }

        private void ObjectListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataContext = (ChooserViewModel)DataContext;
            // Both branches cast the list box items to string, so SelectedObjects holds the
            // displayed item values rather than the entity lists given to SetSelectionList.
            if (ObjectListBox.SelectionMode == SelectionMode.Single)
            {
                if ((string)ObjectListBox.SelectedItem != null)
                    dataContext.SelectedObjects = new List<string> {(string) ObjectListBox.SelectedItem};
                else
                {
                    // A cleared selection yields an empty list rather than null, so the Count
                    // checks in the button handlers never get null.
                    dataContext.SelectedObjects = new List<string>();
                }
                }
            else
            {
                var selectedObjects = new List<string>();

                // Null entries are skipped, so SelectedObjects.Count counts only real selections.
                foreach (var selectedObject in ObjectListBox.SelectedItems)
                {
                    if (selectedObject != null)
                        selectedObjects.Add((string)selectedObject);
                }

                dataContext.SelectedObjects = selectedObjects;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
            {
            // Clearing before Close means a cancelled chooser reports no choice; for example, two
            // items selected and then Cancel leaves Count at 0.
            if (((ChooserViewModel) DataContext).SelectedObjects.Count > 0)
                ((ChooserViewModel) DataContext).SelectedObjects = new List<string>();
                Close();
        }

        private void approveButon_Click(object sender, RoutedEventArgs e)
		{
			// With nothing selected, approve does nothing and the window stays open.
			if (((ChooserViewModel) DataContext).SelectedObjects.Count > 0)
				Close();
		}

        /// <summary>
        /// A double-click follows the same rule as approve, so double-clicking with no selection
        /// leaves the window open.
        /// </summary>
        private void plantListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
            if (((ChooserViewModel) DataContext).SelectedObjects.Count > 0)
                Close();
        }

        private void SelectAllButton(object sender, RoutedEventArgs e)
        {
            var sentSender = (Button)sender;
            // The button's caption serves as the toggle state. The first click selects everything
            // and switches the caption, and the next click unselects all. Each change raises
            // SelectionChanged, which rebuilds SelectedObjects.
            if ((string)sentSender.Content == "Zaznacz wszystkie")
            {
                sentSender.Content = "Odznacz wszystkie";
                ObjectListBox.SelectAll();
            }
            else
            {
                sentSender.Content = "Zaznacz wszystkie";
                ObjectListBox.UnselectAll();
            }
        }
    }
}
