/*
 * Wraps the invoice control in a main tab with a localized header and the shared tab style. It
 * exposes the fixed tab name, position index 10 and the browse access right that the tab host
 * reads.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalteNix.Addax.Plus.Invoices.Views
{
    internal class InvoiceTabItem : MainTabItem
    {
        public InvoiceTabItem(InvoiceControl invoiceControl)
            : base()
        {
            this.Header = InvoiceStrings.ResourceManager.GetString("Invoices", ApplicationContext.CurrentCulture);
            this.Content = invoiceControl;
            this.Style = ControlHelper.GetResource<Style>(@"/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "InvoiceTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 10; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get
            {
                // Builds a new list on each read, holding only the invoice browse right.
                return new List<AccessRight>() { InvoiceAccessRights.GetInvoiceBrowseAccessRight() };
            }
        }
    }
}
