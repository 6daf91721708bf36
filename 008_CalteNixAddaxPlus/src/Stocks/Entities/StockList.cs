/*
 * Keeps an observable, name-sorted collection of stock records, each linked to an offer item from
 * the shared offer list, and keeps that collection in step with the database. The constructor
 * loads the records and then subscribes for updates. InsertIntoItems and EditItem change the
 * collection through the WPF dispatcher. CheckCorrectness repairs the stock rows of active offers
 * by creating or reactivating missing rows and deleting duplicates.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Plus.Stocks.Views.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Plus.Stocks.Entities {
    public class StockList : EntityList<CalteNix.Addax.Entities.Stock> {

        private readonly IStockService stockService;
        private readonly OfferItemList offerItemList;
        public StockControlViewModel MainStockControl { get; set; }  
    
        public StockList(IStockService stockService, OfferItemList offerItemList) {
            this.stockService = stockService;
            this.offerItemList = offerItemList;
            // MainStockControl is still null at this point, so FetchStocksFromDb does not push the
            // list to a view model.
            FetchStocksFromDb();
            SubscribeForUpdates();
            MainStockControl = null;
        }
        
        /// <summary>
        /// For each active offer item, collects the stock records in Items that point to it. If
        /// none does, it reactivates the database record for that offer (ActiveStatus 1) or creates
        /// a zero-quantity one. If several do, it keeps the one with the highest quantity and
        /// deletes the others from the database.
        /// </summary>
        public void CheckCorrectness() {
            foreach (OfferItem offerItem in offerItemList.Items) {
                if (offerItem.ActivityStatus == Enumerations.OfferActiveTypes.Active) {
                    var list = Items.Where(it => it.OfferItem.Id == offerItem.Id).ToList();
                    if (list.Count == 0) {
                        var stock = stockService.GetStockByOfferId(offerItem.Id.GetValueOrDefault());
                        if (stock == null) {
                            var newStock = new Stock {
                                Quantity = 0,
                                OfferItem = offerItem,
                                ModificationTime = DateTime.Now,
                                ActiveStatus = 1
                            };
                            stockService.SaveStock(newStock);
                            // Only a newly created record is inserted into Items; a reactivated
                            // database record is saved but not added here.
                            InsertIntoItems(newStock, false);
                        } else {
                            stock.ActiveStatus = 1;
                            stockService.SaveStock(stock);
                        }
                    }
                    if (list.Count > 1) {
                        // Example: with quantities 3, 7 and 7, the first record with 7 is kept and
                        // the other two are deleted from the database, but this method does not
                        // remove them from Items.
                        var selectedItem = list.First(fi => fi.Quantity == list.Max(li => li.Quantity));
                        foreach (var el in list.Where(el => el.Id != selectedItem.Id)) {
                            stockService.RemoveFromDatabase(el.Id.GetValueOrDefault());
                        }
                        
                    }
                }

            }
        }


        public void FetchStocksFromDb(){
            var stocksList = stockService.GetStockList();
            foreach (Stock stock in stocksList) {
                // Replaces each record's offer item with the instance from the shared offer list
                // that has the same Id, or with null if none matches; SingleOrDefault throws if
                // two offer items share that Id.
                stock.OfferItem = offerItemList.Items.SingleOrDefault(ofer => ofer.Id == stock.OfferItem.Id);
            }
            // Items is replaced by a new collection sorted by product name and then retail price,
            // not updated in place.
            Items = new ObservableCollection<Stock>(stocksList.OrderBy(pl => pl.OfferItem.ProductName).ThenBy(pl => pl.OfferItem.RetailPrice).ToList());
            if (MainStockControl != null) MainStockControl.CurrentList = this;
        }

        /// <summary>
        /// Finds the first item whose lower-cased product name sorts after the new one by ordinal
        /// comparison and inserts before it, or appends if none does. Example: with existing names
        /// apple and cherry, a new banana gets index 1.
        /// </summary>
        public override void InsertIntoItems(Stock newItem, bool wholeList) {
            int index = -1;
            var newName = newItem.OfferItem.ProductName.ToLower();
            for (int i = 0; i < Items.Count; ++i) {
                Stock item = Items[i];

                if (String.Compare(item.OfferItem.ProductName.ToLower(), newName, StringComparison.Ordinal) > 0) {
                    index = i;
                    break;
                }
            }
            // The index is worked out on the calling thread, but the change to Items runs on the
            // UI dispatcher, and an item already in Items is not added again.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => {
                if (Items.Contains(newItem)) return;
                if (index == -1)
                    Items.Add(newItem);
                else {
                    Items.Insert(index, newItem);

                }
            }));
        }

        /// <summary>
        /// With wholeList, reloads everything from the database. Otherwise it copies the edited
        /// quantity onto every item with the same Id, or adds the edited item if none matches. A
        /// null item or one without an Id is ignored.
        /// </summary>
        public override void EditItem(Stock editedItem, bool wholeList) {
            if (wholeList) {
                FetchStocksFromDb();
            } else {
                if (editedItem == null || !editedItem.Id.HasValue) return;
                var item = Items.Where(pl => pl.Id == editedItem.Id.GetValueOrDefault()).ToList();
                Application.Current.Dispatcher.Invoke((Action)(() => {
                     if (item.Count > 0) {
                        foreach (var stock in item) {
                            stock.Quantity = editedItem.Quantity;
                        }
                    } else {
                         // Appended at the end, not at its sorted position as InsertIntoItems
                         // would place it.
                         Items.Add(editedItem);
                    }
                }));
            }
        }

      
    }

}
