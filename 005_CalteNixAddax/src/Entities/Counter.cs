/*
 * Holds one document number counter as a change-notifying entity: its number, its current value,
 * how it resets and when it last did. Each setter raises PropertyChanged only on a real change.
 * ResetType is mirrored as text through ResetTypeAsString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// A document number counter (number = document type * 100 + subtype) and how often it resets
    /// </summary>
    [Serializable]
    public class Counter : Entity
    {
        public const string CounterNumberProperty = "CounterNumber";
        public const string CurrentValueProperty = "CurrentValue";
        public const string ResetTypeProperty = "ResetType";
        public const string ResetTypeAsStringProperty = "ResetTypeAsString";
        public const string LastResetDateProperty = "LastResetDate";

        private int counterNumber;
        private ulong currentValue;
        private ResetType resetType;
        private DateTime lastResetDate;

        public virtual int CounterNumber
        {
            get { return counterNumber; }
            set
            {
                if (value == counterNumber) return;
                counterNumber = value;
                RaisePropertyChanged(CounterNumberProperty);
            }
        }

        public virtual ulong CurrentValue
        {
            get { return currentValue; }
            set
            {
                if (value == currentValue) return;
                currentValue = value;
                RaisePropertyChanged(CurrentValueProperty);
            }
        }

        public virtual ResetType ResetType
        {
            get { return resetType; }
            set
            {
                if (value == resetType) return;
                resetType = value;
                // ResetTypeAsString is the stored twin of this value, so both names are raised.
                RaisePropertyChanged(ResetTypeProperty);
                RaisePropertyChanged(ResetTypeAsStringProperty);
            }
        }

        /// <summary>
        /// The stored form of ResetType; unparseable text is ignored.
        /// </summary>
        public virtual string ResetTypeAsString
        {
            // Reads the member name, or the bare number for a value outside the declared members.
            get { return ResetType.ToString(); }
            set
            {
                ResetType parsed;
                // Enum.TryParse here is case-sensitive and fails on null or empty text, so
                // ResetType stays as it was. Numeric text such as "7" parses even when no member
                // has that value.
                if (Enum.TryParse(value, out parsed))
                    ResetType = parsed;
            }
        }

        public virtual DateTime LastResetDate
        {
            get { return lastResetDate; }
            set
            {
                // The date is only stored here; nothing in this class compares it or changes
                // CurrentValue on a reset.
                if (value == lastResetDate) return;
                lastResetDate = value;
                RaisePropertyChanged(LastResetDateProperty);
            }
        }

    }
}

