/*
 * Stock reads and writes are handled over a fresh NHibernate session per call, with one committed
 * transaction around each write. Product names, and a plant's Polish name, are passed through
 * FileStreamEncryption.Decrypt on the read paths. PerformStockAction and RollbackStockAction are
 * mirror images: each walks a document's positions that carry an offer item id, changes the
 * matching stock by quantity times StockChangeFactor, and records the resulting level on the
 * position. For a DZW document, both methods first apply the opposite change to its source
 * document. Several reads force lazy associations to load before the session closes, or reattach
 * detached entities, so their data stays readable afterwards.
 */
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Service;
using NHibernate;
using NHibernate.Util;
using System;
using System.Linq;
using DocumentPosition = CalteNix.Addax.Entities.DocumentPosition;


namespace CalteNix.Addax.Plus.Stocks.Database
{
	public class StockService : ServiceBase, IStockService
	{
		IStockDao stockDao;


		public StockService(ISessionFactory sessionFactory, IStockDao stockDao)
			: base(sessionFactory)
		{ this.stockDao = stockDao; }


		public Stock GetStockById(ulong id)
		{
			Stock result;
			using (ISession session = NewSession())
			{
				result = stockDao.GetStockById(id, session);
			}
			// Decryption runs after the session is closed, on the already loaded product.
			result.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(result.OfferItem.Product.ProductName);
			if (result.OfferItem.Product is Plant)
			{
				Plant plant = result.OfferItem.Product as Plant;
				plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
			}
			return result;
		}

		public Stock GetStockByOfferId(ulong id)
		{
			using (ISession session = NewSession())
			{
				Stock result = stockDao.GetStockByOfferId(id, session);

				if (result != null)
				{
					// The product is reloaded by id through the session as Plant or as Product, so
					// the Plant cast below works on an instance loaded as that type.
					if (result.OfferItem.Product.IsPlant > 0)
					{
						result.OfferItem.Product = session.Get<Plant>(result.OfferItem.Product.Id.Value);
						result.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(result.OfferItem.Product.ProductName);
						((Plant)result.OfferItem.Product).PolishName = FileStreamEncryption.Decrypt(((Plant)result.OfferItem.Product).PolishName);
					}
					else
					{
						result.OfferItem.Product = session.Get<Product>(result.OfferItem.Product.Id.Value);
						result.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(result.OfferItem.Product.ProductName);
					}
				}
				return result;
			}
		}

		public IList<Stock> GetStockByProduct(Product plant)
		{
			IList<Stock> results;
			using (ISession session = NewSession())
			{
				results = stockDao.GetStockByProduct(plant, session);
			}
			foreach (Stock stock in results)
			{
				// The flag is set for every stock, decrypted or not, so a product shared by later
				// stocks in the list is not decrypted again.
				if (!stock.OfferItem.Product.Decrypted)
				{
					stock.OfferItem.Product.ProductName = FileStreamEncryption.Decrypt(stock.OfferItem.Product.ProductName);
					if (stock.OfferItem.Product.IsPlant > 0)
					{
						Plant stockPlant = stock.OfferItem.Product as Plant;
						stockPlant.PolishName = FileStreamEncryption.Decrypt(stockPlant.PolishName);
					}
				}
				stock.OfferItem.Product.Decrypted = true;
			}
			return results;
		}

		public void SaveStock(Stock item)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					stockDao.SaveStock(item, session);
					trans.Commit();
				}
			}
		}

		public void SaveBatchStocks(IList<Stock> items)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					stockDao.SaveBatchStocks(items, session);
					trans.Commit();
				}
			}
		}

		public IList<Stock> GetStockList()
		{
			IList<Stock> results;
			using (ISession session = NewSession())
			{
				results = stockDao.GetStockList(session);
			}
			return results;
		}

		public IList<Stock> GetFullStockList()
		{
			// Unlike GetStockList, this loads each offer item, product and plant pictures inside
			// the session, so callers can use them after it is closed.
			IList<Stock> results;
			using (ISession session = NewSession())
			{
				results = stockDao.GetStockList(session);
				foreach(Stock stock in results)
				{
					NHibernateUtil.Initialize(stock.OfferItem);
					NHibernateUtil.Initialize(stock.OfferItem.Product);
					if (stock.OfferItem.Product.IsPlant > 0)
						NHibernateUtil.Initialize(((Plant)stock.OfferItem.Product).Pictures);
				}
			}
			return results;
		}

		public void DeleteStock(ulong id)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					stockDao.DeleteStock(id, session);
					trans.Commit();
				}
			}
		}

		public void RemoveFromDatabase(ulong id)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					stockDao.RemoveFromDatabase(id, session);
					trans.Commit();
				}
			}
		}

		/// <summary>
		/// Undoes PerformStockAction inside one transaction. Example: a stock of 7, with a position
		/// of quantity 3 and factor -1, becomes 7 - (3 × -1) = 10, and StockAfter is reset to 0.
		/// </summary>
		public void RollbackStockAction(Document document)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					// For DZW, the source document's positions are applied again and its stock
					// time is set, which restores the state that PerformStockAction removed.
					if (document.DocumentType == (int)DocumentTypes.DZW)
					{
						Document sourceDocument = document.SourceDocument;
						sourceDocument.StockModificationTime = DateTime.Now;
						foreach (DocumentPosition position in sourceDocument.Positions.Where(doc => doc.OfferItemId.HasValue))
						{
							Stock stock = stockDao.GetStockByOfferId(position.OfferItemId.GetValueOrDefault(), session);
							// The stock after each position is recorded on the position itself.
							stock.Quantity += position.Quantity * position.StockChangeFactor;
							stock.ModificationTime = DateTime.Now;
							position.StockAfter = stock.Quantity;
							stockDao.SaveStock(stock, session);
						}
						session.Update(sourceDocument);
					}
					// A null stock time on the document records that its effect on stock has been
					// withdrawn.
					document.StockModificationTime = null;
					foreach (DocumentPosition position in document.Positions.Where(doc => doc.OfferItemId.HasValue))
					{
						Stock stock = stockDao.GetStockByOfferId(position.OfferItemId.GetValueOrDefault(), session);
						stock.Quantity -= position.Quantity * position.StockChangeFactor;
						position.StockAfter = 0;
						stockDao.SaveStock(stock, session);
					}
					session.Update(document);
					trans.Commit();
				}
			}
		}

		/// <summary>
		/// Applies a document to stock inside one transaction. Example: a stock of 10, with a
		/// position of quantity 3 and factor -1, becomes 10 + (3 × -1) = 7, and StockAfter is set
		/// to 7. Every change commits together or not at all.
		/// </summary>
		public void PerformStockAction(Document document)
		{
			using (ISession session = NewSession())
			{
				using (ITransaction trans = session.BeginTransaction())
				{
					// For DZW, the source document's effect is withdrawn first, in the same way as
					// RollbackStockAction, so the two documents are not counted together.
					if (document.DocumentType == (int)DocumentTypes.DZW)
					{
						Document sourceDocument = document.SourceDocument;
						sourceDocument.StockModificationTime = null;
						foreach (DocumentPosition position in sourceDocument.Positions.Where(doc => doc.OfferItemId.HasValue))
						{
							Stock stock = stockDao.GetStockByOfferId(position.OfferItemId.GetValueOrDefault(), session);
							stock.Quantity -= position.Quantity * position.StockChangeFactor;
							position.StockAfter = 0;
							stockDao.SaveStock(stock, session);
						}
						session.Update(sourceDocument);
					}
					foreach(DocumentPosition position in document.Positions.Where(doc => doc.OfferItemId.HasValue))
					{
						Stock stock = stockDao.GetStockByOfferId(position.OfferItemId.GetValueOrDefault(), session);
						stock.Quantity += position.Quantity * position.StockChangeFactor;
						stock.ModificationTime = DateTime.Now;
						position.StockAfter = stock.Quantity;
						stockDao.SaveStock(stock, session);
					}
					session.Update(document);
					trans.Commit();
				}
			}
		}

		public System.Data.DataRow FillRow(System.Data.DataRow row, Stock stock, int rowNumber)
		{
			using (ISession session = NewSession())
			{
				// Lock with LockMode.Read reattaches the detached product, and its supplier, to
				// this session so that lazy initialization can run.
				session.Lock(stock.OfferItem.Product, LockMode.Read);
				NHibernateUtil.Initialize(stock.OfferItem.Product);
				if (stock.OfferItem.Product.Supplier != null)
				{
					session.Lock(stock.OfferItem.Product.Supplier, LockMode.Read);
					NHibernateUtil.Initialize(stock.OfferItem.Product.Supplier);
				}
				// Column order is fixed: number, name, retail gross price, quantity, optimal, low
				// and minimal quantity, shortfall, supplier.
				row[0] = rowNumber;
				row[1] = stock.ProductName;	
				row[2] = stock.ProductRetailGrossPrice;
				row[3] = stock.Quantity;
				row[4] = stock.OptimalQuantity;
				row[5] = stock.LowQuantity;
				row[6] = stock.MinimalQuantity;
				// The shortfall is the optimal minus the current quantity. For example, 50 - 30 =
				// 20, and the value is negative when the stock is above optimal.
				row[7] = stock.OptimalQuantity - stock.Quantity;
				if (stock.OfferItem.Product.Supplier != null)
					row[8] = stock.OfferItem.Product.Supplier.Name;
				else row[8] = "";
			}
			return row;
		}

		public IList<DocumentPosition> GetPositionsForStock(Stock stock)
		{
			using (ISession session = NewSession())
			{
				// Positions are sorted newest document first in memory. Their documents, receivers
				// and stocks are loaded while the session is still open.
				List<DocumentPosition> results = stockDao.GetPositionsForStock(stock, session).OrderByDescending(dp => dp.Document.CreationTime).ToList();
				foreach(DocumentPosition doc in results)
				{
					NHibernateUtil.Initialize(doc.Document);
					NHibernateUtil.Initialize(doc.Document.ReceiverContractor);
					NHibernateUtil.Initialize(doc.Stock);
				}
				return results;
			}
		}

		public IList<Stock> GetAllPositiveStocks()
		{
			using (ISession session = NewSession())
			{
				return stockDao.GetAllPositiveStocks(session);
			}
		}
	}
}
