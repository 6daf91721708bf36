/*
 * Main window tab that shows the receipt control under a localized header and the shared tab
 * style. It reports a fixed name and index and requires the receipt browse right.
 * RequiredAccessRights builds a new list on each read.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Plus.Receipts.Views
{
    class ReceiptTabItem : MainTabItem
    {
        public ReceiptTabItem(ReceiptControl receiptControl)
        {
            // The header text is resolved once, at construction, in the culture that is current at
            // that time.
            Header = ReceiptStrings.ResourceManager.GetString("Receipts", ApplicationContext.CurrentCulture);
            Content = receiptControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get
            {
                return "ReceiptTabItem";
            }
        }

        public override int TabItemIndex
        {
            get { return 15; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get { return new List<AccessRight>{ReceiptAccessRights.GetReceiptBrowseAccessRight()}; }
        }
    }
}
