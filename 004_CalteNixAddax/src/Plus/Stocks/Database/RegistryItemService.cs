/*
 * A service layer over the registry item data access object that opens a new NHibernate session
 * for each call and passes it to the matching data access method. Reads run without a transaction.
 * Saves and deletes run inside one committed transaction per call. Reads that return products pass
 * the product name, and a plant's Polish name, through FileStreamEncryption.Decrypt before the
 * entities leave the service. List reads force lazy document data to load while the session is
 * still open.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Service;
using NHibernate;
using NHibernate.Util;


namespace CalteNix.Addax.Plus.Stocks.Database
{
	public class RegistryItemService : ServiceBase, IRegistryItemService
	{
		/// <summary>
		/// Injected data access object. Every method hands it the session it has just opened.
		/// </summary>
		IRegistryItemDao registryItemDao;


		public RegistryItemService(ISessionFactory sessionFactory, IRegistryItemDao registryItemDao)
			: base(sessionFactory)
		{ this.registryItemDao = registryItemDao; }


		public RegistryItem GetRegistryItemByStock(Stock stock)
		{
			RegistryItem result;
			using (ISession session = NewSession())
			{
				result = registryItemDao.GetRegistryItemByStock(stock, session);
			}
			// No item for this stock gives null, and no decryption is attempted.
			if (result == null)
				return null;
			// The decrypted name is read from the passed stock's product and written onto the
			// loaded item's product. The Decrypted flag is not set here.
			result.Stock.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(stock.OfferItem.Product.ProductName);
			if (result.Stock.OfferItem.Product.IsPlant > 0)
			{
				Plant plant = result.Stock.OfferItem.Product as Plant;
				plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
			}
			return result;
		}

		public IList<RegistryItem> GetAllRegistryItems()
		{
			IList<RegistryItem> results;
			using (ISession session = NewSession())
			{
				results = registryItemDao.GetAllRegistryItems(session);
			}
			return results;
		}

		public void SaveRegistryItem(RegistryItem item)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					registryItemDao.SaveRegistryItem(item, session);
					trans.Commit();
				}
			}
		}

		public void DeleteRegistryItem(RegistryItem item)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					registryItemDao.DeleteRegistryItem(item, session);
					trans.Commit();
				}
			}
		}

		public IList<RegistryItem> GetStockForRegistryList(int year)
		{
			IList<RegistryItem> results;
			using (ISession session = NewSession())
			{
				// Sorting happens in memory after the query, with the newest document first.
				results = registryItemDao.GetStockForRegistryList(year, session).OrderByDescending(regi => regi.DocumentPosition.Document.CreationTime).ToList();
				foreach (RegistryItem res in results)
				{
					// Within one session, several items can share the same product instance, so
					// the Decrypted flag keeps a shared name from being decrypted twice.
					if (!res.Stock.OfferItem.Product.Decrypted)
					{
						res.Stock.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(res.Stock.OfferItem.Product.ProductName);
						if (res.Stock.OfferItem.Product.IsPlant > 0)
						{
							Plant plant = res.Stock.OfferItem.Product as Plant;
							plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
						}
						res.Stock.OfferItem.Product.Decrypted = true;
					}
					// Documents and their receivers are loaded here, before the session is
					// disposed, so callers can read them after it closes.
					NHibernateUtil.Initialize(res.DocumentPosition.Document);
					NHibernateUtil.Initialize(res.DocumentPosition.Document.ReceiverContractor);
				}
			}
			return results;
		}

		public IList<Document> GetDocumentsForNewItem()
		{
			IList<Document> results;
			using (ISession session = NewSession())
			{
				// Distinct removes repeated documents before the newest-first sort.
				results = registryItemDao.GetDocumentsForNewItem(session).Distinct().OrderByDescending(regi => regi.CreationTime).ToList();
			}
			return results;
		}
	}
}
