/*
 * User control for the label printing tab. The chooser button opens a ChooserView over either all
 * clients or all offer items, depending on IsContractorsPage. It passes copies of the picked
 * entries to PrintingLabelsViewModel, and plant offer items first get their product reloaded
 * through IPlantService. Focus handlers swap placeholder texts in the up-down boxes, and a rows
 * box turns red on bad input. The clean button asks the owning PrintingTabItem to replace this
 * control with a fresh one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Printing.Database;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Contractors.Entities;
using Xceed.Wpf.Toolkit;

namespace CalteNix.Addax.PlantsManagement.Printing.Views
{
    /// <summary>
    /// Interaction logic for PrintingLabels.xaml
    /// </summary>
    public partial class PrintingLabels : AdvancedUserControl
    {
        private readonly OfferItemList offerItemList;
        private readonly Func<ChooserView> createChooserView;
        private readonly IPlantService plantService;
        private readonly ClientList contractorList;

        /// <summary>
        /// Set by PrintingTabItem right after creating this control. CleanWindowClick dereferences
        /// it, so it must be set before that button is used.
        /// </summary>
        public PrintingTabItem TabItem;

        public PrintingLabels(OfferItemList offerItemList, ClientList contractorList, 
            IPlantService plantService, Func<ChooserView> createChooserView,
            Func<PrintingLabelsViewModel> createViewModel)
        {
            InitializeComponent();

            // Each call of the factory gives this control its own view model instance.
            var viewModel = createViewModel();

            DataContext = viewModel;

            this.contractorList = contractorList;
            this.offerItemList = offerItemList;
            this.plantService = plantService;

            this.createChooserView = createChooserView;

        }

        private void ChoosePlantClick(object sender, RoutedEventArgs e)
        {
            var entityChooser = createChooserView();
            var viewModel = (PrintingLabelsViewModel)DataContext;

            if (viewModel.IsContractorsPage)
            {
                entityChooser.SetSelectionList(contractorList.Items.ToList(), true);
                // ShowDialog blocks until the chooser closes, so the selection read next is final.
                entityChooser.ShowDialog();

                var all = ((ChooserViewModel)entityChooser.DataContext).SelectedContractors;

                // An empty selection leaves the view model's current list untouched. Otherwise the
                // list is replaced, not appended to.
                if (all.Count > 0)
                {
                    //the list to return
                    var ret = new List<Contractor>(); 

                    foreach (var current in all)
                    {
                        // create copy
                        var p = new Contractor();
                        // Fills a new Contractor, so the list given to the view model holds
                        // separate objects from the chosen ones.
                        p.CopyValuesFrom(current);
                        ret.Add(p);
                    }

                    ((PrintingLabelsViewModel)DataContext).SelectedContractors = ret;
                }
            }
            else
            {
                entityChooser.SetSelectionList(offerItemList.Items.ToList(), true);
                entityChooser.ShowDialog();

                var all = ((ChooserViewModel)entityChooser.DataContext).SelectedOfferItems;

                if (all.Count > 0) // dodajemy
                {
                    var ret = new List<OfferItem>(); //the list to return

                    foreach (var current in all)
                    {
                        // This assigns to the chosen item itself, before the copy is made. A null
                        // product Id is looked up as 0.
                        if (current.Product.IsPlant > 0)    // dla roslin clae wyacnie typ i pobiera rosline z bazy
                            current.Product = plantService.GetPlantById(current.Product.Id.GetValueOrDefault());
                        
                        // create copy
                        var p = new OfferItem();
                        p.CopyValuesFrom(current);
                        ret.Add(p);
                    }

                    ((PrintingLabelsViewModel)DataContext).SelectedPositions = ret;
                }
            }

            // Runs after either branch, even when nothing was chosen.
            AmountTextBox.Focus();
        }

        private void CountTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Pairs with CountTextBoxLostFocus. The "Sztuk" placeholder is cleared on entry and
            // put back when the box is left empty.
            if (((IntegerUpDown) sender).Text.Equals("Sztuk"))
            {
                ((IntegerUpDown)sender).Text = "";
            }

        }

        private void CountTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text.Equals(""))
            {
                ((IntegerUpDown)sender).Text = "Sztuk";
            }
        }

        private void RowsBoxLostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parse throws on non-numeric or out-of-range text, and values of 0 or less are
                // thrown into the same catch. For example, "3" stays white, while "0" turns white
                // and then red.
                int ilR = System.Int32.Parse(((TextBox)sender).Text);
                ((TextBox)sender).Background = new SolidColorBrush(Colors.White);

                if (ilR <= 0)
                    throw new Exception();

            }
            catch (Exception)
            {
                ((TextBox)sender).Background = new SolidColorBrush(Colors.PaleVioletRed);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            ((PrintingLabelsViewModel)DataContext).DeletePositions(PrintLabelsGrid.SelectedItems);
        }

        private void CleanWindowClick(object sender, RoutedEventArgs e)
        {
            // Swaps in a whole new PrintingLabels, so the current selections and view model state
            // are dropped.
            TabItem.CreateNewWindow();
        }


        // net ///////////

        private void PriceBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Same placeholder scheme as the count box, using "Netto".
            if (((IntegerUpDown)sender).Text.Equals(""))
            {
                ((IntegerUpDown)sender).Text = "Netto";
            }
        }

        private void PriceBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text.Equals("Netto"))
            {
                ((IntegerUpDown)sender).Text = "";
            }
        }


    }
}
