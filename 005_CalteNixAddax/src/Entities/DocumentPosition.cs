/*
 * Holds one line of a document: its product, quantity, net and gross unit price, discount percent,
 * VAT rate, measure unit, purchase prices and a set of descriptive and stock fields. Each setter
 * ignores a value equal to the current one; otherwise it stores the value and raises a change
 * notice through the base Entity. Setters of Quantity, Price, GrossPrice and Discount also
 * announce three derived totals, which are computed on every read from the current fields and
 * never stored. VAT rate and measure unit each have a text form that reads and writes the same
 * enum value, so a change notifies both names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// One position (line) of a document
    /// </summary>
    [Serializable]
    public class DocumentPosition : Entity
    {
        /// <summary>
        /// Each constant equals the name of its property and is the string passed to
        /// RaisePropertyChanged, so a renamed property needs its constant changed with it;
        /// IsBusinessCompared also matches against DocumentProperty by this text.
        /// </summary>
        public const string DocumentProperty = "Document";
        public const string ProductProperty = "Product";
        public const string PositionNumberProperty = "PositionNumber";
        public const string DiscountProperty = "Discount";
        public const string QuantityProperty = "Quantity";
        public const string VatRateProperty = "VatRate";
        public const string VatRateAsStringProperty = "VatRateAsString";
        public const string PriceProperty = "Price";
        public const string GrossPriceProperty = "GrossPrice";
        public const string MeasureUnitProperty = "MeasureUnit";
        public const string MeasureUnitAsStringProperty = "MeasureUnitAsString";
        public const string StockAfterProperty = "StockAfter";
        public const string StockChangeFactorProperty = "StockChangeFactor";
        public const string PositionNameProperty = "PositionName";
        public const string ContainerProperty = "Container";
        public const string SizeProperty = "Size";
        public const string PositionCodeProperty = "PositionCode";
        public const string DescriptionProperty = "Description";
        public const string PurchasePriceProperty = "PurchasePrice";
        public const string PurchaseGrossPriceProperty = "PurchaseGrossPrice";
        public const string SerialNumberProperty = "SerialNumber";
        public const string SourceCountryProperty = "SourceCountry";
        public const string PkwiuProperty = "Pkwiu";
        public const string FiscalNameProperty = "FiscalName";
        public const string StockProperty = "Stock";
        public const string IsCheckedProperty = "IsChecked";

        /// <summary>
        /// Backing fields; in this class each one is assigned only inside its property setter, so
        /// every change passes the equality check and raises its notice.
        /// </summary>
        private Document document;
        private Product product;
        private int positionNumber;
        private decimal discount;
        private decimal quantity;
        private VatRateTypes vatRate;
        private decimal price;
        private decimal grossPrice;
        private MeasureUnitTypes measureUnit;
        /// <summary>
        /// Nullable, so null is a value distinct from zero; the setter's == on decimal? treats two
        /// nulls as equal and null against 0 as different.
        /// </summary>
        private decimal? stockAfter;
        private bool isChecked;
        private short stockChangeFactor;
        private string positionName;
        private string container;
        private string size;
        private string positionCode;
        private string description;
        private decimal purchasePrice;
        private decimal purchaseGrossPrice;
        private string serialNumber;
        private string sourceCountry;
        private string pkwiu;
        private string fiscalName;
        private Stock stock;

        public virtual Document Document
        {
            get { return document; }
            set
            {
                // An equal value returns before any notice, so rebinding the same value raises
                // nothing; for these class-typed properties the test is C#'s == on the declared
                // type.
                if (value == document) return;
                document = value;
                RaisePropertyChanged(DocumentProperty);
            }
        }

        public virtual Product Product
        {
            get { return product; }
            set
            {
                if (value == product) return;
                product = value;
                RaisePropertyChanged(ProductProperty);
            }
        }

        public virtual int PositionNumber
        {
            get { return positionNumber; }
            set
            {
                if (value == positionNumber) return;
                positionNumber = value;
                RaisePropertyChanged(PositionNumberProperty);
            }
        }

        public virtual decimal Discount
        {
            get { return discount; }
            set
            {
                // Discount is a percent of the unit price, read by PriceDiscounted, TotalValue and
                // DiscountValue; 0 leaves prices as they are and 100 brings the discounted prices
                // to zero.
                if (value == discount) return;
                discount = value;
                RaisePropertyChanged(DiscountProperty);
                // The dependent totals are announced after the property's own notice, because they
                // have no setter of their own and are recomputed from this field on each read.
                RaiseValuesChanged();
            }
        }

        public virtual decimal Quantity
        {
            get { return quantity; }
            set
            {
                // Quantity is a decimal, so a fractional amount such as 2.5 reaches every total
                // unchanged and is rounded only with the final product.
                if (value == quantity) return;
                quantity = value;
                RaisePropertyChanged(QuantityProperty);
                RaiseValuesChanged();
            }
        }

        public virtual VatRateTypes VatRate
        {
            get { return vatRate; }
            set
            {
                if (value == vatRate) return;
                vatRate = value;
                // VatRateAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(VatRateProperty);
                RaisePropertyChanged(VatRateAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of VatRate; unparseable text is ignored.
        /// </summary>
        public virtual string VatRateAsString
        {
            // Gives the member name, or the number as text when the value has no named member, and
            // either form parses back through the setter below.
            get { return VatRate.ToString(); }
            set
            {
                VatRateTypes parsed;
                // Enum.TryParse here is case-sensitive and returns false for null or an unknown
                // name, leaving VatRate as it was; it also accepts numeric text such as "3", which
                // sets that underlying value even if no member has it.
                if (Enum.TryParse(value, out parsed))
                    VatRate = parsed;
            }
        }

        public virtual decimal Price
        {
            get { return price; }
            set
            {
                if (value == price) return;
                price = value;
                RaisePropertyChanged(PriceProperty);
                RaiseValuesChanged();
            }
        }

        public virtual decimal GrossPrice
        {
            get { return grossPrice; }
            set
            {
                if (value == grossPrice) return;
                grossPrice = value;
                RaisePropertyChanged(GrossPriceProperty);
                RaiseValuesChanged();
            }
        }

        public virtual MeasureUnitTypes MeasureUnit
        {
            get { return measureUnit; }
            set
            {
                if (value == measureUnit) return;
                measureUnit = value;
                // MeasureUnitAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(MeasureUnitProperty);
                RaisePropertyChanged(MeasureUnitAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of MeasureUnit; unparseable text is ignored.
        /// </summary>
        public virtual string MeasureUnitAsString
        {
            get { return MeasureUnit.ToString(); }
            set
            {
                MeasureUnitTypes parsed;
                // Same parsing rules as VatRateAsString; a successful parse goes through the
                // MeasureUnit setter, so both names are raised only when the unit actually
                // changes.
                if (Enum.TryParse(value, out parsed))
                    MeasureUnit = parsed;
            }
        }

        public virtual decimal? StockAfter
        {
            get { return stockAfter; }
            set
            {
                if (value == stockAfter) return;
                stockAfter = value;
                RaisePropertyChanged(StockAfterProperty);
            }
        }

        public virtual short StockChangeFactor
        {
            get { return stockChangeFactor; }
            set
            {
                if (value == stockChangeFactor) return;
                stockChangeFactor = value;
                RaisePropertyChanged(StockChangeFactorProperty);
            }
        }

        public virtual string PositionName
        {
            get { return positionName; }
            set
            {
                if (value == positionName) return;
                positionName = value;
                RaisePropertyChanged(PositionNameProperty);
            }
        }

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

        public virtual string PositionCode
        {
            get { return positionCode; }
            set
            {
                if (value == positionCode) return;
                positionCode = value;
                RaisePropertyChanged(PositionCodeProperty);
            }
        }

        public virtual string Description
        {
            get { return description; }
            set
            {
                if (value == description) return;
                description = value;
                RaisePropertyChanged(DescriptionProperty);
            }
        }

        public virtual decimal PurchasePrice
        {
            get { return purchasePrice; }
            set
            {
                // This setter raises only its own name; TotalPurchaseNetValue and
                // TotalPurchaseValue read the field fresh on each get.
                if (value == purchasePrice) return;
                purchasePrice = value;
                RaisePropertyChanged(PurchasePriceProperty);
            }
        }

        public virtual decimal PurchaseGrossPrice
        {
            get { return purchaseGrossPrice; }
            set
            {
                if (value == purchaseGrossPrice) return;
                purchaseGrossPrice = value;
                RaisePropertyChanged(PurchaseGrossPriceProperty);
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

        public virtual string Pkwiu
        {
            get { return pkwiu; }
            set
            {
                if (value == pkwiu) return;
                pkwiu = value;
                RaisePropertyChanged(PkwiuProperty);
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

        public virtual Stock Stock
        {
            get { return stock; }
            set
            {
                if (value == stock) return;
                stock = value;
                RaisePropertyChanged(StockProperty);
            }
        }

        /// <summary>
        /// Id of the offer item the position was taken from; not stored, only kept while editing
        /// </summary>
        public virtual ulong? OfferItemId { get; set; }

        /// <summary>
        /// Net unit price after the position's discount (percent)
        /// </summary>
        public virtual decimal PriceDiscounted
        {
            // Example: Price 19.99 and Discount 15 give 19.99 * 85 / 100 = 16.9915, rounded to
            // 16.99; Math.Round on decimal rounds halves to even, so 0.615 becomes 0.62 and 0.625
            // also becomes 0.62.
            get { return Math.Round(Price * (100 - Discount) / 100, 2); }
        }

        /// <summary>
        /// Net value of the position: quantity times the discounted net price
        /// </summary>
        public virtual decimal TotalNetValue
        {
            // The unit price is rounded before multiplying: Price 1.23 with Discount 50 gives
            // 0.615, rounded to 0.62, and Quantity 10 then yields 6.20, where rounding only the
            // product would give 6.15.
            get { return Math.Round(Quantity * PriceDiscounted, 2); }
        }

        /// <summary>
        /// Gross value of the position: quantity times the discounted gross price
        /// </summary>
        public virtual decimal TotalValue
        {
            // Mirrors TotalNetValue on the gross price, with both roundings written inline:
            // GrossPrice 24.60, Discount 10 and Quantity 3 give 22.14 per unit and 66.42 in total.
            get { return Math.Round(Quantity * Math.Round(GrossPrice * (100 - Discount) / 100, 2), 2); }
        }

        /// <summary>
        /// Discount amount per unit of the gross price
        /// </summary>
        public virtual decimal DiscountValue
        {
            // A per-unit amount, not multiplied by Quantity, and taken from the gross price only:
            // GrossPrice 24.60 with Discount 10 gives 2.46.
            get { return Math.Round(GrossPrice * Discount / 100, 2); }
        }

        /// <summary>
        /// The values computed from quantity, prices and discount change with them.
        /// </summary>
        private void RaiseValuesChanged()
        {
            // These names are literals rather than constants, so renaming any of the three
            // properties needs these strings changed too; the other computed values in this class
            // are not announced here.
            RaisePropertyChanged("TotalNetValue");
            RaisePropertyChanged("TotalValue");
            RaisePropertyChanged("DiscountValue");
        }

        public virtual decimal TotalPurchaseNetValue
        {
            // No discount applies to purchase values; Quantity 2.5 at PurchasePrice 3.99 gives
            // 9.975, which halves-to-even rounding turns into 9.98.
            get { return Math.Round(Quantity * PurchasePrice, 2); }
        }

        public virtual decimal TotalPurchaseValue
        {
            get { return Math.Round(Quantity * PurchaseGrossPrice, 2); }
        }

        /// <summary>
        /// Gross value of the position before the discount
        /// </summary>
        public virtual decimal TotalValueWithoutDiscount
        {
            // Counterpart of TotalValue with Discount left out and a single rounding: Quantity 3
            // at GrossPrice 24.60 gives 73.80, against 66.42 with a 10 percent discount.
            get { return Math.Round(Quantity * GrossPrice, 2); }
        }

        /// <summary>
        /// Marks the position as chosen in a list; not stored
        /// </summary>
        public virtual bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value == isChecked) return;
                isChecked = value;
                RaisePropertyChanged(IsCheckedProperty);
            }
        }

        /// <summary>
        /// Document is left out, as PlantPicture leaves out its plant: positions are compared from
        /// their document.
        /// </summary>
        protected override bool IsBusinessCompared(System.Reflection.PropertyInfo property)
        {
            // The match is on the exact property name, so only Document is skipped and every other
            // property passed in returns true.
            return property.Name != DocumentProperty;
        }

        /// <summary>
        /// The text a chooser shows and searches: the position's name.
        /// </summary>
        public override string ToString()
        {
            // Returns PositionName as stored, null included; neither the product nor the position
            // code is used as a fallback.
            return PositionName;
        }
    }
}

