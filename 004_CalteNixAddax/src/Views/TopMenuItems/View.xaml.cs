using System;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Views.ViewCreators;


namespace CalteNix.Addax.Views.TopMenuItems
{
    /// <summary>
    /// Pozycja menu do manageru uzytkownikow.
    /// </summary>
    class UserManagementMenuItem : TopMenuItem
    {

        /// <summary>
		/// Okreslenie grupy pozycji menu dla pozycji menu.
		/// </summary>
        public override Enumerations.TopMenuGroups MenuGroup
        {
            // Places this item in the Management group; the group together with MenuOrder decides
            // where it appears in the top menu.
            get { return Enumerations.TopMenuGroups.Management; }
        }

        /// <summary>
        /// Okreslenie kolejnosci pozycji menu dla pozycji menu.
        /// </summary>
        public override int MenuOrder
        {
            get { return 2; }
        }

        /// <summary>
        /// Tworzenie pozycji menu dla pozycji menu.
        /// </summary>
        public override MenuItem Content
        {
            get
            {
                // A new MenuItem with its own handler is built on every read of Content, so
                // callers should read it once per menu build.
                var item = new MenuItem { Header = GeneralViewStrings.ResourceManager.GetString("UserManagement", Users.ApplicationContext.CurrentCulture) };
                // Each click calls the factory again, so every click opens a fresh, non-modal
                // users window rather than reusing one.
                item.Click += (sender, args) => createUserManageView().Show();
                return item;
            }
        }

        /// <summary>
        /// Zwraca dziedzine uprawnien z jakiej pochodzi pozycja menu.
        /// </summary>
        public override AccessRight RequiredAccessRight
        {
            // The menu item should only be offered to users holding this access right.
            get { return AccesRightsObjects.MenuAccessRights.GetUserManagementAccessRight(); }
        }

        /// <summary>
        /// Incjalizacja pozycji menu dla ,,Zarzadzanie uzutkownikami''.
        /// </summary>
        /// <param name="createUserManageView"> Funkcja do tworzenia interfejsu uzytkownika. </param>
        public UserManagementMenuItem(Func<Users.Views.UsersManageView> createUserManageView) : base()
        {
            this.createUserManageView = createUserManageView;
        }

        /// <summary>
        /// Funkcja do tworzenia interfejsu uzytkownika.
        /// </summary>
        private readonly Func<Users.Views.UsersManageView> createUserManageView;
    }

    /// <summary>
    /// Menu item that opens backup options; backups are refused while the application runs in
    /// server mode.
    /// </summary>
    class CreateBackupMenuItem : TopMenuItem
    {
        /// <summary>
        /// Okreslenie grupy pozycji menu dla pozycji menu.
        /// </summary>
        public override Enumerations.TopMenuGroups MenuGroup
        {
            get { return Enumerations.TopMenuGroups.Management; }
        }

        /// <summary>
        /// Okreslenie kolejnosci pozycji menu dla pozycji menu.
        /// </summary>
        public override int MenuOrder
        {
            get { return 4; }
        }

        /// <summary>
        /// Tworzenie pozycji menu dla pozycji menu.
        /// </summary>
        public override MenuItem Content
        {
            get
            {
                var item = new MenuItem { Header = GeneralViewStrings.ResourceManager.GetString("CreateBackup", Users.ApplicationContext.CurrentCulture) };

                item.Click += new RoutedEventHandler((sender, args) =>
                    {
                        // Backups are local only, so in server mode the user is told so and the
                        // options dialog is never created.
                        if (Users.ApplicationContext.InServerMode)
                        {
                            InterfaceTools.InteractionHelper.ShowInformationMessage(InterfaceTools.SharedStrings.ResourceManager.GetString("BackupInLocalOnlyWarning", Users.ApplicationContext.CurrentCulture));
                            return;
                        }

                        // ShowDialog blocks until the backup options window closes.
                        createBackupOptions().ShowDialog();
                    });

                return item;
            }
        }

        /// <summary>
        /// Zwraca dziedzine uprawnien z jakiej pochodzi pozycja menu.
        /// </summary>
        public override AccessRight RequiredAccessRight
        {
            get { return AccesRightsObjects.MenuAccessRights.GetCreateBackupAccessRight(); }
        }

        private Func<Backups.BackupOptionsView> createBackupOptions;

        public CreateBackupMenuItem(Func<Backups.BackupOptionsView> createBackupOptions)
        {
            this.createBackupOptions = createBackupOptions;
        }
    }
}
