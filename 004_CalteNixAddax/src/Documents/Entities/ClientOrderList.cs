/*
 * Keeps an observable list of client order documents sorted newest first. The constructor loads
 * them from the client order service, ordered by creation time descending, and subscribes for
 * updates. InsertIntoItems and EditItem then ignore any document whose type is not client order.
 * InsertIntoItems keeps the descending order by placing each new document before the first older
 * one, and it does the insert through the UI dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;
using CalteNix.Addax.Helpers;
using System.Windows;
using CalteNix.Addax.Offers.Entities;
using log4net;
using CalteNix.Addax.Users;
using CalteNix.Addax.Contractors.Entities;

namespace CalteNix.Addax.Documents.Entities
{
    public class ClientOrderList : EntityList<Document>
    {
        protected OfferItemList OfferItemList { get; private set; }
        protected ClientList ClientList { get; private set; }

        public ClientOrderList(IClientOrderService clientOrderService, OfferItemList offerList, 
            ClientList clientList)
        {
            OfferItemList = offerList;
            ClientList = clientList;
            Items =
                new ObservableCollection<Document>(
                    clientOrderService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());
            SubscribeForUpdates();
        }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null) return;
            if (DifferentDocument(newItem)) return;
            // Example: with times 10, 8 and 5 and a new 8, the loop skips 10 and 8 because neither
            // is older, giving index 2, so ties land after existing documents. When no document is
            // older, the index stays -1 and the item is appended.
            var index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                Document other = Items[i];
                if (other.CreationTime >= newItem.CreationTime) continue;
                index = i;
                break;
            }
            if (index == -1)
                Application.Current.Dispatcher.Invoke((Action) (()=>{Items.Add(newItem);}));
            else
                Application.Current.Dispatcher.Invoke((Action)(() => { Items.Insert(index, newItem); }));
        }

        private static bool DifferentDocument(Document newItem)
        {
            return newItem.DocumentType != (int) DocumentTypes.ClientOrder;
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null) return;
            if (DifferentDocument(editedItem)) return;
            base.EditItem(editedItem, wholeList);
        }
    }
}
