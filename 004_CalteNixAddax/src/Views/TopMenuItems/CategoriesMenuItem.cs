/*
 * Adds an item to the Other Actions group of the top menu that opens the product category editor
 * as a modal dialog. Each click takes a new editor view from the injected factory, and the item
 * requires no access right.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Users;
using Autofac;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Views.TopMenuItems
{
    class CategoriesMenuItem : TopMenuItem
    {
        private Func<CategoryEditView> createCategoryEditView; 

        public CategoriesMenuItem(Func<CategoryEditView> createCategoryEditView)
        {
            this.createCategoryEditView = createCategoryEditView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            get { return 50; }
        }

        public override MenuItem Content
        {
            get
            {
                // The header text is looked up in the current culture each time Content is read,
                // so every read yields a new MenuItem with its own Click handler.
                var res = new MenuItem() { Header = GeneralViewStrings.ResourceManager.GetString("ProductCategories", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        createCategoryEditView().ShowDialog();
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
