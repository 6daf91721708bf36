namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Top menu groups; the first three take 0 to 2, and HelpMenu is pinned to 20.
    /// </summary>
    public enum TopMenuGroups
    {
        MainAddaxMenu,
        GroupActionsMenu,
        AdditionalActionsMenu,
        HelpMenu=20
    }
}
