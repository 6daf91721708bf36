/*
 * Keeps an observable, newest-first list of bills and bill corrections for the UI. The constructor
 * and FetchBillsFromDb fill Items from IBillService sorted by descending CreationTime. Incoming
 * inserts and edits pass through DifferentDocument, so only issue documents and bill corrections
 * reach the list. Inserts are placed by creation time and applied through the UI dispatcher.
 */
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using System.Windows;
using System.Collections.ObjectModel;

using CalteNix.Addax.Service;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Documents.Entities
{
    public class BillList : EntityList<Document>
    {
        private IBillService billService;
        public BillList(IBillService billService)
        {
            Items = new ObservableCollection<Document>(billService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());
            this.billService = billService;
            SubscribeForUpdates();
        }

        public void FetchBillsFromDb()
        {
            // The whole collection is replaced rather than updated in place.
            Items = new ObservableCollection<Document>(billService.GetDocuments().OrderByDescending(pl => pl.CreationTime).ToList());
        }

        public override void InsertIntoItems(Document newItem, bool wholeList)
        {
            if (newItem == null) return;
            if (DifferentDocument(newItem)) return;

            // The loop finds the first older item: with times 10, 8, 5, a new bill at 7 goes to
            // index 2. If no item is older, or the list is empty, the bill is appended.
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                Document bill = Items[i];
                if (bill.CreationTime < newItem.CreationTime)
                {
                    index = i;
                    break;
                }
            }
            // Collection changes go through the application dispatcher so that they run on the UI
            // thread.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(() => { Items.Add(newItem); });
            else
            {
                Application.Current.Dispatcher.Invoke(() => { Items.Insert(index, newItem); });
            }
        }

        /// <summary>
        /// Returns true for documents this list does not show, meaning anything other than an issue
        /// document or a correction with the BillCorrection subtype.
        /// </summary>
        private static bool DifferentDocument(Document newItem)
        {
            if (newItem.DocumentType != (int) DocumentTypes.Issue &&
                newItem.DocumentType != (int) DocumentTypes.Correction)
                return true;

            if (newItem.DocumentType == (int) DocumentTypes.Correction &&
                newItem.DocumentSubtype != DocumentSubtypes.BillCorrection)
                return true;

            return false;
        }

        public override void EditItem(Document editedItem, bool wholeList)
        {
            if (editedItem == null) return;
            if (DifferentDocument(editedItem)) return;
            base.EditItem(editedItem, wholeList);
        }
    }
}
