/*
 * Adds a Program menu item, order 9, that opens the documents summary as a modal dialog. Each
 * click takes a new view from the injected factory. Users see the item only when they pass the
 * create-summary access right check performed by TopMenuCreator.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.Additional;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;
using Autofac;




namespace CalteNix.Addax.Views.TopMenuItems
{
    class SummaryOfDocuments : TopMenuItem
    {
        private Func<DocumentsSummaryView> createDocumentsSummaryView; 

        public SummaryOfDocuments(Func<DocumentsSummaryView> createDocumentsSummaryView)
        {
            this.createDocumentsSummaryView = createDocumentsSummaryView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Program; }
        }

        public override int MenuOrder
        {
            get { return 9; }
        }

        public override MenuItem Content
        {
            get
            {
                MenuItem res = new MenuItem() { Header = GeneralViewStrings.ResourceManager.GetString("DocumentsSummary", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                    {
                        // ShowDialog blocks the click handler until the summary window is closed.
                        createDocumentsSummaryView().ShowDialog();
                    };
                return res;
            }
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            // A non-null right means that, for users who fail the check, the item is left out of
            // the menu entirely rather than disabled.
            get { return MenuAccessRights.GetCreateSummaryAccessRight(null); }
        }



    }
}
