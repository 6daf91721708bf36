/*
 * Code-behind for the dialog that edits one offer item. The view model passed to the constructor
 * becomes the DataContext, and Save and Cancel buttons go into a named panel, with Save gated by
 * the offer edit access right. When focus leaves one price field, the other price is filled in if
 * it is still zero, and a bare offer code is extended with a price. Every change to a price value
 * makes the helper recalculate the current entity's dependent prices.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Offers.Views.ViewModels;

namespace CalteNix.Addax.Offers.Views {

    /// <summary>
    /// Control that is a part of Offers view architecture. Responsible for edition single OfferItem entity. 
    /// </summary>
    public partial class OfferItemEditorView : AdvancedWindow {

        public OfferItemEditorView(OfferItemEditorViewModel viewModel) {
            InitializeComponent();
            DataContext = viewModel;
            var buttonStyle = ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The panel is stored under the same key that both button registrations below name as
            // their region.
            registeredStackPanels.Add("OfferItemPanel", OfferItemPanel);

            RegisterButtonInRegion("OfferItemPanel", "SaveCommand", SharedStrings.Save, buttonStyle, new AccessRight[] { AccesRightsObjects.OffersAccessRights.GetOfferEditAccessRight() });
            RegisterButtonInRegion("OfferItemPanel", "CancelCommand", SharedStrings.Cancel, buttonStyle, new AccessRight[] {});
        }

        /// <summary>
        /// An empty box gives 0, which leaves the bulk price alone but is still appended to the
        /// offer code. Example: product code "AB", offer code "AB" and price 12 give "AB12", and
        /// the empty-code check after it then no longer matches. A null offer code matches neither
        /// branch.
        /// </summary>
        private void RetailPriceLostFocus(object sender, RoutedEventArgs e) {
            var value = (sender as DecimalUpDown).Value.GetValueOrDefault();
            var vm = (OfferItemEditorViewModel)DataContext;
            if (vm.CurrentEntity.BulkPrice == 0 && value > 0)
                vm.CurrentEntity.BulkPrice = OfferItemHelper.GetBulkPrice(value);
            if (vm.CurrentEntity.Product == null) return;
            if (vm.CurrentEntity.OfferCode == vm.CurrentEntity.Product.Code)
                vm.CurrentEntity.OfferCode += value;
            if(vm.CurrentEntity.OfferCode=="")
                vm.CurrentEntity.OfferCode = vm.CurrentEntity.Product.Code + value;
        }

        /// <summary>
        /// Unlike the retail handler, this extends the offer code with the retail price, which may
        /// have just been derived here. An empty offer code is left as it is.
        /// </summary>
        private void BulkPriceLostFocus(object sender, RoutedEventArgs e) {
            var value = (sender as DecimalUpDown).Value.GetValueOrDefault();
            OfferItemEditorViewModel vm = (OfferItemEditorViewModel)DataContext;
            if (vm.CurrentEntity.RetailPrice == 0 && value > 0)
                vm.CurrentEntity.RetailPrice = OfferItemHelper.GetRetailPrice(value);
            if (vm.CurrentEntity.Product == null) return;
            if (vm.CurrentEntity.OfferCode == vm.CurrentEntity.Product.Code)
                vm.CurrentEntity.OfferCode += vm.CurrentEntity.RetailPrice;
        }

        /// <summary>
        /// Runs on every change of the bound value, not only when focus leaves, so the derived
        /// prices are kept current.
        /// </summary>
        public void BulkPriceChanged(object sender, RoutedPropertyChangedEventArgs<Object> e) {
            var vm = (OfferItemEditorViewModel)DataContext;
            OfferItemHelper.RecalculateBulkPrices(vm.CurrentEntity);
        }

        public void RetailPriceChanged(object sender, RoutedPropertyChangedEventArgs<Object> e) {
            var vm = (OfferItemEditorViewModel)DataContext;
            OfferItemHelper.RecalculateRetailPrices(vm.CurrentEntity);
        }

    }
}
