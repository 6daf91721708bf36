/*
 * Keeps an observable list of invoice documents, newest CreationTime first, loaded from
 * IInvoiceService and then updated one item at a time. InsertIntoItems and EditItem drop anything
 * that is neither an invoice nor an invoice correction. Insertion keeps the descending order by
 * placing the new item before the first older one. Changes to Items go through the WPF dispatcher.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Database;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace CalteNix.Addax.Plus.Invoices.Entities
{
    public class InvoiceList : EntityList<Document>
    {
        private IInvoiceService invoiceService;

        public InvoiceList(IInvoiceService invoiceService)
        {
            // The order is imposed here because the service returns invoices and subtype-3
            // universal documents unordered.
            this.Items = new ObservableCollection<Document>((invoiceService.GetDocuments()
                .OrderByDescending(pl => pl.CreationTime)).ToList());

            this.invoiceService = invoiceService;
            SubscribeForUpdates();
        }

        public void FetchBillsFromDb()
        {
            this.Items = new ObservableCollection<Document>(
                (invoiceService.GetDocuments().OrderByDescending(pl => pl.CreationTime)).ToList());
        }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null)
                return;
            if (DifferentDocument(newItem))
                return;

            // Finds the first item older than newItem. For existing times 10:00, 9:00 and 8:00, a
            // new item at 9:30 gets index 1. An item with an equal time goes after its peers. If
            // nothing is older, or the list is empty, index stays -1 and the item is appended.
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item.CreationTime < newItem.CreationTime)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Items.Add(newItem);
                });
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Items.Insert(index, newItem);
                });
            }
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null)
                return;
            if (DifferentDocument(editedItem))
                return;

            base.EditItem(editedItem, wholeList);
        }

        private static bool DifferentDocument(Document newItem)
        {
            // Only an Invoice, or a Correction whose subtype equals the Invoice type value,
            // passes. Universal documents of subtype 3 return true here, so they are never
            // inserted or edited through this list.
            if (newItem.DocumentType != (int)DocumentTypes.Invoice && newItem.DocumentType != (int)DocumentTypes.Correction)
                return true;

            if (newItem.DocumentType == (int)DocumentTypes.Correction && newItem.DocumentSubtype != (int)DocumentTypes.Invoice)
                return true;
            return false;
        }
    }
}
