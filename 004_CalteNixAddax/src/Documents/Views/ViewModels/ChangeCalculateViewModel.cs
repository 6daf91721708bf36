/*
 * Holds the amount due, the amount tendered and the change, and raises a notification for each.
 * Setting the tendered amount truncates it to cents and recomputes the change as tendered minus
 * due, never below zero. Setting the amount due does not recompute the change, so it must be set
 * before the tendered amount.
 */
using System;
using CalteNix.Addax.Entities;
using NotifyObjectBase = CalteNix.Addax.Entities.NotifyObjectBase;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class ChangeCalculateViewModel : NotifyObjectBase
    {
        private decimal changeValue;
        private decimal paidValue;
        private decimal valueToPay;

        public const string ValueToPayProperty = "ValueToPay";

        public decimal ValueToPay
        {
            get => valueToPay;
            set
            {
                if (value == valueToPay) return;
                valueToPay = value;
                RaisePropertyChanged(ValueToPayProperty);
            }
        }

        public const string PaidValueProperty = "PaidValue";

        public decimal PaidValue
        {
            get => paidValue;
            set
            {
                if (value == paidValue)
                {
                    // An equal value still raises the notification, so bindings read the stored
                    // value back.
                    RaisePropertyChanged(PaidValueProperty);
                    return;
                }
                // Truncates toward zero to cents. For example, 12.349 becomes 1234.9, then 1234,
                // then 12.34, and -1.239 becomes -1.23.
                var newPaidValue = Math.Truncate(100 * value) / 100;
                paidValue = newPaidValue;
                // For example, 50 tendered against 42.50 due gives 7.50 change, and 40 tendered
                // gives 0.
                ChangeValue = Math.Max(0, PaidValue - ValueToPay);
                RaisePropertyChanged(PaidValueProperty);
            }
        }

        public const string ChangeValueProperty = "ChangeValue";

        public decimal ChangeValue
        {
            get => changeValue;
            set
            {
                if (value == changeValue) return;
                changeValue = value;
                RaisePropertyChanged(ChangeValueProperty);
            }
        }
    }
}
