/*
 * Adds an Other Actions menu item that writes an XML export file at a path the user chooses. In
 * server mode the click handler first reloads the injected offer list from the database. It then
 * asks for the target path and does the file work on a BackgroundWorker while a progress view is
 * shown. ExportCompleted hides that view and reports either the error or completion. No access
 * right is required.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using Microsoft.Win32;
using log4net;
using Autofac;
using CalteNix.Addax.Entities;
using System.ComponentModel;
using System.Xml.Linq;
using System.IO;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views.ViewCreators;




namespace CalteNix.Addax.Views.TopMenuItems
{
    #region Pozycja - Eksport oferty do XML

    class ExportOfferToXmlMenuItem : TopMenuItem
    {
        /// <summary>
        /// Offer list passed to the constructor. ExportAction only asks it to reload from the
        /// database.
        /// </summary>
        private OfferItemList offerItems;

        public ExportOfferToXmlMenuItem(OfferItemList offerItems)
        {
            this.offerItems = offerItems;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.OtherActions; }
        }

        public override int MenuOrder
        {
            get { return 10; }
        }

        public override MenuItem Content
        {
            get
            {
                var res = new MenuItem() { Header = Offers.OfferStrings.ResourceManager.GetString("OfferToXmlExport", ApplicationContext.CurrentCulture) };
                res.Click += ExportAction;
                return res;
            }
        }

        private void ExportAction(object sender, RoutedEventArgs e)
        {
            // The reload runs synchronously on the UI thread before the save dialog appears, and
            // only in server mode.
            if (ApplicationContext.InServerMode)
                offerItems.FetchOffersFromDb();

            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = "offerExport.xml",
                DefaultExt = ".xml",
                Filter = "XML documents (.xml)|*.xml"
            };

            // ShowDialog returns a nullable bool, so comparing it with true treats both a cancel
            // and a null result as no export.
            if (dlg.ShowDialog() == true)
            {
                // The worker is created on the UI thread, so RunWorkerCompleted, and with it
                // ExportCompleted, runs back on that thread, where the progress view and message
                // boxes may be touched.
                BackgroundWorker exportWorker = new BackgroundWorker
                {
                    WorkerReportsProgress = true
                };
                //Ustawienie definicji wykonywanej pracy
                exportWorker.DoWork += (s, a) =>
                {
                    var fileName = dlg.FileName;
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }

                    // The root element holds the export time, formatted with the "u" universal
                    // sortable pattern (yyyy-MM-dd HH:mm:ssZ), and a list element.
                    XElement xRoot = new XElement("Oferta",
                        new XElement("DataExsportu", DateTime.Now.ToString("u")),
                        new XElement("ListaElementów")
                    );
                    // An exception thrown here ends the work and reaches ExportCompleted in its
                    // Error property, where it is reported.
                    xRoot.Save(fileName);
                };
                //Ustawienie akcji wykonywanej gdy praca zakończy się
                exportWorker.RunWorkerCompleted += ExportCompleted;
                //Wymagane jest użycie wizualnego paska
                InteractionHelper.ShowProgressView();
                //Uruchomienie pracy
                exportWorker.RunWorkerAsync();
                    
            }
        }

       
        /// <summary>
        /// Runs after the work ends, with or without error, and reports the error or completion.
        /// </summary>
        private void ExportCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            //Gdy proces zakończy się należy wizualny pasek ukryć
            InteractionHelper.HideProgressView();
            // On error only the exception message is shown, and the completion status window is
            // skipped.
            if (runWorkerCompletedEventArgs.Error != null)
            {
                MessageBox.Show(runWorkerCompletedEventArgs.Error.Message);
                return;
            }
            //by wyświetlić komunikat o ukończeniu eksportu
            InteractionHelper.ShowStatusWindow("Eksport zakończony", null);
        }

        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return null; }
        }

    }

    #endregion


}
