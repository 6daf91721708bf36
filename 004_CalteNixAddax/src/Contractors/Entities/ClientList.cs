/*
 * Keeps an observable, name-ordered list of the contractors that GetContractors returns and keeps
 * it in step with UpdatesNotifier messages. Added contractors are placed by name through
 * InsertIntoItems, and deleted ones are removed by Id. An edited contractor is removed when it has
 * been archived; otherwise its values are copied into the instance already listed, so views bound
 * to that instance refresh in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Contractors.Entities
{
    public class ClientList : EntityList<Contractor>
    {

        public ClientList(IContractorService contractorService)
        {
            Items = new System.Collections.ObjectModel.ObservableCollection<Contractor>(
                contractorService.GetContractors().OrderBy(pl => pl.Name).ToList());
            newToken = UpdatesNotifier.OnAddNew<Contractor>(InsertIntoItems);
            deleteToken = UpdatesNotifier.OnDelete<Contractor>(delegate(Contractor removedT, bool arg)
                                                                   {
                                                                       // Handlers match only by Id, and a message whose Id
                                                                       // is null is looked up as 0. SingleOrDefault throws
                                                                       // if two listed items share an Id, and a contractor
                                                                       // that is not listed is ignored.
                                                                       var toRemove = Items.SingleOrDefault(
                                                                           pl =>pl.Id==removedT.Id.GetValueOrDefault());
                                                                       if (toRemove==null)return;
                                                                       Items.Remove(toRemove);
                                                                   });
            editToken = UpdatesNotifier.OnEdit<Contractor>(
                                                            delegate (Contractor editedT, bool arg)
                                                            {
                                                                // Archiving removes the contractor, which matches
                                                                // GetContractors leaving archived rows out of the
                                                                // initial load.
                                                                if (editedT.ContractorType==ContractorTypes.Archiwalny)
                                                                {
                                                                var archivedElem=Items.SingleOrDefault(pl => pl.Id == editedT.Id.GetValueOrDefault());
                                                                if (archivedElem!=null)
                                                                                Items.Remove(archivedElem);
                                                                }
                                                                else
                                                                {
                                                                // Values are copied into the existing instance
                                                                // instead of replacing it, so selection and bindings
                                                                // stay on the same object. An edited contractor that
                                                                // is not listed is not added here.
                                                                var editedElem=Items.SingleOrDefault(pl => pl.Id == editedT.Id.GetValueOrDefault());
                                                                if (editedElem!=null)
                                                                                editedElem.CopyValuesFrom(editedT);
                                                                }
                                                               
                                                                
                                                            });
        }

        public override void InsertIntoItems(Contractor newItem, bool wholeList)
        {
            // -1 means no listed name sorts after the new one, so the new item is appended.
            int index = -1;
            var name = newItem.Name.ToLower();
            for (var i = 0; i < Items.Count; i++)
            {
                var pl = Items[i];
                // Names are lowercased and compared ordinally. Items equal to or before the new
                // name are skipped, so the new item lands after equal names. Example: with Alfa,
                // Beta, Gamma listed, a new beta skips alfa and beta and stops at gamma, giving
                // index 2.
                if (string.Compare(pl.Name.ToLower(), name, StringComparison.Ordinal) <= 0)  continue;
                index = i;
                break;
            }
            // The change is made through the application Dispatcher, so the collection is modified
            // on the UI thread whichever thread raised the add; the search above runs on the
            // calling thread.
            if (index == -1)
                Application.Current.Dispatcher.Invoke(
                    new System.Action(() => Items.Add(newItem)));
            else
            {
                Application.Current.Dispatcher.Invoke(
                    new System.Action(() => Items.Insert(index, newItem)));
            }
        }
    }
}
