/*
 * Compares the offer items of a backup database, read through the supplied session factory, with
 * those of the working database. AddSummaryItems splits the backup items into new and modified
 * lists and reports their counts. PerformImport later writes the chosen lists into the working
 * database in one transaction. Both methods and FindPresent share the three list fields, so
 * AddSummaryItems has to be called first on the same instance. Each imported item is relinked to
 * the working database's product of the same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Database;
using CalteNix.Addax.Products.Database;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using NHibernate;

namespace CalteNix.Addax.Backups
{
    /// <summary>
    /// Backup import of the offer items. A backup offer item is the same item as a present one
    /// when product name, size and container agree; it is new when there is no such item and
    /// modified when it differs from it.
    /// </summary>
    public class ImportOfferItems : IModuleImportHandler
    {
        private List<OfferItem> newOfferItems;
        private List<OfferItem> modifiedOfferItems;
        /// <summary>
        /// Filled by AddSummaryItems before either list query runs, because FindPresent searches
        /// it.
        /// </summary>
        private IList<OfferItem> listOfPresentOfferItems;

        public void AddSummaryItems(IList<ImportSummary> summaryItems, IList<ImportGroup> itemsGroups, ISessionFactory customSessionFactory)
        {
            var offerItemDao = new OfferItemDao();
            using (ISession customSession = customSessionFactory.OpenSession())
            {
                using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
                {
                    var offerItemsFromFile = offerItemDao.GetOfferItemList(customSession);
                    listOfPresentOfferItems = offerItemDao.GetOfferItemList(session);

                    // FindPresent is a linear search, so each backup item costs one pass here and
                    // up to two in the next query.
                    newOfferItems = offerItemsFromFile.Where(o => FindPresent(o) == null).ToList();
                    // Items that match a present one and are BusinessEquals to it land in neither
                    // list, so they are neither counted nor imported.
                    modifiedOfferItems = offerItemsFromFile.Where(o => FindPresent(o) != null && !FindPresent(o).BusinessEquals(o)).ToList();
                }
            }

            summaryItems.Add(new ImportSummary
                                 {
                                     ObjectsName = BackupStrings.ResourceManager.GetString("OfferItems", ApplicationContext.CurrentCulture),
                                     NewAmount = (ulong)newOfferItems.Count,
                                     ModifiedAmount = (ulong)modifiedOfferItems.Count,
                                     ObjectType = typeof(OfferItem)
                                 });
        }

        /// <summary>
        /// AddSummaryItems must run first, because it fills the lists this method imports. The
        /// products must be imported before, as each item is joined to its product by name.
        /// </summary>
        public void PerformImport(ImportGroup selectedGroup, bool importAll, bool importNew, bool importModified, BackgroundWorker backgroundWorker)
        {
            // For any other group the method returns without opening a session.
            if (selectedGroup.GroupType != ImportGroup.ImportGroupType.OfferItems &&
                selectedGroup.GroupType != ImportGroup.ImportGroupType.All) return;

            using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        var offerItemDao = new OfferItemDao();
                        var productDao = new ProductDao();
                        // Non-short-circuit | on two bools gives the same result as ||; both flags
                        // are simply evaluated.
                        if (importModified | importAll)
                        {
                            int counter = 1;
                            foreach (var offerItem in modifiedOfferItems)
                            {
                                // The percentage stays at 50 throughout and only the text
                                // advances, e.g. the third of seven items reads "(3/7)".
                                backgroundWorker.ReportProgress(50, string.Format("Import zmienionych pozycji oferty ({0}/{1})", counter, modifiedOfferItems.Count));
                                // The present item was loaded in AddSummaryItems' session, which
                                // is already closed; it is saved here through the new session.
                                var presentOfferItem = FindPresent(offerItem);
                                presentOfferItem.CopyValuesFrom(offerItem);
                                // The backup item's product belongs to the backup database, so the
                                // working database's product with the same name replaces it.
                                presentOfferItem.Product = GetPresentProduct(offerItem, productDao, session);
                                offerItemDao.SaveOfferItem(presentOfferItem, session);
                                counter++;
                            }
                        }

                        if (importNew | importAll)
                        {
                            int counter = 1;
                            foreach (var offerItem in newOfferItems)
                            {
                                backgroundWorker.ReportProgress(55, string.Format("Import nowych pozycji oferty ({0}/{1})", counter, newOfferItems.Count));
                                // Clearing Id makes the save an insert.
                                offerItem.Id = null;
                                // A missing product throws, and the catch below rolls back
                                // everything saved so far, including the modified items.
                                offerItem.Product = GetPresentProduct(offerItem, productDao, session);
                                offerItemDao.SaveOfferItem(offerItem, session);
                                counter++;
                            }
                        }

                        // A single commit covers both lists, so the import is all or nothing.
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        // Rethrowing after the rollback lets the caller see the failure.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first present item whose product name, size and container all equal the
        /// given item's, or null when none does. Both items must have a Product.
        /// </summary>
        private OfferItem FindPresent(OfferItem offerItem)
        {
            return listOfPresentOfferItems.FirstOrDefault(o => o.Product.ProductName == offerItem.Product.ProductName
                                                               && o.Size == offerItem.Size && o.Container == offerItem.Container);
        }

        private static Product GetPresentProduct(OfferItem offerItem, ProductDao productDao, ISession session)
        {
            // The product is looked up by name, so the products have to be in the working database
            // before the offer items are imported.
            var product = productDao.GetProductByName(offerItem.Product.ProductName, session);
            if (product == null)
            {
                InteractionHelper.ShowErrorMessage("import nie znalazł produktu " + offerItem.Product.ProductName +
                                                   "\n Przed importem pozycji oferty zaimportuj produkty");
                throw new Exception("import nie znalazł produktu " + offerItem.Product.ProductName);
            }
            return product;
        }
    }
}
