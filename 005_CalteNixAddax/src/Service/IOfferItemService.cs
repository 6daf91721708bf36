/*
 * Storage and lookups for offer items, including by Product, plus lists of size and container
 * strings and a count of offer items per product.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IOfferItemService
    {
        OfferItem GetOfferItemById(ulong id);

        IList<OfferItem> GetOfferItemByProduct(Product plant);

        void SaveOfferItem(OfferItem item);

        void SaveBatchOfferItems(IList<OfferItem> items);

        IList<OfferItem> GetOfferItemList();

        void DeleteOfferItem(OfferItem offerItem);

        IList<String> GetSizes();

        int CountOfferItemsForPlant(Product p);

        IList<String> GetContainers();

        /// <summary>
        /// This takes a list, while DeleteOfferItem takes a single OfferItem object rather than an
        /// id.
        /// </summary>
        void DeleteManyOfferItem(IList<OfferItem> selectedOfferItems);
    }
}
