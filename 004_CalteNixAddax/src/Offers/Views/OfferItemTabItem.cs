/*
 * Main tab that hosts the offers control, with a header localized for the current thread's
 * culture, a fixed name, an index value of 50, and the offer browse right as its only requirement.
 */
using System.Collections.Generic;
using System.Threading;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Offers.Views
{
    internal class OfferItemTabItem : MainTabItem 
    {
        public OfferItemTabItem(OffersControl offersControl)
        {
            Header = OfferStrings.ResourceManager.GetString("Offer", Thread.CurrentThread.CurrentCulture);
            Content = offersControl;
            Style =
                ControlHelper.GetResource<System.Windows.Style>(
                    "/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml", null);
        }

        public override string TabItemName
        {
            get { return "OfferItemTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 50; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get
            {
                // A new list is built on each read, so a caller can change it without affecting
                // later reads.
                return new List<AccessRight>
                           {
                               AccesRightsObjects.OffersAccessRights.GetOfferBrowseAccessRight()
                           };
            }
        }
    }
}
