/*
 * Adds an Other Actions menu item that imports offer items from Excel. Each click takes a new
 * OfferImportFromExcel from the injected factory and calls Import on it. Users see the item only
 * when they pass the import-offer access right check.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Offers.Database;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;





namespace CalteNix.Addax.Views.TopMenuItems
{
    class ImportOfferMenuItem : TopMenuItem
    {
        private readonly Func<OfferImportFromExcel> createImportOfferView;

        public ImportOfferMenuItem(Func<OfferImportFromExcel> createImportOfferView)
        {
            this.createImportOfferView = createImportOfferView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            // Order 7 puts this item right after the contractor import (6) among the Other Actions
            // entries.
            get { return 7; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem
                {
                    Header = GeneralViewStrings.ResourceManager.GetString("ImportOfferItems", ApplicationContext.CurrentCulture)
                };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        createImportOfferView().Import();
                    };
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            // The right comes from MenuAccessRights with a null argument. Because the value is not
            // null, TopMenuCreator verifies it before adding the item.
            get { return MenuAccessRights.GetImportOfferAccessRight(null); }
        }
    }
}
