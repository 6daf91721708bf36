/*
 * Main tab that shows the product control under a localized header with the shared tab style,
 * identified by a fixed name and index, and declaring the product browse right as its requirement.
 */
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Products.Views
{
    public class ProductTabItem : MainTabItem

    {
        public ProductTabItem(ProductControl productControl)
        {
            // The header text is looked up in the current thread's culture.
            Header = ProductStrings.ResourceManager.GetString("Products", System.Threading.Thread.CurrentThread.CurrentCulture);
            Content = productControl;
            Style = Helpers.ControlHelper.GetResource<System.Windows.Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "ProductTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 60; }
        }

        public override System.Collections.Generic.List<AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list is built on every read, so a caller can change it without affecting
                // later reads.
                return new System.Collections.Generic.List<AccessRight>
                {
                    ProductAccessRights.GetProductBrowseAccessRight()
                };
            }
        }
    }
}
