/*
 * Main-window tab that hosts a StockControl, with a localized header, the shared tab style, a
 * fixed name and ordering index, and a requirement for the stock browse right.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;
using System.Collections.Generic;

namespace CalteNix.Addax.Plus.Stocks.Views
{
    class StockTabItem : CalteNix.Addax.Views.ViewCreators.MainTabItem
    {
        public StockTabItem(StockControl offersControl)
        {
            // The header text is looked up in StockStrings for the current thread's culture.
            Header = StockStrings.ResourceManager.GetString("Stock", System.Threading.Thread.CurrentThread.CurrentCulture);
            Content = offersControl;
            Style = ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "StockTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 55; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            // A new list is built on each read, and it holds only the stock browse right.
            get { return new List<AccessRight> { StockAccessRights.GetStockBrowseAccessRight() }; }
        }
    }
}
