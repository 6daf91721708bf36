/*
 * Adds the first item of the Program menu group, which opens the company data window. The window
 * is created with new and shown modelessly, so repeated clicks open several windows. No access
 * right is required.
 */
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Views.TopMenuItems
{
    class CompanyDataMenuItem : ViewCreators.TopMenuItem
    {
        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Program; }
        }

        public override int MenuOrder
        {
            // Order 1 sorts this item ahead of the other Program items here, which use orders 3,
            // 5, 9 and 100.
            get { return 1; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem() { Header = GeneralViewStrings.ResourceManager.GetString("CompanyDataBrowse", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        var win = new CompanyData();
                        win.Show();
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
