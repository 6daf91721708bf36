/*
 * Keeps an observable list of entities in step with add, edit and delete notifications from
 * UpdatesNotifier. SubscribeForUpdates registers three handlers and keeps the returned tokens, and
 * Close hands those same tokens back to end the subscriptions. Every change to Items is run
 * synchronously through the application dispatcher, and entities are matched by Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Helpers
{
    public class EntityList<T> : NotifyObjectBase where T : Entity
    {

        public const string ItemsProperty = "Items";
        private ObservableCollection<T> items;
        protected string newToken;
        protected string deleteToken;
        protected string editToken;

        protected void SubscribeForUpdates()
        {
            newToken = UpdatesNotifier.OnAddNew<T>((Action<T, bool>)InsertIntoItems);
            deleteToken = UpdatesNotifier.OnDelete<T>((removedT, arg) =>
            {
                // SingleOrDefault expects at most one entry with the Id; a deleted entity that is
                // not in the list is ignored.
                var entityInList = Items.SingleOrDefault(pl => pl.Id == removedT.Id.GetValueOrDefault());
                if (entityInList == null) return;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Items.Remove(entityInList);
                }), new object[]{});

            });
            editToken = UpdatesNotifier.OnEdit<T>((Action<T, bool>)EditItem);
        }

        public ObservableCollection<T> Items
        {
            get { return items; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (Equals(value, items)) return;

                items = value;
                RaisePropertyChanged(ItemsProperty);
            }
        }

        public void Close()
        {
            UpdatesNotifier.RemoveSubscription<T>(newToken);
            UpdatesNotifier.RemoveSubscription<T>(editToken);
            UpdatesNotifier.RemoveSubscription<T>(deleteToken);
        }

        public virtual void EditItem(T editedItem, bool wholeList)
        {
            if (editedItem == null) return;
            // Matches are captured into a list before the dispatcher call; every match takes the
            // edited values through CopyValuesFrom, and an Id not present in the list is added as
            // a new entry.
            var items = Items.Where(pl => pl.Id == editedItem.Id.GetValueOrDefault()).ToList();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (items.Count > 0)
                {
                    foreach (var pl in items.ToList())
                    {
                        pl.CopyValuesFrom(editedItem);

                    }
                }
                else
                {
                    Items.Add(editedItem);
                }

            }), new object[]{});
        }

        public virtual void InsertIntoItems(T newItem, bool wholeList)
        {
            if (newItem == null) return;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Items.Add(newItem);
            }), new object[]{});
        }


    }
}
