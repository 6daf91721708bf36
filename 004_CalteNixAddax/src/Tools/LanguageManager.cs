using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace CalteNix.Addax.Tools
{
    /// <summary>
    /// Holds the language of the user interface. Setting CurrentCulture switches the culture the
    /// string resources are read in and tells bindings to read them again. The application keeps
    /// one instance in its resources under the key "LanguageManager".
    /// </summary>
    public class LanguageManager : INotifyPropertyChanged
    {
        private CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;

        public CultureInfo CurrentCulture
        {
            get { return currentCulture; }
            set
            {
                if (Equals(currentCulture, value)) return;
                currentCulture = value;
                // Resource lookups without an explicit culture use the UI culture.
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                RaisePropertyChanged("CurrentCulture");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
