/*
 * Keeps an observable list of cash receipt and cash payment documents, newest first. It loads them
 * from the payment service at construction and keeps them current through the base list's update
 * subscription. Inserts and edits for any other document type are dropped, and inserts keep the
 * descending creation-time order.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using CalteNix.Addax.AccessRights;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.Service;

    public class PaymentList : EntityList<Document>
    {
        public PaymentList(IPaymentService paymentService)
        {
            // Sorted descending by CreationTime; InsertIntoItems depends on this order.
            Items = new ObservableCollection<Document>(paymentService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());

            SubscribeForUpdates();
        }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null) return;

            if (newItem.DocumentType != (int)Enumerations.DocumentTypes.CashReceipt
                && newItem.DocumentType != (int)Enumerations.DocumentTypes.CashPayment) return;

            // Finds the first item strictly older than the new one. For example, with times [10,
            // 8, 5] a new item at 8 gets index 2, so it lands after existing items with an equal
            // time. If no item is older, index stays -1 and the item is appended.
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                Document doc = Items[i];
                if (doc.CreationTime >= newItem.CreationTime)
                    continue;
                index = i;
                break;
            }

            // Both changes run through the application dispatcher, which lets this method be
            // called from a thread other than the UI thread.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(() => { Items.Add(newItem); });
            else
                Application.Current.Dispatcher.Invoke(() => { Items.Insert(index, newItem); });
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null) return;

            if (editedItem.DocumentType != (int)Enumerations.DocumentTypes.CashReceipt
                && editedItem.DocumentType != (int)Enumerations.DocumentTypes.CashPayment) return;

            // Filtered the same way as inserts, so only cash documents reach the base edit.
            base.EditItem(editedItem, wholeList);
        }
    }
}
