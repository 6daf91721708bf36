/*
 * View model for the main window that holds the visible tabs and the top menu items. The
 * constructor stores every candidate tab, builds the visible list once and keeps the menu items
 * for the view. RebuildTabItems can be called again later to filter the tabs by the current access
 * rights. The MainTabItems setter raises a change notification only when the list object itself
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Views.ViewCreators;
using log4net;

namespace CalteNix.Addax.Views.ViewModels
{
    public class MainViewModel : NotifyObjectBase
    {
        #region Pola prywatne i właściwości

        public const string MainTabItemsProperty = "MainTabItems";

        private static readonly ILog Log = LogManager.GetLogger(typeof(MainViewModel));

        /// <summary>
        /// Zakładki głównego okna programu
        /// </summary>
        private List<MainTabItem> mainTabItems;

        /// <summary>
        /// Zawiera listę wszystkich elementów które mogą znaleźć się w <see cref="mainTabItems"/>
        /// </summary>
        private readonly IEnumerable<MainTabItem> tabItems;

        #endregion

        #region Konstruktor i metody publiczne

        public MainViewModel(IEnumerable<MainTabItem> tabItems, IEnumerable<TopMenuItem> menuItems)
        {
            // The candidates must be stored before RebuildTabItems runs, because that method reads
            // them.
            this.tabItems = tabItems;
            RebuildTabItems();
            TopMenuItems = menuItems;
        }

        public IEnumerable<TopMenuItem> TopMenuItems;

        /// <summary>
        /// Rekonstruuje zakładki widocznych w oknie głównym
        /// </summary>
        public void RebuildTabItems()
        {
            MainTabItems = tabItems
                            .Where(item => AccessRights.AccessRightManager.VerifyAll(item.RequiredAccessRights.ToArray())) // Filtrowanie zakładek po prawach
                            .OrderBy(ma => ma.TabItemIndex) // Sortowanie po indeksie
                            .ToList();
            foreach (var mainTabItem in MainTabItems)
            {
                // Every tab is deselected first, so at most one ends up selected.
                mainTabItem.IsSelected = false;
            }

            // Selection goes to the tab at position 1, which is the second after sorting by
            // TabItemIndex. With fewer than two tabs, none is selected.
            if (MainTabItems.Count > 1)
                MainTabItems[1].IsSelected = true;
        }

        public List<MainTabItem> MainTabItems
        {
            get { return mainTabItems; }
            set
            {
                // Compares by reference. RebuildTabItems always creates a new list, so each
                // rebuild raises the notification even when the same tabs remain.
                if (value == mainTabItems)
                    return;

                mainTabItems = value;
                RaisePropertyChanged(MainTabItemsProperty);
            }
        }

        #endregion
    }
}
