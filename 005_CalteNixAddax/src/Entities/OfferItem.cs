/*
 * Holds one offered variant of a Product: a container and size, four separately stored prices, a
 * code, fiscal and origin texts, a serial number and two status values. Every setter writes its
 * field only when the new value differs, then raises PropertyChanged under the matching name
 * constant, so a bound view refreshes once per real change. ActivityStatus has a text twin that
 * parses back into the enum, and business comparison leaves out the Product reference while
 * ProductName still reads through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// An offer item: a product offered in a given container and size, with its prices
    /// </summary>
    [Serializable]
    public class OfferItem : Entity
    {
        /// <summary>
        /// Each constant equals the name of the property it serves and is what that setter raises.
        /// Renaming a property without its constant leaves bound views waiting for a name that is
        /// never raised. IsBusinessCompared also matches on ProductProperty.
        /// </summary>
        public const string ProductProperty = "Product";
        public const string ContainerProperty = "Container";
        public const string SizeProperty = "Size";
        public const string BulkPriceProperty = "BulkPrice";
        public const string RetailPriceProperty = "RetailPrice";
        public const string OfferCodeProperty = "OfferCode";
        public const string ActivityStatusProperty = "ActivityStatus";
        public const string ActivityStatusAsStringProperty = "ActivityStatusAsString";
        public const string BulkGrossPriceProperty = "BulkGrossPrice";
        public const string RetailGrossPriceProperty = "RetailGrossPrice";
        public const string FiscalNameProperty = "FiscalName";
        public const string SourceCountryProperty = "SourceCountry";
        public const string SerialNumberProperty = "SerialNumber";
        public const string ActiveStatusProperty = "ActiveStatus";

        private Product product;
        private string container;
        private string size;
        /// <summary>
        /// The gross prices are separate fields, not computed. Changing BulkPrice or RetailPrice
        /// leaves BulkGrossPrice and RetailGrossPrice as they were, so the caller has to set both.
        /// </summary>
        private decimal bulkPrice;
        private decimal retailPrice;
        private string offerCode;
        private OfferActiveTypes activityStatus;
        private decimal bulkGrossPrice;
        private decimal retailGrossPrice;
        private string fiscalName;
        private string sourceCountry;
        private string serialNumber;
        private short activeStatus;

        public virtual Product Product
        {
            get { return product; }
            set
            {
                // Assigning the Product already held, as compared by ==, skips both the store and
                // the notification.
                if (value == product) return;
                product = value;
                RaisePropertyChanged(ProductProperty);
            }
        }

        /// <summary>
        /// Order values on the described properties run 1 to 8 with no repeats and do not follow
        /// declaration order: ProductName 1, Container 2, Size 3, RetailPrice 4, RetailGrossPrice
        /// 5, BulkPrice 6, BulkGrossPrice 7, ActivityStatus 8.
        /// </summary>
        [LocalizedDescription(typeof(EntityStrings), "OfferItem_Container", Order = 2)]
        public virtual string Container
        {
            get { return container; }
            set
            {
                if (value == container) return;
                container = value;
                RaisePropertyChanged(ContainerProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_Size", Order = 3)]
        public virtual string Size
        {
            get { return size; }
            set
            {
                if (value == size) return;
                size = value;
                RaisePropertyChanged(SizeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_BulkPrice", Order = 6)]
        public virtual decimal BulkPrice
        {
            get { return bulkPrice; }
            set
            {
                // Decimal == compares numeric value, not scale. Setting 1.00 when 1.0 is stored
                // counts as no change, so the field keeps 1.0 and nothing is raised.
                if (value == bulkPrice) return;
                bulkPrice = value;
                RaisePropertyChanged(BulkPriceProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_RetailPrice", Order = 4)]
        public virtual decimal RetailPrice
        {
            get { return retailPrice; }
            set
            {
                if (value == retailPrice) return;
                retailPrice = value;
                RaisePropertyChanged(RetailPriceProperty);
            }
        }

        public virtual string OfferCode
        {
            get { return offerCode; }
            set
            {
                if (value == offerCode) return;
                offerCode = value;
                RaisePropertyChanged(OfferCodeProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_ActivityStatus", Order = 8)]
        public virtual OfferActiveTypes ActivityStatus
        {
            get { return activityStatus; }
            set
            {
                // Only a real change reaches the two notifications below, so assigning the current
                // status through ActivityStatusAsString raises nothing.
                if (value == activityStatus) return;
                activityStatus = value;
                // ActivityStatusAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(ActivityStatusProperty);
                RaisePropertyChanged(ActivityStatusAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of ActivityStatus; unparseable text is ignored.
        /// </summary>
        public virtual string ActivityStatusAsString
        {
            get { return ActivityStatus.ToString(); }
            set
            {
                OfferActiveTypes parsed;
                // Enum.TryParse without an ignoreCase argument is case-sensitive, and it returns
                // false for null, empty or unknown names, leaving the status untouched. A numeric
                // string such as "7" parses even when no member has that value, and the getter
                // then reads it back as the digits.
                if (Enum.TryParse(value, out parsed))
                    ActivityStatus = parsed;
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_BulkGrossPrice", Order = 7)]
        public virtual decimal BulkGrossPrice
        {
            get { return bulkGrossPrice; }
            set
            {
                if (value == bulkGrossPrice) return;
                bulkGrossPrice = value;
                RaisePropertyChanged(BulkGrossPriceProperty);
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_RetailGrossPrice", Order = 5)]
        public virtual decimal RetailGrossPrice
        {
            get { return retailGrossPrice; }
            set
            {
                if (value == retailGrossPrice) return;
                retailGrossPrice = value;
                RaisePropertyChanged(RetailGrossPriceProperty);
            }
        }

        public virtual string FiscalName
        {
            get { return fiscalName; }
            set
            {
                if (value == fiscalName) return;
                fiscalName = value;
                RaisePropertyChanged(FiscalNameProperty);
            }
        }

        public virtual string SourceCountry
        {
            get { return sourceCountry; }
            set
            {
                if (value == sourceCountry) return;
                sourceCountry = value;
                RaisePropertyChanged(SourceCountryProperty);
            }
        }

        public virtual string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (value == serialNumber) return;
                serialNumber = value;
                RaisePropertyChanged(SerialNumberProperty);
            }
        }

        /// <summary>
        /// ActiveStatus is a plain short with no range check and is separate from ActivityStatus;
        /// setting one never touches the other.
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

        [LocalizedDescription(typeof(EntityStrings), "OfferItem_ProductName", Order = 1)]
        public virtual string ProductName
        {
            // Returns null instead of throwing when no Product is set. With no setter, this name
            // changes only through the referenced Product.
            get { return Product == null ? null : Product.ProductName; }
        }

        /// <summary>
        /// How closely the item matches an imported name (0 to 1); not stored, set while importing
        /// </summary>
        public virtual double Similarity { get; set; }

        /// <summary>
        /// Product is left out and ProductName stays: the backup import joins an offer item to its
        /// product by name and imports products on their own, and the stocks that it compares
        /// fetch their plants without the plants' lists.
        /// </summary>
        protected override bool IsBusinessCompared(System.Reflection.PropertyInfo property)
        {
            // Returns false only for the property named Product; every other property passed in is
            // compared.
            return property.Name != ProductProperty;
        }

        /// <summary>
        /// The text a chooser shows and searches: its product's name.
        /// </summary>
        public override string ToString()
        {
            // Returns null when Product is null, as ProductName does.
            return ProductName;
        }
    }
}

