/*
 * Service layer for offer items. Each public method opens its own NHibernate session, passes the
 * query or write to the injected IOfferItemDao and disposes the session before returning. Writes
 * run inside one transaction together with the matching hook on the shared
 * AdditionalOfferItemAction. That object's AfterSaveActions list is replaced at the start of each
 * write, filled during the transaction and run only after the commit and the session disposal.
 * Deleting many items also creates a placeholder item for any product left without an active
 * offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Service;
using NHibernate;

using NHibernate.Criterion;

namespace CalteNix.Addax.Offers.Database
{
    class OfferItemService : ServiceBase, IOfferItemService
    {
        private readonly IOfferItemDao offerItemDao;
        /// <summary>
        /// Module hook object; its AfterSaveActions list holds callbacks queued during a write and
        /// is replaced at the start of every write method.
        /// </summary>
        private AdditionalOfferItemAction additionalOfferItemAction;

        public OfferItemService(ISessionFactory sessionFactory, IOfferItemDao offerItemDao, AdditionalOfferItemAction  additionalOfferItemAction):base(sessionFactory)
        {
            this.offerItemDao = offerItemDao;
            this.additionalOfferItemAction = additionalOfferItemAction;
        }

        public OfferItem GetOfferItemById(ulong id)
        {
            using (var session = NewSession())
            {
                var result = offerItemDao.GetOfferItemById(id, session);
                // ProductName is passed through FileStreamEncryption.Decrypt and written back onto
                // the loaded entity before it is returned.
                result.Product.ProductName = FileStreamEncryption.Decrypt(result.Product.ProductName);
                if (result.Product.IsPlant > 0)
                {
                    var currentPlant = result.Product as Plant;
                    currentPlant.PolishName = FileStreamEncryption.Decrypt(currentPlant.PolishName);
                    // The plant collections are forced to load while the session is still open;
                    // once the using block disposes it, NHibernate can no longer fetch lazy
                    // collections for the caller.
                    NHibernate.NHibernateUtil.Initialize(currentPlant.FlowerTimeList);
                    NHibernate.NHibernateUtil.Initialize(currentPlant.FruitTimeList);
                    NHibernate.NHibernateUtil.Initialize(currentPlant.SoilTypeList);
                    NHibernate.NHibernateUtil.Initialize(currentPlant.PositionList);
                }
                return result;
            }
        }

        public IList<OfferItem> GetOfferItemByProduct(Product plant)
        {
            using (var session = NewSession())
            {
                return offerItemDao.GetOfferItemByPlant(plant, session);
            }
        }

        public void SaveOfferItem(OfferItem item)
        {
                // Clears callbacks left from any earlier write, so only those queued by this save
                // run afterwards.
                additionalOfferItemAction.AfterSaveActions = new List<Action>();
                using (var session = NewSession())
                {
                    using (var tx = session.BeginTransaction())
                    {
                        // A new entity (no Id yet) starts with ActiveStatus 1; existing items keep
                        // their stored value.
                        if (!item.Id.HasValue)
                            item.ActiveStatus = 1;

                        offerItemDao.SaveOfferItem(item, session);                   
                        // The module hook runs in the same session and transaction, so its changes
                        // commit or roll back together with the item.
                        additionalOfferItemAction.AdditionalSaveAction(item, session);
                        tx.Commit();
                    }
                }

                // Callbacks run after the commit and the session disposal; if the save or the
                // commit throws, the exception leaves the method before this loop, so none of them
                // run.
                foreach (var action in additionalOfferItemAction.AfterSaveActions)
                {
                    action();
                }
        }

        public void SaveBatchOfferItems(IList<OfferItem> items)
        {
            additionalOfferItemAction.AfterSaveActions = new List<Action>();
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    offerItemDao.SaveBatchOfferItems(items, session);
                    additionalOfferItemAction.AdditionalSaveBatchAction(items, session);
                    tx.Commit();
                }
            }

            foreach (var action in additionalOfferItemAction.AfterSaveActions)
            {
                action();
            }
        }

        public IList<OfferItem> GetOfferItemList()
        {
            using (var session = NewSession())
            {
                return offerItemDao.GetOfferItemList(session);
            }
        }

        public void DeleteOfferItem(OfferItem offerItem)
        {
            additionalOfferItemAction.AfterSaveActions = new List<Action>();
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    // The hook runs before the DAO delete, while the item still exists in the
                    // session.
                    additionalOfferItemAction.AdditionalDeleteAction(offerItem, session);
                    offerItemDao.DeleteOfferItem(offerItem, session);
                    tx.Commit();
                }
            }

            foreach (var action in additionalOfferItemAction.AfterSaveActions)
            {
                action();
            }
        }

        public IList<string> GetSizes()
        {
            using (var session = NewSession())
            {
                return offerItemDao.GetSizes(session);
            }
        }

        public int CountOfferItemsForPlant(Product p)
        {
            using (var session = NewSession())
            {
                return offerItemDao.CountOfferItemsForPlant(p, session);
            }
        }

        public IList<string> GetContainers()
        {
            using (var session = NewSession())
            {
                return offerItemDao.GetContainers(session);
            }
        }

        public void DeleteManyOfferItem(IList<OfferItem> selectedOfferItems)
        {
            additionalOfferItemAction.AfterSaveActions  = new List<Action>();
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    additionalOfferItemAction.AdditionalDeleteAction(selectedOfferItems,session);
                    // Products are collected so each one can be checked after the deletes;
                    // Distinct keeps one check per product.
                    var plants = selectedOfferItems.Select(oi => oi.Product).Distinct();

                    foreach (var item in selectedOfferItems)
                       offerItemDao.DeleteOfferItem(item, session);

                    foreach (var product in plants)
                    {
                        // Counts the active items (ActiveStatus > 0) still left for the product in
                        // this transaction; e.g. deleting both items of a product that had two
                        // leaves 0, so a placeholder with Unknown status is saved and the product
                        // keeps one offer row.
                        if (session.QueryOver<OfferItem>().Where(oi => oi.Product == product &&oi.ActiveStatus > 0).RowCount() == 0)
                        {
                            var newOfferItem = new OfferItem()
                                                   {
                                                       ActivityStatus = OfferActiveTypes.Unknown,
                                                       Product = product,
                                                       ActiveStatus = 1
                                                   };
                            session.SaveOrUpdate(newOfferItem);
                            // Publishing is queued rather than done here, so listeners hear of the
                            // placeholder only after the transaction commits.
                            additionalOfferItemAction.AfterSaveActions.Add(() =>UpdatesNotifier.PublishAdd(newOfferItem, true));
                        }
                    }

                    tx.Commit();
                }
            }

            foreach (var action in additionalOfferItemAction.AfterSaveActions)
            {
                action();
            }
        }
    }

}
