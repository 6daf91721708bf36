/*
 * Builds the top menu from the supplied items. The target menu is cleared, then one submenu per
 * group is added in the fixed order Program, Actions, Other Actions, Help. Within each group the
 * items are filtered by access right and sorted by MenuOrder, and a group left empty is not added.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Views.ViewCreators
{
    /// <summary>
    /// Tworzy górne menu podanym zbiorze
    /// </summary>
    public class TopMenuCreator
    {
        /// <summary>
        /// Tworzy górne menu na podstawie podanych pozycji i zapisuje wynik w przekazanym obiekcie menu
        /// </summary>
        public void CreateTopMenu(IEnumerable<TopMenuItem> menuItems, Menu menuToBuild)
        {
            //Czyszczenie menu
            menuToBuild.Items.Clear();

            // The items are turned into a list once, unless they already are one, because
            // AddMenuGroup enumerates them once per group, four times in all.
            var it = menuItems as IList<TopMenuItem> ?? menuItems.ToList();

            AddMenuGroup(it, menuToBuild, TopMenuGroups.Program, GeneralViewStrings.ResourceManager.GetString("MainAddaxMenu", ApplicationContext.CurrentCulture));
            AddMenuGroup(it, menuToBuild, TopMenuGroups.Actions, GeneralViewStrings.ResourceManager.GetString("GroupActionsMenu", ApplicationContext.CurrentCulture));
            AddMenuGroup(it, menuToBuild, TopMenuGroups.OtherActions, GeneralViewStrings.ResourceManager.GetString("AdditionalActions", ApplicationContext.CurrentCulture));
            AddMenuGroup(it, menuToBuild, TopMenuGroups.Help, GeneralViewStrings.ResourceManager.GetString("HelpMenu", ApplicationContext.CurrentCulture));
        }

        private static void AddMenuGroup(IEnumerable<TopMenuItem> menuItems, Menu menuToBuild, TopMenuGroups group,
                                         string groupHeader)
        {
            // Items with equal MenuOrder keep their input order, since OrderBy is a stable sort.
            // ToList ends the query, so the count check and the loop below read the same items.
            var groupItems = menuItems.Where(it => it.MenuGroup == group).Where(
                it => it.RequiredAccessRight == null || AccessRightManager.VerifyAll(it.RequiredAccessRight)).OrderBy(it => it.MenuOrder).ToList();

            if (groupItems.Count <= 0) return;
            var menuItem = new MenuItem { Header = groupHeader };
            foreach (var item in groupItems)
            {
                // Content is read here once per item. In the items shown, each read creates a
                // fresh MenuItem.
                menuItem.Items.Add(item.Content);
            }

            menuToBuild.Items.Add(menuItem);
        }
    }
}
