using System;
using System.ComponentModel;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Base class for objects that tell bound views about changed properties
    /// </summary>
    [Serializable]
    public class NotifyObjectBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
