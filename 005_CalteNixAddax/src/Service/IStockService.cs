/*
 * Stock operations without session arguments. On top of the Dao set it adds a full stock list,
 * stock actions driven by a Document, and a DataRow filler.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using System.Data;

namespace CalteNix.Addax.Service
{
    public interface IStockService
    {
        Stock GetStockById(ulong id);

        Stock GetStockByOfferId(ulong id);

        IList<Stock> GetStockByProduct(Product plant);

        void SaveStock(Stock item);

        void SaveBatchStocks(IList<Stock> items);

        IList<Stock> GetStockList();
        IList<Stock> GetFullStockList();

        void DeleteStock(ulong id);

        /// <summary>
        /// Both this method and PerformStockAction take a whole Document, so a rollback is keyed by
        /// the document rather than by stock ids.
        /// </summary>
        void RollbackStockAction(Document document);

        void PerformStockAction(Document document);

        DataRow FillRow(DataRow row, Stock stock, int rowNumber);

        void RemoveFromDatabase(ulong id);

        IList<Stock> GetAllPositiveStocks();

        IList<DocumentPosition> GetPositionsForStock(Stock stock);
    }
}
