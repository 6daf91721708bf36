/*
 * A tab item that starts hidden, with an empty header and no content, using a style loaded from a
 * component resource.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Views
{
    internal class TopTabItem : MainTabItem
    {
        public TopTabItem()
        {
            Header = "";
            Content = null;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TopTabItemHeaderStyle.xaml", null);
            Visibility = Visibility.Hidden;
        }

        public override string TabItemName
        {
            get { return "TopTabItem"; }
        }


        public override int TabItemIndex
        {
            // Fixed position 1 for this tab.
            get { return 1; }
        }

        /// <summary>
        /// Returns a new empty list on every call, so the tab requires no access rights.
        /// </summary>
        public override List<AccessRight> RequiredAccessRights { get { return new List<AccessRight>(); } }
    }
}
