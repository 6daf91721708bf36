/*
 * Base type for main window tabs. Each tab gives a display name, a sort index and the access
 * rights required to show it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.Views.ViewCreators
{
    public abstract class MainTabItem : TabItem
    {
        public abstract string TabItemName { get; }
        public abstract int TabItemIndex { get; }
        public abstract List<AccessRight> RequiredAccessRights { get; }
    }
}
