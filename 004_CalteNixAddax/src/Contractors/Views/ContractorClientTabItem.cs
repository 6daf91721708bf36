/*
 * A main-window tab that hosts a ContractorsControl passed in by the caller. It takes its header
 * text from the "Contractors" resource string and its style from a XAML resource. Its name, index
 * and required access rights are fixed values handed to the MainTabItem base.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Contractors.Views
{
    public class ContractorClientTabItem : MainTabItem
    {
        public ContractorClientTabItem(ContractorsControl control)
        {
            // Looks the string up in the current thread's UI formatting culture, not in
            // ClientStrings.Culture, so the header follows the thread culture at construction
            // time.
            Header = ClientStrings.ResourceManager.GetString("Contractors", Thread.CurrentThread.CurrentCulture);
            Content = control;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }

        public override string TabItemName
        {
            get { return "ContractorClientTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 70; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get
            {
                // Builds a fresh list on every call, holding just the client browse right.
                return new List<AccessRight> {
                    AccesRightsObjects.ClientsAccessRights.GetClientBrowseAccessRight()
            };
            }
        }
    }
}
