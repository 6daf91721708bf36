using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Views.ViewCreators
{
    /// <summary>
    /// Element górnego menu
    /// </summary>
    public abstract class TopMenuItem
    {
        /// <summary>
        /// Grupa w która ma zostać umieszczony element
        /// </summary>
        public abstract TopMenuGroups MenuGroup { get; }

        /// <summary>
        /// Numer porządkowy wewnątrz grupy
        /// </summary>
        public abstract int MenuOrder { get; }

        /// <summary>
        /// Zawartość elementu. Powinna być tworzona w metodzie, nie w konstruktorze !
        /// </summary>
        public abstract System.Windows.Controls.MenuItem Content { get;  }

        /// <summary>
        /// Prawo dostępu wymagane do korzystania z elementu. null jeśli nie potrzebne
        /// </summary>
        public abstract AccessRight RequiredAccessRight
        {
            // Null means the item is shown to every user.
            get;
        }
    }
}
