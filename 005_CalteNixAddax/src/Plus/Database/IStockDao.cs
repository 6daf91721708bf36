/*
 * Data access for Stock records. Each method takes an NHibernate ISession that the caller passes
 * in, so several calls can share one session.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Plus.Database
{
    public interface IStockDao
    {

        Stock GetStockById(ulong id, ISession session);

        IList<Stock> GetStockByProduct(Product plant, ISession session);

        void SaveStock(Stock item, ISession session);

        void SaveBatchStocks(IList<Stock> items, ISession session);

        IList<Stock> GetStockList(ISession session);

        void DeleteStock(ulong id, ISession session);

        /// <summary>
        /// This is keyed by an offer id, not a stock id. Both ids are ulong, so passing the wrong
        /// one still compiles.
        /// </summary>
        Stock GetStockByOfferId(ulong id, ISession session);

        void RemoveFromDatabase(ulong id, ISession session);

        IList<DocumentPosition> GetPositionsForStock(Stock stock, ISession session);

        IList<Stock> GetAllPositiveStocks(ISession session);
    }
}
