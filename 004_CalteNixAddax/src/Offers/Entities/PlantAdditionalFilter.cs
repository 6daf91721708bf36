/*
 * Default additional filter that reports no module present and accepts every offer item whatever
 * the control; its virtual members let a subclass supply real filtering and a control.
 */
#region

using System.Windows;
using System.Windows.Data;
using CalteNix.Addax.Entities;

#endregion

namespace CalteNix.Addax.Offers.Entities
{
    public class PlantAdditionalFilter
    {
        public virtual bool AdditionalFilterAction(UIElement filterControl, OfferItem offerItem)
        {
            return true;
        }

        public virtual bool ModulePresent
        {
            get
            {
                return false;
            }
        }

        public virtual UIElement FilterControl { get; set; }

        public CollectionViewSource UsedView { get; set; }
    }
}
