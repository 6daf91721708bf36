/*
 * Keeps the in-memory, sorted collection of offer items. It loads them through the offer item
 * service and swaps each item's product for the matching instance held by the product list. It
 * keeps newly inserted items in product-name order. Reloads and insertions requested through
 * EditItem and InsertIntoItems run on the application dispatcher, while the constructor loads the
 * list before calling SubscribeForUpdates.
 */
namespace CalteNix.Addax.Offers.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Enumerations;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.Products.Entities;
    using CalteNix.Addax.Service;

    public class OfferItemList : EntityList<OfferItem>
    {
        /// <summary>
        /// Holds the product instances that every loaded offer item is re-linked to.
        /// </summary>
        private readonly ProductList productList;
        private readonly IOfferItemService offerItemService;

        public OfferItemList(IOfferItemService offerItemService, ProductList productList): base()
        {
            this.offerItemService = offerItemService;
            this.productList = productList;
            this.FetchOffersFromDb();
            this.SubscribeForUpdates();
        }

        public void FetchOffersFromDb()
        {
            IList<OfferItem> offerItems = this.offerItemService.GetOfferItemList();

            foreach (var offerItem in offerItems)
            {
                // Replaces the loaded product with the product-list instance that has the same Id,
                // so both lists share one object; Single throws if no product, or more than one,
                // has that Id.
                offerItem.Product = this.productList.Items.Single(pro => pro.Id == offerItem.Product.Id);
            }

            // Sorted by product name, then by retail price, and assigned as a new collection
            // rather than by changing the existing one.
            this.Items =
                    new ObservableCollection<OfferItem>(
                        offerItems.OrderBy(pl => pl.Product.ProductName)
                            .ThenBy(pl => pl.RetailPrice).ToList());
        }

        public override void EditItem(OfferItem editedItem, bool wholeList)
        {
            if (wholeList)
            {
                // A whole-list edit ignores editedItem and reloads everything; Invoke runs the
                // reload on the UI thread and waits for it to finish.
                Application.Current.Dispatcher.Invoke(new Action(this.FetchOffersFromDb));
            }
            else
            {
                if (editedItem == null)
                {
                    return;
                }

                base.EditItem(editedItem, wholeList);
            }
        }

        public override void InsertIntoItems(OfferItem newItem, bool wholeList)
        {
            int index = -1;

            // A null item is ignored.
            if (newItem != null)
            {
                var name = newItem.Product.ProductName.ToLower();

                // Finds the first item whose lower-cased name is ordinally greater than the new
                // one and inserts before it. For example, with apple and cherry, adding banana
                // stops at cherry, giving index 1. Equal names are passed over, so the new item
                // lands after items with the same name. The index stays -1 when no name is
                // greater, which appends.
                for (var i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    if (string.Compare(item.Product.ProductName.ToLower(), name, System.StringComparison.Ordinal) <= 0)
                    {
                        continue;
                    }
                    index = i;
                    break;
                }

                if (index == -1)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Items.Add(newItem);
                        }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Items.Insert(index, newItem);
                        }));
                }
            }
        }
    }
}
