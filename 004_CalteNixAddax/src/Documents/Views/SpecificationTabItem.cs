/*
 * Main tab for specifications: it shows the given SpecificationControl under a localized header,
 * with a fixed name and index and the specification browse right it requires.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Documents.Views
{
    class SpecificationTabItem : MainTabItem
    {
        public SpecificationTabItem(SpecificationControl specificationControl)
        {
            // The header uses the thread's current culture, while the control's button labels use
            // ApplicationContext.CurrentCulture.
            Header = DocumentStrings.ResourceManager.GetString("Specifications", System.Threading.Thread.CurrentThread.CurrentCulture);
            Content = specificationControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "SpecificationTabItem"; }
        }

        public override int TabItemIndex
        {
            // C# has no octal literals, so 025 is simply 25.
            get { return 025; }
        }

        public override System.Collections.Generic.List<AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list is built on every read.
                return new System.Collections.Generic.List<AccessRight>
                {
                    SpecificationAccessRights.GetSpecificationBrowseAccessRight()
                };
            }
        }
    }
}
