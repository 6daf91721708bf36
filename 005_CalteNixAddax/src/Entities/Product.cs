/*
 * Holds a catalogue product's descriptive texts, classification, five free feature slots, sale and
 * order measure units, a nullable SaleMuQuantityInOrderMu, a VAT rate, two short status values and
 * a Supplier. Every setter stores its value only when it differs from the current one, then raises
 * PropertyChanged under the matching name constant. Each of the three enum-valued properties has a
 * text twin. Setting the enum raises both names, and setting the text parses it and goes through
 * the enum setter. Decrypted is an auto-property and raises nothing when set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// A product of the catalogue; offer items, stock and document positions refer to it. Plant (plants module) derives from it.
    /// </summary>
    [Serializable]
    public class Product : Entity
    {
        /// <summary>
        /// Each constant equals its property's name and is what that setter raises. The three
        /// AsString constants are raised by the enum setters, not by the text setters themselves.
        /// </summary>
        public const string ProductNameProperty = "ProductName";
        public const string FiscalNameProperty = "FiscalName";
        public const string CategoryProperty = "Category";
        public const string SubcategoryProperty = "Subcategory";
        public const string CodeProperty = "Code";
        public const string DescriptionProperty = "Description";
        public const string HierarchyIndexProperty = "HierarchyIndex";
        public const string PKWIUProperty = "PKWIU";
        public const string SaleMeasureUnitProperty = "SaleMeasureUnit";
        public const string SaleMeasureUnitAsStringProperty = "SaleMeasureUnitAsString";
        public const string OrderMeasureUnitProperty = "OrderMeasureUnit";
        public const string OrderMeasureUnitAsStringProperty = "OrderMeasureUnitAsString";
        public const string SaleMuQuantityInOrderMuProperty = "SaleMuQuantityInOrderMu";
        public const string VatRateProperty = "VatRate";
        public const string VatRateAsStringProperty = "VatRateAsString";
        public const string Feature1Property = "Feature1";
        public const string Feature2Property = "Feature2";
        public const string Feature3Property = "Feature3";
        public const string Feature4Property = "Feature4";
        public const string Feature5Property = "Feature5";
        public const string ActiveStatusProperty = "ActiveStatus";
        public const string IsPlantProperty = "IsPlant";
        public const string SupplierProperty = "Supplier";

        /// <summary>
        /// Fields start at their type defaults: null for the strings, Supplier and the nullable
        /// quantity, value 0 for the three enums, and 0 for both shorts.
        /// </summary>
        private string productName;
        private string fiscalName;
        private string category;
        private string subcategory;
        private string code;
        private string description;
        private string hierarchyIndex;
        private string pKWIU;
        private MeasureUnitTypes saleMeasureUnit;
        private MeasureUnitTypes orderMeasureUnit;
        /// <summary>
        /// Nullable, so null stays distinct from 0. Nothing in this class ties this value to the
        /// two measure units.
        /// </summary>
        private decimal? saleMuQuantityInOrderMu;
        private VatRateTypes vatRate;
        private string feature1;
        private string feature2;
        private string feature3;
        private string feature4;
        private string feature5;
        private short activeStatus;
        /// <summary>
        /// A short, not a bool, and nothing in this class sets it or ties it to the object's
        /// runtime type.
        /// </summary>
        private short isPlant;
        private Contractor supplier;

        public virtual string ProductName
        {
            get { return productName; }
            set
            {
                // String == compares contents, so assigning an equal string from another instance
                // is no change. Null and "" differ, so switching between them stores the new value
                // and raises ProductNameProperty.
                if (value == productName) return;
                productName = value;
                RaisePropertyChanged(ProductNameProperty);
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

        public virtual string Category
        {
            get { return category; }
            set
            {
                if (value == category) return;
                category = value;
                RaisePropertyChanged(CategoryProperty);
            }
        }

        public virtual string Subcategory
        {
            get { return subcategory; }
            set
            {
                if (value == subcategory) return;
                subcategory = value;
                RaisePropertyChanged(SubcategoryProperty);
            }
        }

        public virtual string Code
        {
            get { return code; }
            set
            {
                if (value == code) return;
                code = value;
                RaisePropertyChanged(CodeProperty);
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

        public virtual string HierarchyIndex
        {
            get { return hierarchyIndex; }
            set
            {
                if (value == hierarchyIndex) return;
                hierarchyIndex = value;
                RaisePropertyChanged(HierarchyIndexProperty);
            }
        }

        public virtual string PKWIU
        {
            get { return pKWIU; }
            set
            {
                if (value == pKWIU) return;
                pKWIU = value;
                RaisePropertyChanged(PKWIUProperty);
            }
        }

        public virtual MeasureUnitTypes SaleMeasureUnit
        {
            get { return saleMeasureUnit; }
            set
            {
                if (value == saleMeasureUnit) return;
                // Assigning the unit already held returns before either notification, so views
                // bound to SaleMeasureUnitAsString see nothing either.
                saleMeasureUnit = value;
                // SaleMeasureUnitAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(SaleMeasureUnitProperty);
                RaisePropertyChanged(SaleMeasureUnitAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of SaleMeasureUnit; unparseable text is ignored.
        /// </summary>
        public virtual string SaleMeasureUnitAsString
        {
            get { return SaleMeasureUnit.ToString(); }
            set
            {
                MeasureUnitTypes parsed;
                // Parsing is case-sensitive. Null, empty or unmatched text returns false and the
                // unit stays. A numeric string parses to that value even when no member has it,
                // and ToString then returns the digits, so an unknown stored number survives a
                // read-write round trip.
                if (Enum.TryParse(value, out parsed))
                    SaleMeasureUnit = parsed;
            }
        }

        public virtual MeasureUnitTypes OrderMeasureUnit
        {
            get { return orderMeasureUnit; }
            set
            {
                if (value == orderMeasureUnit) return;
                orderMeasureUnit = value;
                // OrderMeasureUnitAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(OrderMeasureUnitProperty);
                RaisePropertyChanged(OrderMeasureUnitAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of OrderMeasureUnit; unparseable text is ignored.
        /// </summary>
        public virtual string OrderMeasureUnitAsString
        {
            get { return OrderMeasureUnit.ToString(); }
            set
            {
                MeasureUnitTypes parsed;
                // Because a failed parse is dropped silently, a caller can tell a rejected text
                // from an unchanged value only by reading OrderMeasureUnit back.
                if (Enum.TryParse(value, out parsed))
                    OrderMeasureUnit = parsed;
            }
        }

        public virtual decimal? SaleMuQuantityInOrderMu
        {
            get { return saleMuQuantityInOrderMu; }
            set
            {
                // Nullable decimal ==: null equals null, null differs from 0, and 2.0 equals 2.00.
                // Only a change of presence or numeric value is stored and raised.
                if (value == saleMuQuantityInOrderMu) return;
                saleMuQuantityInOrderMu = value;
                RaisePropertyChanged(SaleMuQuantityInOrderMuProperty);
            }
        }

        public virtual VatRateTypes VatRate
        {
            get { return vatRate; }
            set
            {
                if (value == vatRate) return;
                // The field changes before either event fires, so a handler for VatRateAsString
                // already reads the new text.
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
            get { return VatRate.ToString(); }
            set
            {
                VatRateTypes parsed;
                // The parsed value goes through the VatRate setter. Text naming the current rate
                // raises nothing, and text naming a new rate raises both VatRate and
                // VatRateAsString.
                if (Enum.TryParse(value, out parsed))
                    VatRate = parsed;
            }
        }

        /// <summary>
        /// The five feature slots are independent free texts with identical setters; none is
        /// checked against the others or against Category.
        /// </summary>
        public virtual string Feature1
        {
            get { return feature1; }
            set
            {
                if (value == feature1) return;
                feature1 = value;
                RaisePropertyChanged(Feature1Property);
            }
        }

        public virtual string Feature2
        {
            get { return feature2; }
            set
            {
                if (value == feature2) return;
                feature2 = value;
                RaisePropertyChanged(Feature2Property);
            }
        }

        public virtual string Feature3
        {
            get { return feature3; }
            set
            {
                if (value == feature3) return;
                feature3 = value;
                RaisePropertyChanged(Feature3Property);
            }
        }

        public virtual string Feature4
        {
            get { return feature4; }
            set
            {
                if (value == feature4) return;
                feature4 = value;
                RaisePropertyChanged(Feature4Property);
            }
        }

        public virtual string Feature5
        {
            get { return feature5; }
            set
            {
                if (value == feature5) return;
                feature5 = value;
                RaisePropertyChanged(Feature5Property);
            }
        }

        /// <summary>
        /// A short with no range check; any value is accepted and raised on change.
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

        public virtual short IsPlant
        {
            get { return isPlant; }
            set
            {
                if (value == isPlant) return;
                isPlant = value;
                RaisePropertyChanged(IsPlantProperty);
            }
        }

        public virtual Contractor Supplier
        {
            get { return supplier; }
            set
            {
                // Assigning the Supplier already held raises nothing, and clearing it to null is
                // accepted and raised.
                if (value == supplier) return;
                supplier = value;
                RaisePropertyChanged(SupplierProperty);
            }
        }

        /// <summary>
        /// Set once the stored, encrypted names have been decrypted; not stored
        /// </summary>
        public virtual bool Decrypted { get; set; }

        /// <summary>
        /// The text a chooser shows and searches: the product's name.
        /// </summary>
        public override string ToString()
        {
            // Returns null for a product whose name was never set.
            return ProductName;
        }
    }
}

