/*
 * Holds one offer item's stock: the quantity on hand, three optional level thresholds, a status
 * number and the time of the last change, plus a product name and retail prices read through the
 * OfferItem reference. Each setter returns early when the value is unchanged; otherwise it stores
 * the value and raises a change notification with the matching name constant, so listeners hear
 * only of real changes. The LocalizedDescription orders run from 1 to 8 and mix stored fields with
 * the values derived from the offer item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// The stock of one offer item
    /// </summary>
    [Serializable]
    public class Stock : Entity
    {
        /// <summary>
        /// Each string must equal the name of the property it is passed for, because it names the
        /// changed property in that property's notification.
        /// </summary>
        public const string QuantityProperty = "Quantity";
        public const string ModificationTimeProperty = "ModificationTime";
        public const string MinimalQuantityProperty = "MinimalQuantity";
        public const string OptimalQuantityProperty = "OptimalQuantity";
        public const string LowQuantityProperty = "LowQuantity";
        public const string ActiveStatusProperty = "ActiveStatus";
        public const string OfferItemProperty = "OfferItem";

        private decimal quantity;
        private DateTime? modificationTime;
        // A new stock starts with the levels at 0, as the upgrades' stock rows do
        private decimal? minimalQuantity = 0;
        private decimal? optimalQuantity = 0;
        private decimal? lowQuantity = 0;
        private short activeStatus;
        private OfferItem offerItem;

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_Quantity", Order = 2)]
        public virtual decimal Quantity
        {
            get { return quantity; }
            set
            {
                // Decimals compare by value here, so setting 1.00 when the quantity is 1.0 counts
                // as equal and raises nothing.
                if (value == quantity) return;
                quantity = value;
                RaisePropertyChanged(QuantityProperty);
            }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_ModificationTime", Order = 8)]
        public virtual DateTime? ModificationTime
        {
            get { return modificationTime; }
            set
            {
                // The nullable comparison treats two nulls as equal, while null against any time
                // is a change. The setter only stores what it is given; nothing in this class
                // stamps the time when Quantity changes.
                if (value == modificationTime) return;
                modificationTime = value;
                RaisePropertyChanged(ModificationTimeProperty);
            }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_MinimalQuantity", Order = 3)]
        public virtual decimal? MinimalQuantity
        {
            get { return minimalQuantity; }
            set
            {
                // With nullable decimals, null against the initial 0 counts as a change, so
                // clearing a level raises the notification; 0 against 0 does not.
                if (value == minimalQuantity) return;
                minimalQuantity = value;
                RaisePropertyChanged(MinimalQuantityProperty);
            }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_OptimalQuantity", Order = 4)]
        public virtual decimal? OptimalQuantity
        {
            get { return optimalQuantity; }
            set
            {
                if (value == optimalQuantity) return;
                optimalQuantity = value;
                RaisePropertyChanged(OptimalQuantityProperty);
            }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_LowQuantity", Order = 5)]
        public virtual decimal? LowQuantity
        {
            get { return lowQuantity; }
            set
            {
                if (value == lowQuantity) return;
                lowQuantity = value;
                RaisePropertyChanged(LowQuantityProperty);
            }
        }

        /// <summary>
        /// ActiveStatus and OfferItem have no LocalizedDescription, so they take no place in the
        /// ordered set of described properties.
        /// </summary>
        public virtual short ActiveStatus
        {
            get { return activeStatus; }
            set
            {
                if (value == activeStatus) return;
                activeStatus = value;
                RaisePropertyChanged(ActiveStatusProperty);
            }
        }

        public virtual OfferItem OfferItem
        {
            get { return offerItem; }
            set
            {
                // A different item changes what ProductName, both prices and ToString report, yet
                // only OfferItemProperty is raised, not those names.
                if (value == offerItem) return;
                offerItem = value;
                RaisePropertyChanged(OfferItemProperty);
            }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_ProductName", Order = 1)]
        public virtual string ProductName
        {
            // With no OfferItem the name is null.
            get { return OfferItem == null ? null : OfferItem.ProductName; }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_ProductRetailNetPrice", Order = 6)]
        public virtual decimal ProductRetailNetPrice
        {
            // Without an OfferItem both prices read as 0 instead of failing; the net price comes
            // from OfferItem.RetailPrice.
            get { return OfferItem == null ? decimal.Zero : OfferItem.RetailPrice; }
        }

        [Enumerations.LocalizedDescription(typeof(EntityStrings), "Stock_ProductRetailGrossPrice", Order = 7)]
        public virtual decimal ProductRetailGrossPrice
        {
            get { return OfferItem == null ? decimal.Zero : OfferItem.RetailGrossPrice; }
        }

        /// <summary>
        /// The text a chooser shows and searches: its product's name.
        /// </summary>
        public override string ToString()
        {
            // This is null when OfferItem is unset, so callers that format the result must allow
            // for it.
            return ProductName;
        }
    }
}

