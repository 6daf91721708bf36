/*
 * Code-behind for the offers grid. It binds to its view model, registers three button regions and
 * their command buttons, each gated by the offer browse or edit right, and builds an edit-mode
 * toggle button. Grid events forward to the view model or act on the selected offer item. A
 * double-click opens the item, clicking a status image flips it between active and inactive, and
 * Enter runs the search. Price edits recalculate the item's prices unless the offers are
 * read-only.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Views.ViewModels;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.Converters;
using Xceed.Wpf.Toolkit;

namespace CalteNix.Addax.Offers.Views
{
    /// <summary>
    /// Interaction logic for OffersControl.xaml
    /// </summary>
    public partial class OffersControl : AdvancedUserControl
    {
        public OffersControl(OffersControlViewModel offersControlViewModel)
        {
            InitializeComponent();
            DataContext = offersControlViewModel;

            var style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml", null);

            //Register stackpanels
            registeredStackPanels.Add("OfferAllCommandsPanel", OfferAllCommandsPanel);
            registeredStackPanels.Add("OfferCommandsPanel", OfferCommandsPanel);
            registeredStackPanels.Add("OfferPanelRight", OfferPanelRight);
            var specialButton = PrepareSpecialButton(style);

            //Register buttons in as CommandBindings
            RegisterButtonInRegion("OfferCommandsPanel", "AddOfferItemButtonCommand", OfferStrings.AddOfferItem, style,
                                   new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() }  );
            RegisterButtonInRegion("OfferCommandsPanel", "CopyOfferItemCommand", OfferStrings.CopyOfferItem, style,
                                   new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() });
            RegisterButtonInRegion("OfferCommandsPanel", "RemoveOfferButtonCommand", OfferStrings.DeleteOfferItem, style,
                                   new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() });
            // This overload takes the prepared toggle button itself, with no command name or
            // caption.
            RegisterButtonInRegion("OfferCommandsPanel", specialButton, new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() });
            RegisterButtonInRegion("OfferCommandsPanel", "ExportToExcelCommand", SharedStrings.ExportToExcel, style,
                                   new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferBrowseAccessRight() });
            RegisterButtonInRegion("OfferCommandsPanel", "DeleteManyOfferItemsCommand", OfferStrings.DeleteGroup, style,
                                   new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() });
            //Register buttons in EditPanel as CommandBindings
            RegisterButtonInRegion("OfferPanelRight", "EditOfferItemCommand", DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture),
                                   style, new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferBrowseAccessRight() });
        }

        /// <summary>
        /// Builds the edit-mode toggle as a caption followed by a green and a red dot. Both dots
        /// are bound to IsOfferReadOnly, but only the green one uses a reversed converter, so the
        /// two show opposite states. The bindings have no explicit source, so they resolve against
        /// the inherited DataContext, which is the view model.
        /// </summary>
        private Button PrepareSpecialButton(Style basicStyle)
        {
            var result = new Button { Style = basicStyle };
            result.Click += onOffToggle_Click;
            var greenDot = new Image { Source = Application.Current.Resources["GreenDot"] as BitmapImage, Height = 15 };
            var redDot = new Image { Source = Application.Current.Resources["RedDot"] as BitmapImage, Height = 15 };

            greenDot.SetBinding(VisibilityProperty, new Binding("IsOfferReadOnly")
                {
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BoolToVisibilityConverter { IsReversed = true }
                });

            redDot.SetBinding(VisibilityProperty, new Binding("IsOfferReadOnly")
            {
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BoolToVisibilityConverter { IsReversed = false }
            });

            var textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Text = OfferStrings.Edit };

            var panelForImageAndText = new StackPanel { Orientation = Orientation.Horizontal };
            panelForImageAndText.Children.Add(textBlock);
            panelForImageAndText.Children.Add(greenDot);
            panelForImageAndText.Children.Add(redDot);
            result.Content = panelForImageAndText;
            return result;
        }

        /// <summary>
        /// Runs the view model's edit command for the selected row; a double-click with no
        /// selection does nothing.
        /// </summary>
        private void OfferItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (OfferDataGrid.SelectedItem != null)
            {
                ((OffersControlViewModel) DataContext).EditOfferItemCommand.Execute(null);
            }
        }

        /// <summary>
        /// The status changes only when the click lands directly on an Image, and nothing happens
        /// while the grid is read-only. The selected item must be an OfferItem. Active becomes
        /// Inactive, and any other status becomes Active.
        /// </summary>
        private void ActiveItemToggle(object sender, RoutedEventArgs e)
        {
            if (OfferDataGrid.IsReadOnly)
                return;
            
            var image = (Mouse.DirectlyOver as Image);
            if (image != null)
            {
                if (((OfferItem)OfferDataGrid.SelectedItem).ActivityStatus == OfferActiveTypes.Active)
                    ((OfferItem) OfferDataGrid.SelectedItem).ActivityStatus = OfferActiveTypes.Inactive;
                else
                    ((OfferItem) OfferDataGrid.SelectedItem).ActivityStatus = OfferActiveTypes.Active;
            }
        }

        /// <summary>
        /// When read-only, the click turns editing on (true negated is false); when already
        /// editable, it saves all offer items instead of toggling the flag.
        /// </summary>
        private void onOffToggle_Click(object sender, RoutedEventArgs e)
        {
            if (((OffersControlViewModel)DataContext).IsOfferReadOnly)
            {
                ((OffersControlViewModel)DataContext).IsOfferReadOnly = !((OffersControlViewModel)DataContext).IsOfferReadOnly;
            }
            else
            {
                ((OffersControlViewModel)DataContext).SaveAllOfferItems();
            }
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            // Moving focus to the search button first lets a search-box binding that updates on
            // lost focus push its text before the command runs.
            SearchButton.Focus();
            ((OffersControlViewModel)DataContext).SearchCommand.Execute(null);
        }

        /// <summary>
        /// Skipped in read-only mode, so value changes there trigger no recalculation. The sender's
        /// DataContext is the row's OfferItem, which is passed to OfferItemHelper.
        /// </summary>
        private void RetailPriceChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (((OffersControlViewModel)DataContext).IsOfferReadOnly)
                return;

            var decimalUpDown = (DecimalUpDown)sender;
            var offerItem = (OfferItem) decimalUpDown.DataContext;
            OfferItemHelper.RecalculateRetailPrices(offerItem);
        }

        /// <summary>
        /// Same pattern as RetailPriceChanged, applied to the bulk price.
        /// </summary>
        private void BulkPriceChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (((OffersControlViewModel)DataContext).IsOfferReadOnly)
                return;

            var decimalUpDown = (DecimalUpDown) sender;
            var offerItem = (OfferItem) decimalUpDown.DataContext;
            OfferItemHelper.RecalculateBulkPrices(offerItem);
        }
    }
}
