/*
 * Holds the receipt list shown in the view, sorted newest first by creation time, and keeps it
 * current as update notifications arrive. Inserts and edits for documents that are not receipts
 * are ignored.
 */
using System.Linq;
using System.Windows;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus.Receipts.Entities
{
    public class ReceiptList : EntityList<Document>
    {
        public ReceiptList(IReceiptService receiptService)
        {
            Items = new System.Collections.ObjectModel.ObservableCollection<Document>(
                receiptService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());
            SubscribeForUpdates();
        }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (DifferentDocument(newItem)) return;

            // Finds the first item older than the new one and inserts before it. For times 10:00,
            // 9:00 and 8:00, a 9:30 receipt gets index 1. Equal times place the new receipt after
            // the existing ones.
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                Document existingPayment = Items[i];
                if (existingPayment.CreationTime < newItem.CreationTime)
                {
                    index = i;
                    break;
                }
            }
            // If no item is older, which includes an empty list, the index stays -1 and the
            // receipt is appended at the end.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(new System.Action(() => { Items.Add(newItem); }));
            else
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() => { Items.Insert(index, newItem); }));
            }
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (DifferentDocument(editedItem)) return;
            base.EditItem(editedItem, wholeList);
        }

        private static bool DifferentDocument(Document newItem)
        {
            return newItem.DocumentType != (int)DocumentTypes.Receipt;
        }
    }
}
