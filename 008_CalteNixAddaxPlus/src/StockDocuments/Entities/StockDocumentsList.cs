/*
 * Holds stock documents in an observable collection sorted newest first by CreationTime. The
 * constructor loads the merged list from the stock documents service, sorts it and only then
 * subscribes for updates. Incoming inserts and edits are first screened by DifferentDocument, so
 * only stock-related document types enter the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus.StockDocuments.Entities
{
	public class StockDocumentsList : EntityList<Document>
	{
		public StockDocumentsList(IStockDocumentsService stockDocumentService)
		{
			Items = new ObservableCollection<Document>(stockDocumentService.GetDocuments().OrderByDescending(pl=>pl.CreationTime).ToList());
			SubscribeForUpdates();
		}

		public override void InsertIntoItems(Document newItem, bool wholeList)
		{
			if (newItem == null) return;

			if (DifferentDocument(newItem)) return;
			// Finds the first item strictly older than the new one. With items at 10:05, 10:03 and
			// 10:01 and a new item at 10:02, index 2 is chosen. Equal times are skipped, so the
			// newcomer lands after them; with no older item the index stays -1 and the item is
			// appended.
			int insertIndex = -1;
			for (int i = 0; i < Items.Count; i++)
			{
				var entity = Items[i];
				if (entity.CreationTime >= newItem.CreationTime) continue;
				insertIndex = i;
				break;
			}
			// Changes go through the WPF dispatcher because a collection bound to the UI must be
			// changed on the UI thread.
			if (insertIndex == -1)
				Application.Current.Dispatcher.Invoke(new Action(() => Items.Add(newItem)));
			else
			{
				Application.Current.Dispatcher.Invoke(new Action(() => Items.Insert(insertIndex, newItem)));
			}
		}

		public override void EditItem(Document editedItem, bool wholeList)
		{
			if (DifferentDocument(editedItem)) return;
			base.EditItem(editedItem, wholeList);
		}

		/// <summary>
		/// Types below 20 are rejected unless the type is 50. A type-50 document is kept only when
		/// its SourceDocument has type 20 or more, so one with source type 10 is rejected.
		/// SourceDocument must be set for type 50, since it is read here.
		/// </summary>
		private static bool DifferentDocument(Document newItem)
		{
			if ((int) newItem.DocumentType < 20 && (int) newItem.DocumentType != 50)
				return true;
			if ((int) newItem.DocumentType == 50 && (int) newItem.SourceDocument.DocumentType < 20)
				return true;
			return false;
		}
	}
}
