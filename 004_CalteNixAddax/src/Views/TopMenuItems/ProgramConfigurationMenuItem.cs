/*
 * Adds the Program menu item that opens the program configuration editor, third in that group by
 * order. Each click takes a new editor view from the injected factory and shows it modelessly, so
 * the main window stays usable while the editor is open. Only users who pass the
 * program-configuration access right check see the item.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Config.Database;
using CalteNix.Addax.Config.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;





namespace CalteNix.Addax.Views.TopMenuItems
{
    class ProgramConfigurationMenuItem : TopMenuItem
    {
        private readonly Func<ConfigurationEditorView> createConfigEditorView;

        public ProgramConfigurationMenuItem(Func<ConfigurationEditorView> createConfigEditorView)
        {
            this.createConfigEditorView = createConfigEditorView;
        }

        public override TopMenuGroups MenuGroup
        {
            get {return TopMenuGroups.Program; }
        }

        public override int MenuOrder
        {
            get { return 3; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem { Header = GeneralViewStrings.ResourceManager.GetString("ProgramConfiguration", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        // Show returns at once, unlike ShowDialog in most other items, so repeated
                        // clicks can open several editors side by side.
                        createConfigEditorView().Show();
                    };
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return MenuAccessRights.GetProgramConfigurationAccessRight(null); }
        }
    }
}
