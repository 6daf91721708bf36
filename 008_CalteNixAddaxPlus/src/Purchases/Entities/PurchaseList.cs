/*
 * Keeps an observable list of purchase documents sorted newest first by CreationTime. The
 * constructor loads the list from the purchase service and subscribes for updates. Inserted or
 * edited documents of any type other than Purchase are ignored. New items are placed by a linear
 * scan and added on the application's dispatcher thread.
 */
using System;
using System.Collections.ObjectModel;
using log4net;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using Contractor = CalteNix.Addax.Entities.Contractor;

namespace CalteNix.Addax.Plus.Purchases.Entities
{
    public class PurchaseList : EntityList<Document>
    {
        

        public PurchaseList(IPurchaseService purchaseService)
        {
            // Sorted descending here, so the newest-first order that InsertIntoItems relies on
            // holds from the start.
            Items = new ObservableCollection<Document>(purchaseService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());
            SubscribeForUpdates();
        }


        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null)
                return;

            if (DifferentDocument(newItem)) return;
            int index = -1;
            // The scan finds the first item strictly older than the new one. For example, with
            // times 10:00, 9:00 and 8:00 and a new item at 9:00, the scan skips 10:00 and 9:00
            // because of >= and returns index 2, so an item with an equal time is placed after the
            // existing ones.
            for(int i = 0;i<Items.Count;i++)
            {
                Document document = Items[i];
                if (document.CreationTime >= newItem.CreationTime)
                {
                    continue;
                }
                else
                {
                    index = i;
                    break;
                }
            }

            // Index -1 means nothing is older, so the item is appended. Dispatcher.Invoke runs the
            // change synchronously on the UI thread.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(new Action(() => Items.Add(newItem)));
            else
                Application.Current.Dispatcher.Invoke(new Action(() => Items.Insert(index, newItem)));
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null)
                return;

            if (DifferentDocument(editedItem)) return;
            base.EditItem(editedItem, wholeList);
        }

        /// <summary>
        /// Only the document type is compared. Purchases of every subtype (document, order and
        /// pricing request) count as the same kind.
        /// </summary>
        private static bool DifferentDocument(Document newItem)
        {
            if (newItem.DocumentType != (int)Enumerations.DocumentTypes.Purchase)
            {
                return true;
            }
            return false;
        }
    }
}
