/*
 * Main tab for client orders: it shows the given ClientOrderControl under a localized header, with
 * a fixed name and index and the browse right it requires.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Documents.Views
{
    class ClientOrderTabItem : MainTabItem
    {
        public ClientOrderTabItem(ClientOrderControl clientOrderControl)
        {
            // The header uses the thread's current culture, while the control's button labels use
            // ApplicationContext.CurrentCulture.
            Header = DocumentStrings.ResourceManager.GetString("ClientOrderShort", System.Threading.Thread.CurrentThread.CurrentCulture);
            Content = clientOrderControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "ClientOrderTabItem"; }
        }

        public override int TabItemIndex
        {
            // C# has no octal literals, so 028 is simply 28.
            get { return 028; }
        }

        public override System.Collections.Generic.List<AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list is built on every read.
                return new System.Collections.Generic.List<AccessRight>
                {
                    ClientOrderAccessRights.GetClientOrderBrowseAccessRight()
                };
            }
        }
    }
}
