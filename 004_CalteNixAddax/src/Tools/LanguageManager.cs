using System.Globalization;
using System.Threading;

namespace CalteNix.Addax.Tools
{
    /// <summary>
    /// Holds the language of the user interface. Setting CurrentCulture switches the culture the
    /// string resources are read in. The application keeps one instance in its resources under
    /// the key "LanguageManager".
    /// </summary>
    public class LanguageManager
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
            }
        }
    }
}
