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

        public virtual decimal Quantity
        {
            get { return quantity; }
            set
            {
                if (value == quantity) return;
                quantity = value;
                RaisePropertyChanged(QuantityProperty);
            }
        }

        public virtual DateTime? ModificationTime
        {
            get { return modificationTime; }
            set
            {
                if (value == modificationTime) return;
                modificationTime = value;
                RaisePropertyChanged(ModificationTimeProperty);
            }
        }

        public virtual decimal? MinimalQuantity
        {
            get { return minimalQuantity; }
            set
            {
                if (value == minimalQuantity) return;
                minimalQuantity = value;
                RaisePropertyChanged(MinimalQuantityProperty);
            }
        }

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
                if (value == offerItem) return;
                offerItem = value;
                RaisePropertyChanged(OfferItemProperty);
            }
        }

        public virtual string ProductName
        {
            get { return OfferItem == null ? null : OfferItem.ProductName; }
        }

        public virtual decimal ProductRetailNetPrice
        {
            get { return OfferItem == null ? decimal.Zero : OfferItem.RetailPrice; }
        }

        public virtual decimal ProductRetailGrossPrice
        {
            get { return OfferItem == null ? decimal.Zero : OfferItem.RetailGrossPrice; }
        }

    }
}

