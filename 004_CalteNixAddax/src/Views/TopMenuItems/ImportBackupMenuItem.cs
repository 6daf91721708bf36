/*
 * Adds the fifth entry of the Program menu group, which opens the backup import options as a modal
 * dialog. Each click takes a new view from the injected factory. The item appears only to users
 * who pass the import-backup access right check made by TopMenuCreator.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Backups.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;





namespace CalteNix.Addax.Views.TopMenuItems
{
    class ImportBackupMenuItem : TopMenuItem
    {
        private readonly Func<ImportOptionsView> createImportOptions;
        
        public ImportBackupMenuItem(Func<ImportOptionsView> createImportOptions)
        {
            this.createImportOptions = createImportOptions;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Program; }
        }

        public override int MenuOrder
        {
            get { return 5; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem { Header = GeneralViewStrings.ResourceManager.GetString("ImportBackup", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    createImportOptions().ShowDialog();
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            // The right comes from MenuAccessRights with a null argument. TopMenuCreator reads
            // this property twice per item, once for the null test and once for the check.
            get { return MenuAccessRights.GetImportBackupAccessRight(null); }
        }
    }
}
