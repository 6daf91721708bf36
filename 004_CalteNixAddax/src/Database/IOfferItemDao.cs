/*
 * Declares offer item storage: lookup by id or product, single and batch save, listing and delete.
 * It also lists the sizes and containers in use and counts items per product. Every call runs in
 * the session the caller supplies.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Offer item data access; every call runs in the session the caller supplies.
    /// </summary>
    public interface IOfferItemDao
    {
        OfferItem GetOfferItemById(ulong id, ISession session);

        /// <summary>
        /// The parameter is a Product, named plant here.
        /// </summary>
        IList<OfferItem> GetOfferItemByPlant(Product plant, ISession session);

        void SaveOfferItem(OfferItem item, ISession session);

        void SaveBatchOfferItems(IList<OfferItem> items, ISession session);

        IList<OfferItem> GetOfferItemList(ISession session);

        void DeleteOfferItem(OfferItem offerItem, ISession session);

        /// <summary>
        /// Returns plain strings, the sizes in use, as does GetContainers below.
        /// </summary>
        IList<string> GetSizes(ISession session);

        int CountOfferItemsForPlant(Product p, ISession session);

        IList<string> GetContainers(ISession session);
    }
}
