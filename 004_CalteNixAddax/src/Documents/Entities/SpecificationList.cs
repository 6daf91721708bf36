/*
 * Keeps an observable list of specification documents, newest first. It loads them from the
 * specification service and keeps them current through the base list's update subscription.
 * Inserts and edits for documents of any other type are ignored, and inserts keep the descending
 * creation-time order. The constructor also stores the offer and client lists it receives.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using CalteNix.Addax.AccessRights;
    using CalteNix.Addax.Contractors.Entities;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.Offers.Entities;
    using CalteNix.Addax.Service;

    public class SpecificationList : EntityList<Document>
    {
        public SpecificationList(ISpecificationService specificationService, OfferItemList offerList, ClientList clientList)
        {
            OfferItemList = offerList;
            ClientList = clientList;

            // Sorted descending by CreationTime; the insert search below depends on this order.
            Items = new ObservableCollection<Document>(specificationService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());

            SubscribeForUpdates();
        }

        protected OfferItemList OfferItemList { get; private set; }
        protected ClientList ClientList { get; private set; }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null) return;
            if (DifferentDocument(newItem)) return;

            // Looks for the first item strictly older than the new one. For example, with times
            // [9, 7] a new item at 7 gets index -1 and is appended. If none is older, the item
            // goes to the end.
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                Document doc = Items[i];
                if (doc.CreationTime >= newItem.CreationTime)
                    continue;
                index = i;
                break;
            }

            // Changes are dispatched to the application dispatcher, so callers may be on other
            // threads.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(() => { Items.Add(newItem); });
            else
                Application.Current.Dispatcher.Invoke(() => { Items.Insert(index, newItem); });
        }

        /// <summary>
        /// Returns true for any document whose type is not Specification.
        /// </summary>
        private static bool DifferentDocument(Document newItem)
        {
            if (newItem.DocumentType != (int)Enumerations.DocumentTypes.Specification)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same type filter as inserts before the base edit runs.
        /// </summary>
        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null) return;
            if (DifferentDocument(editedItem)) return;
            base.EditItem(editedItem, wholeList);
        }
    }
}
