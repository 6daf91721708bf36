/*
 * One row of a VAT summary, with change notification: a header, a VAT rate as text, and net, VAT
 * and gross amounts. Each setter returns early on an unchanged value and otherwise raises
 * PropertyChanged with its name constant. The three amounts are rounded to two decimals before
 * both the comparison and the store.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System;

    using CalteNix.Addax.Entities;

    public class VatSummaryPosition : NotifyObjectBase
    {
        /// <summary>
        /// Each name constant is the string passed to RaisePropertyChanged, and it matches the
        /// property name.
        /// </summary>
        public const string RowHeaderProperty = "RowHeader";
        private string rowHeader;
        public virtual string RowHeader
        {
            get { return rowHeader; }
            set
            {
                if (value == rowHeader) return;

                rowHeader = value;

                RaisePropertyChanged(RowHeaderProperty);
            }
        }

        public const string NetSummaryProperty = "NetSummary";
        private decimal netSummary;
        public virtual decimal NetSummary
        {
            get { return netSummary; }
            set
            {
                // The comparison uses the rounded value. If netSummary is 10.00, setting 10.004
                // rounds to 10.00 and raises nothing. Setting 10.005 also gives 10.00, because
                // Math.Round on decimals rounds midpoints to even, while 10.015 gives 10.02.
                if (Math.Round(value, 2) == netSummary) return;

                netSummary = Math.Round(value, 2);

                RaisePropertyChanged(NetSummaryProperty);
            }
        }

        public const string VatValueProperty = "VatValue";
        private string vatValue;
        public virtual string VatValue
        {
            get { return vatValue; }
            set
            {
                if (value == vatValue) return;

                vatValue = value;

                RaisePropertyChanged(VatValueProperty);
            }
        }

        public const string VatSummaryProperty = "VatSummary";
        private decimal vatSummary;
        public virtual decimal VatSummary
        {
            get { return vatSummary; }
            set
            {
                // Same rounding rule as NetSummary, so stored VAT never has more than two
                // decimals.
                if (Math.Round(value, 2) == vatSummary) return;

                vatSummary = Math.Round(value, 2);

                RaisePropertyChanged(VatSummaryProperty);
            }
        }

        public const string GrossSummaryProperty = "GrossSummary";
        private decimal grossSummary;
        public virtual decimal GrossSummary
        {
            get { return grossSummary; }
            set
            {
                // Same rounding rule; the gross value is not recomputed from the net and VAT
                // values.
                if (Math.Round(value, 2) == grossSummary) return;

                grossSummary = Math.Round(value, 2);

                RaisePropertyChanged(GrossSummaryProperty);
            }
        }
    }
}
