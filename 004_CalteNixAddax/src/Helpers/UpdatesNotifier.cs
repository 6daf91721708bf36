/*
 * Keeps an in-process list of callbacks per entity type for add, edit and delete events, and fans
 * each published change out to them. OnAddNew, OnEdit and OnDelete store a callback with a fresh
 * GUID and return that GUID as a braced string token. PublishAdd, PublishEdit and PublishDeleted
 * run the callbacks registered under the exact compile-time type T, then in server mode report the
 * change to the server for the entity kinds GetEntityType recognises. RemoveSubscription takes a
 * token back out, and all state lives in three static dictionaries shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Services;
using CalteNix.Addax.Users;
using CalteNix.AddaxServerApplication;

namespace CalteNix.Addax.Helpers
{
	public static class UpdatesNotifier
	{
		public static string OnAddNew<T>(Action<T, bool> callback)
			where T : Entity
		{
			// The list for a type is created on its first subscription. The returned token is in
			// braced "B" form, which RemoveSubscription parses back.
			if (!RegisteredAddActionsDictionary.ContainsKey(typeof(T)))
				RegisteredAddActionsDictionary.Add(typeof(T), new List<object>());

			Guid id = Guid.NewGuid();
			RegisteredAddActionsDictionary[typeof(T)].Add(new NotifyItem<T> { CallbackAction = callback, Identifier = id });
			return id.ToString("B");
		}

		public static void PublishAdd<T>(T addedObject, bool notifyServer = true)
			where T : Entity
		{
			// The lookup uses typeof(T), not the object's runtime type, so a derived object
			// published as its base type reaches only base-type subscribers. Callbacks run in list
			// order while the list is being enumerated, so a callback that subscribes or
			// unsubscribes for the same type and event makes List throw InvalidOperationException.
			// An exception from any callback also skips the remaining callbacks and the server
			// call.
			if (RegisteredAddActionsDictionary.ContainsKey(typeof(T)))
				foreach (var item in RegisteredAddActionsDictionary[typeof(T)].OfType<NotifyItem<T>>())
				{
					item.CallbackAction.Invoke(addedObject, false);
				}

			// Local callbacks have already run at this point, so entities outside the known kinds
			// still notify subscribers but never reach the server. An entity without an Id is
			// reported as 0.
			if (ApplicationContext.InServerMode && notifyServer)
			{
				var entityType = GetEntityType(addedObject);
				if (entityType == EntityTypes.OtherEntity)
					return;

				ServiceCallHelper.UpdatePerformed(entityType, addedObject.Id ?? 0, true, false, false);
			}
		}

		private static EntityTypes GetEntityType(Entity addedObject)
		{
			// Checks run in this order and the first match wins, so a subclass is reported as the
			// first listed type it derives from.
			if (addedObject is Contractor)
				return EntityTypes.Contractor; 
			if (addedObject is Document)
				return EntityTypes.Document; 
			if (addedObject is Product)
				return EntityTypes.Product; 
			if (addedObject is OfferItem)
				return EntityTypes.OfferItem;
			if (addedObject is Stock)
				return EntityTypes.Stock;
			
			return EntityTypes.OtherEntity;
		}

		public static string OnEdit<T>(Action<T, bool> callback)
			where T : Entity
		{
			if (!RegisteredEditActionsDictionary.ContainsKey(typeof(T)))
				RegisteredEditActionsDictionary.Add(typeof(T), new List<object>());

			Guid id = Guid.NewGuid();
			RegisteredEditActionsDictionary[typeof(T)].Add(new NotifyItem<T> { CallbackAction = callback, Identifier = id });
			return id.ToString("B");
		}

		public static void PublishEdit<T>(T editedObject, bool notifyServer = true, bool wholeList = false)
			where T : Entity
		{
			if (RegisteredEditActionsDictionary.ContainsKey(typeof(T)))
				foreach (var item in RegisteredEditActionsDictionary[typeof(T)].OfType<NotifyItem<T>>())
				{
					// Add and delete always pass false here, but edit forwards wholeList to its
					// subscribers.
					item.CallbackAction.Invoke(editedObject, wholeList);
				}

			if (ApplicationContext.InServerMode && notifyServer)
			{
				var entityType = GetEntityType(editedObject);
				if (entityType == EntityTypes.OtherEntity)
					return;

				// The three flags tell the operations apart: add sends true, false, false; edit
				// sends false, false, false; and delete sends false, true, false.
				ServiceCallHelper.UpdatePerformed(entityType, editedObject.Id ?? 0, false, false, false);
			}
		}

		public static string OnDelete<T>(Action<T, bool> callback)
			where T : Entity
		{
			if (!RegisteredDeleteActionsDictionary.ContainsKey(typeof(T)))
				RegisteredDeleteActionsDictionary.Add(typeof(T), new List<object>());

			Guid id = Guid.NewGuid();
			RegisteredDeleteActionsDictionary[typeof(T)].Add(new NotifyItem<T> { CallbackAction = callback, Identifier = id });
			return id.ToString("B");
		}

		public static void PublishDeleted<T>(T deletedObject, bool notifyServer = true)
			where T : Entity
		{
			if (RegisteredDeleteActionsDictionary.ContainsKey(typeof(T)))
				foreach (var item in RegisteredDeleteActionsDictionary[typeof(T)].OfType<NotifyItem<T>>())
				{
					item.CallbackAction.Invoke(deletedObject, false);
				}

			if (ApplicationContext.InServerMode && notifyServer)
			{
				var entityType = GetEntityType(deletedObject);
				if (entityType == EntityTypes.OtherEntity)
					return;

				ServiceCallHelper.UpdatePerformed(entityType, deletedObject.Id ?? 0, false, true, false);
			}
		}

		public static void RemoveSubscription<T>(string id)
			where T : Entity
		{
			// A token that is not in GUID format throws FormatException here, while a valid but
			// unknown token leaves every list unchanged.
			var guid = new Guid(id);

			// All three registries are searched because the token alone does not say which event
			// it was registered for. Each GUID is fresh, so at most one entry matches.
			if (RegisteredAddActionsDictionary.ContainsKey(typeof(T)))
			{
				var observer = RegisteredAddActionsDictionary[typeof(T)].SingleOrDefault(ni => ((NotifyItem<T>)ni).Identifier == guid);
				if (observer != null)
					RegisteredAddActionsDictionary[typeof(T)].Remove(observer);
			}

			if (RegisteredEditActionsDictionary.ContainsKey(typeof(T)))
			{
				var observer = RegisteredEditActionsDictionary[typeof(T)].SingleOrDefault(ni => ((NotifyItem<T>)ni).Identifier == guid);
				if (observer != null)
					RegisteredEditActionsDictionary[typeof(T)].Remove(observer);
			}

			if (RegisteredDeleteActionsDictionary.ContainsKey(typeof(T)))
			{
				var observer = RegisteredDeleteActionsDictionary[typeof(T)].SingleOrDefault(ni => ((NotifyItem<T>)ni).Identifier == guid);
				if (observer != null)
					RegisteredDeleteActionsDictionary[typeof(T)].Remove(observer);
			}
		}

		/// <summary>
		/// Values are List&lt;object&gt; so that one dictionary can hold NotifyItem&lt;T&gt; for
		/// many T. Each list holds only NotifyItem&lt;T&gt; for its own key type, which keeps the
		/// casts in RemoveSubscription and the OfType filters valid.
		/// </summary>
		private static readonly Dictionary<Type, List<object>> RegisteredDeleteActionsDictionary = new Dictionary<Type, List<object>>();
		private static readonly Dictionary<Type, List<object>> RegisteredEditActionsDictionary = new Dictionary<Type, List<object>>();
		private static readonly Dictionary<Type, List<object>> RegisteredAddActionsDictionary = new Dictionary<Type, List<object>>();
	}

	internal class NotifyItem<T>
		where T : Entity
	{
		public Action<T, bool> CallbackAction;
		public Guid Identifier;
	}
}
