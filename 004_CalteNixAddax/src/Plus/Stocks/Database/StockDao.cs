/*
 * NHibernate data access for Stock rows, each carrying an ActiveStatus. List and offer lookups
 * keep only rows with a status above zero. DeleteStock hides a stock by setting its status to -1
 * and keeps the row, while RemoveFromDatabase deletes the row. Each method uses the caller's
 * ISession and leaves flushing and transactions to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Plus.Database;
using NHibernate;
using NHibernate.Criterion;

namespace CalteNix.Addax.Plus.Stocks.Database
{
    public class StockDao : IStockDao
    {
        public Stock GetStockById(ulong id, ISession session)
        {
            // Eagerly loads OfferItem and its Product. Returns null when no stock has that id.
            Stock stock = session.QueryOver<Stock>().Where(pl => pl.Id == id)
                .Fetch(pl => pl.OfferItem)
                .Eager.Fetch(pl => pl.OfferItem.Product)
                .Eager.SingleOrDefault();
            return stock;
        }

        public IList<Stock> GetStockByProduct(Product product, ISession session)
        {
            // Matches by ProductName, so stocks of different products with the same name are all
            // returned. ActiveStatus is not filtered here.
            var stocks = session.QueryOver<Stock>()
                .JoinQueryOver(st => st.OfferItem)
                .JoinQueryOver(oi => oi.Product)
                .Where(pr => pr.ProductName == product.ProductName)
                .Fetch(pl => pl.OfferItem)
                .Eager.Fetch(pl => pl.OfferItem.Product)
                .Eager.List();

            return stocks;
        }

        public void SaveStock(Stock item, ISession session)
        {
            session.SaveOrUpdate(item);
        }

        public void SaveBatchStocks(IList<Stock> items, ISession session)
        {
            // Calls SaveOrUpdate once per stock in the same session. An exception partway through
            // leaves the earlier stocks already attached to it.
            foreach (Stock stock in items)
            {
                session.SaveOrUpdate(stock);
            }
        }

        public IList<Stock> GetStockList(ISession session)
        {
            var itemList = session.QueryOver<Stock>()
                .Where(s => s.ActiveStatus > 0)
                        .Fetch(p => p.OfferItem)
                        .Eager.Fetch(p => p.OfferItem.Product)
                        .Eager.List<Stock>();

            return itemList;
        }

        public void DeleteStock(ulong id, ISession session)
        {
            // Get returns null for an unknown id, and the next line then throws
            // NullReferenceException.
            var item = session.Get<Stock>(id);
            // A status of -1 keeps the row but drops it from GetStockList, GetStockByOfferId and
            // GetAllPositiveStocks, which all require ActiveStatus > 0.
            item.ActiveStatus = -1;

            session.SaveOrUpdate(item);
        }

        public void RemoveFromDatabase(ulong id, ISession session)
        {
            var item = session.Get<Stock>(id);
            item.ActiveStatus = -1;

            // Removes the row itself, unlike DeleteStock.
            session.Delete(item);
        }

        public Stock GetStockByOfferId(ulong id, ISession session)
        {
            // Finds only an active stock linked to the given OfferItem id. Returns null when none
            // matches and throws if more than one does.
            var stock = session.QueryOver<Stock>()
                        .Where(st => st.ActiveStatus > 0)
                        .JoinQueryOver<OfferItem>(st => st.OfferItem)
                           .Where(of => of.Id == id)
                            .SingleOrDefault();

            return stock;
        }

        public IList<DocumentPosition> GetPositionsForStock(Stock stock, ISession session)
        {
            var list = session.QueryOver<DocumentPosition>()
                                .Where(dp => dp.Stock.Id == stock.Id).List();
            
            return list;
        }

        public IList<Stock> GetAllPositiveStocks(ISession session)
        {
            // Requires both a positive quantity and an active status. OfferItem is fetched
            // eagerly, but its Product is left to lazy loading.
            var itemList = session.QueryOver<Stock>().Where(st => st.Quantity > 0 && st.ActiveStatus > 0)
                        .Fetch(st => st.OfferItem)
                        .Eager
                        .List<Stock>();

            return itemList;
        }
    }
}
