/*
 * Holds one entry of a named list as a change-notifying entity. NameDict says which list the entry
 * belongs to, OrderId gives its place in that list and ValueField holds its text. Each setter
 * raises PropertyChanged only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// One value of a named dictionary (e.g. product categories), in its order
    /// </summary>
    [Serializable]
    public class DictionaryField : Entity
    {
        public const string NameDictProperty = "NameDict";
        public const string OrderIdProperty = "OrderId";
        public const string ValueFieldProperty = "ValueField";

        private string nameDict;
        private int orderId;
        private string valueField;

        public virtual string NameDict
        {
            get { return nameDict; }
            set
            {
                if (value == nameDict) return;
                nameDict = value;
                RaisePropertyChanged(NameDictProperty);
            }
        }

        /// <summary>
        /// Nothing here keeps OrderId unique or gapless, so two entries of one dictionary may share
        /// a position.
        /// </summary>
        public virtual int OrderId
        {
            get { return orderId; }
            set
            {
                if (value == orderId) return;
                orderId = value;
                RaisePropertyChanged(OrderIdProperty);
            }
        }

        public virtual string ValueField
        {
            get { return valueField; }
            set
            {
                // String == compares text, so assigning equal text again raises no event.
                if (value == valueField) return;
                valueField = value;
                RaisePropertyChanged(ValueFieldProperty);
            }
        }

    }
}

