/*
 * Adds an Other Actions menu item for importing contractors from Excel. Each click takes a new
 * ContractorsImportFromExcel from the injected factory and calls its Import method directly,
 * without opening a dialog here. The item is listed only for users who hold the import-contractors
 * access right.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;




namespace CalteNix.Addax.Views.TopMenuItems
{
    /// <summary>
    /// Element menu do importu kontrachentów
    /// </summary>
    class ImportContractorsMenuItem : TopMenuItem
    {
        private readonly Func<ContractorsImportFromExcel> createImportContractors;

        public ImportContractorsMenuItem(Func<ContractorsImportFromExcel> createImportContractors)
        {
            this.createImportContractors = createImportContractors;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            // Order 6 places this item after the Excel document import (1) and before the offer
            // import (7) in the same group.
            get { return 6; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem
                {
                    Header = GeneralViewStrings.ResourceManager.GetString("ImportContractors", ApplicationContext.CurrentCulture)
                };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        // Import runs inside the click handler, so the menu click returns only
                        // when Import returns.
                        createImportContractors().Import();
                    };
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return MenuAccessRights.GetImportContractorsAccessRight(null); }
        }

    }

}
