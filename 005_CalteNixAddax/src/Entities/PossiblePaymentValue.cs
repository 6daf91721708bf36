/*
 * Holds one calculated payment option of a Document: a display name, payment type, amount and
 * percentage, plus a checked flag. Every setter ignores unchanged values and otherwise raises a
 * change notification under the matching name constant. Checking the option, or changing its
 * amount, calls RecalculatePayments on the owning document with this instance before the
 * notification is raised.
 */
using System;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// This class remembers a calculated value and relates it to a certain path for the tax calculation
    /// </summary>
    [Serializable]
    public class PossiblePaymentValue: NotifyObjectBase
    {
        public const string DisplayNameProperty = "DisplayName";
        public const string IsCheckedProperty = "IsChecked";
        public const string PaymentTypeProperty = "PaymentType";
        public const string PaymentValueProperty = "PaymentValue";
        public const string PercentageProperty = "Percentage";

        private string displayName;
        private bool isChecked;
        private PaymentTypes paymentType;
        private decimal paymentValue;
        private double percentage;

        public virtual string DisplayName
        {
            get { return displayName; }
            set
            {
                if (value == displayName) return;
                displayName = value;
                RaisePropertyChanged(DisplayNameProperty);
            }
        }

        public virtual bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value == isChecked) return;
                isChecked = value;
                // Only a change to true triggers recalculation; unchecking only notifies, and no
                // recalculation happens while OwningDocument is unset.
                if (isChecked && OwningDocument != null)
                    OwningDocument.RecalculatePayments(this);
                RaisePropertyChanged(IsCheckedProperty);
            }
        }

        /// <summary>
        /// This payment value's containing document
        /// </summary>
        public Document OwningDocument { get; set; }

        public virtual PaymentTypes PaymentType
        {
            get { return paymentType; }
            set
            {
                if (value == paymentType) return;
                paymentType = value;
                RaisePropertyChanged(PaymentTypeProperty);
            }
        }

        public virtual decimal PaymentValue
        {
            get { return paymentValue; }
            set {
                // Amounts are kept to two decimals using Math.Round's default banker's rounding,
                // so 2.345 stores 2.34 and 2.355 stores 2.36; the comparison uses the rounded
                // value, so setting 1.004 over 1.00 changes nothing.
                if (paymentValue == Math.Round(value, 2)) return;
                paymentValue = Math.Round(value, 2);
                // Recalculation runs before the change notification, and it runs for any amount
                // change, not only when the option is checked.
                if (OwningDocument != null)
                    OwningDocument.RecalculatePayments(this);
                RaisePropertyChanged(PaymentValueProperty);
            }
        }

        public virtual double Percentage
        {
            get { return percentage; }
            set
            {
                if (value == percentage) return;
                percentage = value;
                RaisePropertyChanged(PercentageProperty);
            }
        }

        /// <summary>
        /// Writes the amount without rounding and without calling RecalculatePayments, and raises
        /// the notification even when the value is unchanged.
        /// </summary>
        public void SetNewValue(decimal newValue)
        {
            paymentValue = newValue;
            RaisePropertyChanged(PaymentValueProperty);
        }
    }
}
