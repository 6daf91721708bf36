/*
 * Four top-menu groups, MainAddaxMenu 0, GroupActionsMenu 1, AdditionalActionsMenu 2 and HelpMenu
 * 20, plus alias names for them.
 */
namespace CalteNix.Addax.Enumerations
{
    public enum TopMenuGroups
    {
        MainAddaxMenu,
        GroupActionsMenu,
        AdditionalActionsMenu,
        /// <summary>
        /// Fixed at 20, so 3 to 19 have no name.
        /// </summary>
        HelpMenu=20,
        // Other names the menu items use for the groups above.
        Program = MainAddaxMenu,
        Management = GroupActionsMenu,
        Actions = GroupActionsMenu,
        OtherActions = AdditionalActionsMenu,
        Tools = AdditionalActionsMenu,
        Others = AdditionalActionsMenu,
        Exports = AdditionalActionsMenu,
        Plugins = AdditionalActionsMenu,
        Help = HelpMenu
    }
}
