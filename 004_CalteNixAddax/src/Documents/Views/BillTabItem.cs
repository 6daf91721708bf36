/*
 * Wraps a BillControl as a main tab. The constructor sets a header localized with the current
 * thread's culture, the control as content, and a shared tab style, while the overrides supply the
 * tab's fixed name, a fixed index of 20 and the access rights it requires.
 */
using System.Collections.Generic;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;
using System.Threading;

namespace CalteNix.Addax.Documents.Views
{
    internal class BillTabItem: MainTabItem
    {
        public BillTabItem(BillControl billControl)
        {
            Header = DocumentStrings.ResourceManager.GetString("Bills", Thread.CurrentThread.CurrentCulture);
            Content = billControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "BillTabItem"; }
        }

        public override int TabItemIndex
        {
            get
            {
                return 20;
            }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list is built on each read, holding only the bill browse right.
                return new List<AccessRight>(new[] { BillAccessRights.GetBillBrowseAccessRight(null) });
            }
        }
    }
}
