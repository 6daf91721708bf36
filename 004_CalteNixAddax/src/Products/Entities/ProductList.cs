/*
 * Loads all active products sorted by name and calls SubscribeForUpdates. InsertIntoItems keeps
 * the collection in case-insensitive name order and runs every change on the UI thread.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Windows;

namespace CalteNix.Addax.Products.Entities
{
    public class ProductList : EntityList<Product>
    {
        public ProductList(IProductService productService)
        {
            // The service has already decrypted the names, so the list is sorted by readable name.
            Items = new ObservableCollection<Product>(productService.GetProductList().OrderBy(pl => pl.ProductName).ToList());
            SubscribeForUpdates();
        }
        
        /// <summary>
        /// Example: with apple and cherry listed, inserting Banana compares it as banana. apple is
        /// not greater, so the scan moves on; cherry is greater, so index 1 places Banana between
        /// them. An equal name goes after the existing ones, and a name greater than all of them
        /// leaves index -1 and is appended.
        /// </summary>
        public override void InsertIntoItems(Product newItem, bool wholeList)
        {
            int index = -1;
            String upperName = newItem.ProductName.ToLower();
            for (int i = 0; i < Items.Count; i++)
            {
                Product item = Items[i];
                // A matching Id met during the scan, before the insertion point, means the product
                // is already listed, so nothing is inserted.
                if (item.Id == newItem.Id)
                    return;
                if (String.Compare(item.ProductName.ToLower(), upperName, StringComparison.Ordinal) <= 0)
                {
                    continue;
                }
                index = i;
                break;
            }


            // Dispatcher.Invoke runs the change on the UI thread, which a bound collection needs,
            // and blocks until it has run.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(new Action(delegate()
                                                    {
                                                        Items.Add(newItem);
                                                    }));
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate()
                                                    {
                                                        Items.Insert(index, newItem);
                                                    }));
            }
        }
    }
}
