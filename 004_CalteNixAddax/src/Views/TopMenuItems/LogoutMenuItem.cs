/*
 * Adds the last item of the Program menu group, with order 100, which locks the application
 * through ApplicationContext when clicked. It requires no access right, so every user sees it.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Views.TopMenuItems
{
    class LogoutMenuItem : TopMenuItem
    {
        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Program; }
        }

        public override int MenuOrder
        {
            get { return 100; }
        }

        public override MenuItem Content
        {
            get
            {
                MenuItem res = new MenuItem { Header = GeneralViewStrings.ResourceManager.GetString("Logout", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        // Nothing else happens on logout here. What locking involves is left to
                        // ApplicationContext.
                        ApplicationContext.LockApplication();
                    };
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return null; }
        }
    }
}
