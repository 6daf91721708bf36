/*
 * Adds an entry to the exports menu that opens a registry window for a year the user picks.
 * Clicking the entry opens a month picker limited to years. Only after the user confirms a year
 * does it build a registry window, fill it with the service's list for that year and show it.
 */
using System;
using System.Text;
using CalteNix.Addax.Views.ViewCreators;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Views;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Offers.Entities;
using System.Windows.Threading;
using CalteNix.Addax.Plus.Stocks.Views;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.Registry {
    class ShowRegistryMenuItem : TopMenuItem {
         private Func<AdjustDataColumnsView> createAdjustDataColumnView;
        private Func<MonthPickerView> createMonthPickerView;
        private Func<RegistryControl> createRegistryView;
        private IRegistryItemService registryItemService;

        public ShowRegistryMenuItem(Func<MonthPickerView> createMonthPickerView, Func<RegistryControl> createRegistryView, IRegistryItemService registryItemService) {
            this.createMonthPickerView = createMonthPickerView;
            this.createRegistryView = createRegistryView;
            this.registryItemService = registryItemService;
        }

        public override CalteNix.Addax.Enumerations.TopMenuGroups MenuGroup {
            get { return CalteNix.Addax.Enumerations.TopMenuGroups.Exports; }
        }

        public override int MenuOrder {
            get { return 55; }
        }

        /// <summary>
        /// Each read builds a new MenuItem with a localized header and wires its own click handler,
        /// so every item built this way opens the picker.
        /// </summary>
        public override MenuItem Content {
            get {
                MenuItem newMenuItem = new MenuItem {
                    Header = DocumentStrings.ResourceManager.GetString("ShowPlantRegistry", ApplicationContext.CurrentCulture)
                };
                newMenuItem.Click += ImportAction;
                return newMenuItem;
            }
        }

        private void ImportAction(object sender, RoutedEventArgs e) {
            MonthPickerView windowMonth = createMonthPickerView();
            windowMonth.YearPickerOnly(true);
            // ShowDialog blocks until the picker closes, so SelectionConfirmed and YearSelected
            // are read only once the user's choice is final.
            windowMonth.ShowDialog();
            if (windowMonth.SelectionConfirmed) {
                RegistryControl windowReg = createRegistryView();
                // The list is fetched before the window is shown, so a slow query delays the
                // window's appearance.
                windowReg.SetDataToDisplay(registryItemService.GetStockForRegistryList(windowMonth.YearSelected));
                // Show is non-modal, so the handler returns while the registry window stays open.
                windowReg.Show();
            }
        }

        /// <summary>
        /// This entry supplies no access right object.
        /// </summary>
        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight {
            get {
                return null;
            }
        }
    }
}
